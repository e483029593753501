/*
 * Represents a mixed number as a two-child node: the left child is the whole part, either a
 * CNumber or a CTerm whose coefficient is used, and the right child is a division. The text form
 * joins the two with an underscore and puts the fraction in parentheses, and MathML places both
 * parts in one coloured mrow. Sign queries and negation act through the coefficient alone.
 */
using Dalrania.MathSolver.Interfaces;
using Dalrania.MathSolver.Operations;
using System.Linq;
using System.Text;

namespace Dalrania.MathSolver.Nodes
{
    //repreents a proper fraction expression with a coefficient and a division fraction. Nodes: [0] - coefficient, [1] - fraction
    public class CProperFractionOperation : CTwoNodeOperation
    {

        public CProperFractionOperation()
        {

        }

        // Represents the coefficient in the left-side expression
        public CNumber Coefficient
        {
            // A CTerm left child yields only its coefficient, so the term's variables are ignored;
            // any other non-number child gives null.
            get
            {
                if (LeftChild is CTerm)
                {
                    return (LeftChild as CTerm).Coefficient;
                }
                return LeftChild as CNumber;
            }
            set
            {
                // Setting replaces the whole left child with a plain number, so a CTerm that was
                // there is lost.
                LeftChild = value;
            }
        }

        // Represents the fraction portion of the left-side expression
        public CDivideOperation Fraction
        {
            get
            {
                return RightChild as CDivideOperation;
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
        /// Writes the coefficient, an underscore and then the fraction in parentheses, and leaves
        /// out the parenthesised part when the right child is not a division; Coefficient must be
        /// non-null.
        /// </summary>
        public override void BuildDisplayString(ref StringBuilder builder)
        {
            Coefficient.BuildDisplayString(ref builder);
            builder.Append("_");
            if (Fraction != null)
            {
                builder.Append("(");
                Fraction.BuildDisplayString(ref builder);
                builder.Append(")");
            }
        }

        public override void BuildMathML(ref HtmlAgilityPack.HtmlDocument doc,
                                            ref HtmlAgilityPack.HtmlNode htmlParentNode,
                                            CNode parent,
                                            bool bHandleSign = true)
        {
            HtmlAgilityPack.HtmlNode htmlDivide = doc.CreateElement("mrow");
            if (IsDirty && CMathSolver.Config.ColorStepChanges)
            {
                htmlDivide.Attributes.Add("color", "#83B2DB");
            }
            else
            {
                htmlDivide.Attributes.Add("color", "black");
            }

            htmlParentNode.AppendChild(htmlDivide);

            if (Coefficient != null)
            {
                Coefficient.BuildMathML(ref doc, ref htmlDivide, this, bHandleSign);
                // Once the coefficient has drawn the sign, the flag is cleared so the fraction
                // does not draw a second one.
                bHandleSign = false;
            }

            if (Fraction != null)
            {
                Fraction.BuildMathML(ref doc, ref htmlDivide, this, bHandleSign);
            }
        }

        /// <summary>
        /// Needs both parts present; a CTerm left child is cloned only as its coefficient.
        /// </summary>
        public override CNode Clone()
        {
            CProperFractionOperation node = new CProperFractionOperation
            {
                Coefficient = Coefficient.Clone() as CNumber,
                Fraction = Fraction.Clone() as CDivideOperation
            };
            return node;
        }

        /// <summary>
        /// Returns null, as this node has no opposite operation.
        /// </summary>
        public override COperation CloneOpposite()
        {
            return null;
        }

        /// <summary>
        /// Both sign queries read only the coefficient, so the fraction's sign never affects the
        /// answer.
        /// </summary>
        public override bool IsResultPositive()
        {
            return Coefficient.IsSignPositive();
        }

        public override bool IsSignPositive()
        {
            return Coefficient.IsSignPositive();
        }

        public override bool IsValid()
        {
            if (Coefficient == null || Fraction == null)
            {
                return false;
            }
            return Coefficient.IsValid() && Fraction.IsValid();
        }

        public override bool CanNegate()
        {
            return true;
        }

        /// <summary>
        /// Calls Negate on the coefficient, discards its return value and returns this node itself;
        /// the fraction is not touched.
        /// </summary>
        public override CNode Negate()
        {
            Coefficient.Negate();
            return this;
        }
    }
}
