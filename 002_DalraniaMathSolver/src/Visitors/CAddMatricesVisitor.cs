using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
    /// <summary>
    /// Adds the matrices of a sum cell by cell into the first one; matrices of another size are
    /// left in the sum.
    /// </summary>
    public class CAddMatricesVisitor : CNodeVisitor
    {
        public override CNode Visit(CAddOperation addOperation)
        {
            VisitChildren(addOperation);

            CMatrix first = null;
            for (int i = 0; i < addOperation.Children.Count; )
            {
                CMatrix matrix = addOperation.Children[i] as CMatrix;
                if (matrix != null && first != null && matrix.NumRows == first.NumRows && matrix.NumCols == first.NumCols)
                {
                    first.Add(matrix);
                    first.SetDirtyRecursive(true);
                    addOperation.Children.RemoveAt(i);
                    Changed = true;
                    continue;
                }
                if (first == null)
                    first = matrix;
                i++;
            }

            if (addOperation.Children.Count == 1)
                return addOperation.Children[0];
            return addOperation;
        }
    }
}
