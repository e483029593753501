/*
 * Checks what a solver exposes besides GetResult: the HTML page with its head, headings and
 * MathML, page options set through AcceptInput and the config, saving to a file, error messages,
 * the variables of a problem, string helpers, variable replacement, solving for a chosen variable
 * and the small functions solver.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Dalrania.Algebra1Solver;
using Dalrania.MathSolver.Utilities;
using Xunit;

namespace Dalrania.MathSolver.Tests
{
    /// <summary>
    /// What a caller reads back besides GetResult: the solution page, errors and variables.
    /// </summary>
    public class PageTests
    {
        [Fact]
        public void FullPageHasHeadStepsAndAnswer()
        {
            string sHtml = Solve.Algebra1("2x+3=7").GetHtmlSolution();
            Assert.Contains("<title>", sHtml);
            Assert.Contains("<style>", sHtml);
            Assert.Contains("MathJax.js", sHtml);
            Assert.Contains("<h2>Equation to Solve</h2>", sHtml);
            Assert.Contains("<h3>1. Move Terms to Right</h3>", sHtml);
            Assert.Contains("<h2>Answer: </h2>", sHtml);
            Assert.Contains("xmlns=\"http://www.w3.org/1998/Math/MathML\"", sHtml);
        }

        [Fact]
        public void WithoutFullPageOnlyTheDivIsWritten()
        {
            CMathSolver solver = new CAlgebra1MathSolver(CAlgebra1MathSolver.algebra1Config);
            // False as the second argument leaves out the page head, so only the solution div is
            // produced.
            solver.AcceptInput("2x+3=7", false);
            solver.PrintProblem();
            solver.Solve();
            string sHtml = solver.GetHtmlSolution();
            Assert.StartsWith("<div>", sHtml);
            Assert.DoesNotContain("<head>", sHtml);
        }

        [Fact]
        public void WithoutCompleteMathMLTheKeysAreWrittenAsCodes()
        {
            CMathSolver.SMathConfig config = CAlgebra1MathSolver.algebra1Config;
            config.UseCompleteMathML = false;
            CMathSolver solver = Solve.Run(new CAlgebra1MathSolver(config), "2x+3=7");
            string sHtml = solver.GetHtmlSolution();
            Assert.Equal("2", solver.GetResult());
            // Without complete MathML the headings are the translator key numbers in braces and
            // the math elements carry no namespace, yet the result is unchanged.
            Assert.Contains("<h2>{" + (int)ETranslatorKey.EQUATION_TO_SOLVE + "}</h2><math>", sHtml);
            Assert.DoesNotContain("Equation to Solve", sHtml);
            Assert.DoesNotContain("xmlns", sHtml);
        }

        [Theory]
        [InlineData("x12^2+1", "<msubsup><mi>x</mi><mn>12</mn><mn>2</mn></msubsup>")]
        [InlineData("-(-1*2*3)", "<mn>2</mn></mrow><mo>*</mo><mrow><mn>3</mn>")]
        public void ProblemMathMLKeepsSubscriptsAndProductSigns(string sProblem, string sMathML)
        {
            // Color attributes are stripped so the expected MathML matches whatever coloring is
            // used; only the text before the first </math>, the problem as printed, is checked,
            // where x12^2 is x with subscript 12 and power 2.
            string sHtml = Regex.Replace(Solve.Algebra1(sProblem).GetHtmlSolution(), " color=\"[^\"]*\"", "");
            Assert.Contains(sMathML, sHtml.Split("</math>")[0]);
        }

        [Fact]
        public void SaveToHtmlWritesThePage()
        {
            CMathSolver solver = Solve.Algebra1("2x+3=7");
            string sFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".html");
            solver.SaveToHtml(sFile);
            string sSaved = File.ReadAllText(sFile);
            // The file is deleted before the assert, so a failing comparison leaves no temp file
            // behind.
            File.Delete(sFile);
            Assert.Equal(solver.GetHtmlSolution(), sSaved);
        }

        [Theory]
        [InlineData("(2+3", "Error: The input is invalid!")]
        [InlineData("x==2", "Error: Too many equals signs!")]
        [InlineData("12/(2-2)", "Error: Divison by Zero")]
        [InlineData("2++", "Error: The expression is invalid!")]
        [InlineData("2x+1<", "Error: The equation is invalid!")]
        [InlineData("(10v)^(1/2)=(12/(v))^(1/2)", "Error: Maximum number of steps reached!")]
        [InlineData("2=3", "<h3>false</h3>")]
        [InlineData("2+2=4", "<h3>true</h3>")]
        public void ErrorsAndStatementsAreShownOnThePage(string sProblem, string sText)
        {
            // Each of these ends with an empty result, including statements without variables,
            // which get only a true or false heading.
            CMathSolver solver = Solve.Algebra1(sProblem);
            Assert.Equal("", solver.GetResult());
            Assert.Contains(sText, solver.GetHtmlSolution());
        }

        [Fact]
        public void VariablesOfTheAcceptedProblem()
        {
            CMathSolver solver = new CAlgebra1MathSolver(CAlgebra1MathSolver.algebra1Config);
            solver.AcceptInput("x+y=3;x-y=1");
            // GetVariablesByEquation gives one list per equation, here two, each naming x and y.
            Assert.Equal(new[] { "x", "y" }, solver.GetVariables().Select(v => v.GetName()));
            Assert.Equal(2, solver.GetVariablesByEquation().Count);
            Assert.All(solver.GetVariablesByEquation(), l => Assert.Equal(new[] { "x", "y" }, l.Select(v => v.GetName())));
            Assert.True(solver.HasVariable("y"));
            Assert.False(solver.HasVariable("z"));
        }

        [Fact]
        public void StringHelpers()
        {
            CMathSolver solver = new CAlgebra1MathSolver(CAlgebra1MathSolver.algebra1Config);
            // The string overloads need no AcceptInput: GetVariables lists each name once, so
            // 2x+y-x gives x and y.
            Assert.Equal(new[] { "x", "y" }, solver.GetVariables("2x+y-x"));
            Assert.False(solver.HasVariables("2+3"));
            Assert.True(solver.IsEquationValid("2x+3=7"));
            // IsEquationValid rejects text without an equals sign, such as 2+3, and text with a
            // character the builder does not accept.
            Assert.False(solver.IsEquationValid("2+3"));
            Assert.False(solver.IsEquationValid("2x$3=7"));
        }

        [Fact]
        public void ReplaceVariablePutsTheValueIn()
        {
            CMathSolver solver = new CAlgebra1MathSolver(CAlgebra1MathSolver.algebra1Config);
            solver.AcceptInput("2x+3=y");
            solver.PrintProblem();
            // ReplaceVariable comes after PrintProblem and before Solve; 2x+3=7 then gives x=2,
            // and the page prints the problem twice, first with y and then with 7, so splitting on
            // the heading gives three parts.
            Assert.True(solver.ReplaceVariable("y", "7"));
            solver.Solve();
            Assert.Equal("2", solver.GetResult());
            // The problem is printed again, with 7 in place of y.
            string[] sProblems = solver.GetHtmlSolution().Split("<h2>Equation to Solve</h2>");
            Assert.Equal(3, sProblems.Length);
            Assert.Contains("<mi>y</mi>", sProblems[1].Split("</math>")[0]);
            Assert.Contains(">7</mn>", sProblems[2].Split("</math>")[0]);
        }

        [Fact]
        public void SolvePrefersXAndSolvesForAnotherVariableOnRequest()
        {
            // Without a chosen variable the solver solves for x: x = 6-2y.
            Assert.Equal("-2y+6", Solve.Algebra1("x+2y=6").GetResult());

            CMathSolver solver = new CAlgebra1MathSolver(CAlgebra1MathSolver.algebra1Config);
            solver.AcceptInput("x+2y=6");
            solver.PrintProblem();
            // Solve("y") solves for y instead; putting that result back in for y must make the
            // equation hold for every x, which the solver reports as "*".
            solver.Solve("y");
            string sY = solver.GetResult();
            Assert.DoesNotContain("y", sY);
            Assert.Equal("*", Solve.Algebra1("x+2(" + sY + ")=6").GetResult());
        }

        [Theory]
        [InlineData(EFunction.FUNCTION_MULTIPLY_NUMBER_BY_NUMBER, "96")]
        [InlineData(EFunction.FUNCTION_DIVIDE_NUMBER_BY_NUMBER, "1.5")]
        [InlineData(EFunction.FUNCTION_LEAST_COMMON_MULTIPLE, "24")]
        [InlineData(EFunction.FUNCTION_GREATEST_COMMON_FACTOR, "4")]
        [InlineData(EFunction.FUNCTION_FACTORS, " 1 2 3 4 6 12  ")]
        public void FunctionsSolver(EFunction eFunction, string sResult)
        {
            // With A=12 and B=8: 12*8 = 96, 12/8 = 1.5, least common multiple 24, greatest common
            // factor 4; the factors string lists the factors of A alone, with the spacing shown.
            Assert.Equal(sResult, new CFunctionsSolver { A = 12, B = 8, Function = eFunction }.Solve());
        }
    }
}
