/*
 * Moves a variable-bearing piece of the left side to the right, in two shapes. A quotient with the
 * variable in its denominator loses that denominator, which then multiplies the right side, or
 * replaces it when the right side is one. A left sum that contains a radical moves each of its
 * non-radical variable addends, negated, to a right side free of the variable. Anything else
 * returns false unchanged.
 */
namespace Dalrania.MathSolver.Rules
{
	using Dalrania.MathSolver.Nodes;
	using Dalrania.MathSolver.Operations;
	using System;
	using System.Collections.Generic;
	public class CMoveVariableToRight : CRule
	{
		public CMoveVariableToRight()
		{
			base.TranslatorKey = ETranslatorKey.MOVE_TERM_WITH_VARIABLE_TO_RIGHT;
			base.CourseFlags = ECourseFlags.ALL;
		}
		public override bool Apply(CEquation equation)
		{
			CExpression expressionLeft = equation.ExpressionLeft;
			CExpression expressionRight = equation.ExpressionRight;
			CVariable variableToSolveFor = equation.VariableToSolveFor;
			if (expressionLeft.RootNode is CDivideOperation)
			{
				CDivideOperation cDivideOperation = expressionLeft.RootNode as CDivideOperation;
				if (cDivideOperation.Denominator.HasVariable(variableToSolveFor))
				{
					// e.g. 4/x = 1 becomes 4 = x, while 4/x = 2 becomes 4 = 2·x.
					if (expressionRight.RootNode.IsOne())
					{
						expressionRight.RootNode = cDivideOperation.Denominator;
						cDivideOperation.Denominator.SetDirtyRecursive(true);
					}
					else
					{
						CMultiplyOperation cMultiplyOperation = new CMultiplyOperation();
						cMultiplyOperation.Append(expressionRight.RootNode);
						cMultiplyOperation.Append(cDivideOperation.Denominator);
						cDivideOperation.Denominator.SetDirtyRecursive(true);
						expressionRight.RootNode = cMultiplyOperation;
					}
					expressionLeft.RootNode = cDivideOperation.Numerator;
					base.RaiseChangedEvent(equation, true);
					return true;
				}
			}
			else
			{
				if (expressionLeft.RootNode is CAddOperation && expressionLeft.RootNode.HasVariable(variableToSolveFor) && !expressionRight.RootNode.HasVariable(variableToSolveFor))
				{
					bool hasRadical = false;
					List<int> variableIndices = new List<int>();
					for (int i = 0; i < expressionLeft.RootNode.Children.Count; i++)
					{
						CNode child = expressionLeft.RootNode.Children[i];
						if (child.HasRadical())
						{
							hasRadical = true;
						}
						else
						{
							if (child.HasVariable(variableToSolveFor))
							{
								variableIndices.Add(i);
							}
						}
					}
					// Radical addends are never listed, so nothing moves unless at least one
					// non-radical addend has the variable.
					if (variableIndices.Count == 0 || variableIndices.Count == expressionLeft.RootNode.Children.Count)
					{
						return false;
					}
					if (hasRadical)
					{
						for (int j = 0; j < variableIndices.Count; j++)
						{
							// Each earlier removal shifts later addends left by one, so indices
							// [1, 3] remove slot 1, then slot 2.
							int index = variableIndices[j] - j;
							CAddOperation cAddOperation = new CAddOperation();
							// The first pass wraps the right root in a new sum, and later passes
							// find that sum as the root and extend it; e.g. √(x+1) + x = 5 becomes
							// √(x+1) = 5 + (-x).
							if (expressionRight.RootNode is CAddOperation)
							{
								cAddOperation = (expressionRight.RootNode as CAddOperation);
							}
							else
							{
								cAddOperation.Append(expressionRight.RootNode);
							}
							CNode movedNode = expressionLeft.RootNode.Children[index];
							expressionLeft.RootNode.Children.RemoveAt(index);
							cAddOperation.Append(movedNode.Negate());
							expressionRight.RootNode = cAddOperation;
						}
						base.RaiseChangedEvent(equation, true);
						return true;
					}
				}
			}
			return false;
		}
	}
}
