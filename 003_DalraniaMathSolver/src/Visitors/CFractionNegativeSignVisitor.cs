/*
 * Moves a minus sign from a number or term denominator to the numerator by negating both parts, so
 * 3/-4 becomes -3/4.
 */
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
    /// <summary>
    /// Move the negative sign of a fraction to the numerator.
    /// Pattern: a/-b -> -a/b
    /// </summary>
    public class CFractionNegativeSignVisitor : CNodeVisitor
    {
        public CFractionNegativeSignVisitor()
        {
        }

        /// <summary>
        /// A changed fraction is marked dirty and returned without visiting its children; any other
        /// division is searched through VisitChildren.
        /// </summary>
        public override CNode Visit(CDivideOperation divideOperation)
        {
            if (divideOperation.RightChild is CNumber || divideOperation.RightChild is CTerm)
            {
                if (divideOperation.RightChild.IsSignNegative())
                {
                    divideOperation.RightChild.Negate();
                    divideOperation.LeftChild.Negate();

                    divideOperation.SetDirtyRecursive();
                    Changed = true;
                    return divideOperation;
                }
            }

            return VisitChildren(divideOperation);
        }
    }
}
