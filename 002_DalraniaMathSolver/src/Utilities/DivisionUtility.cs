using System.Collections.Generic;
using System.Linq;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Utilities
{
    /// <summary>
    /// Static helpers that divide terms, sums and products by a common divisor, changing the nodes
    /// passed in rather than returning new ones.
    /// </summary>
    public class DivisionUtility
    {
        /// <summary>
        /// Divides variables and coefficient
        /// </summary>
        public static void DivideTermByTerm(CTerm term, CTerm commonDivisor)
        {
            // The coefficient is divided with long integer division, so a divisor that does not
            // divide it evenly is truncated (7 / 2 gives 3).
            term.Coefficient.DivideBy(commonDivisor.Coefficient);

            foreach (CVariable commonVar in commonDivisor.Variables)
            {
                // A variable whose power is below the divisor's power is left as it is, and the
                // division goes ahead without a remainder.
                for (int i = 0; i < term.Variables.Count; i++)
                {
                    CVariable variable = term.Variables[i];
                    if (variable.CompareTo(commonVar) == 0)
                    {
                        if (variable.Power == commonVar.Power)
                        {
                            // After RemoveAt the next variable shifts into slot i and is skipped
                            // when i++ runs.
                            term.Variables.RemoveAt(i);
                        }
                        else if (variable.Power > commonVar.Power)
                        {
                            variable.Power -= commonVar.Power;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Divides both term and factor by what they share, so both come out reduced. With 6x^3 and
        /// 4x, the gcd is 2, leaving 3x^2 and 2.
        /// </summary>
        public static void DivideTermByModifiedTerm(CTerm term, CTerm factor)
        {
            // Find gcd of coefficients
            CNumber gcd = new CNumber(MathUtilities.GreatestCommonDivisor(term.Coefficient, factor.Coefficient));
            // A negative factor makes the gcd negative, so the factor's coefficient ends up
            // positive and the term takes the sign.
            if (factor.IsSignNegative()) // We could only divide by a negative
                gcd.Negate();
            // Dividing by one would only mark the coefficients dirty, so it is skipped.
            if (!gcd.IsOne())
            {
                term.Coefficient.DivideBy(gcd);
                factor.Coefficient.DivideBy(gcd);
            }

            int i = 0;
            while (i < factor.Variables.Count)
            {
                CVariable factorVariable = factor.Variables[i];

                for (int j = 0; j < term.Variables.Count; j++)
                {
                    CVariable termVariable = term.Variables[j];
                    if (termVariable.CompareTo(factorVariable) == 0)
                    {
                        // The shared power is the smaller of the two. With x^5 and x^2 it is 2,
                        // leaving x^3 and x^0.
                        long gcd1 = System.Math.Min(termVariable.Power, factorVariable.Power);
                        factorVariable.Power -= gcd1;
                        termVariable.Power -= gcd1;

                        // When the term's variable falls to power zero it is removed, and the
                        // factor's variable is removed below in the same way.
                        if (termVariable.Power <= 0)
                        {
                            term.Variables.RemoveAt(j);
                            break; // Break inner for loop
                        }
                        else
                        {
                            // This increment has no effect because the loop ends on the next line.
                            j++;
                            break; // Break inner for loop
                        }
                    }
                }

                // i only moves forward when nothing is removed, because RemoveAt shifts the next
                // variable into slot i.
                if (factorVariable.Power <= 0)
                    factor.Variables.RemoveAt(i);
                else
                    i++;
            }
        }

        /// <summary>
        /// Tries to divides an AddOperation by a common term.
        /// 
        /// Returns:
        ///     true == AddOperation or term was modified
        ///     false == addOperation or term could not be modified
        /// 
        /// If successful, term will contain variables and coefficient
        /// already divided out of the additive terms.
        /// </summary>
        public static bool DivideAddOpByTerm(CAddOperation addOp, CTerm term)
        {
            bool bSuccess = false;
            // Factor out a common variable
            for (int i = 0; i < term.Variables.Count; i++)
            {
                // This stays true only if every child of the sum is a product that shares the
                // variable. A single bare term or number anywhere blocks the variable.
                bool bInRangeOfMultOp = true;

                CVariable var = term.Variables[i];
                // Create a CTerm containing the unknown and an unknown power from the AddOperation
                CTerm commonDivisor = new CTerm();
                // The divisor starts as this one variable. FindFactorMultOpByTerm then replaces it
                // with the factor found in each product in turn.
                commonDivisor.Variables.Add(var.Clone() as CVariable);

                // Try to find the divisor
                for (int j = 0; j < addOp.Children.Count; j++)
                {
                    if (addOp.Children[j] is CMultiplyOperation)
                    {
                        CMultiplyOperation multOp = addOp.Children[j] as CMultiplyOperation;
                        if (FactorUtility.FindFactorMultOpByTerm(multOp, commonDivisor, ref commonDivisor) == false)
                            bInRangeOfMultOp = false;
                    }
                    else
                    {
                        bInRangeOfMultOp = false;
                    }
                }
                // Skips this variable but still goes on to try the remaining variables and the
                // numeric factors below.
                if (bInRangeOfMultOp == false) continue; // Found a constant, can't factor anything


                // We found a divisor... now give it back to the MultOp
                for (int j = 0; j < addOp.Children.Count; j++)
                {
                    if (addOp.Children[j] is CMultiplyOperation)
                    {
                        CMultiplyOperation multOp = addOp.Children[j] as CMultiplyOperation;
                        // A product left with one child is unwrapped below, so 6(x) is shown as
                        // 6x.
                        DivisionUtility.DivideMultOpByTerm(multOp, commonDivisor);

                        // If only one child, get rid of weird terminology like 6(x) + 6(3x) + ...
                        if (multOp.Children.Count == 1)
                            addOp.Children[j] = multOp.Children[0];
                    }
                }

                // Factor the divisor out of the CTerm; when that removes the variable, the next one
                // shifts into slot i and i steps back to try it.
                int nVariables = term.Variables.Count;
                DivisionUtility.DivideTermByTerm(term, commonDivisor);
                if (term.Variables.Count < nVariables)
                    i--;

                // Done
                bSuccess = true;
            }


            // Factor out a common number
            List<long> factors = term.Coefficient.GetFactors(false);
            // GetFactors without negatives lists the factors in ascending order, so reversing them
            // means the first factor that fits is the largest. For 12 the order tried is 12, 6, 4,
            // 3, 2.
            factors.Reverse(); // Try biggest factors first
            foreach (long f in factors)
            {
                // Dividing by 1 changes nothing, so it is not counted as a success.
                if (f == 1)
                    continue;

                CNumber cf = new CNumber(f);
                bool commonNumFound = true;
                foreach (CNode node in addOp.Children)
                {
                    if (node is CTerm)
                    {
                        if (!((node as CTerm).Coefficient.IsFactor(cf)))
                            commonNumFound = false;
                    }
                    else if (node is CMultiplyOperation)
                    {
                        if (FactorUtility.CanFactorMultOpByNum(node as CMultiplyOperation, cf) == false)
                            commonNumFound = false;
                    }
                    else
                    {
                        // A child that is neither a term nor a product, such as a bare number,
                        // rules out every numeric factor.
                        commonNumFound = false;
                    }
                }

                // We found a common number, let's divide
                // them all by that common number
                if (commonNumFound)
                {
                    foreach (CNode node in addOp.Children)
                    {
                        if (node is CTerm)
                        {
                            (node as CTerm).Coefficient.DivideBy(cf);
                        }
                        else if (node is CMultiplyOperation)
                        {
                            (node as CMultiplyOperation).RemoveFactor(cf);
                        }
                    }

                    // Remove it from the CTerm as well
                    term.Coefficient.DivideBy(cf);
                    bSuccess = true;

                    // Only the largest common number is divided out. After that no smaller factor
                    // is tried.
                    return true;
                }
            }


            return bSuccess;
        }

        /// <summary>
        /// Should only be used after term has been modified
        /// Divide the fraction exponent by the term
        /// Like x^(8/3) divided by x^(1/3) -> x^(7/3)
        /// </summary>
        public static bool DivideExponentOpByModifiedTerm(CRadicalOperation expOp, CTerm term)
        {
            // Only handles a fractional exponent on a base that has a variable, and a term that
            // has variables. Only the first variable of each is looked at.
            if (expOp.Base.HasVariables() && expOp.Exponent is CDivideOperation && term.HasVariables())
            {
                CVariable vTerm = term.Variables[0];
                CVariable vExponentBase = expOp.Base as CVariable;
                if (expOp.Base is CTerm)
                    vExponentBase = (expOp.Base as CTerm).Variables[0];

                CDivideOperation divOp = expOp.Exponent as CDivideOperation;
                if (divOp.IsResultNumber() && term.Variables[0].CompareTo(vExponentBase) == 0)
                {
                    CNumber num = divOp.Numerator as CNumber;
                    CNumber den = divOp.Denominator as CNumber;
                    if (divOp.Numerator is CTerm)
                        num = (divOp.Numerator as CTerm).Coefficient;
                    if (divOp.Denominator is CTerm)
                    {
                        den = (divOp.Denominator as CTerm).Coefficient;
                        if (den.FloatEquals(0))
                            return false;
                    }

                    // Subtract material, since a^c/a^d = a^(c-d)
                    // 2^(3/2) / 2 -> 2^(1/2)
                    CNumber numCopy = num.Clone() as CNumber;
                    // Both parts are long values, so this is the integer part of the exponent. For
                    // 8/3 it gives 2.
                    CNumber newFrac = numCopy.DividedBy(den).Abs();
                    // At most the whole part of the exponent, and at most the term's power, is
                    // taken away. For x^(8/3) divided by x^1 it is 1, and the numerator becomes
                    // 8 - 3 = 5, giving x^(5/3).
                    long gcd = System.Math.Min(newFrac.Value, vTerm.Power);
                    // The numerator is changed in place, which rewrites the exponent inside the
                    // radical.
                    num.Subtract(den.MultiplyBy(gcd));
                    vTerm.Power -= gcd;
                    if (vTerm.Power == 0)
                        term.RemoveVariable(vTerm);

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Tries to divide a multiply operation by a term.
        /// That term is typically a common factor found in an add operation.
        /// </summary>
        public static void DivideMultOpByTerm(CMultiplyOperation multOp, CTerm factor)
        {
            // Works on a copy, so the caller's factor is not reduced by DivideTermByModifiedTerm.
            var commonDivisor = factor.Clone() as CTerm;
            foreach (CNode mult in multOp.Children)
            {
                // Bare numbers are never divided here. Only the first term or radical that matches
                // is divided, and then the loop stops.
                if (!(mult is CNumber))
                {
                    if (mult is CTerm)
                    {
                        CTerm multTerm = mult as CTerm;

                        if (!IsDivisible(multTerm, commonDivisor)) continue;
                        DivisionUtility.DivideTermByModifiedTerm(mult as CTerm, commonDivisor);

                        break; // Found our term, break.
                    }
                    else if (!(mult is CMultiplyOperation) && mult is CRadicalOperation)
                    {
                        if (DivideExponentOpByModifiedTerm(mult as CRadicalOperation, commonDivisor))
                            break; // Found our term, break.
                    }
                }
            }

            // Drops children that division has reduced to one, which can leave the product with a
            // single child.
            multOp.RemoveExtraOnes();
        }

        /// <summary>
        /// Determines if a is divisble by b. Uses remainder operator.
        /// </summary>
        public static bool IsDivisible(CNumber a, CNumber b)
        {
            // Treats division by zero as not divisible instead of letting the remainder operator
            // throw.
            if (b.Value == 0) return false;

            return a.Value % b.Value == 0;
        }

        /// <summary>
        /// Determines if term a is divisble by term b. Uses remainder operator.
        /// </summary>
        public static bool IsDivisible(CTerm term, CTerm commonDivisor)
        {
            // Divisibility of either the coefficient or any one shared variable is enough. A
            // coefficient of one is ignored so that it does not always return true.
            if (!commonDivisor.Coefficient.IsOne() && 
                IsDivisible(term.Coefficient, commonDivisor.Coefficient))
            {
                return true;
            }

            foreach (var commonVar in commonDivisor.Variables)
            {
                for (int i = 0; i < term.Variables.Count; i++)
                {
                    var variable = term.Variables[i];
                    if (variable.CompareTo(commonVar) == 0 &&
                        variable.Power >= commonVar.Power)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
