/*
 * Collapses any product that has a zero factor into a new number 0 marked dirty, setting the
 * inherited Changed flag. Products without a zero factor have their children visited instead.
 */
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
    public class CMultiplyByZeroVisitor : CNodeVisitor
    {
        public CMultiplyByZeroVisitor() : base()
        {

        }

        public override CNode Visit(CMultiplyOperation multiplyOperation)
        {
            foreach (CNode Child in multiplyOperation.Children)
            {
                // The first zero found decides the result, and later factors are not examined.
                if (Child.IsZero())
                {
                    Changed = true;
                    CNumber NewNumber = new CNumber(0);
                    NewNumber.SetDirty(true);
                    return NewNumber;
                }
            }

            return VisitChildren(multiplyOperation);
        }
    }
}
