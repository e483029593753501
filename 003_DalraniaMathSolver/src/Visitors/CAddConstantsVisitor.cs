/*
 * Folds the whole-number operands of a sum into one constant term. Visit first splices sums nested
 * directly in the sum into the parent and records the indices of whole-number operands. When there
 * are at least two, it removes them from last to first while accumulating them through
 * addOperation.Calculate. The result is then appended to the remaining operands or returned alone.
 * AllNegativeTerms records a sign fact about the folded constants and is cleared by Reset. With
 * fewer than two constants, visiting continues into the children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalrania.MathSolver.Interfaces;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
    public class CAddConstantsVisitor : CNodeVisitor
    {
        public bool AllNegativeTerms { get; set; }

        public CAddConstantsVisitor()
        {
            AllNegativeTerms = false;
        }

        public override void Reset()
        {
            base.Reset();
            AllNegativeTerms = false;
        }

        public override CNode Visit(CAddOperation addOperation)
        {
            // Find the children that are constants
            List<int> constants = new List<int>();
            for (int i = 0; i < addOperation.Children.Count; i++)
            {
                CNode child = addOperation.Children[i];
                // The spliced sum's first operand takes its place at index i and is checked here.
                // A sum landing at index i is not spliced again in this pass.
                if (child is CAddOperation)
                {
                    addOperation.Children.RemoveAt(i);
                    addOperation.Children.InsertRange(i, child.Children);
                    child = addOperation.Children[i];
                }

                if (child.IsWholeNumber())
                {
                    constants.Add(i);
                }
            }

            if (constants.Count >= 2)
            {
                CTerm result = new CTerm();
                result.Coefficient = new CNumber(0);
                // Reversing makes removal run from the highest index down, so lower recorded
                // indices stay valid. For indices [0, 2], index 2 is removed before index 0.
                constants.Reverse();
                AllNegativeTerms = true;
                for (int i = 0; i < constants.Count; i++)
                {
                    var child = addOperation.Children[constants[i]];
                    addOperation.Children.RemoveAt(constants[i]);

                    // After the reversal, the last entry is the lowest index, the first constant
                    // in the sum, and its sign is ignored. So 5 - 3 - 2 leaves AllNegativeTerms
                    // true.
                    if (constants[i] != constants[constants.Count - 1] && child.IsSignPositive())
                        AllNegativeTerms = false;

                    result = addOperation.Calculate(result, child);
                    result.SetDirtyRecursive(true);
                }
                Changed = true;

                // If there is nothing else left, return the calculated value
                if (addOperation.Children.Count > 0)
                {
                    // The folded constant goes at the end, so 3 + x + 4 becomes x + 7.
                    addOperation.Children.Add(result);

                    return addOperation;
                }

                return result;
            }

            return base.VisitChildren(addOperation);
        }
    }
}
