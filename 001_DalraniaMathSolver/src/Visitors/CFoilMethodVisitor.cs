/*
 * Expands a product by multiplying out the first two factors that are two-term sums, FOIL style,
 * and leaves any further such factors for later passes. When no product has two such sums, the
 * visitor descends into the children.
 */
using System;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
    public class CFoilMethodVisitor : CNodeVisitor
    {
        public CFoilMethodVisitor()
        {
        }

        public override CNode Visit(CMultiplyOperation multiplyOperation)
        {
            int index1 = -1;
            int index2 = -1;
            var index = 0;
            // The scan keeps only the first two qualifying positions, so index1 is always less
            // than index2.
            while (index < multiplyOperation.Children.Count)
            {
                if (multiplyOperation.Children[index] is CAddOperation && multiplyOperation.Children[index].Children.Count == 2)
                {
                    if (index1 == -1)
                    {
                        index1 = index;
                    }
                    else
                    {
                        index2 = index;
                        break;
                    }
                }
                index++;
            }
            if (index1 != -1 && index2 != -1)
            {
                var child1 = multiplyOperation.Children[index1] as CAddOperation;
                var child2 = multiplyOperation.Children[index2] as CAddOperation;

                // The four products are built from clones in first, outer, inner, last order, so
                // (x + 1)(x + 2) becomes x·x + x·2 + 1·x + 1·2 with no simplification.
                var expansion = new CAddOperation();
                var product = new CMultiplyOperation();

                product.Append(child1.Children[0].Clone());
                product.Append(child2.Children[0].Clone());
                expansion.Append(product);
                product = new CMultiplyOperation();
                product.Append(child1.Children[0].Clone());
                product.Append(child2.Children[1].Clone());
                expansion.Append(product);
                product = new CMultiplyOperation();
                product.Append(child1.Children[1].Clone());
                product.Append(child2.Children[0].Clone());
                expansion.Append(product);
                product = new CMultiplyOperation();
                product.Append(child1.Children[1].Clone());
                product.Append(child2.Children[1].Clone());
                expansion.Append(product);

                // Removing index2 first leaves index1 unshifted, because it is the smaller index,
                // so the expansion lands in the first sum's slot.
                multiplyOperation.Children.RemoveAt(index2);
                multiplyOperation.Children[index1] = expansion;
                expansion.SetDirtyRecursive();
                Changed = true;

                // A product that held only the two sums is reduced to the bare expansion rather
                // than a one-factor product.
                if (multiplyOperation.Children.Count == 1)
                {
                    return multiplyOperation.Children[0];
                }
                return multiplyOperation;
            }
            return VisitChildren(multiplyOperation);
        }
    }
}
