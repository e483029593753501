/*
 * Factors polynomials on either side of an equation with the shared CFactorPolynomialVisitor. On
 * each call it changes its own TranslatorKey to tell a common-variable factoring (FACTOR_VARIABLE)
 * from a trinomial factoring. Reset puts the key back to FACTOR_TRINOMIAL.
 */
using Dalrania.MathSolver.Visitors;
using Dalrania.MathSolver.Operations;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Interfaces;

namespace Dalrania.MathSolver.Rules
{
    public class CFactorPolynomialRule : CRule
    {
        public CFactorPolynomialRule()
        {
            TranslatorKey = ETranslatorKey.FACTOR_TRINOMIAL;
            CourseFlags = ECourseFlags.ALGEBRA1 | ECourseFlags.GEOMETRY | ECourseFlags.PRE_ALGEBRA;
        }

        public override void Reset()
        {
            TranslatorKey = ETranslatorKey.FACTOR_TRINOMIAL;
            return;
        }

        public override bool Apply(CEquation equation)
        {
            CExpression expLeft = equation.ExpressionLeft;
            CExpression expRight = equation.ExpressionRight;

            bool changed = false;

            // Both sides are always tried. When both change, the key left in place is the one set
            // by the right side.
            if (Apply(expLeft) == true)
                changed = true;

            if (Apply(expRight) == true)
                changed = true;

            if( changed)
            {
                RaiseChangedEvent(equation);
                return true;
            }
            return false;
        }

        public override bool Apply(CExpression expression)
        {
            // Expressions that CApplyFoilMethod or CExpandPolynomialsRule have just expanded have
            // AllowFactoring off and are skipped here.
            if (expression.AllowFactoring == false)
            {
                return false;
            }

            CFactorPolynomialVisitor visitor = VisitorRegistry.Instance.GetVisitor<CFactorPolynomialVisitor>();
            // The visitor's result replaces the root, but the visitor's Changed flag, not the
            // returned node, decides whether the rule applied.
            expression.RootNode = expression.RootNode.Accept(visitor);

            if (visitor.Changed == false)
            {
                return false;
            }

            if (visitor.UsingDistributiveProperty)
            {
                TranslatorKey = ETranslatorKey.FACTOR_VARIABLE;
            }
            else
            {
                TranslatorKey = ETranslatorKey.FACTOR_TRINOMIAL;
            }

            return true;
        }
    }
}
