/*
 * Replaces fractions whose numerator and denominator are numbers with CDecimal values, covering
 * both proper fractions (a coefficient plus a fraction) and plain divisions. Each division is done
 * in double and is rounded to CMathSolver.Config.NumDecimalPlaces when that setting is zero or
 * more. Radicals are left as they are, and divisions with non-numeric parts are searched for
 * numeric fractions inside them.
 */
using System;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
    /// <summary>
    /// Converts ALL fractions to decimals.
    /// </summary>
    public class FractionToDecimalVisitor : CNodeVisitor
    {
        public FractionToDecimalVisitor()
        {
        }

        /// <summary>
        /// The value is the coefficient plus the fraction part, with the fraction part negated when
        /// the proper fraction's sign is negative, so 2 and 1/4 gives 2.25. A term numerator or
        /// denominator contributes its coefficient.
        /// </summary>
        public override CNode Visit(CProperFractionOperation properFractionOperation)
        {
            if (properFractionOperation.Fraction.Numerator.IsNumber() &&
                properFractionOperation.Fraction.Denominator.IsNumber())
            {
                CNumber num = properFractionOperation.Fraction.Numerator as CNumber;
                if (properFractionOperation.Fraction.Numerator is CTerm)
                    num = (properFractionOperation.Fraction.Numerator as CTerm).Coefficient;

                CNumber den = properFractionOperation.Fraction.Denominator as CNumber;
                if (properFractionOperation.Fraction.Denominator is CTerm)
                    den = (properFractionOperation.Fraction.Denominator as CTerm).Coefficient;

                // A zero denominator gives infinity or NaN rather than an exception, because the
                // division is done in double.
                double val = (double)num.Value / (double)den.Value;

                if (properFractionOperation.IsSignNegative())
                    val *= -1;

                double total = properFractionOperation.Coefficient.Value + val;
                
                // Math.Round rounds midpoints to even by default, so 2.125 at two places gives
                // 2.12.
                if (CMathSolver.Config.NumDecimalPlaces >= 0)
                    total = Math.Round(total, CMathSolver.Config.NumDecimalPlaces);

                Changed = true;
                CDecimal ret = new CDecimal(total);
                ret.SetDirty(true);
                return ret;
            }

            // Proper fractions with non-numeric parts are returned unchanged, and their children
            // are not visited.
            return properFractionOperation;
        }

        /// <summary>
        /// Returning the radical without visiting it keeps the fractions inside it exact.
        /// </summary>
        public override CNode Visit(CRadicalOperation exponentOperation)
        {
            // Skip the Radical.
            return exponentOperation;
        }

        public override CNode Visit(CDivideOperation divideOperation)
        {
            if (divideOperation.Numerator.IsNumber() && divideOperation.Denominator.IsNumber())
            {
                CNumber num = divideOperation.Numerator as CNumber;
                if (divideOperation.Numerator is CTerm)
                    num = (divideOperation.Numerator as CTerm).Coefficient;

                CNumber den = divideOperation.Denominator as CNumber;
                if (divideOperation.Denominator is CTerm)
                    den = (divideOperation.Denominator as CTerm).Coefficient;
                
                // The null check passes over numeric nodes that are neither CNumber nor CTerm, and
                // such nodes go on to VisitChildren.
                if (num != null && den != null)
                {
                    Changed = true;
                    double val = (double)num.Value / (double)den.Value;

                    if (CMathSolver.Config.NumDecimalPlaces >= 0)
                        val = Math.Round(val, CMathSolver.Config.NumDecimalPlaces);

                    CDecimal ret = new CDecimal(val);
                    ret.SetDirty(true);
                    return ret;
                }
                
            }
            return VisitChildren(divideOperation);
        }
    }
}
