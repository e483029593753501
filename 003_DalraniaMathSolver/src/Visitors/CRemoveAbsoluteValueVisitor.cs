/*
 * Replaces an absolute value with its child's non-negative form when the child is a decimal, a
 * quotient of two numbers, or a number or term. Any other child is left inside, and its children
 * are visited.
 */
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
    public class CRemoveAbsoluteValueVisitor : CNodeVisitor
    {
        public CRemoveAbsoluteValueVisitor()
            : base()
        {
        }

        public override CNode Visit(CAbsValueOperation absValueOperation)
        {
            if (absValueOperation.Child is CDecimal)
            {
                Changed = true;
                // A decimal is kept when its sign is positive; otherwise its negation is returned.
                return absValueOperation.Child.IsSignPositive() ? absValueOperation.Child : absValueOperation.Child.Negate();
            }
            // A quotient of two numbers, e.g. |-4/5| becomes 4/5.
            CDivideOperation fraction = absValueOperation.Child as CDivideOperation;
            if (fraction != null && fraction.Numerator.IsNumber() && fraction.Denominator.IsNumber())
            {
                Changed = true;
                return fraction.IsResultPositive() ? fraction : fraction.Negate();
            }
            // A plain number becomes its absolute value, and a term is reduced to the absolute
            // value of its coefficient.
            if (absValueOperation.Child.IsNumber())
            {
                CNumber Numerator = absValueOperation.Child as CNumber;
                if (absValueOperation.Child is CTerm)
                {
                    Numerator = (absValueOperation.Child as CTerm).Coefficient;
                }
                Changed = true;
                return Numerator.Abs();
            }

            return VisitChildren(absValueOperation);
        }
    }
}
