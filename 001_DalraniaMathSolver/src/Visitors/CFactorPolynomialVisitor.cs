/*
 * Rewrites a product or a quotient by replacing a sum inside it with the factored form from
 * FactorUtility.Factor, setting Changed and stopping at the first success. Products are searched
 * factor by factor, and quotients only in the denominator. When nothing factors, the visitor
 * descends into the children.
 */
using Dalrania.MathSolver.Utilities;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
    public class CFactorPolynomialVisitor : CNodeVisitor
    {
        /// <summary>
        /// Every FactorUtility.Factor call receives this field by reference, so its value after a
        /// visit comes from FactorUtility; Reset clears it to false.
        /// </summary>
        public bool UsingDistributiveProperty;

        public CFactorPolynomialVisitor()
        {
            UsingDistributiveProperty = false;
        }

        public override void Reset()
        {
            base.Reset();
            UsingDistributiveProperty = false;
        }

		public override CNode Visit(CMultiplyOperation multiplyOperation)
		{
			for (var i = 0; i < multiplyOperation.Children.Count; i++)
			{
				var topChild = multiplyOperation.Children[i] as CAddOperation;
				if (topChild != null)
				{
					CNode result = null;
					if (FactorUtility.Factor(topChild, ref result, ref UsingDistributiveProperty))
					{
						multiplyOperation.Children[i] = result;
						result.SetDirtyRecursive();
						Changed = true;
						// Returning right after the first factored sum leaves later sums and all
						// children unvisited in this pass.
						return multiplyOperation;
					}
				}
			}
			return VisitChildren(multiplyOperation);
		}

        public override CNode Visit(CDivideOperation divideOperation)
        {
            if (divideOperation.Children.Count == 2 && divideOperation.Denominator is CAddOperation)
            {
                var topChild = divideOperation.Denominator as CAddOperation;

                CNode result = null;
				if (FactorUtility.Factor(topChild, ref result, ref UsingDistributiveProperty))
				{
					divideOperation.Denominator = result;
					result.SetDirtyRecursive();
                    Changed = true;
                    return divideOperation;
                }
            }
            return VisitChildren(divideOperation);
        }
    }
}
