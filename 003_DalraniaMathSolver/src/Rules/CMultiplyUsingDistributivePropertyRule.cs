/*
 * Expands products over sums on each side of an equation, then regroups the resulting additions.
 */
namespace Dalrania.MathSolver.Rules
{
	using Dalrania.MathSolver.Nodes;
	using Dalrania.MathSolver.Visitors;
	public class CMultiplyUsingDistributivePropertyRule : CRule
	{
		public CMultiplyUsingDistributivePropertyRule()
		{
			base.TranslatorKey = ETranslatorKey.MULTIPLY_USING_DISTRIBUTIVE_PROPERTY;
			base.CourseFlags = ECourseFlags.ALL;
		}
		public override bool Apply(CEquation equation)
		{
			// The single | evaluates both sides even when the left one changes.
			if (this.Apply(equation.ExpressionLeft) | this.Apply(equation.ExpressionRight))
			{
				base.RaiseChangedEvent(equation, true);
				return true;
			}
			return false;
		}
		public override bool Apply(CExpression expression)
		{
			if (RuleRegistry.Instance.ApplyVisitor<CDistributiveMultiplicationVisitor>(expression))
			{
				// After an expansion the expression is marked to disallow factoring. If the
				// addition collector visitor is registered, its result replaces the root; if it is
				// missing, a change is still reported.
				expression.AllowFactoring = false;
				CNodeVisitor visitor = VisitorRegistry.Instance.GetVisitor("CAdditionCollectorVisitor");
				if (visitor != null)
				{
					expression.RootNode = expression.RootNode.Accept(visitor);
				}
				return true;
			}
			return false;
		}
	}
}
