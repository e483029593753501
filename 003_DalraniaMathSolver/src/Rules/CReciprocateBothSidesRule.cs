/*
 * Flips both fractions of an equation whose two sides are divisions, when the left side has a
 * numeric numerator over exactly the solve-for variable. For example, 3/x = 2/5 becomes x/3 = 5/2.
 * The division nodes are reciprocated where they stand, and neither root is reassigned.
 */
using Dalrania.MathSolver;
using Dalrania.MathSolver.Operations;
using Dalrania.MathSolver.Interfaces;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Visitors;

namespace Dalrania.MathSolver.Rules
{
    public class CReciprocateBothSidesRule : CRule
    {
        public CReciprocateBothSidesRule()
        {
            TranslatorKey = ETranslatorKey.RECIPROCATE_BOTH_SIDES;
            CourseFlags = (ECourseFlags)15;
        }

        public override bool Apply(CEquation equation)
        {
            var exprLeft = equation.ExpressionLeft;
            var exprRight = equation.ExpressionRight;
            var variableToSolveFor = equation.VariableToSolveFor;

            var divideNodeLeft = exprLeft.RootNode as CDivideOperation;
            var divideNodeRight = exprRight.RootNode as CDivideOperation;

            // Both sides must be fractions, so an equation like 3/x = 2 is left alone.
            if (divideNodeLeft == null || divideNodeRight == null)
            {
                return false;
            }

            // Check numerator is number and variable to solve for is in denominator
            if (divideNodeLeft.Numerator.IsNumber() &&
                divideNodeLeft.Denominator.BuilderEquals(variableToSolveFor))
            {
                divideNodeLeft.Reciprocate();
                divideNodeRight.Reciprocate();
                RaiseChangedEvent(equation, true);
                return true;
            }

            return false;
        }
    }
}
