using Dalrania.MathSolver;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Interfaces;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Rules
{
    /// <summary>
    /// Moves the variable to the left, either when it is only on the right, or when both sides hold
    /// it and only the right is a radical.
    /// </summary>
    public class CSwapBothSidesRule : CRule
    {
        public CSwapBothSidesRule()
        {
            TranslatorKey = ETranslatorKey.SWAP_BOTH_SIDES_OF_EQUATION;
            CourseFlags = (ECourseFlags)15;
        }

        public override bool Apply(CEquation equation)
        {
            var exprLeft = equation.ExpressionLeft;
            var exprRight = equation.ExpressionRight;
            var variableToSolveFor = equation.VariableToSolveFor;

            // Make sure that the variable to solve for is on the right hand side and 
            // ensure that the left hand side is not a radical such as 2^(1/2)
            if ((!exprLeft.HasVariable(variableToSolveFor) && exprRight.HasVariable(variableToSolveFor)) ||
               (exprLeft.HasVariable(variableToSolveFor) && exprRight.HasVariable(variableToSolveFor) && 
               !(exprLeft.RootNode is CRadicalOperation) && exprRight.RootNode is CRadicalOperation))
            {
                equation.SwapExpressions();
                // Passes false, unlike the other rules, so the swap is reported differently.
                RaiseChangedEvent(equation, false);

                return true;
            }

            return false;
        }
    }
}
