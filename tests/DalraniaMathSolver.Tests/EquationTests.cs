/*
 * Checks the Algebra 1 solver end to end by the string GetResult returns and, where there is no
 * numeric answer, by phrases in the HTML page. Results follow fixed formats: roots separated by
 * commas, "*" when every value satisfies the problem, an empty string when none does or the solver
 * stops with a message, and name=value pairs for systems.
 */
using System;
using System.Threading.Tasks;
using Xunit;

namespace Dalrania.MathSolver.Tests
{
    /// <summary>
    /// Equations, inequations and systems solved end to end by the Algebra 1 solver.
    /// </summary>
    public class EquationTests
    {
        [Theory]
        [InlineData("2x=1", "0.5")]
        [InlineData("x/2+x/3=5", "6")]
        [InlineData("2(x-1)=3(x+1)", "-5")]
        public void LinearEquations(string sProblem, string sResult)
        {
            // Example: x/2+x/3=5 gives 5x/6=5, so x=6; 2x=1 gives the decimal 0.5 rather than a
            // fraction.
            Assert.Equal(sResult, Solve.Algebra1(sProblem).GetResult());
        }

        [Theory]
        [InlineData("x^2-5x+6=0", "2,3")]
        [InlineData("x^2=9", "3,-3")]
        [InlineData("x^2-(x+2)=0", "-1,2")]
        public void QuadraticEquationsGiveBothRoots(string sProblem, string sResult)
        {
            // The order of roots is part of the expected string: x^2=9 gives 3 then -3, and
            // x^2-(x+2)=0, that is x^2-x-2=0, gives -1 then 2.
            Assert.Equal(sResult, Solve.Algebra1(sProblem).GetResult());
        }

        [Theory]
        [InlineData("|x-3|=5", "8,-2")]
        [InlineData("19*|w/20|=12", "12.63158,-12.63158")]
        public void AbsoluteValueEquationForks(string sProblem, string sResult)
        {
            // |x-3|=5 splits into x-3=5 and x-3=-5, giving 8 and -2; 19*|w/20|=12 gives
            // |w|=240/19, about 12.631579, shown rounded to five places.
            Assert.Equal(sResult, Solve.Algebra1(sProblem).GetResult());
        }

        [Fact]
        public void RadicalEquationChecksItsCandidate()
        {
            Assert.Equal("9", Solve.Algebra1("x^(1/2)=3").GetResult());
            // Squaring also gives x=9 here, but 9^(1/2) is 3, not -3, so the candidate is rejected
            // and the result is empty.
            CMathSolver solver = Solve.Algebra1("x^(1/2)=-3");
            Assert.Equal("", solver.GetResult());
            Assert.Contains("There is no solution to this problem.", solver.GetHtmlSolution());
        }

        [Fact]
        public void RadicalsAreNotSeparatedAndJoinedAgain()
        {
            // (20y)^(1/2)=2 squares to 20y=4, so y=0.2; the next problem squares to x+5=2x, so
            // x=5.
            Assert.Equal("0.2", Solve.Algebra1("(20y)^(1/2)=2").GetResult());
            // The equation keeps sqrt(2x) whole on the right side as well as on the left.
            CMathSolver solver = Solve.Algebra1("(x+5)^(1/2)=(2x)^(1/2)");
            Assert.Equal("5", solver.GetResult());
            Assert.DoesNotContain("Separate Radical Terms", solver.GetHtmlSolution());
        }

        [Fact]
        public void ImaginarySolutionIsReported()
        {
            // x^2=-1 has no real root, so the result is empty and the page carries the message
            // instead.
            CMathSolver solver = Solve.Algebra1("x^2+1=0");
            Assert.Equal("", solver.GetResult());
            Assert.Contains("The equation has an imaginary solution!", solver.GetHtmlSolution());
        }

        [Fact]
        public void IdentityAndContradiction()
        {
            // x+1=x+1 holds for every x and gives "*", while x=x+1 holds for none.
            Assert.Equal("*", Solve.Algebra1("x+1=x+1").GetResult());
            CMathSolver solver = Solve.Algebra1("x=x+1");
            Assert.Equal("", solver.GetResult());
            Assert.Contains("There is no solution to this problem.", solver.GetHtmlSolution());
        }

        [Theory]
        [InlineData("2x+1<7", "x<3")]
        [InlineData("-2x>4", "x<-2")]
        [InlineData("x<x+5", "*")]
        [InlineData("2x<=2x", "*")]
        [InlineData("2x<2x", "")]
        [InlineData("x/(-2)<3", "x>-6")]
        public void Inequations(string sProblem, string sResult)
        {
            // Dividing by a negative flips the sign: -2x>4 gives x<-2 and x/(-2)<3 gives x>-6;
            // 2x<=2x holds everywhere, giving "*", and 2x<2x nowhere, giving "".
            Assert.Equal(sResult, Solve.Algebra1(sProblem).GetResult());
        }

        [Theory]
        [InlineData("x+y=3;x-y=1", "x=2,y=1")]
        [InlineData("2x+3y=7;x-y=1", "x=2,y=1")]
        [InlineData("2x+3y=12;x-y=1", "x=3,y=2")]
        public void SystemsOfEquations(string sProblem, string sResult)
        {
            // For 2x+3y=12 and x-y=1, x=y+1 turns the first into 5y+3=12, so y=2 and x=3.
            Assert.Equal(sResult, Solve.Algebra1(sProblem).GetResult());
        }

        /// <summary>
        /// Algebra 1 keeps two equations, so the first system has three unknowns in two; the
        /// second holds one without a variable. Each stops with what could be solved.
        /// </summary>
        [Theory]
        [InlineData("x+y+z=6;x-y=0;y-z=1", "y=-z/2+3")]
        [InlineData("2=2;x+y=3", "x=-y+3")]
        public void SystemsThatCannotBeSolvedFurtherStop(string sProblem, string sEquation)
        {
            // The solve runs on a task with a 30-second wait, so a solver that never stops fails
            // the test instead of hanging the run.
            Task<CMathSolver> solving = Task.Run(() => Solve.Algebra1(sProblem));
            Assert.True(solving.Wait(TimeSpan.FromSeconds(30)), sProblem + " did not stop");
            Assert.Contains(sEquation, solving.Result.GetResult());
        }

        [Fact]
        public void VariableAddendsBesideARadicalAreMovedAsAStep()
        {
            CMathSolver solver = Solve.Algebra1("x^(1/2)+x=6");
            // With x=4, 2+4=6; the heading shows that moving x is numbered as the first step.
            Assert.Equal("4", solver.GetResult());
            Assert.Contains("<h3>1. Move Term with Variable to Right</h3>", solver.GetHtmlSolution());
        }

        [Theory]
        [InlineData("|-0.5|", "0.5")]
        [InlineData("1.5+1/2", "2")]
        public void DecimalsBesideAbsoluteValuesAndFractions(string sProblem, string sResult)
        {
            // Decimals mixed with an absolute value or a fraction: 1.5+0.5 is 2.
            Assert.Equal(sResult, Solve.Algebra1(sProblem).GetResult());
        }

        [Fact]
        public void NegatedSumDisplaysWithParentheses()
        {
            CExpression expression = new CExpressionBuilder().BuildExpression("x-(x+2)");
            // The display string writes subtraction of a sum as + followed by the negated sum in
            // parentheses.
            Assert.Equal("x+-(x+2)", expression.BuildDisplayString());
        }
    }
}
