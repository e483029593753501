/*
 * Solves equations shaped like a·x^n + b·x^m = k with k nonzero. It turns k into the constant c,
 * factors the trinomial with FactorUtility, and rewrites the left side as a product of two
 * binomials set equal to 0. It then forks that product into two equations, one per factor, each
 * equal to 0. The original equation is marked as having candidate answers, and its
 * IsSolvingEquation is cleared.
 */
using System.Linq;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;
using Dalrania.MathSolver.Utilities;

namespace Dalrania.MathSolver.Rules
{
    public class CFactorEquationRule : CRule
    {
        public CFactorEquationRule()
        {
            TranslatorKey = ETranslatorKey.FACTOR_TRINOMIAL;
            CourseFlags = ECourseFlags.ALGEBRA1 | ECourseFlags.GEOMETRY | ECourseFlags.PRE_ALGEBRA;
        }

        public override bool Apply(CEquation equation)
        {
            // 3x - x^2 = 0
            // -x^2 + 3x = 0
            // -x^2 + 3x = 0 - 4
            // a*x^n + b*x = 0

            CExpression expLeft = equation.ExpressionLeft;
            CExpression expRight = equation.ExpressionRight;
            CVariable variable = equation.VariableToSolveFor;

            // lets see if the right is a term or number
            CNumber rNode = null;
            // Only a plain number or a term is accepted on the right, and for a term only its
            // coefficient is tested. Any other right side leaves rNode null, so the rule does not
            // apply.
            if (expRight.RootNode is CNumber)
            {
                rNode = expRight.RootNode as CNumber;
            }
            else if (expRight.RootNode is CTerm)
            {
                rNode = (expRight.RootNode as CTerm).Coefficient;
            }

            //x^2+ 2*x + 3 = 0
            //x^2+ 2*x = 3
            //x^2+ 2*-5*x + 3 = 0
            //x^2+ 6*x + 9 = 0

            // we shouldn't have  more than 2 children
            if (expLeft.RootNode.Children.Count != 2 || rNode == null || rNode.FloatEquals(0))
            {
                return false;
            }

            // we really want x to be on the left
            // -3*x = 2*x^2 - 5.

            CNumber a = null, b = null, c = null;
            long exponent = 1;

            if (MathUtilities.GetQuadraticFormulaCoefficients(expLeft.RootNode, variable, 
                ref a, ref b, ref c, ref exponent) == false)
                return false;

            // When the coefficient helper leaves c null and the right side is a whole number, that
            // number is negated into c. For example, a right side of 3 gives c = -3, so x^2 + 2x =
            // 3 is factored as x^2 + 2x - 3. Any other combination sets c to 0.
            if (c == null && expRight.RootNode.IsWholeNumber())
            {
                c = expRight.RootNode as CNumber;
                if (expRight.RootNode is CTerm)
                {
                    c = (expRight.RootNode as CTerm).Coefficient;
                }

                c = c.Clone().Negate() as CNumber;
            }
            else
            {
                c = new CNumber(0);
            }

            if (c == null)
                return false;

            // -3x = 2x^2
            // x^2 - (-2x) = 0 + 3

            long A=0, B=0, C=0, D=0;
            if (false == FactorUtility.FactorTrinomial(a, b, c,
                ref A, ref B, ref C, ref D))
            {
                return false;
            }

            // wo factored it
            CMultiplyOperation multiply = new CMultiplyOperation();

            CAddOperation add1 = new CAddOperation();
            CTerm term = new CTerm();
            term.Coefficient = new CNumber(A);
            term.Variables.Add(variable.Clone() as CVariable);
            // Both factor terms use the exponent the coefficient helper reported, so they carry
            // that power of the variable instead of always x^1.
            term.Variables[0].Power = exponent;
            add1.Append(term);
            add1.Append(new CNumber(B));

            CAddOperation add2 = new CAddOperation();
            term = new CTerm();
            term.Coefficient = new CNumber(C);
            term.Variables.Add(variable.Clone() as CVariable);
            term.Variables[0].Power = exponent;
            add2.Append(term);
            add2.Append(new CNumber(D));

            multiply.Append(add1);
            multiply.Append(add2);

            multiply.SetDirtyRecursive(true);

            expLeft.RootNode = multiply;
            expRight.RootNode = new CNumber(0);
            equation.HasCandidateAnswers = true;

            RaiseChangedEvent(equation);
            // (3*x - 4)*(x + 5)
            CEquation copy = equation.DeepCopy();

            // Each fork keeps one factor as its left side, with 0 on the right. For (3x - 4)(x +
            // 5) = 0, the first fork is 3x - 4 = 0 and the second is x + 5 = 0.
            copy.ExpressionLeft.RootNode = copy.ExpressionLeft.RootNode.Children[0];

            ForkEquationArgs fork = new ForkEquationArgs();
            fork.equation = copy;
            fork.equationNum = 1;
            equation.RaiseForkEvent(fork);

            CEquation copy2 = equation.DeepCopy();
            copy2.ExpressionLeft.RootNode = copy2.ExpressionLeft.RootNode.Children[1];
            fork = new ForkEquationArgs();
            fork.equation = copy2;
            fork.equationNum = 1;
            equation.RaiseForkEvent(fork);


            equation.IsSolvingEquation = false;
            return true;
        }
    }
}
