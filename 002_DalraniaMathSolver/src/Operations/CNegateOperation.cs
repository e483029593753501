/*
 * A unary minus node wrapping one operand. The text form always writes "-" and parenthesises sums
 * and operands that are already negative. MathML draws the minus only when the caller lets this
 * node handle the sign, wraps sums in parentheses and avoids two minus signs in a row. Sign
 * queries invert the child's sign, and negating returns the child.
 */
using Dalrania.MathSolver.Interfaces;
using Dalrania.MathSolver.Nodes;
using System.Linq;
using System.Text;

namespace Dalrania.MathSolver.Operations
{
    public class CNegateOperation : COneNodeOperation
    {
        public CNegateOperation()
        {
        }

        public CNegateOperation(CNode child)
        {
            this.Child = child;
        }

        public override void BuildMathML(ref HtmlAgilityPack.HtmlDocument doc,
                                         ref HtmlAgilityPack.HtmlNode htmlParentNode,
                                         CNode parent,
                                         bool bHandleSign)
        {
            // Here the highlight colour depends only on the child's dirty flag.
            HtmlAgilityPack.HtmlNode htmlnegnode = doc.CreateElement("mrow");
            htmlParentNode.AppendChild(htmlnegnode);
            // A sum is drawn inside parentheses with bHandleSign true, so its own terms keep their
            // signs; the outer minus goes in front only when the caller allows it.
            if (this.Child is CAddOperation)
            {
                if (bHandleSign)
                {
                    HtmlAgilityPack.HtmlNode minusNode = doc.CreateElement("mo");
                    minusNode.InnerHtml = "-";
                    if (Child.IsDirty)
                    {
                        minusNode.Attributes.Add("color", "#83B2DB");
                    }
                    else
                    {
                        minusNode.Attributes.Add("color", "black");
                    }
                    htmlnegnode.AppendChild(minusNode);
                }
                bHandleSign = false;

                // The node is an expression so we should wrap it in parenthesis because it's more clear, e.g. y - (5+x)
                HtmlAgilityPack.HtmlNode htmlParentNode2 = doc.CreateElement("mfenced");
                HtmlAgilityPack.HtmlNode htmlrow = doc.CreateElement("mrow");
                htmlParentNode2.Attributes.Add("open", "(");
                htmlParentNode2.Attributes.Add("close", ")");
                // Color expression item the color needed for when the expression itself or the whole equation was changed
                if (Child.IsDirty)
                {
                    htmlParentNode2.Attributes.Add("color", "#83B2DB");
                }
                else
                {
                    htmlParentNode2.Attributes.Add("color", "black");
                }

                Child.BuildMathML(ref doc, ref htmlrow, this, true);
                htmlParentNode2.AppendChild(htmlrow);
                htmlnegnode.AppendChild(htmlParentNode2);
            }
            else
            {
                if (Child != null)
                {
                    if (bHandleSign)
                    {
                        if (Child.IsSignPositive())
                        {
                            // Write in the negative sign
                            HtmlAgilityPack.HtmlNode minusNode = doc.CreateElement("mo");
                            minusNode.InnerHtml = "-";
                            if (Child.IsDirty)
                            {
                                minusNode.Attributes.Add("color", "#83B2DB");
                            }
                            else
                            {
                                minusNode.Attributes.Add("color", "black");
                            }
                            htmlnegnode.AppendChild(minusNode);
                        }
                        else
                        {
                            // We don't want to write the two minus signs in a row
                            bHandleSign = false;
                        }
                    }
                    // After a negative child has cleared the flag, the child is drawn without its
                    // own sign and no minus is added, so a negated -3 renders as 3 when the child
                    // honours the flag.
                    Child.BuildMathML(ref doc, ref htmlnegnode, this, bHandleSign);
                }
            }
        }

        public override CNode Accept(INodeVisitor nodeVisitor)
        {
            return nodeVisitor.Visit(this);
        }

        public override void BuildDisplayString(ref StringBuilder builder)
        {
            builder.Append("-");
            if (Child != null)
            {
                // A child with a leading minus is parenthesised, giving "-(-x)" rather than "--x",
                // and so is a sum, giving "-(a+b)" rather than "-a+b".
                if (Child.IsSignPositive() && !(Child is CAddOperation))
                {
                    Child.BuildDisplayString(ref builder);
                }
                else
                {
                    builder.Append("(");
                    Child.BuildDisplayString(ref builder);
                    builder.Append(")");
                }
            }
        }

        /// <summary>
        /// Deep-clones the child, so Child must be set.
        /// </summary>
        public override CNode Clone()
        {
            CNegateOperation node = new CNegateOperation();
            node.Child = this.Child.Clone();
            return node;
        }

        /// <summary>
        /// Has no opposite form; callers get null.
        /// </summary>
        public override COperation CloneOpposite()
        {
            return null;
        }

        /// <summary>
        /// Inverts the child's sign, so -(-x) counts as positive; Child must be set.
        /// </summary>
        public override bool IsSignPositive()
        {
            return !Child.IsSignPositive();
        }

        public override bool IsResultPositive()
        {
            return !Child.IsSignPositive();
        }

        public override bool IsValid()
        {
            if (this.Child == null)
            {
                return false;
            }
            return this.Child.IsValid();
        }

        public override bool CanNegate()
        {
            return true;
        }

        /// <summary>
        /// Removes the minus by returning the child itself rather than a copy; this node is left
        /// unchanged.
        /// </summary>
        public override CNode Negate()
        {
            return Child;
        }
    }
}
