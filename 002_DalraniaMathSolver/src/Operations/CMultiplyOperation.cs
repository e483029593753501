/*
 * A multiplication node over any number of factors that renders itself as text and MathML and
 * offers helpers to remove or simplify factors. The text form joins factors with "*", leaves the
 * symbol out between a number and a following variable, and wraps sums in parentheses. MathML
 * wraps compound factors in mfenced parentheses (radicals excepted) and leaves out a leading -1
 * when the caller has already drawn the sign. The sign is read from the first factor and negation
 * is pushed into it. A product is valid only with at least two non-null, valid factors, and a
 * leading pair of matrices must have matching dimensions.
 */
using Dalrania.MathSolver.Interfaces;
using Dalrania.MathSolver.Nodes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Dalrania.MathSolver.Operations
{
    public class CMultiplyOperation : CMultiNodeOperation
    {
        public override CNode Accept(INodeVisitor nodeVisitor)
        {
            return nodeVisitor.Visit(this);
        }

        /// <summary>
        /// node tracks the previous factor so that "*" can be left out after a number that is
        /// followed by a variable. Children [2, x, a+b] print "2x*(a+b)": no symbol between 2 and
        /// x, then "*" and the parenthesised sum.
        /// </summary>
        public override void BuildDisplayString(ref StringBuilder builder)
        {
            if (Children.Count == 0)
            {
                return;
            }
            CNode node = Children[0];

            // Wrap addition expressions in parenthesis
            if (node is CAddOperation)
            {
                builder.Append("(");
                node.BuildDisplayString(ref builder);
                builder.Append(")");
            }
            else if (node != null)
            {
                node.BuildDisplayString(ref builder);
            }

            // Loop through children
            for (int i = 1; i < Children.Count; ++i)
            {
                CNode child = Children[i];

                // Include multiplication symbols, unless children can be reduced (i.e. 2 * x = 2x)
                if (!(node is CNumber && child is CVariable))
                {
                    builder.Append("*");
                }
                // A null child still gets its "*" but prints nothing, and it then becomes the
                // previous factor, so the next factor is always preceded by "*".
                if (child != null)
                {
                    if (child is CAddOperation)
                    {
                        builder.Append("(");
                        child.BuildDisplayString(ref builder);
                        builder.Append(")");
                    }
                    else
                    {
                        child.BuildDisplayString(ref builder);
                    }
                }
                node = child;
            }
        }

        /// <summary>
        /// Children[0] is read without a count check, so at least one factor is required.
        /// </summary>
        public override void BuildMathML(ref HtmlAgilityPack.HtmlDocument doc,
                                         ref HtmlAgilityPack.HtmlNode htmlParentNode,
                                         CNode parent,
                                         bool bHandleSign)
        {
            HtmlAgilityPack.HtmlNode htmlMultiplyrow = doc.CreateElement("mrow");
            htmlParentNode.AppendChild(htmlMultiplyrow);

            // lastNode holds the leading factor here and, inside the loop, the factor before the
            // current one; bSkipFirstNegativeSign records that a leading -1 was left out.
            CNode lastNode = Children[0];
            bool bSkipFirstNegativeSign = false;
            // A compound leading factor is put in parentheses only when other factors follow it;
            // on its own it is drawn bare.
            if (lastNode is CTwoNodeOperation || lastNode is CMultiNodeOperation)
            {
                if (!(lastNode is CRadicalOperation))
                {
                    if (Children.Count > 1)
                    {
                        // WRAP literal expression's item in parenthesis because it's more clear, e.g. y - (5+x)
                        HtmlAgilityPack.HtmlNode htmlParenthNode = doc.CreateElement("mfenced");
                        HtmlAgilityPack.HtmlNode htmlParenthrow = doc.CreateElement("mrow");
                        htmlParenthNode.Attributes.Add("open", "(");
                        htmlParenthNode.Attributes.Add("close", ")");
                        if (lastNode.IsDirty && CMathSolver.Config.ColorStepChanges)
                        {
                            htmlParenthNode.Attributes.Add("color", "#83B2DB");
                        }
                        else
                        {
                            htmlParenthNode.Attributes.Add("color", "black");
                        }

                        lastNode.BuildMathML(ref doc, ref htmlParenthrow, this, bHandleSign);
                        htmlParenthNode.AppendChild(htmlParenthrow);
                        htmlMultiplyrow.AppendChild(htmlParenthNode);
                    }
                    else
                    {
                        lastNode.BuildMathML(ref doc, ref htmlMultiplyrow, this, bHandleSign);
                    }
                }
                else
                {
                    // Radicals take the same path as simple factors: no parentheses, and a -1 is
                    // dropped when the caller has already handled the sign.
                    if (!bHandleSign && lastNode.IsNegativeOne())
                    {
                        bSkipFirstNegativeSign = true;
                    }
                    else
                    {
                        lastNode.BuildMathML(ref doc, ref htmlMultiplyrow, this, bHandleSign);
                    }
                }
            }
            else
            {
                // When this node was told not to draw the sign and the first factor is -1, that
                // factor is left out entirely, so -1*x under an outer minus appears as just x.
                if (!bHandleSign && lastNode.IsNegativeOne())
                {
                    bSkipFirstNegativeSign = true;
                }
                else
                {
                    lastNode.BuildMathML(ref doc, ref htmlMultiplyrow, this, bHandleSign);
                }
            }
            // Loop through all remaining nodes
            for (int i = 1; i < Children.Count; ++i)
            {
                CNode node = Children[i];
                // "*" is drawn after compound factors, terms and numbers, and before numbers or
                // operations; in other cases the factors sit side by side.
                if (lastNode is CTwoNodeOperation ||
                    lastNode is CMultiNodeOperation ||
                    lastNode is CTerm ||
                    lastNode is CNumber ||
                    node.IsNumber() ||
                    node is COperation)
                {
                    // Where the leading -1 has been dropped, no "*" is written after it, so
                    // nothing dangles after a missing factor.
                    if (!(bSkipFirstNegativeSign && i == 1))
                    {
                        HtmlAgilityPack.HtmlNode htmlTimesNode = doc.CreateElement("mo");
                        htmlTimesNode.InnerHtml = "*";
                        if (IsDirty && CMathSolver.Config.ColorStepChanges)
                        {
                            htmlTimesNode.Attributes.Add("color", "#83B2DB");
                        }
                        else
                        {
                            htmlTimesNode.Attributes.Add("color", "black");
                        }
                        htmlMultiplyrow.AppendChild(htmlTimesNode);
                    }
                }

                // The second factor is also parenthesised when the -1 before it was dropped and
                // both the parent and this factor are negative, which keeps the remaining minus
                // visibly grouped.
                if (node is CTwoNodeOperation || node is CMultiNodeOperation || (
                    bSkipFirstNegativeSign && i == 1 && parent != null && parent.IsSignNegative() && node.IsSignNegative()))
                {
                    // Later factors are always drawn with bHandleSign true, so each one draws its
                    // own sign. Their highlight needs both this node and the factor to be dirty,
                    // while the leading factor checks only its own flag.
                    if (!(node is CRadicalOperation))
                    {
                        // The node is an expression so we should wrap it in parenthesis because it's more clear, e.g. y - (5+x)
                        HtmlAgilityPack.HtmlNode htmlParentNode2 = doc.CreateElement("mfenced");
                        HtmlAgilityPack.HtmlNode htmlrow = doc.CreateElement("mrow");
                        htmlParentNode2.Attributes.Add("open", "(");
                        htmlParentNode2.Attributes.Add("close", ")");
                        // Color expression item the color needed for when the expression itself or the whole equation was changed
                        if (node.IsDirty && this.IsDirty && CMathSolver.Config.ColorStepChanges)
                        {
                            htmlParentNode2.Attributes.Add("color", "#83B2DB");
                        }
                        else
                        {
                            htmlParentNode2.Attributes.Add("color", "black");
                        }

                        node.BuildMathML(ref doc, ref htmlrow, this, true);
                        htmlParentNode2.AppendChild(htmlrow);
                        htmlMultiplyrow.AppendChild(htmlParentNode2);
                    }
                    else
                    {
                        node.BuildMathML(ref doc, ref htmlMultiplyrow, this, true);
                    }
                }
                else
                {
                    if (node != null)
                    {
                        node.BuildMathML(ref doc, ref htmlMultiplyrow, this, true);
                    }
                }
                lastNode = node;
            }
        }

        /// <summary>
        /// Removes only the first factor that BuilderEquals matches and reports whether one was
        /// found. It can leave one factor or none, which IsValid then rejects.
        /// </summary>
        public bool RemoveFactor(CNode node)
        {
            for (int i = 0; i < Children.Count; ++i)
            {
                CNode child = Children[i];
                if (child.BuilderEquals(node))
                {
                    Children.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Finds the first number, or term coefficient, that has the given number as a factor,
        /// calls DivideBy on it and returns true even when nothing is removed. A plain number, or a
        /// term with no variables, that ends up as 1 or -1 is dropped as long as other factors
        /// remain.
        /// </summary>
        public bool RemoveFactor(CNumber number)
        {
            foreach (CNode child in Children)
            {
                if (child.IsNumber() || child is CTerm)
                {
                    CNumber iterNumber = child as CNumber;
                    if (child is CTerm)
                    {
                        iterNumber = (child as CTerm).Coefficient;
                    }
                    if (iterNumber.IsFactor(number.Value))
                    {
                        iterNumber.DivideBy(number);
                        if (iterNumber.IsOneOrNegativeOne() &&
                            (child is CNumber || (child as CTerm).Variables.Count == 0))
                        {
                            // Only remove a number if the number itself or it's coefficient is 1 and there are no other factors besides this number
                            if (Children.Count > 1) // If there are more than 1 factors, don't remove the last factor, otherwise we have nothing to multiply
                            {
                                Children.Remove(child);

                                // If the number we're removing was negative, pass that negative along to the remaining terms
                                if (iterNumber.IsNegative())
                                {
                                    // A dropped -1 passes its sign on by negating whatever is now
                                    // the first factor; with [-6, x] divided to -1, the -1 is
                                    // removed and x is negated.
                                    Children[0] = Children[0].Negate();
                                }
                            }
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Multiplies the two values and builds a new CNumber from the product's string form; 3 and
        /// 4 give a number made from "12". Neither input is changed.
        /// </summary>
        public CNumber Calculate(CNumber a, CNumber b)
        {
            double value = a.Value * b.Value;
            CNumber node = new CNumber(value.ToString());
            return node;
        }

        public override CNode Clone()
        {
            CMultiplyOperation node = new CMultiplyOperation();
            foreach (CNode child in this.Children)
            {
                node.Append(child.Clone());
            }
            return node;
        }

        /// <summary>
        /// Builds a division whose second child is this product's first factor itself, not a copy;
        /// the other factors are not carried over.
        /// </summary>
        public override COperation CloneOpposite()
        {
            CDivideOperation node = new CDivideOperation();
            node.Children[1] = this.Children[0];
            return node;
        }

        /// <summary>
        /// Drops factors equal to one while at least two factors remain: [1, x, 1] becomes [x] and
        /// [1, 1] becomes [1]. The index only advances when nothing was removed, because RemoveAt
        /// shifts the next factor into the current slot.
        /// </summary>
        public void RemoveExtraOnes()
        {
            int i = 0;
            while (i < Children.Count)
            {
                if (Children[i].IsOne() && Children.Count >= 2)
                {
                    Children.RemoveAt(i);
                    continue;
                }
                i++;
            }
        }
        /// <summary>
        /// Only the first factor decides the displayed sign.
        /// </summary>
        public override bool IsSignPositive()
        {
            return Children[0].IsSignPositive();
        }

        /// <summary>
        /// Flips the result once for each factor with a negative sign, so [-2, -x, 3] is positive
        /// and [-2, x] is negative.
        /// </summary>
        public override bool IsResultPositive()
        {
            bool bResult = true;
            foreach (CNode child in Children)
            {
                if (!child.IsSignPositive())
                {
                    bResult = !bResult;
                }
            }
            return bResult;
        }

        public override bool IsValid()
        {
            if (this.Children.Count <= 1)
            {
                return false;
            }
            // Only a leading pair of matrices is checked: the left one's column count must equal
            // the right one's row count.
            if (this.Children[0] is CMatrix && this.Children[1] is CMatrix)
            {
                CMatrix matrixLeft = this.Children[0] as CMatrix;
                CMatrix matrixRight = this.Children[1] as CMatrix;
                if (matrixLeft.NumCols != matrixRight.NumRows)
                {
                    return false;
                }
            }
            foreach (CNode child in Children)
            {
                if (child == null)
                {
                    return false;
                }
                if (!child.IsValid())
                {
                    return false;
                }
            }
            return true;
        }

        public override bool CanNegate()
        {
            return Children[0].CanNegate();
        }

        /// <summary>
        /// Negation goes into the first factor alone; if that factor's Negate returns null, the old
        /// factor is kept. Returns this node.
        /// </summary>
        public override CNode Negate()
        {
            CNode child = Children[0].Negate();
            if (child != null)
            {
                Children[0] = child;
            }
            return this;
        }
    }
}
