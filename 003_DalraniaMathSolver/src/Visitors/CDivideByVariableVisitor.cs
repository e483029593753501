/*
 * Detects a division where any denominator child has variables or is a variable. In that case it
 * sets Changed and returns the node untouched, without descending. Otherwise it visits the
 * children.
 */
using Dalrania.MathSolver.Operations;
using Dalrania.MathSolver.Nodes;

namespace Dalrania.MathSolver.Visitors
{
	class CDivideByVariableVisitor : CNodeVisitor
	{
		public override CNode Visit(CDivideOperation divideOperation)
		{
			foreach (CNode node in divideOperation.Denominator.Children)
			{
				if (node.HasVariables() || node is CVariable)
				{
					Changed = true;
					return divideOperation;
				}
			}

			return base.VisitChildren(divideOperation);
		}
	}
}
