/*
 * Static numeric helpers: a tolerance comparison for doubles, extraction of quadratic-form
 * coefficients from an addition node, and greatest common divisor and least common multiple for
 * longs and CNumbers. The CNumber overloads take absolute values and then use the same logic as
 * the long versions.
 */
using Dalrania.MathSolver.Nodes;
using System;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Utilities
{
    public class MathUtilities
    {
        /// <summary>
        /// Equal when a lies strictly within 0.0001 of b: 1.00005 equals 1, while 1.0002 does not.
        /// </summary>
        public static bool FloatEquals(double a, double b)
        {
            if (a > b - 0.0001 && a < b + 0.0001)
            {
                return true;
            }
            return false;
        }

        /// Will see if the node passed in is a valid polynomial equation and
        /// attempt to grab the proper coefficients A, B, and C of the equation
        /// Ax^2 + Bx + C if it is a valid polynomial. Return true if it is.
        public static bool GetQuadraticFormulaCoefficients(CNode node, CVariable variableToSolveFor, ref CNumber a, ref CNumber b, ref CNumber c, ref long power)
        {
            // Accepts a sum of two or three children in which the first two are single-variable
            // terms in the solve variable, the first term's power is twice the second's, and an
            // optional third child is a number. 3x^4 + 2x^2 + 5 gives a=3, b=2, c=5 and power=2.
            // Nothing is written on failure; on success c is set to null first and only filled
            // when there is a constant.
            if (node is CAddOperation)
            {
                if (node.Children.Count == 2 || node.Children.Count == 3)
                {
                    CAddOperation add = node as CAddOperation;
                    CTerm a_term = add.Children[0] as CTerm;
                    CTerm b_term = add.Children[1] as CTerm;
                    
                    if(a_term == null || b_term == null)
                    {
                        return false;
                    }
                    if(a_term.Variables.Count != 1 || b_term.Variables.Count != 1)
                    {
                        return false;
                    }
                    if (a_term.Variables.Count != 1 || 
                        !a_term.Variables[0].HasVariable(variableToSolveFor) ||
                        !b_term.Variables[0].HasVariable(variableToSolveFor) ||
                        a_term.Variables[0].Power != b_term.Variables[0].Power * 2)
                    {
                        return false;
                    }

                    // If the add has three children, it should be number
                    if (add.Children.Count == 3)
                    {
                        if (!add.Children[2].IsNumber())
                        {
                            return false;
                        }
                    }

                    // Ok! we hit the threshold. Full house.
                    a = a_term.Coefficient;
                    b = b_term.Coefficient;
                    power = b_term.Variables[0].Power;

                    // C stays null unless there is a constant term
                    c = null;
                    if(node.Children.Count == 3)
                    {
                        // A CTerm constant contributes its coefficient, and a plain number is used
                        // directly.
                        c = node.Children[2] as CNumber;
                        if (node.Children[2] is CTerm)
                        {
                            c = (node.Children[2] as CTerm).Coefficient;
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        public static long GreatestCommonDivisor(long a, long b)
        {
            // Works on absolute values; Math.Abs throws OverflowException for long.MinValue. If
            // either input is zero the result is 1, so (0, 6) gives 1. Otherwise Euclid's loop
            // runs: (12, 18) goes through (18, 12) and (12, 6) and returns 6.
            a = Math.Abs(a);
            b = Math.Abs(b);

            // Handle zero next
            if (a == 0 || b == 0)
            {
                return 1;
            }
            if (a == b)
            {
                return a;
            }

            // And now, ordered.
            if (b > a && b % a == 0)
            {
                return a;
            }


            long mod = 0;
            long gcd = 0;
            while (b != 0)
            {
                gcd = b;
                mod = a % b;
                a = gcd;
                b = mod;
            }
            return gcd;
        }

        public static long GreatestCommonDivisor(CNumber numA, CNumber numB)
        {
            long a = Math.Abs(numA.Value);
            long b = Math.Abs(numB.Value);

            return GreatestCommonDivisor(a, b);
        }

        public static long LeastCommonMultiple(long a, long b)
        {
            // Divides one operand by the gcd before multiplying to keep the product small, and
            // checked throws OverflowException if the result still does not fit in a long. 4 and 6
            // give 4/2=2, then 2*6=12. A zero operand makes the gcd 1, so the result is 0.
            a = Math.Abs(a);
            b = Math.Abs(b);
            a = a / GreatestCommonDivisor(new CNumber(a), new CNumber(b));
            return checked(a * b);
        }

        public static CNumber LeastCommonMultiple(CNumber numA, CNumber numB)
        {
            long a = Math.Abs(numA.Value);
            long b = Math.Abs(numB.Value);
            a = a / GreatestCommonDivisor(new CNumber(a), new CNumber(b));
            return new CNumber(checked(a * b));
        }
    }
}
