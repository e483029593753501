/*
 * Each call to Visit distributes one factor of a product over one sum factor, then returns. Visit
 * searches pairs of children for a sum paired with a whole number, term, division, radical or sum.
 * It replaces the sum with a sum of products built by MultiplyNodeWithAddOperation, removes the
 * other factor, and collapses a product left with one child to that child. Fully expanding a
 * product with several such pairs takes repeated visits, and the new products are not simplified
 * here.
 */
using System.Linq;
using Dalrania.MathSolver.Interfaces;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
    // Expand algebraic expressions
    // Example: a(b + c) -> ab + ac
    public class CDistributiveMultiplicationVisitor : CNodeVisitor
    {
        public CDistributiveMultiplicationVisitor()
        {
        }

        /// <summary>
        /// Each operand of the sum gets its own product with a fresh clone of node, so the products
        /// do not share one node. The sum's operands are moved into the products without cloning.
        /// For example, 2 with (x + 3) gives (2*x) + (2*3).
        /// </summary>
        private CAddOperation MultiplyNodeWithAddOperation(CNode node, CAddOperation addOp)
        {
            var multiplicationResult = new CAddOperation();
            // The list is cleared before filling, so the new sum holds only the built products.
            multiplicationResult.Children.Clear();
            for (int i = 0; i < addOp.Children.Count; i++)
            {
                CNode child = addOp.Children[i];
                var multiply = new CMultiplyOperation();
                multiply.Append(node.Clone());
                multiply.Append(child);
                multiplicationResult.Children.Add(multiply);
            }
            return multiplicationResult;
        }

        public override CNode Visit(CMultiplyOperation multiplyOperation)
        {
            for (int i = 0; i < multiplyOperation.Children.Count; i++)
            {
                // j starts at 1, so child 0 is only ever examined as i. Every pair involving it is
                // still covered, because both branches accept the sum at either position.
                for (int j = 1; j < multiplyOperation.Children.Count; j++)
                {
                    if (i != j)
                    {
                        if (multiplyOperation.Children[i] is CAddOperation)
                        {
                            // Can add the addoperation only from the left as for the easiest parser method
                            if (multiplyOperation.Children[j].IsWholeNumber() ||
                                multiplyOperation.Children[j] is CTerm ||
                                multiplyOperation.Children[j] is CDivideOperation ||
                                multiplyOperation.Children[j] is CRadicalOperation ||
                                multiplyOperation.Children[j] is CAddOperation)
                            {
                                // The other factor j is folded into the sum at i and then removed,
                                // so children [(a + b), 3] become [(3*a) + (3*b)].
                                multiplyOperation.Children[i] = MultiplyNodeWithAddOperation(multiplyOperation.Children[j], multiplyOperation.Children[i] as CAddOperation);
                                multiplyOperation.Children.RemoveAt(j);
                                multiplyOperation.SetDirtyRecursive(true);
                                Changed = true;

                                // A product of two factors collapses to the new sum. Any other
                                // factors stay in the product.
                                if (multiplyOperation.Children.Count == 1)
                                {
                                    return multiplyOperation.Children[0];
                                }

                                return multiplyOperation;
                            }
                        }
                        else if (multiplyOperation.Children[j] is CAddOperation)
                        {
                            if (multiplyOperation.Children[i].IsWholeNumber() ||
                                multiplyOperation.Children[i] is CTerm ||
                                multiplyOperation.Children[i] is CDivideOperation ||
                                multiplyOperation.Children[i] is CRadicalOperation ||
                                multiplyOperation.Children[i] is CAddOperation)
                            {
                                // Here the sum sits at j and factor i is removed. Trace: [2, (x +
                                // 1), y] becomes [(2*x) + (2*1), y], and that two-child product is
                                // returned.
                                multiplyOperation.Children[j] = MultiplyNodeWithAddOperation(multiplyOperation.Children[i], multiplyOperation.Children[j] as CAddOperation);
                                multiplyOperation.Children.RemoveAt(i);
                                multiplyOperation.SetDirtyRecursive(true);
                                Changed = true;

                                if (multiplyOperation.Children.Count == 1)
                                {
                                    return multiplyOperation.Children[0];
                                }

                                return multiplyOperation;
                            }
                        }
                    }
                }
            }

            return base.VisitChildren(multiplyOperation);
        }
    }
}
