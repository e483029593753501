using Dalrania.MathSolver.Visitors;

namespace Dalrania.MathSolver.Rules
{
    /// <summary>
    /// If this equation has no real solutions it has imaginary solutions, and we need to catch it
    /// and display a notification.
    /// </summary>
    public class CHasImaginarySolutionRule : CRule
    {
        #region Construction
        public CHasImaginarySolutionRule()
        {
            TranslatorKey = ETranslatorKey.THE_EQUATION_HAS_AN_IMAGINARY_SOLUTION;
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
            CExpression expLeft = equation.ExpressionLeft;
            CExpression expRight = equation.ExpressionRight;

            // Check to see if either side has an imaginary number
            if (Apply(expLeft) | Apply(expRight))
            {
                // If so, end the solve and show a notification
                equation.IsSolvingEquation = false;
                // A notification with ShowEquation false is raised instead of RaiseChangedEvent,
                // so the step announces no real solution without redisplaying the equation.
                ChangedEventArgs args = new ChangedEventArgs();
                args.RuleName = ETranslatorKey.THE_EQUATION_HAS_AN_IMAGINARY_SOLUTION;
                args.Notification = true;
                args.ShowEquation = false;
                equation.RaiseChangedEvent(args);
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
            return RuleRegistry.Instance.ApplyVisitor<CImaginaryNumberVisitor>(expression);
        }
        #endregion
    }
}
