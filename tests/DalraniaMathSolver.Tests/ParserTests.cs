/*
 * Exercises the input forms of the expression builder by solving text through the pre-algebra or
 * Algebra 1 solver and comparing results: precedence and signs, fractions, mixed numbers and
 * decimals, implicit multiplication, powers, symbolic constants, multi-character variables,
 * invalid input and display strings that parse back unchanged.
 */
using System.Collections.Generic;
using Dalrania.Algebra1Solver;
using Xunit;

namespace Dalrania.MathSolver.Tests
{
    /// <summary>
    /// Each construct family of the expression builder, solved through the course solvers.
    /// </summary>
    public class ParserTests
    {
        [Theory]
        [InlineData("2+3*4", "14")]
        [InlineData("(2+3)*(4-1)", "15")]
        [InlineData("-4-(-6)", "2")]
        public void ArithmeticKeepsPrecedenceAndSigns(string sProblem, string sResult)
        {
            // -4-(-6) = 2 needs both the leading minus and the negated parenthesis read as signs.
            Assert.Equal(sResult, Solve.PreAlgebra(sProblem).GetResult());
        }

        [Theory]
        [InlineData("1/2+1/3", "5/6")]
        [InlineData("7/4", "1_(3/4)")]
        [InlineData("1_1/2+1_1/4", "2_(3/4)")]
        [InlineData("1_(1/2)+1_(1/4)", "2_(3/4)")]
        [InlineData("0.5+0.25", "3/4")]
        public void FractionsMixedNumbersAndDecimals(string sProblem, string sResult)
        {
            // Pre-algebra results keep fractions: 7/4 shows as the mixed number 1_(3/4), 0.5+0.25
            // gives 3/4, and a mixed number parses with or without parentheses around its
            // fraction.
            Assert.Equal(sResult, Solve.PreAlgebra(sProblem).GetResult());
        }

        [Theory]
        [InlineData("3(x+2)-x", "2x+6")]
        [InlineData("x+5=12", "7")]
        [InlineData("3x=12", "4")]
        [InlineData("2x+3=7", "2")]
        public void VariablesAndImplicitMultiplication(string sProblem, string sResult)
        {
            // A number before a variable or a parenthesis means multiplication: 3(x+2)-x = 3x+6-x
            // = 2x+6.
            Assert.Equal(sResult, Solve.PreAlgebra(sProblem).GetResult());
        }

        [Theory]
        [InlineData("(x+1)(x+2)", "x^2+3x+2")]
        [InlineData("2^3", "8")]
        public void PowersAndProducts(string sProblem, string sResult)
        {
            // (x+1)(x+2) = x^2+2x+x+2 = x^2+3x+2.
            Assert.Equal(sResult, Solve.Algebra1(sProblem).GetResult());
        }

        [Fact]
        public void PiIsASymbolicConstantWhenTheConfigAsksForIt()
        {
            CMathSolver.SMathConfig config = CAlgebra1MathSolver.algebra1Config;
            config.HandleSymbolicConstants = true;
            // With HandleSymbolicConstants set, π is a constant kept symbolic, so 2π+π combines to
            // 3π.
            Assert.Equal("3π", Solve.Run(new CAlgebra1MathSolver(config), "2π+π").GetResult());
        }

        [Fact]
        public void MultiCharVariablesAreOneVariable()
        {
            CMathSolver.SMathConfig config = CAlgebra1MathSolver.algebra1Config;
            config.HandleMultipleCharVariables = true;
            CMathSolver solver = new CAlgebra1MathSolver(config);
            // The third argument names the multi-character variables, so ab is one variable and
            // 2ab+3=7 gives ab=2.
            solver.AcceptInput("2ab+3=7", true, new List<string> { "ab" });
            solver.PrintProblem();
            solver.Solve();
            Assert.Equal("2", solver.GetResult());
        }

        [Fact]
        public void InvalidTextIsReportedNotThrown()
        {
            // Bad input ends in an empty result and an error on the page rather than an exception.
            CMathSolver solver = Solve.PreAlgebra("2++");
            Assert.Equal("", solver.GetResult());
            Assert.Contains("Error: The expression is invalid!", solver.GetHtmlSolution());
        }

        [Theory]
        [InlineData("-2^2+x*y/3-|x-1|")]
        [InlineData("2x^(1/2)+(x+1)^2-x^-2")]
        [InlineData("[[1,2][3,4]]+|[[1,x][0,1]]|")]
        [InlineData("x12+1_(1/2)-0.5")]
        public void DisplayStringParsesBackToItself(string sText)
        {
            CExpressionBuilder builder = new CExpressionBuilder();
            string sDisplay = builder.BuildExpression(sText).BuildDisplayString();
            Assert.NotEqual("", sDisplay);
            // Displaying, parsing and displaying again must give the same string, so the display
            // form reads back as the same expression.
            Assert.Equal(sDisplay, builder.BuildExpression(sDisplay).BuildDisplayString());
        }
    }
}
