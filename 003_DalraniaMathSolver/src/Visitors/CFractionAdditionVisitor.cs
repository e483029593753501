/*
 * Merges fractions inside a sum. It first tries to fold every fraction whose denominator matches
 * the first fraction's denominator into that fraction. If that merges nothing, it looks for pairs
 * of a whole number or a number term and a fraction, and rewrites each such pair as one fraction.
 * Decimals are excluded from this pairing. If neither step changes anything, the visitor descends
 * into the children.
 */
using System.Text;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
	public class CFractionAdditionVisitor : CNodeVisitor
	{
		public CFractionAdditionVisitor()
		{
		}

		private bool Add(CTerm term, CDivideOperation div, ref CDivideOperation result)
		{
			// Check if simple number-integer addition/subtraction is possible with the fraction
			// Current implementation only works with fractions that are wholenumbered.
			if (div.IsResultNumber() && div.RightChild.IsWholeNumber() && !term.HasVariables())
			{
				CAddOperation addOperation = new CAddOperation();

				CMultiplyOperation multOperation = new CMultiplyOperation();
				multOperation.Append(term);

				// The denominator is cloned because the original stays in place as the fraction's
				// denominator. The numerator becomes term*denominator + numerator, so 2 + 3/4
				// turns into (2*4 + 3)/4 using the same fraction node.
				multOperation.Append(div.RightChild.Clone());
				addOperation.Append(multOperation);

				addOperation.Append(div.LeftChild);
				div.LeftChild = addOperation;
				result = div;

				return true;
			}

			return false;
		}

		public override CNode Visit(CAddOperation addOperation)
		{
			CNode result = null;
			if (SumFractionsWithSameDenominator(addOperation, ref result))
			{
				Changed = true;
				return result;
			}

			// Check if a fraction and a number can be added
			for (int i = 0; i < addOperation.Children.Count; i++)
			{
				// The pair can appear in either order, so both i/j orientations are checked.
				for (int j = i + 1; j < addOperation.Children.Count; j++)
				{
					if (addOperation.Children[i].IsNumber() && !(addOperation.Children[i] is CDecimal) && addOperation.Children[j] is CDivideOperation)
					{
						CDivideOperation result2 = null;
						CTerm term1 = (addOperation.Children[i] as CTerm);
						// Add takes a term, so a plain number is copied into a new term with the
						// same coefficient value. A term child that counts as a number is used as
						// it is.
						if (addOperation.Children[i] is CNumber)
						{
							term1 = new CTerm();
							term1.Coefficient = new CNumber((addOperation.Children[i] as CNumber).Value);
						}

						if (Add(term1, addOperation.Children[j] as CDivideOperation, ref result2))
						{
							Changed = true;
							result2.SetDirtyRecursive();
							// The merged fraction takes slot i and the partner at j is removed.
							// The break leaves only the inner loop, so the outer loop can still
							// merge further pairs.
							addOperation.Children[i] = result2;
							addOperation.Children.RemoveAt(j);

							break;
						}
					}
					else if (addOperation.Children[i] is CDivideOperation && addOperation.Children[j].IsNumber() && !(addOperation.Children[j] is CDecimal))
					{
						CDivideOperation result2 = null;
						CTerm term1 = (addOperation.Children[j] as CTerm);
						if (addOperation.Children[j] is CNumber)
						{
							term1 = new CTerm();
							term1.Coefficient = new CNumber((addOperation.Children[j] as CNumber).Value);
						}

						if (Add(term1, addOperation.Children[i] as CDivideOperation, ref result2))
						{
							Changed = true;
							result2.SetDirtyRecursive();
							addOperation.Children[i] = result2;
							addOperation.Children.RemoveAt(j);

							break;
						}
					}
				}
			}

			// When a merge happened, the children are not visited in this pass. A sum reduced to
			// one child is replaced by that child.
			if (Changed)
			{
				if (addOperation.Children.Count == 1)
				{
					return addOperation.Children[0];
				}

				return addOperation;
			}

			return base.VisitChildren(addOperation);
		}

		private bool Add(CDivideOperation divA, CDivideOperation divB, ref CDivideOperation result)
		{
			// Denominators are compared by their built display strings. Any two denominators that
			// print identically are treated as equal.
			StringBuilder sb1 = new StringBuilder();
			StringBuilder sb2 = new StringBuilder();
			divA.RightChild.BuildDisplayString(ref sb1);
			divB.RightChild.BuildDisplayString(ref sb2);
			string div1Denom = sb1.ToString();
			string div2Denom = sb2.ToString();
			if (div1Denom == div2Denom)
			{
				// The result is a new fraction over divA's denominator, with the two numerators
				// summed. For example, 3/5 + 2/5 becomes (3+2)/5.
				CDivideOperation div = new CDivideOperation();
				CAddOperation addOperation = new CAddOperation();
				addOperation.Append(divA.LeftChild);
				addOperation.Append(divB.LeftChild);
				div.LeftChild = addOperation;
				div.RightChild = divA.RightChild;
				result = div;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Sums up fractions that have the same denominator (e.g. 3/5 + 2/5 = 5/5)
		/// </summary>
		public bool SumFractionsWithSameDenominator(CAddOperation addOperation, ref CNode result)
		{
			CDivideOperation prevNode = null;
			int prevNodePos = 0;
			int numReductions = 0;

			int i = 0;
			while (i < addOperation.Children.Count)
			{
				// The first fraction found becomes the accumulator and keeps its position. Each
				// later fraction with a matching denominator is merged into it and removed.
				// Fractions with other denominators are skipped.
				CDivideOperation node = addOperation.Children[i] as CDivideOperation;

				if (node != null)
				{
					if (prevNode == null)
					{
						prevNode = node;
						prevNodePos = i;
					}
					else if (Add(prevNode, node, ref prevNode))
					{
						addOperation.Children.RemoveAt(i);
						numReductions++;
						// The next child has shifted into index i, so i is not advanced.
						continue;
					}
				}

				i++;
			}

			if (numReductions > 0)
			{
				// The slot still holds the first original fraction, so it is overwritten with the
				// merged one. For example, [1/5, x, 2/5, 1/3] becomes [(1+2)/5, x, 1/3].
				addOperation.Children[prevNodePos] = prevNode;
				prevNode.SetDirtyRecursive();
				if (addOperation.Children.Count == 1)
				{
					result = prevNode;
				}
				else
				{
					result = addOperation;
				}

				return true;
			}

			return false;
		}
	}
}
