/*
 * Models a power node, base ^ exponent, stored in the two child slots of a two-node operation,
 * with Base and Exponent as aliases for the left and right child. Display text parenthesises the
 * base when that child asks for it, and the exponent unless it is a whole number. MathML output
 * has two branches. An exponent that is a division of literal 1 by literal 2 is drawn as a square
 * root. Every other exponent becomes a superscript, with compound exponents fenced. Negation does
 * not alter the node but wraps it in a product with -1, and rationality and sign checks look only
 * at the exponent's kind or the base's sign.
 */
using System.Linq;
using System.Text;
using HtmlAgilityPack;
using Dalrania.MathSolver.Interfaces;
using Dalrania.MathSolver.Nodes;

namespace Dalrania.MathSolver.Operations
{
    public class CRadicalOperation : CTwoNodeOperation
    {
        public CNode Base
        {
            get
            {
                return LeftChild;
            }

            set
            {
                LeftChild = value;
            }
        }

        public CNode Exponent
        {
            get
            {
                return RightChild;
            }

            set
            {
                RightChild = value;
            }
        }

        public override CNode Accept(INodeVisitor nodeVisitor)
        {
            return nodeVisitor.Visit(this);
        }

        /// <summary>
        /// Examples: x with 2 gives x^2; x with a division exponent gives x^(1/2); a base that
        /// requires parentheses gives (x+1)^2.
        /// </summary>
        public override void BuildDisplayString(ref StringBuilder builder)
        {
            if (LeftChild.RequiresParentheses())
            {
                builder.Append("(");
                LeftChild.BuildDisplayString(ref builder);
                builder.Append(")");
            }
            else
            {
                LeftChild.BuildDisplayString(ref builder);
            }

            builder.Append("^");

            if (RightChild.IsWholeNumber())
            {
                RightChild.BuildDisplayString(ref builder);
            }
            else
            {
                builder.Append("(");
                RightChild.BuildDisplayString(ref builder);
                builder.Append(")");
            }
        }

        public override void BuildMathML(ref HtmlDocument doc, 
                                         ref HtmlNode htmlParentNode,
                                         CNode parent,
                                         bool bHandleSign)
        {
            // The divide operation is read as having two children. Each child counts as its
            // CNumber value, or as the coefficient of a CTerm that reports itself as a number. The
            // square-root form is used only when those values' text is exactly "1" and "2", so an
            // exponent like 2/4 falls through to the superscript form.
            if (RightChild is CDivideOperation)
            {
                var leftNumerator = RightChild.Children[0] as CNumber;
                var rightNumerator = RightChild.Children[1] as CNumber;

                if (RightChild.Children[0].IsNumber() && 
                    RightChild.Children[0] is CTerm)
                {
                    leftNumerator = ((CTerm)RightChild.Children[0]).Coefficient;
                }

                if (RightChild.Children[1].IsNumber() &&
                    RightChild.Children[1] is CTerm)
                {
                    rightNumerator = ((CTerm)RightChild.Children[1]).Coefficient;
                }

                if (leftNumerator != null && rightNumerator != null && leftNumerator.Number == "1" && rightNumerator.Number == "2")
                {
                    HtmlNode sqrtNode = doc.CreateElement("msqrt");

                    if (IsDirty && CMathSolver.Config.ColorStepChanges)
                    {
                        sqrtNode.Attributes.Add("color", "#83B2DB");
                    }
                    else
                    {
                        sqrtNode.Attributes.Add("color", "black");
                    }

                    htmlParentNode.AppendChild(sqrtNode);

                    HtmlNode mrow = doc.CreateElement("mrow");
                    sqrtNode.AppendChild(mrow);

                    LeftChild.BuildMathML(ref doc, ref mrow, this, true);

                    // The square-root branch renders only the base; the exponent is not emitted.
                    return;
                }
            }

            // With no base nothing at all is appended to the parent.
            if (LeftChild != null)
            {
                HtmlNode supNode = doc.CreateElement("msup");

                if (IsDirty && CMathSolver.Config.ColorStepChanges)
                {
                    supNode.Attributes.Add("color", "#83B2DB");
                }
                else
                {
                    supNode.Attributes.Add("color", "black");
                }

                htmlParentNode.AppendChild(supNode);

                if (Base.RequiresParentheses())
                {
                    HtmlNode mfenced = doc.CreateElement("mfenced");
                    HtmlNode mrow = doc.CreateElement("mrow");
                    mfenced.Attributes.Add("open", "(");
                    mfenced.Attributes.Add("close", ")");

                    LeftChild.BuildMathML(ref doc, ref mrow, this, true);
                    mfenced.AppendChild(mrow);
                    supNode.AppendChild(mfenced);                    
                }
                else
                {
                    LeftChild.BuildMathML(ref doc, ref supNode, this, true);
                }

                // Two-node and multi-node operation exponents are fenced in parentheses inside the
                // superscript; numbers and other single nodes are placed bare.
                if (RightChild is CTwoNodeOperation ||
                    RightChild is CMultiNodeOperation)
                {
                    HtmlNode mfenced = doc.CreateElement("mfenced");
                    HtmlNode mrow = doc.CreateElement("mrow");
                    mfenced.Attributes.Add("open", "(");
                    mfenced.Attributes.Add("close", ")");

                    RightChild.BuildMathML(ref doc, ref mrow, this, true);
                    mfenced.AppendChild(mrow);
                    supNode.AppendChild(mfenced);                    
                }
                else
                {
                    RightChild.BuildMathML(ref doc, ref supNode, this, true);
                }
            }
        }

        /// <summary>
        /// Deep copy of both children into a new power node.
        /// </summary>
        public override CNode Clone()
        {
            return new CRadicalOperation()
            {
                LeftChild = LeftChild.Clone(),
                RightChild = RightChild.Clone()
            };
        }

        /// <summary>
        /// Has no opposite form; callers get null.
        /// </summary>
        public override COperation CloneOpposite()
        {
            return null;
        }

        /// <summary>
        /// False only when the exponent is a division, e.g. x^(1/2); any other exponent, such as
        /// 2^3, reports a rational result.
        /// </summary>
        public override bool IsResultRationalNumber()
        {
            if (Exponent is CDivideOperation)
            {
                return false;
            }

            return true;
        }

        public override bool IsSignPositive()
        {
            return true;
        }

        /// <summary>
        /// Follows only the base's sign; the exponent is not consulted, so a negative base reports
        /// a non-positive result even with an even exponent.
        /// </summary>
        public override bool IsResultPositive()
        {
            return LeftChild.IsSignPositive();
        }

        /// <summary>
        /// Both children must exist and each must itself be valid.
        /// </summary>
        public override bool IsValid()
        {
            if (Base == null || Exponent == null)
            {
                return false;
            }

            return Base.IsValid() && Exponent.IsValid();
        }

        public override bool CanNegate()
        {
            return true;
        }

        /// <summary>
        /// Leaves this node unchanged and returns a new product -1 * this that holds this node
        /// itself, not a clone.
        /// </summary>
        public override CNode Negate()
        {
            CMultiplyOperation multiplyOperation = new CMultiplyOperation();
            multiplyOperation.Append(new CNumber(-1));
            multiplyOperation.Append(this);

            return multiplyOperation;
        }
    }
}
