/*
 * Gathers the distinct variables of an expression tree into Variables through the Visit overloads
 * for bare variables and for terms, so a caller reads the list once the walk is done.
 */
using System.Collections.Generic;
using Dalrania.MathSolver.Nodes;

namespace Dalrania.MathSolver.Visitors
{
    /// <summary>
    /// Collects each variable of the tree once, by name and without its power. Symbolic constants
    /// are left out.
    /// </summary>
    public class CVariableCollectionVisitor : CNodeVisitor
    {
        public List<CVariable> Variables { get; private set; }

        public CVariableCollectionVisitor()
        {
            Variables = new List<CVariable>();
        }

        public override void Reset()
        {
            base.Reset();
            // A fresh list replaces the old one rather than clearing it, so a list a caller took
            // from an earlier walk keeps its contents.
            Variables = new List<CVariable>();
        }

        public override CNode Visit(CVariable variable)
        {
            Collect(variable);
            return variable;
        }

        public override CNode Visit(CTerm term)
        {
            // A term may hold several variables, and each goes through the same check as a bare
            // variable.
            foreach (CVariable variable in term.Variables)
                Collect(variable);
            return term;
        }

        private void Collect(CVariable variable)
        {
            if (!(variable is CSymbolicConstant) && !Variables.Contains(variable))
                Variables.Add(new CVariable(variable.GetName()));
        }
    }
}
