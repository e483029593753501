/*
 * Cancels one common factor between the numerator and the denominator of a division per visit. The
 * visitor returns right after that single cancellation, so further common factors need repeated
 * passes. It handles two shapes. When both sides are products, equal factors are removed as a
 * pair. When the numerator is a product and the denominator is a term, a variable shared between a
 * numerator term and the denominator is dropped from both. Any other shape just descends into the
 * children.
 */
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
	public class CEliminateDenominatorTermVisitor : CNodeVisitor
	{
		public CEliminateDenominatorTermVisitor()
		{
		}

		public override CNode Visit(CDivideOperation divideOperation)
		{
			if (divideOperation.Numerator is CMultiplyOperation &&
				divideOperation.Denominator is CMultiplyOperation)
			{
				for (int i = 0; i < divideOperation.Numerator.Children.Count; i++)
				{
					CNode numNode = divideOperation.Numerator.Children[i];

					for (int j = 0; j < divideOperation.Denominator.Children.Count; j++)
					{
						// Factors are matched with BuilderEquals. For example, (a*b)/(b*c) loses b
						// on both sides, giving a/c.
						if (divideOperation.Denominator.Children[j].BuilderEquals(numNode))
						{
							Changed = true;
							divideOperation.Numerator.Children.RemoveAt(i);
							divideOperation.Denominator.Children.RemoveAt(j);

							// An emptied side receives the factor 1 so the product stays valid.
							// For example, (a*b)/(a*b) becomes 1 outright, and (a)/(a*c) becomes
							// 1/c.
							if (divideOperation.Numerator.Children.Count == 0 && divideOperation.Denominator.Children.Count == 0)
							{
								CNumber one = new CNumber(1);
								one.SetDirty();
								return one;
							}
							else if (divideOperation.Numerator.Children.Count == 0)
							{
								divideOperation.Numerator.Children.Add(new CNumber(1));
							}
							else if (divideOperation.Denominator.Children.Count == 0)
							{
								divideOperation.Denominator.Children.Add(new CNumber(1));
							}

							return divideOperation;
						}
					}
				}
			}
			else if (divideOperation.Numerator is CMultiplyOperation && divideOperation.Denominator is CTerm)
			{
				CTerm denominator = divideOperation.Denominator as CTerm;

				for (int i = 0; i < divideOperation.Numerator.Children.Count; i++)
				{
					CNode pivotNode = divideOperation.Numerator.Children[i];

					// Only term factors of the numerator are searched, and each one only for
					// variables that the denominator term also holds.
					if (pivotNode is CTerm)
					{
						CTerm pivotTerm = pivotNode as CTerm;

						for (int j = 0; j < pivotTerm.Variables.Count; j++)
						{
							CVariable var = pivotTerm.Variables[j];
							if (var != null && denominator.HasVariable(var))
							{
								// The variable is removed from the numerator term by index and
								// from the denominator by value. For example, (2x*y)/(3x) becomes
								// (2*y)/3 once the x is gone.
								pivotTerm.Variables.RemoveAt(j);
								denominator.RemoveVariable(var);

								Changed = true;
								return divideOperation;
							}
						}
					}
				}
			}

			return base.VisitChildren(divideOperation);
		}
	}
}
