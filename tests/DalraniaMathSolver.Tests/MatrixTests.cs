/*
 * Checks matrix arithmetic, determinants and a matrix equation through the Algebra 1 solver, and
 * the text that MatrixUtilities builds.
 */
using Dalrania.MathSolver.Utilities;
using Xunit;

namespace Dalrania.MathSolver.Tests
{
    /// <summary>
    /// The matrix visitors and rule, run by the Algebra 1 solver, and MatrixUtilities.
    /// </summary>
    public class MatrixTests
    {
        [Theory]
        [InlineData("[[1,2][3,4]]+[[5,6][7,8]]", "[[6,8][10,12]]")]
        [InlineData("[[1,2][3,4]]*[[5,6][7,8]]", "[[19,22][43,50]]")]
        [InlineData("2*[[1,2][3,4]]", "[[2,4][6,8]]")]
        [InlineData("[[2,4][6,8]]/2", "[[1,2][3,4]]")]
        [InlineData("|[[1,2][3,4]]|", "-2")]
        [InlineData("|[[2,0,1][1,3,2][1,1,2]]|", "6")]
        public void MatrixOperations(string sProblem, string sResult)
        {
            // Matrices are written row by row, each row in brackets, and |...| of a matrix is its
            // determinant: 1*4-2*3 = -2, and 2(3*2-2*1)-0+1(1*1-3*1) = 8-2 = 6.
            Assert.Equal(sResult, Solve.Algebra1(sProblem).GetResult());
        }

        [Fact]
        public void MatricesOfDifferentSizesDoNotAdd()
        {
            CMathSolver solver = Solve.Algebra1("[[1,2][3,4]]+[[1,2,3][4,5,6]]");
            Assert.Equal("", solver.GetResult());
            Assert.Contains("Error: The expression is invalid!", solver.GetHtmlSolution());
        }

        [Fact]
        public void MatrixEquationIsSolvedWithTheInverse()
        {
            CMathSolver solver = Solve.Algebra1("[[1,2][3,4]]*x=[[5][6]]");
            // The inverse of [[1,2][3,4]] is [[-2,1][1.5,-0.5]]; times [[5][6]] it gives -10+6 =
            // -4 and 7.5-3 = 4.5.
            Assert.Equal("[[-4][4.5]]", solver.GetResult());
            Assert.Contains("Multiply Both Sides by Matrix Inverse", solver.GetHtmlSolution());
        }

        [Fact]
        public void MatrixUtilitiesBuildDeterminantInverseAndCramersRule()
        {
            Assert.Equal("1*4+-3*2", MatrixUtilities.GetDeterminant("[[1,2][3,4]]"));
            // These builders return unevaluated text: the inverse is one over the determinant text
            // times the adjugate, and an unclosed bracket gives an empty string.
            Assert.Equal("1/(1*4+-3*2)*[[4,-2][-3,1]]", MatrixUtilities.GetInverse("[[1,2][3,4]]"));
            Assert.Equal("", MatrixUtilities.GetDeterminant("[[1,2][3,4]"));
            Assert.Equal("x=3,y=2", Solve.Algebra1(MatrixUtilities.GetCramersRule(1, 1, 5, 1, -1, 1)).GetResult());
        }
    }
}
