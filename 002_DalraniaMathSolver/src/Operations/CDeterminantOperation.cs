/*
 * Wraps a single child node as a determinant. The plain-text form puts the child between vertical
 * bars, while MathML output is left entirely to the child, which receives this node as its parent.
 * The node cannot be negated and has no opposite operation, so both of those methods return null.
 * It always reports a positive sign and result, and it counts as valid only when a child is
 * present and the child is valid itself.
 */
using System.Linq;
using System.Text;
using HtmlAgilityPack;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Interfaces;

namespace Dalrania.MathSolver.Operations
{
    public class CDeterminantOperation : COneNodeOperation
    {
        public CDeterminantOperation(CNode child)
        {
            Child = (child);
        }

        public override CNode Accept(INodeVisitor nodeVisitor)
        {
            return nodeVisitor.Visit(this);
        }

        public override void BuildDisplayString(ref StringBuilder builder)
        {
            builder.Append("|");
            Child.BuildDisplayString(ref builder);
            builder.Append("|");
        }

        public override void BuildMathML(ref HtmlDocument doc, ref HtmlNode htmlParentNode, CNode parent, bool bHandleSign)
        {
            Child.BuildMathML(ref doc, ref htmlParentNode, this, bHandleSign);
        }

        public override CNode Clone()
        {
            return new CDeterminantOperation(Child.Clone());
        }

        public override COperation CloneOpposite()
        {
            return null;
        }

        public override bool IsSignPositive()
        {
            return true;
        }

        public override bool IsResultPositive()
        {
            return true;
        }

        public override bool IsValid()
        {
            if (Child == null)
            {
                return false;
            }
            else
            {
                return Child.IsValid();
            }
        }
        public override bool CanNegate()
        {
            return false;
        }

        public override CNode Negate()
        {
            return null;
        }
    }
}
