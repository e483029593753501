/*
 * Solves an equation of the form x^n = c. It lowers the left variable's power to 1 and wraps the
 * right side in a radical with exponent 1/n, then forks the result for further solving. One fork
 * always carries the principal root. When negative roots are enabled in the configuration, a
 * second fork with a negated right side is raised for an even power or a right side whose sign is
 * not positive. The original equation stops solving afterwards.
 */
using System;
using Dalrania.MathSolver;
using Dalrania.MathSolver.Operations;
using Dalrania.MathSolver.Interfaces;
using Dalrania.MathSolver.Nodes;

namespace Dalrania.MathSolver.Rules
{
    public class CTakeSquareRootOfBothSides : CRule
    {
        public CTakeSquareRootOfBothSides()
        {
            TranslatorKey = ETranslatorKey.TAKE_SQUARE_ROOT_OF_BOTH_SIDES;
            CourseFlags = (ECourseFlags)15;
        }

        public override bool Apply(CEquation equation)
        {
            var exprLeft = equation.ExpressionLeft;
            var exprRight = equation.ExpressionRight;
            var variableToSolveFor = equation.VariableToSolveFor;

            CVariable variable;
            // The left side may be a bare variable, or a term with exactly one variable and
            // coefficient 1. Terms such as 3x^2 or xy are rejected.
            var term = exprLeft.RootNode as CTerm;
            variable = exprLeft.RootNode as CVariable;

            // Ensure the left hand side is a single variable
            if (term != null)
            {
                if (term.Variables.Count != 1 || term.Coefficient.CompareTo(1) != 0)
                {
                    return false;
                }
                variable = term.Variables[0];
            }

            // Ensure there is a variable and it's power is greater than 1
            if (variable == null || variable.Power < 2)
            {
                return false;
            }

            // Sign and parity are captured before the right side is replaced by the radical.
            bool rhs_positive = exprRight.RootNode.IsSignPositive();
            bool evenPower = (variable.Power % 2 == 0);

            CRadicalOperation radical = new CRadicalOperation();
            radical.Base = exprRight.RootNode;

            CDivideOperation divide = new CDivideOperation();
            divide.Numerator = new CNumber(1);
            divide.Denominator = new CNumber(variable.Power);
            // The exponent is the fraction 1/n, so x^3 = 8 gives x = 8^(1/3).
            radical.Exponent = divide;

            exprRight.RootNode = radical;
            // variable is the node inside the left side, so this assignment edits the left side in
            // place.
            variable.Power = 1;

            // Raise the rule changed event
            var f = new ChangedEventArgs();
            f.RuleName = ETranslatorKey.TAKE_SQUARE_ROOT_OF_BOTH_SIDES;
            f.ShowEquation = false;
            equation.RaiseChangedEvent(f);

            // Solve the equation
            CEquation newEquation = equation.DeepCopy();

            var e = new ForkEquationArgs();
            e.equation = newEquation;
            e.equationNum = 1;
            equation.RaiseForkEvent(e);

            if (CMathSolver.Config.UseNegativeSquareRoot)
            {
                CEquation newEquation2 = equation.DeepCopy();
                // For an odd power with a negative right side, the radicand is negated before the
                // whole root is negated. Trace: x^3 = -8 gives -(8^(1/3)), which is -2.
                if (!evenPower && !rhs_positive)
                {
                    var radicand = newEquation2.ExpressionRight.RootNode as CRadicalOperation;
                    radicand.Base = radicand.Base.Negate();
                }
                
                var negateOperation = new CNegateOperation();
                negateOperation.Child = newEquation2.ExpressionRight.RootNode;
                newEquation2.ExpressionRight.RootNode = negateOperation;

                // An odd power with a positive right side has a single real root, so the second
                // copy is built but not forked. x^3 = 8 yields one fork, while x^2 = 9 yields two.
                if (evenPower || !rhs_positive)
                {
                    e = new ForkEquationArgs();
                    e.equation = newEquation2;
                    e.equationNum = 2;
                    equation.RaiseForkEvent(e);
                }
            }

            equation.IsSolvingEquation = false;

            return true;
        }
    }
}
