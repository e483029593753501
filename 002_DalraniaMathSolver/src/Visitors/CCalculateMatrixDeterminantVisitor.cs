/*
 * Evaluates determinant nodes bottom-up. Children are visited first, so the contents of the bars
 * are already simplified when the determinant is taken.
 */
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
    /// <summary>
    /// Replaces |matrix| by the expansion of its determinant (2x2 and 3x3).
    /// </summary>
    public class CCalculateMatrixDeterminantVisitor : CNodeVisitor
    {
        public override CNode Visit(CDeterminantOperation determinantOperation)
        {
            VisitChildren(determinantOperation);

            CMatrix matrix = determinantOperation.Child as CMatrix;
            if (matrix == null)
                return determinantOperation;
            CNode determinant = matrix.CalculateDeterminant();
            // If CalculateDeterminant returns the matrix itself, nothing was expanded, so the bars
            // stay and Changed is not set.
            if (determinant == matrix)
                return determinantOperation;
            determinant.SetDirtyRecursive(true);
            Changed = true;
            return determinant;
        }
    }
}
