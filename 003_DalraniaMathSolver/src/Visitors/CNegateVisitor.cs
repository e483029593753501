/*
 * Replaces a negation node by the negated form of its child when the child reports that it can be
 * negated, setting the inherited Changed flag. The Negate overloads negate numbers, decimals,
 * quotients and products directly, and numbers are changed in place.
 */
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
    public class CNegateVisitor : CNodeVisitor
    {
        public CNegateVisitor()
            : base()
        {
            // Verbosity starts at FULL; Visit lowers it for compound children, and nothing in this
            // class raises it again.
            VerbosityLevel = EVerbosityLevel.FULL;
        }

        public CNode Negate(CNode node)
        {
            // The general overload returns null for node types that have no specific overload.
            return null;
        }

        public CNode Negate(CNumber number)
        {
            number.Negate();
            return number;
        }

        public CNode Negate(CDecimal dec)
        {
            dec.Negate();
            return dec;
        }

        public CNode Negate(CDivideOperation divideOp)
        {
            return divideOp.Negate();
        }

        public CNode Negate(CMultiplyOperation multiplyOp)
        {
            // A product is negated by flipping only its first factor when that factor is a term or
            // a number; otherwise it is returned unchanged. The product must have at least one
            // child.
            if (multiplyOp.Children[0] is CTerm)
            {
                CTerm FirstTerm = multiplyOp.Children[0] as CTerm;
                FirstTerm.Coefficient.Negate();
            }
            else if (multiplyOp.Children[0] is CNumber)
            {
                CNumber FirstTerm = multiplyOp.Children[0] as CNumber;
                FirstTerm.Negate();
            }

            return multiplyOp;
        }

        public override CNode Visit(CNegateOperation negateOperation)
        {
            if (negateOperation.Child.CanNegate())
            {
                if (negateOperation.Child.Children.Count > 1)
                {
                    VerbosityLevel = EVerbosityLevel.MINIMUM;
                }
                // A radical at the root of the tree is not negated; its negation node stays, and
                // only its children are visited.
                if (negateOperation.Depth == 0 && negateOperation.Child is CRadicalOperation)
                {
                    // Skip, can't negate root.
                    return VisitChildren(negateOperation);
                }
                else
                {
                    CNode Result = negateOperation.Child.Negate();
                    Changed = true;

                    return Result;
                }
            }

            return VisitChildren(negateOperation);
        }
    }
}
