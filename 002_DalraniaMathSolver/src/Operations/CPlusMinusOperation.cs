/*
 * A plus-or-minus node over one operand. MathML draws a "±" operator before the child, while the
 * text form prefixes the child with a fixed marker string. It always reports a positive sign and
 * can always be negated; Negate and CloneOpposite both return a fresh clone, because ± is
 * unchanged by flipping the sign.
 */
using Dalrania.MathSolver.Interfaces;
using Dalrania.MathSolver.Nodes;

namespace Dalrania.MathSolver.Operations
{
    public class CPlusMinusOperation : COneNodeOperation
    {
        // Forwards call to nodeVisitor so we don't end up with a bunch of if statements.
        public override CNode Accept(INodeVisitor nodeVisitor)
        {
            // The cast to CNode makes the compiler pick the visitor's CNode overload rather than a
            // type-specific one.
            return nodeVisitor.Visit((CNode)this);
        }

        public override void BuildDisplayString(ref System.Text.StringBuilder builder)
        {
            builder.Append("&241");
            Child.BuildDisplayString(ref builder);
        }

        public override void BuildMathML(
            ref HtmlAgilityPack.HtmlDocument doc,
            ref HtmlAgilityPack.HtmlNode htmlParentNode,
            CNode parent,
            bool bHandleSign = true)
        {
            HtmlAgilityPack.HtmlNode htmlrow = doc.CreateElement("mrow");
            htmlParentNode.AppendChild(htmlrow);
            HtmlAgilityPack.HtmlNode htmlminus = doc.CreateElement("mo");
            htmlminus.InnerHtml = "&#x00B1";
            htmlrow.AppendChild(htmlminus);
            Child.BuildMathML(ref doc, ref htmlrow, this, bHandleSign);
        }

        public override bool CanNegate()
        {
            return true;
        }

        public override CNode Clone()
        {
            CPlusMinusOperation node = new CPlusMinusOperation();
            node.Child = Child.Clone();
            return node;
        }

        public override COperation CloneOpposite()
        {
            return Clone() as COperation;
        }

        public override bool IsResultPositive()
        {
            return true;
        }

        public override bool IsSignPositive()
        {
            return true;
        }

        public override bool IsValid()
        {
            return Child.IsValid();
        }

        /// <summary>
        /// Returns a clone and changes nothing, since ±x and -(±x) cover the same values.
        /// </summary>
        public override CNode Negate()
        {
            return Clone();
        }
    }
}
