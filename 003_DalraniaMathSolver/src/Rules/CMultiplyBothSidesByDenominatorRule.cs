using System;
using System.Linq;
using Dalrania.MathSolver;
using Dalrania.MathSolver.Operations;
using Dalrania.MathSolver.Interfaces;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Visitors;

namespace Dalrania.MathSolver.Rules
{
    /// <summary>
    /// Rewrites ax = p/q as q*ax = p when the right side evaluates to a number.
    /// </summary>
    public class CMultiplyBothSidesByDenominatorRule : CRule
    {
        public CMultiplyBothSidesByDenominatorRule()
        {
            TranslatorKey = ETranslatorKey.MULTIPLY_BOTH_SIDES_BY_DENOMINATOR;
            CourseFlags = (ECourseFlags)15;
        }

        public override bool Apply(CEquation equation)
        {
            var leftExpression = equation.ExpressionLeft;
            var rightExpression = equation.ExpressionRight;
            var variableToSolveFor = equation.VariableToSolveFor;

            // Check left hand side is just a term
            if (leftExpression.RootNode is CTerm == false)
            {
                return false;
            }

            // Check right hand side is just a divide/fraction operation
            if (rightExpression.RootNode is CDivideOperation == false)
            {
                return false;
            }

            // Check right hand side result is just a number
            if (rightExpression.RootNode.IsResultNumber() == false)
            {
                return false;
            }

            // Multiply the denominator by the left hand side

            CTerm term = leftExpression.RootNode as CTerm;

            // A coefficient of 1 leaves the step to other rules.
            if(term.Coefficient.CompareTo(new CNumber(1)) == 0)
            {
                return false;
            }

            CDivideOperation division = rightExpression.RootNode as CDivideOperation;

            CMultiplyOperation multiply = new CMultiplyOperation();
            multiply.Append(division.Denominator);
            multiply.Append(term);

            // Set all of the denominator dirty
            division.Denominator.SetDirtyRecursive(true);

            leftExpression.RootNode = multiply;

            rightExpression.RootNode = division.Numerator;

            RaiseChangedEvent(equation, true);

            return true;
        }
    }
}
