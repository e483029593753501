/*
 * Flags a division by zero by setting Changed and returning the division unchanged. It does not
 * descend into such a node.
 */
using Dalrania.MathSolver.Operations;
using Dalrania.MathSolver.Nodes;

namespace Dalrania.MathSolver.Visitors
{
	class CDivisionByZeroVisitor : CNodeVisitor
	{
		public CDivisionByZeroVisitor()
		{
		}

		public override CNode Visit(CDivideOperation divideOperation)
		{
			// With no denominator there is nothing to test, so the node is returned without
			// setting Changed.
			if (divideOperation.Denominator == null)
				return divideOperation;

			if (divideOperation.Denominator.IsWholeNumber())
			{
				CNumber denominator = divideOperation.Denominator as CNumber;

				// A term denominator is judged by its coefficient alone, so a term with
				// coefficient 0 counts as zero.
				if (divideOperation.Denominator is CTerm)
					denominator = ((divideOperation.Denominator as CTerm).Coefficient);

				if (denominator.CompareTo(new CNumber(0)) == 0)
				{
					Changed = true;
					return divideOperation;
				}
			}

			return base.VisitChildren(divideOperation);
		}
	}
}
