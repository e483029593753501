/*
 * Multiplies both sides of an equation by -1 and swaps its relation. It acts when the left side is
 * a negated absolute value, or when it is a term holding the solve-for variable with coefficient
 * -1 and the right side is free of that variable. Apply only decides whether the rule fits;
 * NegateBothSides performs the rewrite, and Apply raises the changed event afterwards.
 */
using Dalrania.MathSolver;
using Dalrania.MathSolver.Operations;
using Dalrania.MathSolver.Interfaces;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Visitors;

namespace Dalrania.MathSolver.Rules
{
    public class CNegateBothSidesRule : CRule
    {
        public CNegateBothSidesRule()
        {
            TranslatorKey = ETranslatorKey.NEGATE_BOTH_SIDES;
            CourseFlags = (ECourseFlags)15;
        }

        public override bool Apply(CEquation equation)
        {
            var exprLeft = equation.ExpressionLeft;
            var exprRight = equation.ExpressionRight;
            var variableToSolveFor = equation.VariableToSolveFor;

            // Check if the left hand side is a negate operation with a child abs value
            if (exprLeft.RootNode is CNegateOperation)
            {
                var negateOp = exprLeft.RootNode as CNegateOperation;
                if (negateOp != null && negateOp.Child is CAbsValueOperation)
                {
                    NegateBothSides(equation);
                    RaiseChangedEvent(equation, true);

                    return true;
                }
            }
            // Check if the left hand side is a term
            else if (exprLeft.RootNode is CTerm)
            {
                var term = (exprLeft.RootNode as CTerm);
                // The rule is rejected when the left term lacks the variable, when it is already a
                // single variable with coefficient 1 (such as x), or when the right side also
                // holds the variable.
                if (!term.HasVariable(variableToSolveFor) ||
                   (term.Coefficient.FloatEquals(1) && term.Variables.Count == 1) ||
                   exprRight.HasVariable(variableToSolveFor))
                {
                    return false;
                }

                // Print NegateBothSides only when term is negated
                // Else it is taken care of by SwapBothSides
                if (term.Coefficient.FloatEquals(-1))
                {
                    // For example, -x = 5 becomes x = -5.
                    NegateBothSides(equation);
                    RaiseChangedEvent(equation, true);

                    return true;
                }
            }

            return false;
        }

        public void NegateBothSides(CEquation equation)
        {
            equation.ExpressionLeft.RootNode = equation.ExpressionLeft.RootNode.Negate();

            equation.ExpressionRight.RootNode = equation.ExpressionRight.RootNode.Negate();

            // Negating both sides of an inequality reverses its direction, which is why the
            // relation is swapped after both sides are rewritten.
            equation.SwapRelation();
        }
    }
}
