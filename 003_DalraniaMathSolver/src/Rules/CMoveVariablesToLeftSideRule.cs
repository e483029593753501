/*
 * Brings the solve-for variable from the right side to the left, but only when the left side is
 * not a quotient and has neither a variable in a denominator nor a radical. A right sum gives up
 * its first variable term through ExtractTermWithVariable. A right quotient with the variable in
 * its denominator multiplies that denominator onto the left. A lone variable term on the right is
 * subtracted from both sides, leaving zero. Each change raises the changed event, and other shapes
 * return false.
 */
namespace Dalrania.MathSolver.Rules
{
	using Dalrania.MathSolver.Nodes;
	using Dalrania.MathSolver.Operations;
	public class CMoveVariablesToLeftSideRule : CRule
	{
		public CMoveVariablesToLeftSideRule()
		{
			base.TranslatorKey = ETranslatorKey.MOVE_TERM_WITH_VARIABLE_TO_LEFT;
			base.CourseFlags = ECourseFlags.ALL;
		}
		public override bool Apply(CEquation equation)
		{
			CExpression expressionLeft = equation.ExpressionLeft;
			CExpression expressionRight = equation.ExpressionRight;
			CVariable variableToSolveFor = equation.VariableToSolveFor;
			if (!expressionRight.HasVariable(variableToSolveFor))
			{
				return false;
			}
			if (expressionLeft.RootNode is CDivideOperation)
			{
				return false;
			}
			if (expressionLeft.HasVariableInDenominator() || expressionLeft.RootNode.HasRadical())
			{
				return false;
			}
			if (expressionRight.RootNode is CAddOperation)
			{
				CNode rightRoot = expressionRight.RootNode;
				// rightRoot may be collapsed through the ref, but expressionRight still holds the
				// original sum, which the one-child check below collapses instead.
				CTerm cTerm = this.ExtractTermWithVariable(ref rightRoot, variableToSolveFor);
				if (cTerm == null)
				{
					return false;
				}
				COperation cOperation = expressionRight.RootNode as COperation;
				if (cOperation is CAddOperation)
				{
					// e.g. for x + 1 = 2x + 3 the 2x term is appended to the left and the right
					// keeps only 3.
					expressionLeft.AppendNode(cTerm);
					cTerm.SetDirtyRecursive(true);
					if (cOperation.Children.Count == 1)
					{
						expressionRight.RootNode = cOperation.Children[0];
					}
				}
				base.RaiseChangedEvent(equation, true);
				return true;
			}
			else
			{
				if (expressionRight.RootNode is CDivideOperation)
				{
					CDivideOperation cDivideOperation = expressionRight.RootNode as CDivideOperation;
					if (cDivideOperation.Denominator.HasVariable(variableToSolveFor))
					{
						// e.g. 3 = 6/x becomes x·3 = 6.
						CMultiplyOperation cMultiplyOperation = new CMultiplyOperation();
						cMultiplyOperation.Append(cDivideOperation.Denominator);
						cMultiplyOperation.Append(expressionLeft.RootNode);
						expressionLeft.RootNode = cMultiplyOperation;
						expressionRight.RootNode = cDivideOperation.Numerator;
						base.RaiseChangedEvent(equation, true);
						return true;
					}
				}
				else
				{
					if (expressionRight.RootNode is CTerm && expressionRight.RootNode.HasVariable(variableToSolveFor) && !expressionLeft.HasRadicalWithVariable(variableToSolveFor))
					{
						CAddOperation cAddOperation = null;
						if (expressionLeft.RootNode is CAddOperation)
						{
							cAddOperation = (expressionLeft.RootNode as CAddOperation);
						}
						else
						{
							cAddOperation = new CAddOperation();
							cAddOperation.Append(expressionLeft.RootNode);
							expressionLeft.RootNode = cAddOperation;
							cAddOperation.SetDirty(true);
						}
						// e.g. 2 + x = 3x becomes 2 + x + (-3x) = 0.
						CNode negatedTerm = expressionRight.RootNode.Negate();
						negatedTerm.SetDirtyRecursive(true);
						cAddOperation.Append(negatedTerm);
						CNumber cNumber = new CNumber(0L);
						cNumber.SetDirty(true);
						expressionRight.RootNode = cNumber;
						base.RaiseChangedEvent(equation, true);
						return true;
					}
				}
				return false;
			}
		}
		/// <summary>
		/// Finds the first CTerm child containing the variable, calls Negate on its coefficient and
		/// removes it, or returns null when no term matches. A parent left with one child is
		/// replaced through the ref by that child.
		/// </summary>
		private CTerm ExtractTermWithVariable(ref CNode parent, CVariable VariableToSolveFor)
		{
			CTerm cTerm = null;
			int i;
			for (i = 0; i < parent.Children.Count; i++)
			{
				CTerm candidate = parent.Children[i] as CTerm;
				if (candidate != null && candidate.HasVariable(VariableToSolveFor))
				{
					cTerm = candidate;
					break;
				}
			}
			if (cTerm != null)
			{
				cTerm.Coefficient.Negate();
				parent.Children.RemoveAt(i);
			}
			if (parent.Children.Count == 1)
			{
				parent = parent.Children[0];
			}
			return cTerm;
		}
	}
}
