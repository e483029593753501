using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
    /// <summary>
    /// Replaces a division of two plain numbers by its computed result, when CDivideOperation
    /// allows it.
    /// </summary>
    public class CNumberDivisionVisitor : CNodeVisitor
    {
		public CNumberDivisionVisitor()
		{
		}

		/// <summary>
		/// Visits a divide operation.
		/// </summary>
		/// <param name="divideOperation">The divide operation node to visit.</param>
		/// <returns>node that represents this divide operation node.</returns>
		public override CNode Visit(CDivideOperation divideOperation)
		{
			CNumber numerator = divideOperation.Numerator as CNumber;
			CNumber denominator = divideOperation.Denominator as CNumber;

			// BOTH NUMERIC, CAN DIVIDE
			if (numerator != null && denominator != null && CDivideOperation.CanProcess(numerator, denominator))
			{
				Changed = true;
				return divideOperation.Calculate(numerator, denominator);
			}

			// Otherwise the children are visited, so nested number divisions are still reduced.
			return VisitChildren(divideOperation);
		}

	}
}
