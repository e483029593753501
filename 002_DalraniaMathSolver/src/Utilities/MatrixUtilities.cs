/*
 * Builds matrix nodes and matrix-notation strings for determinant, inverse and Cramer's-rule work.
 * String builders emit the same [[a,b][c,d]] row layout that CMatrix.BuildDisplayString produces,
 * so the output can be parsed back into a matrix. The determinant and inverse helpers parse a
 * matrix string with CExpressionBuilder and delegate to CMatrix.CalculateDeterminant or
 * CalculateInverse. An unparseable input yields null from the node variants and an empty string
 * from the string variants. The Cramer's-rule helpers compose quotient-of-determinant strings for
 * two- and three-variable systems.
 */
using Dalrania.MathSolver.Nodes;

namespace Dalrania.MathSolver.Utilities
{
    public class MatrixUtilities
    {
        /// <summary>
        /// Fills a 2x2 matrix row-major: a and b form the first row, c and d the second. The given
        /// nodes are stored as passed, without cloning.
        /// </summary>
        public static CMatrix GetMatrixNode(CNode a, CNode b, CNode c, CNode d)
        {
            CMatrix matrix = new CMatrix(2, 2);
            matrix.Set(0, 0, a);
            matrix.Set(0, 1, b);
            matrix.Set(1, 0, c);
            matrix.Set(1, 1, d);

            return matrix;
        }

        public static string GetMatrixString(int a, int b, int c, int d)
        {
            return GetMatrixString(a.ToString(), b.ToString(), c.ToString(), d.ToString());
        }

        public static string GetMatrixString(string a, string b, string c, string d)
        {
            return "[[" + a + "," + b + "][" + c + "," + d + "]]";
        }

        public static string GetMatrixString(CNode a, CNode b, CNode c, CNode d)
        {
            return "[[" + a.BuildDisplayString() + "," + b.BuildDisplayString() + "][" + c.BuildDisplayString() + "," + d.BuildDisplayString() + "]]";
        }

        /// <summary>
        /// Each array is a column, not a row: row i is a[i], b[i], c[i]. Each array needs at least
        /// three entries.
        /// </summary>
        public static string GetMatrixString(int[] a, int[] b, int[] c)
        {
            return "[[" + a[0] + "," + b[0] + "," + c[0] + "][" + a[1] + "," + b[1] + "," + c[1] + "][" + a[2] + "," + b[2] + "," + c[2] + "]]";
        }

        public static string GetMatrixString(string[] a, string[] b, string[] c)
        {
            return "[[" + a[0] + "," + b[0] + "," + c[0] + "][" + a[1] + "," + b[1] + "," + c[1] + "][" + a[2] + "," + b[2] + "," + c[2] + "]]";
        }

        public static string GetDeterminant(string sMatrix)
        {
            CNode node = GetDeterminantNode(sMatrix);

            if (node == null)
            {
                return "";
            }

            return node.BuildDisplayString();
        }

        /// <summary>
        /// A root that is not a matrix is returned unchanged rather than as a determinant.
        /// </summary>
        public static CNode GetDeterminantNode(string sMatrix)
        {
            CExpressionBuilder expressionBuilder = new CExpressionBuilder();
            CExpression expression = expressionBuilder.BuildExpression(sMatrix);

            if (expression == null)
            {
                return null;
            }

            CMatrix matrix = expression.RootNode as CMatrix;

            if (matrix != null)
            {
                return matrix.CalculateDeterminant();
            }

            return expression.RootNode;
        }

        public static string GetInverse(string sMatrix)
        {
            CNode node = GetInverseNode(sMatrix);

            if (node == null)
            {
                return "";
            }

            return node.BuildDisplayString();
        }

        public static CNode GetInverseNode(string sMatrix)
        {
            CExpressionBuilder expressionBuilder = new CExpressionBuilder();
            CExpression expression = expressionBuilder.BuildExpression(sMatrix);

            if (expression == null)
            {
                return null;
            }

            CMatrix matrix = expression.RootNode as CMatrix;

            if (matrix != null)
            {
                return matrix.CalculateInverse();
            }

            return expression.RootNode;
        }

        /// <summary>
        /// Produces text such as "det≠0" from the determinant's display string; for input that does
        /// not parse, the text is just ≠0.
        /// </summary>
        public static string IsInvertibleEquation(string sMatrix)
        {
            return GetDeterminant(sMatrix) + MathConstants.NOT_EQUAL_STRING + "0";
        }

        /// <summary>
        /// For the system a1x + b1y = c1 and a2x + b2y = c2, the constants replace the column of
        /// the variable being solved for. For x + y = 3 and x - y = 1 this gives
        /// x=|[[3,1][1,-1]]|/|[[1,1][1,-1]]|;y=|[[1,3][1,1]]|/|[[1,1][1,-1]]|.
        /// </summary>
        public static string GetCramersRule(int a1, int b1, int c1, int a2, int b2, int c2)
        {
            string x = "x=|" + GetMatrixString(c1, b1, c2, b2) + "|/|" + GetMatrixString(a1, b1, a2, b2) + "|";
            string y = "y=|" + GetMatrixString(a1, c1, a2, c2) + "|/|" + GetMatrixString(a1, b1, a2, b2) + "|";

            return x + ";" + y;
        }

        /// <summary>
        /// a, b and c are the coefficient columns for x, y and z, and d holds the constants. Each
        /// numerator swaps d into that variable's column, and every denominator is the coefficient
        /// determinant.
        /// </summary>
        public static string GetCramersRule(int[] a, int[] b, int[] c, int[] d)
        {
            string x = "x=|" + GetMatrixString(d, b, c) + "|/|" + GetMatrixString(a, b, c) + "|";
            string y = "y=|" + GetMatrixString(a, d, c) + "|/|" + GetMatrixString(a, b, c) + "|";
            string z = "z=|" + GetMatrixString(a, b, d) + "|/|" + GetMatrixString(a, b, c) + "|";

            return x + ";" + y + ";" + z;
        }
    }
}
