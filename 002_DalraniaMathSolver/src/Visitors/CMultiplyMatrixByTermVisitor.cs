using System.Linq;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
    /// <summary>
    /// Multiplies every cell of the one matrix in a product by the product's other factors, so
    /// 2*[[1,2][3,4]] becomes [[1*2,2*2][3*2,4*2]].
    /// </summary>
    public class CMultiplyMatrixByTermVisitor : CNodeVisitor
    {
        public override CNode Visit(CMultiplyOperation multiplyOperation)
        {
            VisitChildren(multiplyOperation);

            if (multiplyOperation.Children.Count(n => n is CMatrix) != 1)
                return multiplyOperation;

            CMatrix matrix = multiplyOperation.Children.First(n => n is CMatrix) as CMatrix;
            foreach (CNode factor in multiplyOperation.Children.Where(n => n != matrix))
                matrix.MultiplyWith(factor);
            Changed = true;
            return matrix;
        }
    }
}
