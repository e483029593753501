/*
 * An operation with any number of operands, appended to Children in order.
 */
using Dalrania.MathSolver.Nodes;

namespace Dalrania.MathSolver.Operations
{
    public abstract class CMultiNodeOperation : COperation
    {
        public void Append(CNode node)
        {
            Children.Add(node);
        }
    }
}
