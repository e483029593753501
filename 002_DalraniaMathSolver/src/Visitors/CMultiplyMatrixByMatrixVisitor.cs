/*
 * Merges adjacent matrix factors of a product after its children are visited. Only one pair is
 * merged per visit, so A*B*C needs repeated passes.
 */
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
    /// <summary>
    /// Multiplies the first pair of neighbouring matrices in a product whose sizes fit.
    /// </summary>
    public class CMultiplyMatrixByMatrixVisitor : CNodeVisitor
    {
        public override CNode Visit(CMultiplyOperation multiplyOperation)
        {
            VisitChildren(multiplyOperation);

            for (int i = 0; i + 1 < multiplyOperation.Children.Count; i++)
            {
                CMatrix left = multiplyOperation.Children[i] as CMatrix;
                CMatrix right = multiplyOperation.Children[i + 1] as CMatrix;
                // A non-matrix factor between two matrices blocks pairing, so A*2*B merges
                // nothing. Pairs whose sizes do not fit are skipped, and the scan moves on.
                if (left == null || right == null || !left.CanMultiplyWith(right))
                    continue;

                CMatrix product = left.MultiplyByMatrix(right);
                product.SetDirtyRecursive(true);
                // The product takes the left operand's slot and the right operand is removed,
                // which keeps the factor order.
                multiplyOperation.Children[i] = product;
                multiplyOperation.Children.RemoveAt(i + 1);
                Changed = true;
                break;
            }

            // A product reduced to one factor is replaced by that factor.
            if (multiplyOperation.Children.Count == 1)
                return multiplyOperation.Children[0];
            return multiplyOperation;
        }
    }
}
