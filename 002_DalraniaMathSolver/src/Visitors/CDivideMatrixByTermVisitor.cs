/*
 * Turns M/d into a single matrix with each cell divided by d, after the children are visited. A
 * matrix divided by a matrix is left as a division.
 */
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
    /// <summary>
    /// Divides every cell of a matrix numerator by the denominator.
    /// </summary>
    public class CDivideMatrixByTermVisitor : CNodeVisitor
    {
        public override CNode Visit(CDivideOperation divideOperation)
        {
            VisitChildren(divideOperation);

            CMatrix matrix = divideOperation.Numerator as CMatrix;
            if (matrix == null || divideOperation.Denominator is CMatrix)
                return divideOperation;
            // The matrix is changed in place and then returned, so it replaces the division node
            // in the parent.
            matrix.DivideBy(divideOperation.Denominator);
            matrix.SetDirtyRecursive(true);
            Changed = true;
            return matrix;
        }
    }
}
