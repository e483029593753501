/*
 * Moves every addend of a left-side sum that lacks the solve-for variable to the right side,
 * negated, as in x + 3 = 5 becoming x = 5 + (-3). The right root is reused if it is already a sum,
 * or wrapped in a new one otherwise.
 */
namespace Dalrania.MathSolver.Rules
{
	using Dalrania.MathSolver.Nodes;
	using Dalrania.MathSolver.Operations;
	using System;
	using System.Collections.Generic;
	public class CMoveTermsToRightRule : CRule
	{
		public CMoveTermsToRightRule()
		{
			base.TranslatorKey = ETranslatorKey.MOVE_TERMS_TO_RIGHT;
			base.CourseFlags = ECourseFlags.ALL;
		}
		public override bool Apply(CEquation equation)
		{
			CExpression expressionLeft = equation.ExpressionLeft;
			CExpression expressionRight = equation.ExpressionRight;
			CVariable variableToSolveFor = equation.VariableToSolveFor;
			if (expressionLeft.RootNode is CAddOperation)
			{
				CAddOperation cAddOperation = expressionLeft.RootNode as CAddOperation;
				List<CNode> movedNodes = new List<CNode>();
				bool moved = false;
				int i = 0;
				// i advances only past kept addends; after RemoveAt the next addend shifts into
				// slot i.
				while (i < cAddOperation.Children.Count)
				{
					CNode child = cAddOperation.Children[i];
					if (child.HasVariable(variableToSolveFor))
					{
						i++;
					}
					else
					{
						cAddOperation.Children.RemoveAt(i);
						movedNodes.Add(child);
						moved = true;
					}
				}
				// A left sum whose addends all hold the variable returns false untouched.
				if (moved)
				{
					CAddOperation rightSum = null;
					if (expressionRight.RootNode is CAddOperation)
					{
						rightSum = (expressionRight.RootNode as CAddOperation);
					}
					else
					{
						rightSum = new CAddOperation();
						rightSum.Append(expressionRight.RootNode);
						expressionRight.RootNode = rightSum;
					}
					foreach (CNode movedNode in movedNodes)
					{
						rightSum.Append(movedNode.Negate());
						movedNode.SetDirtyRecursive(true);
					}
					base.RaiseChangedEvent(equation, true);
					return true;
				}
			}
			return false;
		}
	}
}
