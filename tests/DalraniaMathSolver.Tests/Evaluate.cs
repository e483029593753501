/*
 * Computes a plain double value of an expression tree so tests can compare a problem with the
 * solver's answer numerically. Text parses a string with the expression builder and hands its root
 * to Node, which recurses over the node types, putting one value in for every variable.
 */
using System;
using System.Linq;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Tests
{
    /// <summary>
    /// Numeric value of an expression tree with every variable set to one value; NaN or infinity
    /// where it is undefined.
    /// </summary>
    public static class Evaluate
    {
        public static double Text(string sExpression, double dValue)
        {
            return Node(new CExpressionBuilder().BuildExpression(sExpression).RootNode, dValue);
        }

        public static double Node(CNode node, double dValue)
        {
            switch (node)
            {
                case CTerm term:
                    // A term is its coefficient times each variable raised to its power; with no
                    // variables Aggregate returns its seed 1.0, leaving just the coefficient.
                    return term.Coefficient.Value * term.Variables.Aggregate(1.0, (d, v) => d * Node(v, dValue));
                // Matched ahead of CVariable, so a symbolic constant is valued as π to its power
                // rather than as the variable value.
                case CSymbolicConstant constant:
                    return Math.Pow(Math.PI, constant.Power);
                case CVariable variable:
                    return Math.Pow(dValue, variable.Power);
                case CNumber number:
                    return number.Value;
                case CDecimal dec:
                    return dec.Value;
                case CAddOperation add:
                    return add.Children.Sum(n => Node(n, dValue));
                case CMultiplyOperation multiply:
                    return multiply.Children.Aggregate(1.0, (d, n) => d * Node(n, dValue));
                case CDivideOperation divide:
                    // These are double operations, so a zero denominator gives infinity or NaN
                    // instead of throwing.
                    return Node(divide.Numerator, dValue) / Node(divide.Denominator, dValue);
                case CNegateOperation negate:
                    return -Node(negate.Child, dValue);
                case CAbsValueOperation abs:
                    return Math.Abs(Node(abs.Child, dValue));
                case CRadicalOperation radical:
                    // Math.Pow of a negative base with exponent 0.5 gives NaN, which callers read
                    // as undefined.
                    return Math.Pow(Node(radical.Base, dValue), Node(radical.Exponent, dValue));
                case CProperFractionOperation mixed:
                    // The fraction is added away from zero: coefficient -2 with fraction 1/2 gives
                    // -2.5, not -1.5.
                    double dFraction = Node(mixed.Fraction, dValue);
                    return mixed.Coefficient.Value < 0 ? mixed.Coefficient.Value - dFraction : mixed.Coefficient.Value + dFraction;
            }
            // Node types not listed throw, so a test fails outright rather than comparing a wrong
            // number.
            throw new ArgumentException("Cannot evaluate " + node.GetType().Name);
        }

        /// <summary>
        /// Equal to 1 part in 1000, the rounding of a 5-place decimal answer.
        /// </summary>
        public static bool Close(double a, double b)
        {
            // The tolerance is absolute below 1 and relative above it: Close(0.5, 0.5009) holds
            // since 0.0009 ≤ 0.001, and Close(1000, 1000.9) holds since 0.9 ≤ 1.0009; a NaN never
            // compares close.
            return Math.Abs(a - b) <= 1e-3 * Math.Max(1, Math.Max(Math.Abs(a), Math.Abs(b)));
        }
    }
}
