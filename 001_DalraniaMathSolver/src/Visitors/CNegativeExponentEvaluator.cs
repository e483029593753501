/*
 * Rewrites a power with a negative whole-number exponent as one over that power, so x^-2 becomes
 * 1/x^2. Negate is called on the exponent's own number, or on a term exponent's coefficient, and
 * the same node is reused as the denominator.
 */
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
    public class CNegativeExponentEvaluator : CNodeVisitor
    {
        public CNegativeExponentEvaluator()
        {
        }

        public override CNode Visit(CRadicalOperation exponentOp)
        {
            if (exponentOp.Exponent.IsWholeNumber())
            {
                var div = exponentOp.Exponent as CNumber;
                if (exponentOp.Exponent is CTerm)
                    div = (exponentOp.Exponent as CTerm).Coefficient;

                if (div.IsNegative())
                {
                    var divOp = new CDivideOperation();
                    divOp.Numerator = new CNumber(1L);
                    div.Negate();
                    divOp.Denominator = exponentOp;
                    divOp.SetDirtyRecursive();
                    Changed = true;
                    return divOp;
                }
            }
            return VisitChildren(exponentOp);
        }
    }
}
