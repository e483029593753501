/*
 * Base class for every node of the expression tree. Each node owns an ordered Children list, a
 * Depth, and an IsDirty flag that marks nodes changed in the current step. Aggregate queries such
 * as HasVariables, IsResultNumber, CountNodes and the dirty and depth setters recurse through the
 * children and skip null slots. Existence checks work differently: they fetch a visitor from
 * VisitorRegistry, run Accept on it, and read the visitor's flag afterwards. Most type predicates
 * return false here and are left for subclasses to answer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dalrania.MathSolver.Interfaces;
using Dalrania.MathSolver.Visitors;

namespace Dalrania.MathSolver.Nodes
{
    public abstract class CNode : INode
    {
        /// <summary>
        /// Replaced only through SetChildren. That method stores the caller's list itself, not a
        /// copy, so later edits to that list change this node's children.
        /// </summary>
        public List<CNode> Children { get; private set; }

        /// <summary>
        /// Set only by UpdateDepth; it stays 0 until that runs.
        /// </summary>
        public int Depth { get; private set; }

        /// <summary>
        /// The MathML builders color a node's sign or row differently when this flag is set and
        /// step coloring is turned on.
        /// </summary>
        public bool IsDirty { get; protected set; }

        public string BuildDisplayString()
        {
            StringBuilder builder = new StringBuilder();
            BuildDisplayString(ref builder);
            string result = builder.ToString();
            return result;
        }

        public abstract void BuildDisplayString(ref StringBuilder builder);

        public abstract void BuildMathML(ref HtmlAgilityPack.HtmlDocument doc, ref HtmlAgilityPack.HtmlNode htmlParentNode, CNode parent, bool bHandleSign = true);

        /// <summary>
        /// Compares by rendered text. The argument may be a raw string or another node, and the
        /// builder is cleared and reused to render that node. Two differently built trees that both
        /// print "x+1" count as equal.
        /// </summary>
        public virtual bool BuilderEquals(object obj)
        {
            StringBuilder thisString = new StringBuilder();
            BuildDisplayString(ref thisString);

            string input = thisString.ToString();
            string compare = string.Empty;
            if (obj is string)
            {
                compare = obj as string;
            }
            else
            {
                thisString.Clear();
                (obj as CNode).BuildDisplayString(ref thisString);
                compare = thisString.ToString();
            }

            return input == compare;
        }

        public abstract CNode Clone();

        public abstract bool IsSignPositive();

        public abstract bool IsValid();

        public abstract bool CanNegate();

        public abstract CNode Negate();

        public virtual double GetAsNumber()
        {
            return 0.0;
        }

        public virtual bool HasRadical()
        {
            // The registry supplies the visitor by name; the answer is whatever its Changed flag
            // holds after this subtree is visited.
            CNodeVisitor radicalVisitor = VisitorRegistry.Instance.GetVisitor("CRadicalExistenceVisitor");
            Accept(radicalVisitor);
            return radicalVisitor.Changed;
        }

        /// <summary>
        /// The variable is handed to the visitor, which looks for it by name in the whole
        /// subtree.
        /// </summary>
        public virtual bool HasVariable(CVariable variable)
        {
            CVariableExistenceVisitor nodeVisitor = Dalrania.MathSolver.VisitorRegistry.Instance.GetVisitor<CVariableExistenceVisitor>();
            nodeVisitor.Variable = variable;
            Accept(nodeVisitor);
            return nodeVisitor.Result;
        }

        /// <summary>
        /// Returns true as soon as any non-null descendant reports variables. A node with no
        /// children returns false unless a subclass overrides this.
        /// </summary>
        public virtual bool HasVariables()
        {
            foreach(CNode child in Children)
            {
                if (child != null && child.HasVariables())
                    return true;
            }
            return false;
        }

        public virtual bool IsNumber()
        {
            return false;
        }

        public virtual bool IsVariable()
        {
            return false;
        }

        public virtual bool IsZero()
        {
            return false;
        }

        public virtual bool IsOne()
        {
            return false;
        }

        public virtual bool IsOneOrNegativeOne()
        {
            return false;
        }

        public virtual bool IsNegativeOne()
        {
            return false;
        }

        public virtual bool IsWholeNumber()
        {
            return false;
        }

        /// <summary>
        /// A null child makes the result false, while a node with no children returns true because
        /// nothing fails the loop.
        /// </summary>
        public virtual bool IsResultNumber()
        {
            foreach(CNode child in Children)
            {
                if (child == null)
                    return false;
                if(!child.IsResultNumber())
                    return false;
            }
            return true;
        }

        public virtual bool IsResultRationalNumber()
        {
            foreach (CNode child in Children)
            {
                if (child == null)
                    return false;
                if (!child.IsResultRationalNumber())
                    return false;
            }
            return true;
        }

        public bool IsSignNegative()
        {
            return !IsSignPositive();
        }

        public virtual bool RequiresParentheses()
        {
            return true;
        }

        public void SetChildren(List<CNode> children)
        {
            Children = children;
        }

        public virtual void SetDirty(bool bDirty = true)
        {
            IsDirty = bDirty;
        }

        /// <summary>
        /// Sets this node first, then each non-null descendant, so the whole subtree ends up with
        /// the same flag.
        /// </summary>
        public virtual void SetDirtyRecursive(bool bDirty = true)
        {
            SetDirty(bDirty);
            foreach (CNode child in Children)
            {
                if (child != null)
                    child.SetDirtyRecursive(bDirty);
            }
        }

        /// <summary>
        /// Pads the list with nulls up to the slot. With 1 child, SetNode(3, n) adds nulls at 1, 2
        /// and 3, then puts n at 3.
        /// </summary>
        public void SetNode(int nPos, CNode node)
        {
            while (Children.Count <= nPos)
                Children.Add(null);
            Children[nPos] = node;
        }

        /// <summary>
        /// Each child gets one more than its parent; UpdateDepth(0) on the root gives children 1
        /// and grandchildren 2.
        /// </summary>
        public void UpdateDepth(int nDepth)
        {
            Depth = nDepth;
            foreach (CNode child in Children)
            {
                if(child != null)
                    child.UpdateDepth(Depth + 1);
            }
        }

        /// <summary>
        /// Counts this node plus all descendants, skipping null children.
        /// </summary>
        public int CountNodes()
        {
            // Starts at 1 for this node, so a node with two leaf children returns 3.
            int count = 1;
            foreach(CNode child in Children)
            {
                if (child != null)
                    count += child.CountNodes();
            }
            return count;
        }

        public abstract CNode Accept(INodeVisitor nodeVisitor);

        public CNode()
        {
            // Starts with an empty list; CTwoNodeOperation adds its two null slots after this
            // runs.
            Children = new List<CNode>();
            IsDirty = false;
        }
    }
}
