using System.Collections.Generic;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Utilities
{
    /// <summary>
    /// Static helpers that look for common factors and factor quadratic trinomials into two
    /// binomials.
    /// </summary>
    public class FactorUtility
    {
        /// <summary>
        /// Finds a, b, c and d so that (ax + b)(cx + d) equals
        /// A*x^2 + B*x + C. Returns true if such values were found.
        /// </summary>
        public static bool FactorTrinomial(CNumber A, CNumber B, CNumber C,
            ref long a, ref long b, ref long c, ref long d)
        {
            // Negative factors are included, so signed pairs such as (x - 2)(x - 3) can be found.
            List<long> factorsOfA = A.GetFactors(true);
            List<long> factorsOfC = C.GetFactors(true);

            for (int i = 0; i < factorsOfA.Count; i++)
            {
                // j starts at i, so each unordered pair (a, c) is tried once. The pair is used
                // only if its product is exactly A.
                for (int j = i; j < factorsOfA.Count; j++)
                {
                    a = factorsOfA[i];
                    c = factorsOfA[j];
                    if (a * c != A.Value)
                        continue;

                    for (int k = 0; k < factorsOfC.Count; k++)
                    {
                        for (int l = 0; l < factorsOfC.Count; l++)
                        {
                            b = factorsOfC[k];
                            d = factorsOfC[l];
                            // The first match wins. For x^2 + 5x + 6 this gives a = c = 1, and b,
                            // d in {2, 3} in the order of factorsOfC.
                            if (b * d == C.Value && a * d + b * c == B.Value)
                                return true;
                        }
                    }
                }
            }

            // On failure, a to d keep the last values tried, so callers must check the return
            // value.
            return false;
        }

        /// <summary>
        /// Finds the factorized polynomial given the additiveOp 
        /// and the individual factors. Factors will return as
        /// a multiply operation with children.
        /// </summary>
        public static bool FindPolynomialFactors
            (CAddOperation additionOp, List<CNode> factors)
        {
            // Factor changes the sum it is given, so it works on a clone and leaves the caller's
            // expression as it was.
            CAddOperation addOp = additionOp.Clone() as CAddOperation;
            bool bUsingDistributiveProperty = false;
            CNode nodeOut = null;
            if (Factor(addOp, ref nodeOut, ref bUsingDistributiveProperty))
            {
                if (nodeOut is CMultiplyOperation)
                {
                    var node = nodeOut as CMultiplyOperation;
                    // Only a product result is split into factors. A single-node result counts as
                    // failure.
                    foreach (CNode n in node.Children)
                    {
                        factors.Add(n);
                    }

                    return true;
                }
            }

            return false;
        }

        public static bool Factor(CAddOperation additionOp, 
            ref CNode nodeOut, ref bool bUsingDistributiveProperty)
        {
            CVariable nextSmallestVariable = null;

            // Find next smallest variable, if any
            for (int c = 0; c < additionOp.Children.Count; c++)
            {
                CTerm term = additionOp.Children[c] as CTerm;
                // Only a term whose first variable is squared starts factoring. Sums with no
                // squared term return false.
                if (term != null && term.HasVariables() && term.Variables[0].Power == 2)
                {
                    nextSmallestVariable = term.Variables[0].Clone() as CVariable;
                    nextSmallestVariable.Power = 1;
                    break;
                }
            }
            
            if (nextSmallestVariable != null)
            {
                // Try to find A, B, and C if quadratic formula was used
                // a*x^2 + b*x + c = y
                CNumber A = null; CNumber B = null; CNumber C = null;
                long pDegree = 1;
                if (MathUtilities.GetQuadraticFormulaCoefficients(additionOp, 
                    nextSmallestVariable, ref A, ref B, ref C, ref pDegree) && C != null)
                {
                    // Try to find a, b, c, d
                    // (ax + b)(cx + d)
                    long a = 0, b = 0, c = 0, d = 0;
                    if (FactorTrinomial(A, B, C, ref a, ref b, ref c, ref d))
                    {
                        // Create root
                        CMultiplyOperation root = new CMultiplyOperation();
                        CAddOperation leftAdd = new CAddOperation();
                        root.Append(leftAdd);

                        CTerm term = new CTerm();
                        term.Coefficient = new CNumber(a);
                        term.Variables.Add(nextSmallestVariable.Clone() as CVariable);
                        // pDegree is set by GetQuadraticFormulaCoefficients, so the variable is
                        // given that power rather than always 1.
                        term.Variables[0].Power = pDegree;
                        leftAdd.Append(term);
                        leftAdd.Append(new CNumber(b));


                        // Create right factor of root
                        CAddOperation rightAdd = new CAddOperation();
                        root.Append(rightAdd);

                        term = new CTerm();
                        term.Coefficient = new CNumber(c);
                        term.Variables.Add(nextSmallestVariable.Clone() as CVariable);
                        term.Variables[0].Power = pDegree;
                        rightAdd.Append(term);
                        rightAdd.Append(new CNumber(d));

                        // Return result
                        bUsingDistributiveProperty = false;
                        nodeOut = root;
                        return true;
                    }
                }

                // Used as a fallback when the trinomial cannot be factored, and after that
                // succeeds it pulls out x: x^2 + 3x becomes x(...).
                if (additionOp.CanFactorVariableByDistributiveProperty(nextSmallestVariable))
                {
                    // Use distributive property
                    additionOp.FactorVariableByDistributiveProperty(nextSmallestVariable);
                    CMultiplyOperation root = new CMultiplyOperation();
                    root.Append(nextSmallestVariable.Clone());
                    root.Append(additionOp);

                    // Return result
                    bUsingDistributiveProperty = true;
                    nodeOut = root;
                    return true;
                }
            }

            // Incase the factoring logic above does not work
            return false;
        }

        /// <summary>
        /// Returns true if can be factored
        /// </summary>
        public static bool CanFactorMultOpByNum
            (CMultiplyOperation multOp, CNumber number)
        {
            foreach (CNode n in multOp.Children)
            {
                // Any one whole-number child divisible by the number is enough. A whole-number
                // child that is not divisible does not stop the check.
                if (n.IsWholeNumber())
                {
                    CNumber num = n as CNumber;

                    if (n is CTerm)
                        num = (n as CTerm).Coefficient;

                    if (num.IsFactor(number.Value))
                        return true;
                }
                else if (n is CTerm)
                {
                    var term = n as CTerm;
                    // A term counts like a whole number: its coefficient being divisible is
                    // enough, and otherwise the later children are still checked.
                    if (term.Coefficient.IsFactor(number))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true if can be factored
        /// </summary>
        public static bool CanFactorAddOpByNum
            (CAddOperation addOp, CNumber num)
        {
            foreach (CNode node in addOp.Children)
            {
                if (node is CNumber)
                {
                    var number = node as CNumber;
                    if (!number.IsFactor(num.Value))
                        return false;
                }
                else if (node is CTerm)
                {
                    if (!(node as CTerm).Coefficient.IsFactor(num.Value))
                        return false;
                }
                else if (node is CMultiplyOperation)
                {
                    if (CanFactorMultOpByNum(node as CMultiplyOperation, num) == false)
                        return false;
                }
                else
                {
                    // Any other kind of child makes the whole sum unfactorable by a number.
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Extracts common factors from a multiply operation and the term given.
        /// The factors are generated within a term. Returns true when the
        /// factor is not one.
        /// </summary>
        public static bool FindFactorMultOpByTerm
            (CMultiplyOperation multOp, CTerm term, ref CTerm factor)
        {
            // Whatever factor the caller passed in is thrown away. The result is built fresh from
            // every child of the product.
            factor = new CTerm();
            foreach (CNode mult in multOp.Children)
            {
                CTerm multFactor = new CTerm();
                if (mult is CNumber)
                {
                    multFactor.Coefficient = new CNumber
                        (MathUtilities.GreatestCommonDivisor((mult as CNumber), term.Coefficient));
                }
                else if (mult is CTerm)
                {
                    FindFactorTermByTerm(mult as CTerm, term, ref multFactor);
                }
                else if (mult is CMultiplyOperation)
                {
                    FindFactorMultOpByTerm(mult as CMultiplyOperation, term, ref multFactor);
                }
                else if (mult is CRadicalOperation)
                {
                    FindFactorExponentByTerm(mult as CRadicalOperation, term, ref multFactor);
                }

                // A coefficient is multiplied in only if it is not already a factor of the total,
                // so a repeated common number counts once.
                if (!factor.Coefficient.IsFactor(multFactor.Coefficient))
                    factor.Coefficient.Multiply(multFactor.Coefficient);
                if (multFactor.HasVariables())
                {
                    // Only the first variable of each child's factor is collected, and only once
                    // per variable.
                    if (!factor.HasVariable(multFactor.Variables[0]))
                        factor.AddVariable(multFactor.Variables[0].Clone() as CVariable);
                }
            }

            return !factor.IsOne();
        }

        /// <summary>
        /// Finds the greatest common factors of x^(a/b) and term.
        /// Both must contain variables for this to work.
        /// </summary>
        public static bool FindFactorExponentByTerm(CRadicalOperation expOp, CTerm term, ref CTerm factor)
        {
            factor = new CTerm();

            // Only works if we have variables and a fractional exponent and our operand has variables
            if (expOp.Base.HasVariables() &&
                expOp.Exponent is CDivideOperation &&
                term.HasVariables())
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

                    // Find new power for this variable
                    CNumber numClone = num.Clone() as CNumber;
                    // Integer division gives the whole part of the exponent. For x^(7/2) it is 3.
                    CNumber newFrac = numClone.DividedBy(den).Abs(); // Like 2^(3/2) / 2 -> 2^(1/2)
                    // The shared power is the smaller of the exponent's whole part and the term's
                    // power. With x^(7/2) and x^2 it is 2.
                    long gcf = System.Math.Min(newFrac.Value, vTerm.Power);
                    if (gcf > 0)
                    {
                        CVariable var = vTerm.Clone() as CVariable;
                        var.Power = gcf;
                        factor.AddVariable(var);
                    }

                    // Returns true once the variables match, even when no power is shared and the
                    // factor stays empty.
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Finds the factor between term and term factor.
        /// 
        /// Returns true if factor has a variable or coefficient higher than one.
        /// </summary>
        public static bool FindFactorTermByTerm(CTerm term, CTerm termDivisor, ref CTerm factor)
        {
            factor = new CTerm();
            
            CNumber gcf = new CNumber(MathUtilities.GreatestCommonDivisor(term.Coefficient, termDivisor.Coefficient));
            // Keeps the default coefficient when the gcd is one, so IsOne still holds when nothing
            // is shared.
            if (!gcf.IsOne())
            {
                factor.Coefficient = gcf;
            }

            for (int i = 0; i < termDivisor.Variables.Count; i++)
            {
                CVariable factorVariable = termDivisor.Variables[i];
                for (int j = 0; j < term.Variables.Count; j++)
                {
                    CVariable termVariable = term.Variables[j];
                    if (termVariable.CompareTo(factorVariable) == 0)
                    {
                        // The smaller of the two powers is copied, so the factor divides both.
                        factor.AddVariable((termVariable.Power < factorVariable.Power ? termVariable : factorVariable).Clone() as CVariable);
                        j++;
                        break; // Break inner for loop
                    }
                }
            }

            return !factor.IsOne();
        }
    }
}
