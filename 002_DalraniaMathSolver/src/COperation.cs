/*
 * Operation nodes extend CNode with a copy of the opposite operation, CanProcess checks that
 * return false by default, a result-sign query, and HasNumbers, which is true when the first two
 * children are both CNumber.
 */
using Dalrania.MathSolver.Nodes;

namespace Dalrania.MathSolver
{
    public abstract class COperation : CNode
    {
        public abstract COperation CloneOpposite();

        public bool HasNumbers()
        {
            if (Children[0] is CNumber && Children[1] is CNumber)
                return true;
            return false;
        }

        public virtual bool CanProcess(CNode a, CNode b)
        {
            return false;
        }

        public virtual bool CanProcess(CTerm a, CTerm b)
        {
            return false;
        }

        public abstract bool IsResultPositive();
    }
}
