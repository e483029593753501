namespace Dalrania.MathSolver.Rules
{
    /// <summary>
    /// A simplification rule that can be limited to certain courses and reports each step through
    /// the equation's changed event.
    /// </summary>
    public class CRule
    {
        public ETranslatorKey TranslatorKey { get; set; }
        public CRuleConfig RuleConfig { get; set; }
        public ECourseFlags CourseFlags { get; set; }

        /// <summary>
        /// Some rules are matched with large scale rules, such as with the Absolute Value rule, and because of this,
        /// it makes the individual calculations appear redundant, so display rule can be set to false for that rule.
        /// </summary>
        public bool DisplayRule { get; set; }

        public CRule()
        {
            DisplayRule = true;
        }

        /// <summary>
        /// CourseFlags is a bit set; the rule applies when it shares any flag with the course.
        /// </summary>
        public bool AppliesToCourse(ECourseFlags course)
        {
            if ((CourseFlags & course) == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The base rule changes nothing; subclasses override both overloads.
        /// </summary>
        public virtual bool Apply(CEquation equation)
        {
            return false;
        }

        public virtual bool Apply(CExpression expression)
        {
            return false;
        }

        public void RaiseChangedEvent(CEquation equation, bool bMakeDirty = true)
        {
            ChangedEventArgs chgEvent = new ChangedEventArgs();
            chgEvent.RuleName = TranslatorKey;
            chgEvent.MakeDirty = bMakeDirty;

            equation.RaiseChangedEvent(chgEvent);
        }

        public virtual void Reset()
        {
        }
    }
}
