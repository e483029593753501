using System;
using System.Linq;
using Dalrania.Algebra1.ProblemGenerators;
using Xunit;

namespace Dalrania.MathSolver.Tests
{
    /// <summary>
    /// Generated problems display, parse back and are solved by the Algebra 1 solver.
    /// </summary>
    public class GeneratorTests
    {
        private const int DRAWS = 8;
        private const double VALUE = 1.7;

        [Fact]
        public void FactoryListsChaptersTypesAndDifficulties()
        {
            CProblemFactory factory = new CProblemFactory();
            Assert.Equal(new[] { "Fundamentals", "Equations" }, factory.GetChapters());
            Assert.Equal(6, factory.GetProblemTypes("Fundamentals").Count);
            Assert.Equal(5, factory.GetProblemTypes("Equations").Count);
            Assert.Equal(new[] { "UNKNOWN", "EASY", "MEDIUM", "HARD" }, factory.GetDifficultyLevels());
            Assert.Empty(factory.GetProblemTypes("Geometry"));
            Assert.Null(factory.CreateProblem("Geometry", "Circles", EDifficulty.EASY));
        }

        [Fact]
        public void EveryRegisteredTypeGivesAProblemAtEveryDifficulty()
        {
            CProblemFactory factory = new CProblemFactory();
            foreach (string sChapter in factory.GetChapters())
                foreach (string sType in factory.GetProblemTypes(sChapter))
                    foreach (EDifficulty eDifficulty in new[] { EDifficulty.EASY, EDifficulty.MEDIUM, EDifficulty.HARD })
                        Assert.NotNull(factory.CreateProblem(sChapter, sType, eDifficulty));
        }

        [Theory]
        [InlineData(EProblemType.FUNDAMENTALS_NEGATIVE_NUMBERS)]
        [InlineData(EProblemType.FUNDAMENTALS_MULTIPLICATION)]
        [InlineData(EProblemType.FUNDAMENTALS_DIVISION)]
        [InlineData(EProblemType.FUNDAMENTALS_DISTRIBUTIVE_PROPERTY)]
        [InlineData(EProblemType.FUNDAMENTALS_ORDER_OF_OPERATIONS)]
        [InlineData(EProblemType.FUNDAMENTALS_COMBINING_LIKE_TERMS)]
        public void FundamentalsSimplifyToTheirValue(EProblemType eProblemType)
        {
            foreach (string sProblem in Draw(eProblemType, EDifficulty.EASY, EDifficulty.MEDIUM, EDifficulty.HARD))
            {
                string sResult = Solve.Algebra1(sProblem).GetResult();
                Assert.True(Evaluate.Close(Evaluate.Text(sProblem, VALUE), Evaluate.Text(sResult, VALUE)), sProblem + " gave " + sResult);
            }
        }

        [Fact]
        public void MultipleSignsGivesEasyProblems()
        {
            foreach (string sProblem in Draw(EProblemType.FUNDAMENTALS_MULTIPLE_SIGNS, EDifficulty.EASY))
                AssertRootsSatisfy(sProblem, Solve.Algebra1(sProblem).GetResult());
        }

        /// <summary>
        /// Some draws have no solution (an absolute value equal to a negative number, 2x=2x+1); for
        /// those the solver answers "". Every root it does give must make both sides equal.
        /// </summary>
        [Theory]
        [InlineData(EProblemType.EQUATIONS_ADDITION_AND_SUBTRACTION)]
        [InlineData(EProblemType.EQUATIONS_MULTIPLICATION_AND_DIVISION)]
        [InlineData(EProblemType.EQUATIONS_DISTRIBUTIVE_PROPERTY)]
        [InlineData(EProblemType.EQUATIONS_ABSOLUTE_VALUE)]
        [InlineData(EProblemType.EQUATIONS_RADICALS)]
        public void EquationRootsSatisfyTheEquation(EProblemType eProblemType)
        {
            foreach (string sProblem in Draw(eProblemType, EDifficulty.EASY, EDifficulty.MEDIUM, EDifficulty.HARD))
            {
                string sResult = Solve.Algebra1(sProblem).GetResult();
                if (eProblemType == EProblemType.EQUATIONS_ADDITION_AND_SUBTRACTION || eProblemType == EProblemType.EQUATIONS_MULTIPLICATION_AND_DIVISION)
                    Assert.NotEqual("", sResult);
                AssertRootsSatisfy(sProblem, sResult);
            }
        }

        /// <summary>
        /// Problems of the type at each difficulty, each checked to display and parse back.
        /// </summary>
        private static string[] Draw(EProblemType eProblemType, params EDifficulty[] eDifficulties)
        {
            CProblemFactory factory = new CProblemFactory();
            CExpressionBuilder builder = new CExpressionBuilder();
            string[] sProblems = eDifficulties.SelectMany(d => Enumerable.Range(0, DRAWS).Select(i => factory.CreateProblem(eProblemType, d).BuildDisplayString())).ToArray();
            foreach (string sProblem in sProblems)
                Assert.All(sProblem.Split('='), s => Assert.True(builder.BuildExpression(s).IsValid(), sProblem));
            return sProblems;
        }

        /// <summary>
        /// A root is rounded to 5 places, so the sides are equal at it or change order within that
        /// rounding; "*" must hold at any value. Both sides undefined alike (the square root of the
        /// same negative number) counts as equal, as the solver's own check has it.
        /// </summary>
        private static void AssertRootsSatisfy(string sProblem, string sResult)
        {
            string[] sSides = sProblem.Split('=');
            Assert.Equal(2, sSides.Length);
            Func<double, double> difference = x => Evaluate.Text(sSides[0], x) - Evaluate.Text(sSides[1], x);
            foreach (string sRoot in sResult.Split(',').Where(s => s != ""))
            {
                double dRoot = sRoot == "*" ? VALUE : Evaluate.Text(sRoot, 0);
                double dLeft = Evaluate.Text(sSides[0], dRoot);
                double dRight = Evaluate.Text(sSides[1], dRoot);
                Assert.True(Evaluate.Close(dLeft, dRight) || (double.IsNaN(dLeft) && double.IsNaN(dRight)) ||
                            Math.Sign(difference(dRoot - 1e-5)) != Math.Sign(difference(dRoot + 1e-5)), sProblem + " gave " + sResult);
            }
        }
    }
}
