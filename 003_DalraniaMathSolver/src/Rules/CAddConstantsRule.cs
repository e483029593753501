using Dalrania.MathSolver.Visitors;

namespace Dalrania.MathSolver.Rules
{
    /// <summary>
    /// A rule we use to add the various constants in an expression.
    /// </summary>
    public class CAddConstantsRule : CRule
    {
        #region Members
        /// <summary>
        /// Does any part of this expression contain all negative terms
        /// such as (-2 + -2) so we wind up with a different sign logic.
        /// </summary>
        private bool AllNegativeTerms = false;
        #endregion

        #region Construction
        public CAddConstantsRule()
        {
            TranslatorKey = ETranslatorKey.ADD_CONSTANTS;
            CourseFlags = ECourseFlags.ALL;
        }
        #endregion

        #region Overrides
        public override void Reset()
        {
            TranslatorKey = ETranslatorKey.ADD_CONSTANTS;
        }     

        /// <summary>
        /// Applies the rule to the equation.
        /// </summary>
        /// <param name="equation">The equation to apply the rule to.</param>
        /// <returns>True if this rule could be applied.</returns>
        public override bool Apply(CEquation equation)
        {
            // Starts true and is only cleared by an expression whose constants were not all
            // negative. Both sides therefore need all-negative sums for the AllNegatives wording.
            AllNegativeTerms = true;

            // The non-short-circuit | makes both sides get simplified in one step even when the
            // left side already changed.
            if (Apply(equation.ExpressionLeft) | Apply(equation.ExpressionRight))
            {
                if (AllNegativeTerms)
                {
                    TranslatorKey = ETranslatorKey.SUBTRACT_CONSTANTS;
                }
                else
                {
                    TranslatorKey = ETranslatorKey.ADD_CONSTANTS;
                }

            	// Only one change event is raised for the whole equation, after both sides are
            	// done.
            	RaiseChangedEvent(equation);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Applies the rule to the expression.
        /// </summary>
        /// <param name="expression">The expression.</param>
        /// <returns>True if this rule could be applied.</returns>
        public override bool Apply(CExpression expression)
        {
            // The registry hands out a shared visitor instance, so its AllNegativeTerms flag is
            // read from the run that ApplyVisitor just made.
            CAddConstantsVisitor visitor = VisitorRegistry.Instance.GetVisitor<CAddConstantsVisitor>();

            if (RuleRegistry.Instance.ApplyVisitor<CAddConstantsVisitor>(expression))
            {
                if (!visitor.AllNegativeTerms)
                {
                    AllNegativeTerms = false;
                }
                else
                {
                    // The key is switched here as well as in Apply(CEquation), so a caller
                    // applying only an expression still gets the all-negatives key.
                    TranslatorKey = ETranslatorKey.SUBTRACT_CONSTANTS;
                }
                return true;
            }
            return false;
        }
        #endregion
    }
}
