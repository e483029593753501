/*
 * Isolates the solve-for variable from a product on the left whose other factors include a sum
 * free of that variable, as in (a + 2)·x = 10 becoming x = 10 / (a + 2). Apply first checks for
 * such a sum. It then keeps the first factor that is the variable by name or a term containing it,
 * and divides the right side by the product of all remaining factors. The left side becomes a new
 * product of the kept factor, and the changed event is raised.
 */
namespace Dalrania.MathSolver.Rules
{
	using Dalrania.MathSolver.Nodes;
	using Dalrania.MathSolver.Operations;
	using System;
	using System.Collections.Generic;
	public class CMoveQuantityToRightRule : CRule
	{
		public CMoveQuantityToRightRule()
		{
			base.TranslatorKey = ETranslatorKey.MOVE_QUANTITY_TO_RIGHT;
			base.CourseFlags = ECourseFlags.ALL;
		}
		public override bool Apply(CEquation equation)
		{
			CExpression expressionLeft = equation.ExpressionLeft;
			CExpression expressionRight = equation.ExpressionRight;
			CVariable variableToSolveFor = equation.VariableToSolveFor;
			CMultiplyOperation cMultiplyOperation = expressionLeft.RootNode as CMultiplyOperation;
			if (cMultiplyOperation == null)
			{
				return false;
			}
			bool hasConstantQuantity = false;
			// Only a sum none of whose addends contains the variable counts, and one such sum is
			// enough.
			foreach (CNode factor in cMultiplyOperation.Children)
			{
				if (factor is CAddOperation)
				{
					bool quantityHasVariable = false;
					CAddOperation cAddOperation = factor as CAddOperation;
					if (cAddOperation != null)
					{
						foreach (CNode addend in cAddOperation.Children)
						{
							if (addend.HasVariable(variableToSolveFor))
							{
								quantityHasVariable = true;
							}
						}
					}
					if (!quantityHasVariable)
					{
						hasConstantQuantity = true;
						break;
					}
				}
			}
			if (!hasConstantQuantity)
			{
				return false;
			}
			List<CNode> keepNodes = new List<CNode>();
			// The loop stops at the first match, so at most one factor is kept.
			foreach (CNode factor in cMultiplyOperation.Children)
			{
				if (factor is CVariable)
				{
					CVariable cVariable = factor as CVariable;
					if (!(cVariable.GetName() == variableToSolveFor.GetName()))
					{
						continue;
					}
					keepNodes.Add(cVariable);
					break;
				}
				else
				{
					if (factor is CTerm)
					{
						CTerm cTerm = factor as CTerm;
						if (cTerm.HasVariable(variableToSolveFor))
						{
							keepNodes.Add(cTerm);
							break;
						}
					}
				}
			}
			// Since at most one factor is kept, the second test holds only for a single-factor
			// product.
			if (keepNodes.Count == 0 || keepNodes.Count == cMultiplyOperation.Children.Count)
			{
				return false;
			}
			cMultiplyOperation.Children.RemoveAll((CNode n) => keepNodes.Contains(n));
			CDivideOperation cDivideOperation = new CDivideOperation();
			cDivideOperation.Numerator = expressionRight.RootNode;
			cDivideOperation.Denominator = cMultiplyOperation;
			CMultiplyOperation keptProduct = new CMultiplyOperation();
			foreach (CNode keepNode in keepNodes)
			{
				keptProduct.Append(keepNode);
			}
			expressionLeft.RootNode = keptProduct;
			expressionRight.RootNode = cDivideOperation;
			base.RaiseChangedEvent(equation, true);
			return true;
		}
	}
}
