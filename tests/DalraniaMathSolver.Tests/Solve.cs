using Dalrania.Algebra1Solver;
using Dalrania.MathSolver;
using Dalrania.PreAlgebraSolver;
using Xunit;

// The solvers keep their state in statics (registries, writer, config), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dalrania.MathSolver.Tests
{
    /// <summary>
    /// Drives a course solver the way a caller does: AcceptInput, PrintProblem, Solve, GetResult.
    /// </summary>
    public static class Solve
    {
        public static CMathSolver PreAlgebra(string sProblem)
        {
            return Run(new CPreAlgebraMathSolver(CPreAlgebraMathSolver.preAlgebraConfig), sProblem);
        }

        public static CMathSolver Algebra1(string sProblem)
        {
            return Run(new CAlgebra1MathSolver(CAlgebra1MathSolver.algebra1Config), sProblem);
        }

        public static CMathSolver Run(CMathSolver solver, string sProblem)
        {
            solver.AcceptInput(sProblem);
            solver.PrintProblem();
            solver.Solve();
            return solver;
        }
    }
}
