/*
 * Pulls a repeated factor out of a sum. The first term that is a radical or a two-factor product
 * sets the common factor. Later terms are collected when they equal it, or when they are
 * two-factor products whose second factor equals it. The collected terms become one product of the
 * sum of their coefficients and the common factor, and Changed is set.
 */
using System;
using System.Collections.Generic;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
    public class CFactorRadicalsVisitor : CNodeVisitor
    {
        public CFactorRadicalsVisitor()
        {
        }

        public override CNode Visit(CAddOperation addOperation)
        {
            CNode commonFactor = null;
            // A one-term sum is returned as it is, since there is nothing to share a factor with.
            if (addOperation.Children.Count == 1)
                return addOperation;

            var indicesToRemove = new List<int>();
            int i, j;
             // Each start index is tried in turn until one finds at least one other matching term.
             // If none does, indicesToRemove holds at most one index and the sum is returned
             // unchanged.
             for (i = 0; i < addOperation.Children.Count; i++)
            {
                indicesToRemove.Clear();
                for (j = i; j < addOperation.Children.Count; j++)
                {
                    if (j == i)
                    {
                        // The term at i sets the common factor. A bare radical is used as it is,
                        // and for a two-factor product the second factor is taken as the radical.
                        // Any other term is passed over and the next one is tried.
                        if (addOperation.Children[j] is CRadicalOperation)
                            commonFactor = addOperation.Children[j];
                        else if (addOperation.Children[j] is CMultiplyOperation && addOperation.Children[j].Children.Count == 2)
                            commonFactor = addOperation.Children[j].Children[1].Clone();
                        else
                            break;
                        indicesToRemove.Add(j);
                    }
                    else if (addOperation.Children[j] is CRadicalOperation && addOperation.Children[j].BuilderEquals(commonFactor))
                        indicesToRemove.Add(j);
                    else if (addOperation.Children[j] is CMultiplyOperation && addOperation.Children[j].Children.Count == 2 && addOperation.Children[j].Children[1].BuilderEquals(commonFactor))
                        indicesToRemove.Add(j);
                }
                if (indicesToRemove.Count > 1)
                    break;
            }

            if (indicesToRemove.Count <= 1)
                return addOperation;

            var factoredSum = new CAddOperation();
            for (i = 0; i < indicesToRemove.Count; i++)
            {
                // Indices were collected in ascending order, and each RemoveAt shifts later terms
                // down by one, hence the subtraction of i. For 2·sqrt(x) + 3 + sqrt(x) the indices
                // are 0 and 2: index 0 gives coefficient 2, then 2 − 1 = 1 finds sqrt(x) and gives
                // 1.
                var index = indicesToRemove[i] - i;
                if (addOperation.Children[index] is CRadicalOperation)
                    factoredSum.Append(new CNumber(1L));
                else
                {
                    // assume a multiplyoperation
                    var multiproduct = addOperation.Children[index] as CMultiplyOperation;
                    factoredSum.Append(multiproduct.Children[0]);
                }
                addOperation.Children.RemoveAt(index);
            }
            var product = new CMultiplyOperation();
            product.Append(factoredSum);
            product.Append(commonFactor);
            product.SetDirtyRecursive();
            Changed = true;

            // Terms that did not share the factor stay in the sum, with the product appended, so
            // the example yields 3 + (2 + 1)·sqrt(x). If every term was collected, the product
            // alone replaces the sum.
            if (addOperation.Children.Count > 0)
            {
                addOperation.Append(product);
                return addOperation;
            }
            return product;
        }
    }
}
