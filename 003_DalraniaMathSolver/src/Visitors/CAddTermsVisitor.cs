/*
 * Combines like terms within a sum. For each term operand, Visit merges every later operand that
 * addOperation.CanProcess accepts through Calculate and removes the merged operand. A merged term
 * whose coefficient is zero is dropped while other operands remain. A sum with a single operand is
 * replaced by that operand, and children are visited only when nothing changed at this node.
 */
using Dalrania.MathSolver.Interfaces;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
    public class CAddTermsVisitor : CNodeVisitor
    {
        public CAddTermsVisitor()
        {
        }

        public override CNode Visit(CAddOperation addOperation)
        {
            // A one-operand sum, for example one left behind by earlier folding, collapses to its
            // operand.
            if (addOperation.Children.Count == 1)
            {
                Changed = true;
                return addOperation.Children[0];
            }

            for (int i = 0; i < addOperation.Children.Count; )
            {
                CTerm child1 = addOperation.Children[i] as CTerm;
                if (child1 == null)
                {
                    i++;
                    continue;
                }

                // j is not advanced after a merge, because RemoveAt shifts the next operand into
                // slot j.
                for (int j = i + 1; j < addOperation.Children.Count; )
                {
                    // Cast to CTerm
                    CTerm child2 = addOperation.Children[j] as CTerm;
                    // child2 is null when the operand is not a term, and it is passed to
                    // CanProcess as is.
                    if (addOperation.CanProcess(child1, child2))
                    {
                        // Apply the add operation
                        child1 = addOperation.Calculate(child1, child2);
                        addOperation.Children.RemoveAt(j);
                        child1.SetDirtyRecursive(true);
                        Changed = true;
                        continue;
                    }
                    else
                    {
                        j++;
                    }
                }

                // For 2x - 2x + 3 the zero term is dropped. The last remaining operand is kept, so
                // the sum never ends up empty.
                if (child1.Coefficient.IsZero() && addOperation.Children.Count > 1)
                {
                    addOperation.Children.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }

            if (Changed)
            {
                if (addOperation.Children.Count == 1)
                {
                    return addOperation.Children[0];
                }
                return addOperation;
            }

            return base.VisitChildren(addOperation);
        }
    }
}
