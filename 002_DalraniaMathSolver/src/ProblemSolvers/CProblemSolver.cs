/*
 * Holds the state and contract shared by the solvers. The constructor caches the writer that
 * CMathSolver holds at that moment, and VariableToSolveFor is read from CMathSolver on every
 * access. Reset clears the step counter and the flags so a fresh run starts from step zero.
 */
using System.Collections.Generic;
using Dalrania.MathSolver.Nodes;

namespace Dalrania.MathSolver.ProblemSolvers
{
    /// <summary>
    /// Base of the expression, equation and system solvers: the writer taken from CMathSolver when
    /// the solver is made, the step counter and the result flags.
    /// </summary>
    public abstract class CProblemSolver
    {
        protected CHtmlMathWriter _Writer;
        protected int _nStep;
        protected EVerbosityLevel _eVerbosityLevel;
        protected string _sProblem;

        protected bool HasError { get; set; }
        protected bool DidReplaceVariables { get; set; }
        public bool SolutionIsAllRealNumbers { get; set; }

        public int CurStep
        {
            get { return _nStep; }
            set { _nStep = value; }
        }

        protected CVariable VariableToSolveFor
        {
            get { return CMathSolver.VariableToSolveFor; }
        }

        public CProblemSolver()
        {
            // The writer is read once, so a later change to CMathSolver.Writer does not reach an
            // existing solver.
            _Writer = CMathSolver.Writer;
            _eVerbosityLevel = EVerbosityLevel.MINIMUM;
        }

        public virtual void AcceptProblem(string sProblem)
        {
            _sProblem = sProblem;
        }

        public virtual void Reset()
        {
            // _sProblem is not cleared, so the text given to AcceptProblem survives a Reset.
            _nStep = 0;
            HasError = false;
            DidReplaceVariables = false;
            SolutionIsAllRealNumbers = false;
        }

        public abstract int CountNodes();
        public abstract string GetResult();
        public abstract List<CVariable> GetVariables();
        public abstract List<List<CVariable>> GetVariablesByEquation();
        public abstract void OutputHtmlResults();
        public abstract void PrintProblem(bool bShowHeader = true);
        public abstract bool ReplaceVariable(string sVariable, string sNode);
        public abstract void Solve(CVariable variable);
    }
}
