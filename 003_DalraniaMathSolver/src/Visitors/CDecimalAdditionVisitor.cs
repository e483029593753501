/*
 * Combines all decimal constants that sit directly under one addition into a single decimal. It
 * runs only when the addition has at least two such children. The decimals are removed from the
 * child list and summed through the addition's own Calculate. The sum is then appended to the
 * remaining children, or returned on its own when nothing else is left. With fewer than two
 * decimals the visitor just descends into the children.
 */
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;
using System.Collections.Generic;

namespace Dalrania.MathSolver.Visitors
{
	public class CDecimalAdditionVisitor : CNodeVisitor
	{
		public CDecimalAdditionVisitor()
		{
		}

		public override CNode Visit(CAddOperation addOperation)
		{
			// Positions of the decimal children. For children [1.5, x, 2.0] this holds [0, 2].
			List<int> lstChildrenWithDecimalNodes = new List<int>();

			for (int i = 0; i < addOperation.Children.Count; i++)
			{
				CNode node = addOperation.Children[i];

				if (node is CDecimal)
					lstChildrenWithDecimalNodes.Add(i);
			}

			if (lstChildrenWithDecimalNodes.Count >= 2)
			{
				CDecimal sum = new CDecimal(0.0);

				// Removing from the highest index down keeps the lower indices valid. For example,
				// [2, 0] removes 2.0 first and then 1.5, leaving [x] with a sum of 3.5.
				lstChildrenWithDecimalNodes.Reverse();

				foreach (int index in lstChildrenWithDecimalNodes)
				{
					CDecimal nodeToAdd = addOperation.Children[index] as CDecimal;
					
					if (nodeToAdd != null)
					{
						addOperation.Children.RemoveAt(index);
						sum = addOperation.Calculate(sum, nodeToAdd);
						sum.SetDirty();
					}
				}

				Changed = true;

				// Other terms remain, so the sum joins them at the end, e.g. [x, 3.5]. If every
				// child was a decimal, the sum replaces the whole addition.
				if (addOperation.Children.Count > 0)
				{
					addOperation.Children.Add(sum);
					
					return addOperation;
				}

				return sum;
			}

			return base.VisitChildren(addOperation);
		}
	}

}
