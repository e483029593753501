/*
 * Clears a numeric denominator by multiplying the other side of the equation by it, checking the
 * left side first. A left quotient x/d = r becomes x = r·d, and a right quotient l = x/d becomes
 * d·l = x. The relation is swapped when d is negative, and the changed event is raised. A left
 * side with a radical blocks both cases.
 */
namespace Dalrania.MathSolver.Rules
{
	using Dalrania.MathSolver.Nodes;
	using Dalrania.MathSolver.Operations;
	public class CMultiplyBothSidesByConstantRule : CRule
	{
		public CMultiplyBothSidesByConstantRule()
		{
			base.TranslatorKey = ETranslatorKey.MULTIPLY_BOTH_SIDES_BY_CONSTANT;
			base.CourseFlags = ECourseFlags.ALL;
		}
		public override bool Apply(CEquation equation)
		{
			CExpression expressionLeft = equation.ExpressionLeft;
			CExpression expressionRight = equation.ExpressionRight;
			CVariable variableToSolveFor = equation.VariableToSolveFor;
			CDivideOperation leftDivide = expressionLeft.RootNode as CDivideOperation;
			CDivideOperation rightDivide = expressionRight.RootNode as CDivideOperation;
			if (expressionLeft.RootNode.HasRadical())
			{
				return false;
			}
			// The quotient must hold the variable somewhere; e.g. x / -2 < 3 becomes x against
			// 3·(-2) with the relation swapped.
			if (leftDivide != null && leftDivide.Denominator.IsResultNumber() && leftDivide.HasVariable(variableToSolveFor))
			{
				CMultiplyOperation cMultiplyOperation = new CMultiplyOperation();
				cMultiplyOperation.Append(expressionRight.RootNode);
				cMultiplyOperation.Append(leftDivide.Denominator);
				leftDivide.Denominator.SetDirtyRecursive(true);
				expressionRight.RootNode = cMultiplyOperation;
				expressionLeft.RootNode = leftDivide.LeftChild;
				// Multiplying both sides by a negative number reverses an inequality.
				if (leftDivide.Denominator.IsSignNegative())
				{
					equation.SwapRelation();
				}
				base.RaiseChangedEvent(equation, true);
				return true;
			}
			// Reached only if the left-side case did not apply.
			if (rightDivide != null && rightDivide.Denominator.IsResultNumber() && expressionRight.HasVariable(variableToSolveFor))
			{
				CMultiplyOperation cMultiplyOperation = new CMultiplyOperation();
				cMultiplyOperation.Append(rightDivide.Denominator);
				rightDivide.Denominator.SetDirtyRecursive(true);
				cMultiplyOperation.Append(expressionLeft.RootNode);
				expressionLeft.RootNode = cMultiplyOperation;
				expressionRight.RootNode = rightDivide.LeftChild;
				if (rightDivide.Denominator.IsSignNegative())
				{
					equation.SwapRelation();
				}
				base.RaiseChangedEvent(equation, true);
				return true;
			}
			return false;
		}
	}
}
