/*
 * Turns a quotient that evaluates to a number, and whose numerator is larger in magnitude than its
 * denominator, into a proper fraction: a whole part plus a remainder fraction. Quotients that do
 * not qualify have their children visited instead.
 */
using System;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
    public class CImproperToProperFractionVisitor : CNodeVisitor
    {
        public CImproperToProperFractionVisitor() : base()
        {
            
        }

        public override Nodes.CNode Visit(CDivideOperation divideOp)
        {
            // A term on either side contributes its coefficient; a term denominator with a zero
            // coefficient is returned untouched.
            if (divideOp.IsResultNumber())
            {
                CNumber Numerator = divideOp.Numerator as CNumber;
                CNumber Denominator = divideOp.Denominator as CNumber;
                if (divideOp.Numerator is CTerm)
                {
                    Numerator = (divideOp.Numerator as CTerm).Coefficient;
                }
                if (divideOp.Denominator is CTerm)
                {
                    Denominator = (divideOp.Denominator as CTerm).Coefficient;

                    if (true == Denominator.FloatEquals(0))
                    {
                        return divideOp;
                    }
                }

                // Only fractions whose magnitude of numerator exceeds that of the denominator are
                // converted, and never one over zero.
                if (null != Numerator && null != Denominator && !Denominator.IsZero() && 0 < Numerator.Abs().CompareTo(Denominator.Abs()))
                {
                    CProperFractionOperation PropFrac = new CProperFractionOperation();
                    // The whole part takes the quotient's sign, while the fraction part is made
                    // non-negative. For example, 7/2 keeps 1/2, the remainder of 7 by 2 over the
                    // absolute denominator.
                    PropFrac.Coefficient = Numerator.DividedBy(Denominator);
                    PropFrac.Fraction = new CDivideOperation();
                    PropFrac.Fraction.Numerator = Numerator.ModBy(Denominator).Abs();
                    PropFrac.Fraction.Denominator = Denominator.Abs();

                    // A zero remainder, as in 8/4, returns the whole part alone instead of a
                    // fraction.
                    if (PropFrac.Fraction.Numerator.IsZero())
                    {
                        Changed = true;
                        return PropFrac.Coefficient;
                    }

                    PropFrac.SetDirtyRecursive(true);
                    Changed = true;
                    return PropFrac;
                }
            }

            return VisitChildren(divideOp);
        }
    }
}
