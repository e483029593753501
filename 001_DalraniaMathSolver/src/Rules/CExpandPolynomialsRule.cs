using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;
using Dalrania.MathSolver.Utilities;
using Dalrania.MathSolver.Visitors;

namespace Dalrania.MathSolver.Rules
{
    /// <summary>
    /// Expands polynomial products through the polynomial evaluator visitor.
    /// </summary>
    public class CExpandPolynomialsRule : CRule
    {
        public CExpandPolynomialsRule()
        {
            TranslatorKey = ETranslatorKey.ExpandPolynomials;
            CourseFlags = ECourseFlags.Algebra1 | ECourseFlags.Geometry | ECourseFlags.PreAlgebra1;
        }

        public override bool Apply(CEquation equation)
        {
            // Skips an equation whose last rule was factoring, so that expanding does not undo it.
            if (equation.Rule == ETranslatorKey.FactorPolynomial)
                return false;

            return RuleRegistry.Instance.ApplyVisitor<CPolynomialEvaluatorVisitor>(equation);
        }

        public override bool Apply(CExpression expression)
        {
            if (expression.Rule == ETranslatorKey.FactorPolynomial)
                return false;

            if (RuleRegistry.Instance.ApplyVisitor<CPolynomialEvaluatorVisitor>(expression))
            {
                // An expanded expression may not be factored again, which stops expand and factor
                // from looping.
                expression.AllowFactoring = false;
                return true;
            }

            return false;
        }
    }
}
