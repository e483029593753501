/*
 * Replaces a division whose denominator reports IsOne with its numerator and marks the tree
 * changed. Any other division is kept, and its children are visited.
 */
using Dalrania.MathSolver.Operations;
using Dalrania.MathSolver.Nodes;

namespace Dalrania.MathSolver.Visitors
{
	public class CDivisionByOneVisitor : CNodeVisitor
	{
		public CDivisionByOneVisitor()
		{
		}

		public override CNode Visit(CDivideOperation divideOperation)
		{
			if (divideOperation.Denominator.IsOne())
			{
				Changed = true;
				return divideOperation.Numerator;
			}

			return base.VisitChildren(divideOperation);
		}
	}
}
