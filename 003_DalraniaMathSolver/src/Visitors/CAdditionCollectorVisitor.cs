/*
 * Flattens sums nested directly inside a sum into the parent while keeping operand order. For
 * example, a + (b + c) + d becomes a + b + c + d. Children are visited only when no flattening
 * happened at this node.
 */
using Dalrania.MathSolver.Interfaces;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
    public class CAdditionCollectorVisitor : CNodeVisitor
    {
        public CAdditionCollectorVisitor()
        {
        }

        public override CNode Visit(CAddOperation addOperation)
        {
            // Collect all addition operations within this one
            for (int i = 0; i < addOperation.Children.Count; )
            {
                if (addOperation.Children[i] is CAddOperation)
                {
                    Changed = true;
                    CNode child = addOperation.Children[i];
                    addOperation.Children.RemoveAt(i);
                    foreach (CNode grandChild in child.Children)
                    {
                        // Inserting at i and then incrementing keeps the grandchildren in their
                        // original order and steps past them. A grandchild that is itself a sum is
                        // therefore not flattened in this pass.
                        addOperation.Children.Insert(i, grandChild);
                        i++;
                    }
                }
                else
                {
                    i++;
                }
            }

            if (Changed)
            {
                return addOperation;
            }

            return base.VisitChildren(addOperation);
        }
    }
}
