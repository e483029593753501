/*
 * Base for one-operand operations: the constructor adds a null slot to Children, so Child can read
 * and write Children[0] without a range error.
 */
using Dalrania.MathSolver.Nodes;

namespace Dalrania.MathSolver.Operations
{
    public abstract class COneNodeOperation : COperation
    {
        // The single operand of this operation
        public CNode Child
        {
            get
            {
                return Children[0];
            }
            set
            {
                Children[0] = value;
            }
        }

        public COneNodeOperation()
        {
            Children.Add(null);
        }
    }
}
