/*
 * Represents a sum with any number of operands and renders, combines, factors and negates it. Text
 * output joins the children with "+". MathML output draws the joining sign itself and then tells
 * the child not to draw its own. The Calculate overloads add coefficients in place, and CanProcess
 * decides when two terms may be added. The factoring pair strips a shared variable from every
 * term, and negation and cloning walk every child.
 */
using System.Linq;
using System.Text;
using HtmlAgilityPack;
using Dalrania.MathSolver.Interfaces;
using Dalrania.MathSolver.Nodes;

namespace Dalrania.MathSolver.Operations
{
    public class CAddOperation : CMultiNodeOperation
    {
        public override void BuildDisplayString(ref StringBuilder builder)
        {
            // The first operand gets no leading "+"; any sign it carries comes from its own
            // rendering.
            Children[0].BuildDisplayString(ref builder);
            for (int index = 1; index < Children.Count; ++index)
            {
                builder.Append("+");
                Children[index].BuildDisplayString(ref builder);
            }
        }

        public override void BuildMathML(ref HtmlDocument doc, ref HtmlNode htmlParentNode, CNode parent, bool bHandleSign = true)
        {
            if (Children.Count == 0)
                return;

            // The first child always draws its own sign, because no operator precedes it.
            Children[0].BuildMathML(ref doc, ref htmlParentNode, this, true);
            for (int index = 1; index < Children.Count; ++index)
            {
                bHandleSign = true;
                // A positive child, other than a plus-minus, gets an explicit "+" here and is then
                // told not to repeat a sign.
                if (!(Children[index] is CPlusMinusOperation)
                    && Children[index].IsSignPositive())
                {
                    HtmlNode node = doc.CreateElement("mo");
                    node.InnerHtml = "+";
                    if (Children[index].IsDirty && CMathSolver.Config.ColorStepChanges)
                        node.Attributes.Add("color", "#83B2DB");
                    else
                        node.Attributes.Add("color", "black");
                    htmlParentNode.AppendChild(node);
                    bHandleSign = false;
                }
                else if (!(Children[index] is CPlusMinusOperation) && Children[index] is CDivideOperation)
                {
                    HtmlNode node = doc.CreateElement("mo");
                    node.InnerHtml = "-";
                    if (Children[index].IsDirty && CMathSolver.Config.ColorStepChanges)
                        node.Attributes.Add("color", "#83B2DB");
                    else
                        node.Attributes.Add("color", "black");
                    htmlParentNode.AppendChild(node);
                    bHandleSign = false;
                }
                // Children that matched neither branch, such as negative non-division nodes or
                // plus-minus nodes, render their own sign because bHandleSign is true.
                Children[index].BuildMathML(ref doc, ref htmlParentNode, this, bHandleSign);
            }
        }

        /// <summary>
        /// Chooses the overload by the runtime type of b; any other node type leaves a unchanged.
        /// </summary>
        public CTerm Calculate(CTerm a, CNode b)
        {
            if (b is CTerm)
                return Calculate(a, (CTerm)b);
            else if (b is CNumber)
                return Calculate(a, (CNumber)b);
            return a;
        }

        /// <summary>
        /// Changes a in place: its coefficient becomes the sum of both coefficients, and b's
        /// variables are not checked here.
        /// </summary>
        public CTerm Calculate(CTerm a, CTerm b)
        {
            a.Coefficient = Calculate(a.Coefficient, b.Coefficient) as CNumber;
            return a;
        }

        /// <summary>
        /// Only a constant term can absorb a plain number; a term with variables gives null so that
        /// the caller can tell nothing was combined.
        /// </summary>
        public CTerm Calculate(CTerm a, CNumber b)
        {
            if (a.HasVariables())
                return null;
            a.Coefficient.Add(b);
            return a;
        }

        public CNode Calculate(CNumber a, CNumber b)
        {
            CNumber result = new CNumber((a.Value + b.Value).ToString());
            return result;
        }

        public CDecimal Calculate(CDecimal a, CDecimal b)
        {
            CDecimal result = new CDecimal((a.Value + b.Value).ToString());
            return result;
        }

        /// <summary>
        /// Two constants can always be added. A constant and a variable term never can. Otherwise
        /// both terms need the same variables at the same positions with equal powers, so 3x^2 and
        /// 5x^2 pass while 3x^2 and 5x fail. The check is by position, so the order of variables
        /// matters.
        /// </summary>
        public override bool CanProcess(CTerm a, CTerm b)
        {
            if (a == null || b == null)
                return false;
            if (!a.HasVariables() && !b.HasVariables())
                return true;
            else if (!a.HasVariables() || !b.HasVariables())
                return false;
            if (a.Variables.Count != b.Variables.Count) 
                return false;
            for(int nIndex = 0; nIndex < a.Variables.Count; nIndex++)
            {
                if (a.Variables[nIndex].CompareTo(b.Variables[nIndex]) != 0 || 
                    a.Variables[nIndex].Power != b.Variables[nIndex].Power)
                {
                    return false;
                }
            }
            return true;
        }

        public bool CanFactorVariableByDistributiveProperty(CVariable variable)
        {
            // Every child must be a term that contains the variable; an empty sum returns true.
            bool allContains = true;
            foreach(CNode child in Children)
            {
                CTerm term = child as CTerm;
                if (term == null || !term.HasVariable(variable))
                {
                    allContains = false;
                    break;
                }
            }
            return allContains;
        }

        public void FactorVariableByDistributiveProperty(CVariable variable)
        {
            // Children are cast to CTerm without a check, so
            // CanFactorVariableByDistributiveProperty should return true before this is called.
            foreach (CNode child in Children)
            {
                CTerm term = child as CTerm;
                term.RemoveVariable(variable);
            }
        }

        public override CNode Clone()
        {
            CAddOperation operation = new CAddOperation();
            foreach (CNode child in Children)
                operation.Append(child.Clone());
            return operation;
        }

        /// <summary>
        /// Returns an empty sum with no children, not a copy of this one.
        /// </summary>
        public override COperation CloneOpposite()
        {
            CAddOperation operation = new CAddOperation();
            return operation;
        }

        public override CNode Accept(INodeVisitor nodeVisitor)
        {
            return nodeVisitor.Visit(this);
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
            // A sum needs at least two operands to be valid.
            if (Children.Count <= 1)
                return false;

            // Only neighbouring matrix operands are compared, and they must match in both rows and
            // columns.
            for (int index = 0; index < Children.Count - 1; ++index)
            {
                CMatrix left = Children[index] as CMatrix;
                CMatrix right = Children[index + 1] as CMatrix;
                if(left != null && right != null)
                {
                    if (left.NumRows != right.NumRows || left.NumCols != right.NumCols)
                        return false;
                }
            }

            foreach(CNode child in Children)
            {
                if (child == null)
                    return false;
                else if (!child.IsValid())
                    return false;
            }
            return true;
        }

        public override bool CanNegate()
        {
            for(int index = 0; index < Children.Count; ++index)
            {
                if (!Children[index].CanNegate())
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Each child is replaced by whatever its Negate returns, and the whole subtree is then
        /// marked dirty so the change shows up as a step.
        /// </summary>
        public override CNode Negate()
        {
            for (int index = 0; index < Children.Count; ++index)
            {
                Children[index] = Children[index].Negate();
            }
            SetDirtyRecursive(true);
            return this;
        }
    }
}
