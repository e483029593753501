/*
 * Rewrites the equation in place. The leading matrix factor is removed from the left side, and its
 * inverse, followed by the old right side, becomes the new right side.
 */
using System.Linq;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Rules
{
    /// <summary>
    /// Solves A*x=B for x by multiplying both sides by the inverse of the invertible matrix A:
    /// x=A^-1*B.
    /// </summary>
    public class CMultiplyBothSidesByMatrixInverseRule : CRule
    {
        public CMultiplyBothSidesByMatrixInverseRule()
        {
            TranslatorKey = ETranslatorKey.MULTIPLY_BOTH_SIDES_BY_MATRIX_INVERSE;
            CourseFlags = ECourseFlags.ALL;
        }

        public override bool Apply(CEquation equation)
        {
            CMultiplyOperation product = equation.ExpressionLeft.RootNode as CMultiplyOperation;
            if (product == null || product.Children.Count < 2)
                return false;
            CMatrix matrix = product.Children[0] as CMatrix;
            if (matrix == null || !matrix.IsInvertible() || product.Children.Skip(1).Any(n => n is CMatrix))
                return false;

            // Removal happens only after every check has passed, so a rejected equation is left
            // untouched.
            product.Children.RemoveAt(0);
            // When one factor is left, as in A*X, the product is unwrapped to X.
            equation.ExpressionLeft.RootNode = product.Children.Count == 1 ? product.Children[0] : product;

            CMultiplyOperation inverse = matrix.CalculateInverse() as CMultiplyOperation;
            // Appending keeps the inverse to the left of B, which is the order matrix
            // multiplication requires.
            inverse.Append(equation.ExpressionRight.RootNode);
            // The whole new right side is marked dirty.
            inverse.SetDirtyRecursive(true);
            equation.ExpressionRight.RootNode = inverse;

            RaiseChangedEvent(equation);
            return true;
        }
    }
}
