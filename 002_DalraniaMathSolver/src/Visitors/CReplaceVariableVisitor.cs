using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
    /// <summary>
    /// Puts a copy of ReplaceWithNode wherever VariableToReplace stands. New nodes are returned,
    /// because the walk sees a change only by reference.
    /// </summary>
    public class CReplaceVariableVisitor : CNodeVisitor
    {
        public CVariable VariableToReplace { get; set; }
        public CNode ReplaceWithNode { get; set; }

        public override CNode Visit(CVariable variable)
        {
            if (!variable.Equals(VariableToReplace))
                return variable;
            return GetReplacement(variable.Power);
        }

        /// <summary>
        /// 2x^2 with x→(y+1) becomes 2*(y+1)^2; a term that is only the variable becomes the
        /// replacement itself.
        /// </summary>
        public override CNode Visit(CTerm term)
        {
            CVariable variable = term.ExtractVariable(VariableToReplace);
            if (variable == null)
                return term;
            if (term.IsOne())
                return GetReplacement(variable.Power);

            CMultiplyOperation multiplyOperation = new CMultiplyOperation();
            multiplyOperation.Append(term);
            multiplyOperation.Append(GetReplacement(variable.Power));
            return multiplyOperation;
        }

        private CNode GetReplacement(long nPower)
        {
            CNode node = ReplaceWithNode.Clone();
            if (nPower == 1)
                return node;
            return new CRadicalOperation { Base = node, Exponent = new CTerm { Coefficient = new CNumber(nPower) } };
        }
    }
}
