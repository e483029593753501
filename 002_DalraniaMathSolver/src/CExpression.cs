using System;
using System.Collections.Generic;
using System.Linq;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;
using Dalrania.MathSolver.Visitors;

namespace Dalrania.MathSolver
{
    /// <summary>
    /// One side of an equation, or a whole expression to simplify: the root of an expression tree
    /// plus the rule that last changed it. A null RootNode marks text that could not be parsed.
    /// </summary>
    public class CExpression
    {
        public CNode RootNode { get; set; }
        public bool Changed { get; set; }
        public bool InternalChangeOnly { get; set; }
        public bool AllowFactoring { get; set; }
        public ETranslatorKey Rule { get; set; }

        public CExpression()
        {
            Rule = ETranslatorKey.DEFAULT;
        }

        public string BuildDisplayString()
        {
            if (RootNode == null)
                return "";
            return RootNode.BuildDisplayString();
        }

        public void BuildMathML(ref HtmlAgilityPack.HtmlDocument doc, ref HtmlAgilityPack.HtmlNode htmlParentNode, CNode parent)
        {
            if (RootNode != null)
                RootNode.BuildMathML(ref doc, ref htmlParentNode, parent);
        }

        public CExpression DeepCopy()
        {
            CExpression expression = new CExpression();
            if (RootNode != null)
                expression.RootNode = RootNode.Clone();
            expression.Rule = Rule;
            expression.AllowFactoring = AllowFactoring;
            return expression;
        }

        public int CountNodes()
        {
            return CountNodes(RootNode);
        }

        /// <summary>
        /// Matrix cells are not Children, so they are counted through the matrix itself.
        /// </summary>
        private static int CountNodes(CNode node)
        {
            if (node == null)
                return 0;
            int nCount = 1;
            CMatrix matrix = node as CMatrix;
            if (matrix != null)
            {
                for (uint r = 0; r < matrix.NumRows; r++)
                    for (uint c = 0; c < matrix.NumCols; c++)
                        nCount += CountNodes(matrix.GetNodeAt(r, c));
            }
            foreach (CNode child in node.Children)
                nCount += CountNodes(child);
            return nCount;
        }

        public bool IsValid()
        {
            return RootNode != null && RootNode.IsValid();
        }

        public void FixMultiNodeOpWithSingleChild()
        {
            if (RootNode != null)
                RootNode = RootNode.Accept(new CFixMultiNodeOpWithSingleChildVisitor());
        }

        public void ClearRule()
        {
            Rule = ETranslatorKey.DEFAULT;
        }

        /// <summary>
        /// Each variable once, by name; symbolic constants such as π are not variables.
        /// </summary>
        public List<CVariable> GetVariables()
        {
            CVariableCollectionVisitor visitor = new CVariableCollectionVisitor();
            if (RootNode != null)
                RootNode.Accept(visitor);
            return visitor.Variables;
        }

        /// <summary>
        /// Unlike CNode.HasVariable, this looks for the variable it is given.
        /// </summary>
        public bool HasVariable(CVariable variable)
        {
            return GetVariables().Contains(variable);
        }

        public bool HasVariables()
        {
            return GetVariables().Count > 0;
        }

        /// <summary>
        /// Runs the registered visitor of that name over the tree; a change, in place or by a new
        /// root, is recorded under the given key.
        /// </summary>
        public bool Simplify(string sVisitorRuleName, ETranslatorKey eTranslatorKey)
        {
            if (RootNode == null)
                return false;
            CNodeVisitor visitor = VisitorRegistry.Instance.GetVisitor(sVisitorRuleName);
            CNode node = RootNode.Accept(visitor);
            if (!visitor.Changed && ReferenceEquals(node, RootNode))
                return false;
            RootNode = node;
            Rule = eTranslatorKey;
            Changed = true;
            InternalChangeOnly = visitor.InternalChangeOnly;
            return true;
        }

        /// <summary>
        /// True for a sum, product or quotient that mixes numbers with other operands, e.g. 2x+3.
        /// </summary>
        public bool HasConstants()
        {
            if (!(RootNode is CAddOperation || RootNode is CMultiplyOperation || RootNode is CDivideOperation))
                return false;
            bool bNumber = false;
            bool bOther = false;
            foreach (CNode child in RootNode.Children)
            {
                if (child == null)
                    continue;
                if (child.IsResultNumber())
                    bNumber = true;
                else
                    bOther = true;
            }
            return bNumber && bOther;
        }

        public void AppendNode(CNode node)
        {
            CAddOperation addOperation = RootNode as CAddOperation;
            if (addOperation == null)
            {
                addOperation = new CAddOperation();
                addOperation.Append(RootNode);
                RootNode = addOperation;
            }
            addOperation.Append(node);
        }

        public bool HasVariableInDenominator()
        {
            return FindNode(RootNode, n => n is CDivideOperation && (n as CDivideOperation).Denominator != null && (n as CDivideOperation).Denominator.HasVariables());
        }

        public bool HasRadicalWithVariable(CVariable variable)
        {
            return FindNode(RootNode, n => n is CRadicalOperation && new CExpression { RootNode = (n as CRadicalOperation).Base }.HasVariable(variable));
        }

        private static bool FindNode(CNode node, Func<CNode, bool> predicate)
        {
            if (node == null)
                return false;
            if (predicate(node))
                return true;
            foreach (CNode child in node.Children)
            {
                if (FindNode(child, predicate))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The factors of the denominator for a fraction, the factors shared by every denominator
        /// for a sum of fractions, and null for anything else.
        /// </summary>
        public List<CNode> GetCommonDenominators()
        {
            if (RootNode is CDivideOperation)
                return GetFactors((RootNode as CDivideOperation).Denominator);

            if (!(RootNode is CAddOperation) || RootNode.Children.Any(n => !(n is CDivideOperation)))
                return null;

            List<CNode> commonFactors = GetFactors((RootNode.Children[0] as CDivideOperation).Denominator);
            foreach (CNode child in RootNode.Children.Skip(1))
            {
                List<CNode> factors = GetFactors((child as CDivideOperation).Denominator);
                commonFactors.RemoveAll(f => !factors.Any(g => g.BuilderEquals(f)));
            }
            return commonFactors;
        }

        private static List<CNode> GetFactors(CNode node)
        {
            if (node is CMultiplyOperation)
                return new List<CNode>(node.Children);
            return new List<CNode> { node };
        }
    }
}
