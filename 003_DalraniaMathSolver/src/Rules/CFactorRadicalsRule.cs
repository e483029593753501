using System.Linq;

namespace Dalrania.MathSolver.Rules
{
    /// <summary>
    /// This rule factors an expression that has a radical in the numerator or denominator if it’s perfect. 
    /// The factored expression is then simplified where possible to improve our “show steps.”
    /// </summary>
    public class CFactorRadicalsRule: CRule
    {

        #region Construction

        public CFactorRadicalsRule()
        {
            TranslatorKey = ETranslatorKey.FACTOR_RADICALS;
            CourseFlags = ECourseFlags.ALL;
        }
        #endregion

        #region Overrides
        public override bool Apply(CEquation equation)
        {
            // Skip the equation if we got here from CIsolateVariableOnCriticalValue
            if(equation.Rule == ETranslatorKey.ISOLATE_VARIABLE_ON_CRITICAL_VALUE)
                return false;

            // | rather than || so radicals on both sides are factored in the same step.
            if(Apply(equation.ExpressionLeft) | Apply(equation.ExpressionRight))
            {
                RaiseChangedEvent(equation);
                return true;
            }
            return false;
        }


        /// <summary>
        /// Apply rule to an expression.
        /// </summary>
        /// <param name="expression">The expression.</param>
        /// <returns>True if the rule was applied.</returns>
        public override bool Apply(CExpression expression)
        {
            // Expressions coming from the critical-value isolation step are skipped here too,
            // since this overload can be called without going through Apply(CEquation).
            if(expression.Rule == ETranslatorKey.ISOLATE_VARIABLE_ON_CRITICAL_VALUE)
                return false;
            
            // The visitor is found by its name string, not by type, so renaming
            // CFactorRadicalsVisitor breaks this lookup without a compile error.
            return RuleRegistry.Instance.ApplyVisitor("CFactorRadicalsVisitor", expression);
        }
        #endregion
    }
}
