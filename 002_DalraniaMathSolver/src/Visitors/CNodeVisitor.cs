/*
 * Default tree walker for the solver's node types: every typed Visit overload just walks the
 * node's children, so a subclass overrides only the overloads for the nodes it rewrites. A rewrite
 * is applied by returning a different node from Accept, which VisitChildren stores in the parent's
 * child list and records in Changed.
 */
using Dalrania.MathSolver.Interfaces;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
    public class CNodeVisitor : INodeVisitor
    {
		public bool Changed { get; protected set; }
		public bool InternalChangeOnly { get; protected set; }
		public CNode Parent;
		public EVerbosityLevel VerbosityLevel { get; protected set; }

		public CNodeVisitor()
		{
			Changed = false;
			InternalChangeOnly = false;
			VerbosityLevel = EVerbosityLevel.MINIMUM;
		}

		/// <summary>
		/// Clears only per-pass state; InternalChangeOnly and VerbosityLevel keep their values.
		/// </summary>
		public virtual void Reset()
		{
			Changed = false;
			Parent = null;
		}

		public virtual CNode Visit(CNode node)
        {
            return VisitChildren(node);
        }

        public virtual CNode Visit(CAbsValueOperation absValueOperation)
        {
            return VisitChildren(absValueOperation);
        }

        public virtual CNode Visit(CAddOperation addOperation)
        {
            return VisitChildren(addOperation);
        }

		public virtual CNode Visit(CDeterminantOperation determinantOperation)
        {
        	return VisitChildren(determinantOperation);
        }

        public virtual CNode Visit(CDivideOperation divideOperation)
        {
        	return VisitChildren(divideOperation);
        }

        public virtual CNode Visit(CMultiplyOperation multiplyOperation)
        {
        	return VisitChildren(multiplyOperation);
        }

        public virtual CNode Visit(CNegateOperation negateOperation)
        {
        	return VisitChildren(negateOperation);
        }

        public virtual CNode Visit(CProperFractionOperation properFractionOperation)
		{
			return VisitChildren(properFractionOperation);
		}

        public virtual CNode Visit(CRadicalOperation exponentOperation)
        {
        	return VisitChildren(exponentOperation);
        }

        public virtual CNode Visit(CVariable variable)
        {
        	return VisitChildren(variable);
        }

		public virtual CNode Visit(CTerm term)
        {
            return VisitChildren(term);
        }

		public virtual CNode Visit(CDecimal dec)
        {
            return VisitChildren(dec);
        }
		
		public virtual CNode Visit(CMatrix matrix)
        {
        	return VisitChildren(matrix);
        }
        
		public CNode VisitChildren(CNode node)
		{
		    // Parent is set again before each child because walking an earlier child's subtree
		    // leaves it pointing at a deeper node.
		    for (var index = 0; index < node.Children.Count; index++)
		    {
		        var child = node.Children[index];
		        if (child != null)
		        {
		            Parent = node;
		            var result = child.Accept(this);
		            // Only a different object counts as a change; a visitor that edits a node in
		            // place and returns the same instance leaves Changed false.
		            if (!ReferenceEquals(child, result))
                    {
                        Changed = true;
                        node.Children[index] = result;
                    }
		        }
		    }
            // Null children are skipped in the loop and removed only afterwards so indexes stay
            // valid while iterating; returning null from a visit therefore deletes that child.
            node.Children.RemoveAll(n => n == null);
			return node;
		}
    }
}
