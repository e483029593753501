/*
 * Holds the switch for radical multiplication and a rule that runs the registry's
 * CMultiplyTermsVisitor over each side of an equation. A side counts as changed only when the
 * visitor reports Changed. That side's Rule is then set to the rule's TranslatorKey, and the
 * equation raises one changed event for both sides.
 */
using Dalrania.MathSolver.Visitors;

namespace Dalrania.MathSolver.Rules
{
    public class CMuliplyTermsRuleConfig : CRuleConfig
    {
        public bool MultiplyRadicals { get; set; }

        public CMuliplyTermsRuleConfig()
        {
        }
    }

	public class CMultiplyTermsRule : CRule
	{
        private CMuliplyTermsRuleConfig Config
        {
            get
            {
                return RuleConfig as CMuliplyTermsRuleConfig;
            }

            set
            {
                RuleConfig = value;
            }
        }

        public CMultiplyTermsRule()
        {
            Config = new CMuliplyTermsRuleConfig();
            Config.MultiplyRadicals = true;

            TranslatorKey = ETranslatorKey.MULTIPLY_TERMS;
            CourseFlags = ECourseFlags.PRE_ALGEBRA | ECourseFlags.ALGEBRA1 | ECourseFlags.ALGEBRA2 | ECourseFlags.GEOMETRY;
        }

		public override bool Apply(CEquation equation)
		{
			// Using | rather than || means both sides are simplified in the same call, even when
			// the left side already changed.
			if (Apply(equation.ExpressionLeft) | Apply(equation.ExpressionRight))
			{
				RaiseChangedEvent(equation, true);
				return true;
			}

			return false;
		}

		public override bool Apply(CExpression expression)
		{
            // Radical multiplication is on by default in this rule, unlike the visitor's own
            // default of false. As in CMultiplyRadicalsRule, radicals just separated are not
            // multiplied back.
            CMultiplyTermsVisitor cmVisitor = VisitorRegistry.Instance.GetVisitor<CMultiplyTermsVisitor>();
            cmVisitor.MultiplyRadicals = Config.MultiplyRadicals && expression.Rule != ETranslatorKey.SEPARATE_RADICAL_TERMS;

            // The visitor can return a different node than the old root, for example a single term
            // in place of a multiply, so its result replaces RootNode.
            expression.RootNode = expression.RootNode.Accept(cmVisitor);

            if (!cmVisitor.Changed)
            {
                return false;
            }

			expression.Rule = TranslatorKey;
			return true;
		}
	}
}
