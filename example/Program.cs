/*
 * Command-line entry that either asks the problem factory for a practice problem and prints its
 * display string, or runs a pre-algebra or Algebra 1 solver on one problem text, prints its result
 * and optionally saves the solution page. Exit code 0 means success, 1 a problem the factory could
 * not create, 2 unrecognized arguments.
 */
using System;
using Dalrania.Algebra1.ProblemGenerators;
using Dalrania.Algebra1Solver;
using Dalrania.MathSolver;
using Dalrania.PreAlgebraSolver;

namespace Dalrania.Example
{
    /// <summary>
    /// prealgebra|algebra1 "problem" [page.html]: solves the problem and prints the result.
    /// generate "chapter" "type" EASY|MEDIUM|HARD: prints a practice problem.
    /// </summary>
    public class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 4 && args[0] == "generate")
            {
                // Enum.Parse matches the name case-sensitively and throws on an unknown level, so
                // a misspelled difficulty ends in an exception rather than the usage text.
                EDifficulty eDifficulty = (EDifficulty)Enum.Parse(typeof(EDifficulty), args[3]);
                CEquation problem = new CProblemFactory().CreateProblem(args[1], args[2], eDifficulty);
                // A null problem prints an empty line, and exit code 1 signals the failure.
                Console.WriteLine(problem == null ? "" : problem.BuildDisplayString());
                return problem == null ? 1 : 0;
            }
            if ((args.Length == 2 || args.Length == 3) && (args[0] == "prealgebra" || args[0] == "algebra1"))
            {
                // The cast on the first branch gives the conditional the common type CMathSolver.
                CMathSolver solver = args[0] == "prealgebra"
                    ? (CMathSolver)new CPreAlgebraMathSolver(CPreAlgebraMathSolver.preAlgebraConfig)
                    : new CAlgebra1MathSolver(CAlgebra1MathSolver.algebra1Config);
                // The calls run in the order AcceptInput, PrintProblem, Solve, as in the test
                // helper; the result and the saved page are read only after Solve.
                solver.AcceptInput(args[1]);
                solver.PrintProblem();
                solver.Solve();
                Console.WriteLine(solver.GetResult());
                if (args.Length == 3)
                    solver.SaveToHtml(args[2]);
                return 0;
            }
            Console.Error.WriteLine("usage: prealgebra|algebra1 \"<problem>\" [page.html]  |  generate \"<chapter>\" \"<type>\" EASY|MEDIUM|HARD");
            return 2;
        }
    }
}
