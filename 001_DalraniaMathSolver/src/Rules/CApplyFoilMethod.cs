/*
 * Expands products of binomials with CFoilMethodVisitor on each side of an equation, skipping
 * anything whose Rule is FACTOR_TRINOMIAL. It turns off AllowFactoring on every expression it
 * expands, and CFactorPolynomialRule checks that flag, so it does not factor those expressions
 * back.
 */
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Utilities;
using Dalrania.MathSolver.Visitors;

namespace Dalrania.MathSolver.Rules
{
    public class CApplyFoilMethod : CRule
    {
        public CApplyFoilMethod()
        {
            TranslatorKey = ETranslatorKey.APPLY_FOIL_METHOD;
            CourseFlags = ECourseFlags.ALGEBRA1 | ECourseFlags.GEOMETRY | ECourseFlags.PRE_ALGEBRA;
        }

        public override bool Apply(CEquation equation)
        {
            if (equation.Rule == ETranslatorKey.FACTOR_TRINOMIAL)
                return false;

            // A single | rather than || makes both sides run even when the left side has already
            // changed.
            if (Apply(equation.ExpressionLeft) | Apply(equation.ExpressionRight))
            {
                this.RaiseChangedEvent(equation);
                return true;
            }

            return false;
        }

        public override bool Apply(CExpression expression)
        {
            if (expression.Rule == ETranslatorKey.FACTOR_TRINOMIAL)
                return false;

            if (RuleRegistry.Instance.ApplyVisitor<CFoilMethodVisitor>(expression))
            {
                expression.AllowFactoring = false;
                return true;
            }

            return false;
        }
    }
}
