/*
 * Normalises tree shapes from the bottom up. A bare variable is wrapped in a term. A sum left with
 * one child collapses to that child. A product visits its children first. It then drops factors
 * equal to one while at least two factors remain, and collapses to a lone factor if only one is
 * left. Finally it splices any nested product's factors into its own list in place.
 */
using Dalrania.MathSolver.Operations;
using Dalrania.MathSolver.Nodes;

namespace Dalrania.MathSolver.Visitors
{
	public class CFixMultiNodeOpWithSingleChildVisitor : CNodeVisitor
	{
		public CFixMultiNodeOpWithSingleChildVisitor()
		{
		}

		public override CNode Visit(CVariable variable)
		{
			CTerm term = new CTerm();
			term.Variables.Add(variable);

			return term;
		}

		public override CNode Visit(CAddOperation addOperation)
		{
			VisitChildren(addOperation);

			if (addOperation.Children.Count == 1)
				return addOperation.Children[0];

			return addOperation;
		}

		public override CNode Visit(CMultiplyOperation multOperation)
		{
			VisitChildren(multOperation);

			// The Count >= 2 condition keeps at least one factor. For example, [1, 1] becomes [1],
			// and the next step returns that single 1.
			for (int i = 0; i < multOperation.Children.Count && multOperation.Children.Count >= 2; i++)
			{
				if (multOperation.Children[i].IsOne())
				{
					// After a removal the next child shifts into index i, so i steps back to
					// check it too.
					multOperation.Children.RemoveAt(i--);
					Changed = true;
				}
			}

			if (multOperation.Children.Count == 1)
			{
				return multOperation.Children[0];
			}

			int misplaced_node_index = -1;
			// Each pass rescans from the start after a splice. This way, a product that was itself
			// spliced in as a factor gets flattened as well.
			do
			{
				misplaced_node_index = -1;
				for (int i = 0; i < multOperation.Children.Count; i++)
				{
					if (multOperation.Children[i] is CMultiplyOperation)
					{
						misplaced_node_index = i;
						break;
					}
				}

				if (misplaced_node_index != -1)
				{
					Changed = true;
					CMultiplyOperation misplaced_node = multOperation.Children[misplaced_node_index] as CMultiplyOperation;
					multOperation.Children.RemoveAt(misplaced_node_index);

					// Inner factors are inserted where the nested product stood, keeping their
					// order. For example, [a, [b, c], d] becomes [a, b, c, d].
					int j = 0;
					foreach (CNode node in misplaced_node.Children)
					{
						multOperation.Children.Insert(misplaced_node_index + j, node);
						j++;
					}
				}
			}
			while (misplaced_node_index != -1);

			return multOperation;
		}
	}
}
