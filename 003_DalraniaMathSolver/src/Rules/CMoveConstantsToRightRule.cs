/*
 * Moves a numeric constant from the left side of an equation to the right, or divides a lone term
 * by its coefficient, and records the step in TranslatorKey. ExtractNumber pulls the first numeric
 * child out of the left root and collapses a one-child operation to that child. For a sum, the
 * negated constant then goes to the right; for a product or quotient, the right side is wrapped in
 * a new operation with the constant. A negative constant or coefficient swaps the relation, and
 * every change raises the changed event.
 */
namespace Dalrania.MathSolver.Rules
{
	using Dalrania.MathSolver.Nodes;
	using Dalrania.MathSolver.Operations;
	public class CMoveConstantsToRightRule : CRule
	{
		public CMoveConstantsToRightRule()
		{
			base.TranslatorKey = ETranslatorKey.MOVE_CONSTANTS_TO_RIGHT;
			base.CourseFlags = ECourseFlags.ALL;
		}
		/// <summary>
		/// Apply overwrites TranslatorKey per branch, so Reset puts back the default.
		/// </summary>
		public override void Reset()
		{
			base.TranslatorKey = ETranslatorKey.MOVE_CONSTANTS_TO_RIGHT;
		}
		public override bool Apply(CEquation equation)
		{
			CExpression expressionLeft = equation.ExpressionLeft;
			CExpression expressionRight = equation.ExpressionRight;
			CVariable variableToSolveFor = equation.VariableToSolveFor;
			if (expressionLeft.HasConstants())
			{
				if (expressionRight.RootNode is CDivideOperation && (expressionRight.RootNode as CDivideOperation).Numerator.HasVariable(variableToSolveFor))
				{
					return false;
				}
				COperation cOperation = expressionLeft.RootNode as COperation;
				CNode remainder = expressionLeft.RootNode;
				// Taken before extraction: for 6/x = 2 it is true, and ExtractNumber removes the 6
				// and leaves x.
				bool bConstantNumerator = cOperation is CDivideOperation && cOperation.Children[0].IsResultNumber();
				CNode constant = this.ExtractNumber(ref remainder);
				expressionLeft.RootNode = remainder;
				if (cOperation is CAddOperation)
				{
					constant = constant.Negate();
					expressionRight.AppendNode(constant);
					base.TranslatorKey = ETranslatorKey.MOVE_CONSTANTS_TO_RIGHT;
				}
				else
				{
					if (cOperation is CMultiplyOperation || cOperation is CDivideOperation)
					{
						// a/x = r gives x = a/r, so a constant numerator is divided by the right side.
						COperation oppositeOperation = bConstantNumerator ? new CDivideOperation() : cOperation.CloneOpposite();
						// Otherwise the right side comes first, so 3·x = 12 becomes x = 12 joined
						// to 3 by CloneOpposite's operation.
						oppositeOperation.Children[bConstantNumerator ? 1 : 0] = expressionRight.RootNode;
						oppositeOperation.Children[bConstantNumerator ? 0 : 1] = constant;
						constant.SetDirtyRecursive(true);
						oppositeOperation.SetDirty(true);
						expressionRight.RootNode = oppositeOperation;
						if (constant.IsSignNegative())
						{
							equation.SwapRelation();
						}
						if (cOperation is CMultiplyOperation)
						{
							base.TranslatorKey = ETranslatorKey.DIVIDE_BOTH_SIDES_BY_CONSTANT;
						}
						else
						{
							base.TranslatorKey = ETranslatorKey.MULTIPLY_BOTH_SIDES_BY_CONSTANT;
						}
					}
				}
				base.RaiseChangedEvent(equation, true);
				return true;
			}
			if (expressionLeft.RootNode is CTerm)
			{
				CTerm cTerm = expressionLeft.RootNode as CTerm;
				CNumber cNumber = expressionRight.RootNode as CNumber;
				// e.g. -2x = 8 gives x = 8 / -2 with the relation swapped; a coefficient of 1 or a
				// right side that is not a number changes nothing.
				if (!cTerm.Coefficient.FloatEquals(1.0) && cNumber != null)
				{
					CDivideOperation cDivideOperation = new CDivideOperation();
					cDivideOperation.LeftChild = cNumber;
					cDivideOperation.RightChild = cTerm.Coefficient;
					expressionRight.RootNode = cDivideOperation;
					// Dividing both sides by a negative coefficient reverses an inequality.
					if (cTerm.Coefficient.IsSignNegative())
					{
						equation.SwapRelation();
					}
					cTerm.Coefficient = new CNumber(1L);
					base.TranslatorKey = ETranslatorKey.DIVIDE_BOTH_SIDES_BY_CONSTANT;
					base.RaiseChangedEvent(equation, true);
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Removes and returns the first child whose result is a number, or returns null. A parent
		/// then left with one child is replaced through the ref by that child, so 3 + x yields 3
		/// and leaves x.
		/// </summary>
		private CNode ExtractNumber(ref CNode parent)
		{
			CNode number = null;
			int i;
			for (i = 0; i < parent.Children.Count; i++)
			{
				CNode child = parent.Children[i];
				if (child.IsResultNumber())
				{
					number = child;
					break;
				}
			}
			if (number != null)
			{
				parent.Children.RemoveAt(i);
			}
			if (parent.Children.Count == 1)
			{
				parent = parent.Children[0];
			}
			return number;
		}
	}
}
