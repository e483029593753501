/*
 * Simplifies a two-child division. When IsDivisible reports that the numerator can be divided, the
 * visitor replaces the division with its Calculate result. When the numerator and denominator
 * compare equal, it replaces the division with 1.
 */
using Dalrania.MathSolver.Operations;
using Dalrania.MathSolver.Nodes;

namespace Dalrania.MathSolver.Visitors
{
	public class CDivideByTermVisitor : CNodeVisitor
	{
		public CDivideByTermVisitor()
		{
		}

		public override CNode Visit(CDivideOperation divideOperation)
		{
			if (divideOperation.Children.Count == 2)
			{
				CTerm numeratorTerm = new CTerm();
				// IsDivisible fills numeratorTerm by reference, and Calculate then consumes that
				// filled term. Any other shape falls through to visiting the children.
				if (divideOperation.IsDivisible(ref numeratorTerm))
				{
					CNode result = divideOperation.Calculate(numeratorTerm);
					result.SetDirtyRecursive();

					Changed = true;

					return result;
				}
				else
					if (divideOperation.Numerator.BuilderEquals(divideOperation.Denominator))
					{
						Changed = true;
						CNumber one = new CNumber(1);
						one.SetDirtyRecursive();
						
						return one;
					}
			}

			return base.VisitChildren(divideOperation);
		}
	}
}
