using Dalrania.MathSolver.Visitors;

namespace Dalrania.MathSolver.Rules
{
    /// <summary>
    /// This Rule walks an expression and will identify fractions of any kind and will 
    /// convert any non fractions to fractions and then add them all together.
    /// </summary>
    public class CFractionAdditionRule : CRule
    {
        #region Construction

        public CFractionAdditionRule()
        {
            TranslatorKey = ETranslatorKey.ADD_FRACTIONS;
            CourseFlags = ECourseFlags.ALL;
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Apply rule to an equation.
        /// </summary>
        /// <param name="equation">The equation.</param>
        /// <returns>True if the rule was applied.</returns>
        public override bool Apply(CEquation equation)
        {
            // Both sides are always visited, and one change event covers the combined step.
            if (Apply(equation.ExpressionLeft) | Apply(equation.ExpressionRight))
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
            // Fractions just split over a shared denominator are left alone. Results of a
            // divide-by-term step are also skipped unless they evaluate to a rational number.
            // Because && binds tighter than ||, the rational check applies only to the
            // DivideByTerm case.
            if (expression.Rule == ETranslatorKey.SPLIT_FRACTION ||
                expression.Rule == ETranslatorKey.DIVIDE_BY_TERM && !expression.RootNode.IsResultRationalNumber())
                return false;
            
            return RuleRegistry.Instance.ApplyVisitor<CFractionAdditionVisitor>(expression);
        }
        #endregion
    }
}
