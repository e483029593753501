/*
 * Removes a negation that directly wraps a term by flipping the sign of the term's coefficient in
 * place and returning the term itself; any other negation has its children visited.
 */
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
    public class CNegateTermVisitor : CNodeVisitor
    {
        public CNegateTermVisitor()
            : base()
        {

        }

        public override CNode Visit(CNegateOperation negateOperation)
        {
            if (negateOperation.Child is CTerm)
            {
                CTerm Term = negateOperation.Child as CTerm;
                Term.Coefficient.Negate();
                Changed = true;
                return Term;
            }

            return VisitChildren(negateOperation);
        }
    }
}
