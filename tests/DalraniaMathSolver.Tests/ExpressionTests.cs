/*
 * Evaluates each problem and the solver's simplified result at the same value 1.7 and requires
 * them to agree, so a simplification that changes the expression's value fails even when its text
 * looks plausible.
 */
using Xunit;

namespace Dalrania.MathSolver.Tests
{
    /// <summary>
    /// Expressions simplified by the Algebra 1 solver keep their value.
    /// </summary>
    public class ExpressionTests
    {
        private const double VALUE = 1.7;

        [Theory]
        [InlineData("2*3^(1/2)+3*3^(1/2)*|x|")]
        [InlineData("1/(x+1)+1/2+1/3")]
        public void SimplifiedExpressionKeepsItsValue(string sProblem)
        {
            string sResult = Solve.Algebra1(sProblem).GetResult();
            Assert.True(Evaluate.Close(Evaluate.Text(sProblem, VALUE), Evaluate.Text(sResult, VALUE)), sProblem + " gave " + sResult);
        }
    }
}
