using Dalrania.MathSolver.Nodes;

namespace Dalrania.MathSolver.Visitors
{
    /// <summary>
    /// Sets Result when Variable appears as a bare variable or inside a term.
    /// Result is never cleared during a walk; only Reset clears it.
    /// </summary>
    public class CVariableExistenceVisitor : CNodeVisitor
    {
        public bool Result { get; private set; }
        public CVariable Variable { get; set; }

        public CVariableExistenceVisitor()
        {
            Result = false;
        }

        public override void Reset()
        {
            base.Reset();
            Result = false;
        }

        public override CNode Visit(CVariable variable)
        {
            // Matching is by name, so a separate instance with the same name counts.
            if (variable.GetName() == Variable.GetName())
            {
                Result = true;
            }

            return variable;
        }

		public override CNode Visit(CTerm term)
		{
            if (term.HasVariable(Variable))
            {
                Result = true;
            }

            return term;
		}
    }
}
