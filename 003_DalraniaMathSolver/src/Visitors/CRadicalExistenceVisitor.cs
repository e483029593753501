/*
 * Detects a radical whose exponent prints as 1/2 by setting the inherited Changed flag; the node
 * is returned unchanged and its children are not visited.
 */
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
    public class CRadicalExistenceVisitor : CNodeVisitor
    {
        public CRadicalExistenceVisitor() : base()
        {
            
        }

        public override Nodes.CNode Visit(CRadicalOperation exponentOperation)
        {
            if (exponentOperation.Exponent.BuilderEquals("1/2"))
            {
                Changed = true;
            }

            return exponentOperation;
        }
    }
}
