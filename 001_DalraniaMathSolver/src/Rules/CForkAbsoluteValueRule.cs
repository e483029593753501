/*
 * Removes an absolute value that makes up a whole side of an equation by splitting the equation in
 * two: one with the inner expression as it is, and one with it negated. If only the right side is
 * an absolute value, the sides are swapped first, so the rest of the method always works on the
 * left.
 */
using Dalrania.MathSolver.Operations;
using Dalrania.MathSolver.Nodes;

namespace Dalrania.MathSolver.Rules
{
    public class CForkAbsoluteValueRule : CRule
    {
        public CForkAbsoluteValueRule()
        {
            TranslatorKey = ETranslatorKey.REMOVE_ABSOLUTE_VALUE;
            CourseFlags = ECourseFlags.ALGEBRA1 | ECourseFlags.GEOMETRY | ECourseFlags.PRE_ALGEBRA;
        }

        public override bool Apply(CEquation equation)
        {
            CExpression expLeft;

            if ( equation.ExpressionLeft.RootNode is CAbsValueOperation )
            {
                // do nothing
            }
            else if ( equation.ExpressionRight.RootNode is CAbsValueOperation )
            {
                // switch left & right
                expLeft = equation.ExpressionRight;
                equation.ExpressionRight = equation.ExpressionLeft;
                equation.ExpressionLeft = expLeft;
            }
            else
            {
                return false;
            }

            expLeft = equation.ExpressionLeft;
            CExpression expRight = equation.ExpressionRight;
            CVariable variable = equation.VariableToSolveFor;

            equation.HasCandidateAnswers = true;

            ChangedEventArgs arg = new ChangedEventArgs();
            arg.RuleName = TranslatorKey;
            arg.ShowEquation = false;
            // The change is announced with ShowEquation off, before either fork is raised.
            equation.RaiseChangedEvent(arg);

            // fork for positive
            CEquation copy = equation.DeepCopy();
            // For |2x - 1| = 5, the first fork is 2x - 1 = 5 and the second is -(2x - 1) = 5. Each
            // fork is built from its own deep copy, so the two branches share no nodes.
            copy.ExpressionLeft.RootNode = copy.ExpressionLeft.RootNode.Children[0];

            ForkEquationArgs fork = new ForkEquationArgs();
            fork.equation = copy;
            fork.equationNum = 1;
            equation.RaiseForkEvent(fork);

            CEquation copy2 = equation.DeepCopy();

            CNegateOperation neg = new CNegateOperation();
            neg.Child = copy2.ExpressionLeft.RootNode.Children[0];
            copy2.ExpressionLeft.RootNode = neg;
            fork = new ForkEquationArgs();
            fork.equation = copy2;
            fork.equationNum = 2;
            equation.RaiseForkEvent(fork);

            equation.IsSolvingEquation = false;
            return true;
        }
    }
}
