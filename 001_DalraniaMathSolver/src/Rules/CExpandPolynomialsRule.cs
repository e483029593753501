/*
 * Expands polynomial products with CPolynomialEvaluatorVisitor, skipping any equation or
 * expression whose Rule is FACTOR_TRINOMIAL.
 */
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;
using Dalrania.MathSolver.Utilities;
using Dalrania.MathSolver.Visitors;

namespace Dalrania.MathSolver.Rules
{
    public class CExpandPolynomialsRule : CRule
    {
        public CExpandPolynomialsRule()
        {
            TranslatorKey = ETranslatorKey.EXPAND_POLYNOMIALS;
            CourseFlags = ECourseFlags.ALGEBRA1 | ECourseFlags.GEOMETRY | ECourseFlags.PRE_ALGEBRA;
        }

        public override bool Apply(CEquation equation)
        {
            if (equation.Rule == ETranslatorKey.FACTOR_TRINOMIAL)
                return false;

            // At equation level the visitor runs on the whole equation and its result is returned
            // directly. Unlike the expression overload, this path raises no change event and
            // leaves AllowFactoring untouched.
            return RuleRegistry.Instance.ApplyVisitor<CPolynomialEvaluatorVisitor>(equation);
        }

        public override bool Apply(CExpression expression)
        {
            if (expression.Rule == ETranslatorKey.FACTOR_TRINOMIAL)
                return false;

            if (RuleRegistry.Instance.ApplyVisitor<CPolynomialEvaluatorVisitor>(expression))
            {
                expression.AllowFactoring = false;
                return true;
            }

            return false;
        }
    }
}
