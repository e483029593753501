using System;
using System.Collections.Generic;
using System.Linq;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;
using Dalrania.MathSolver.Utilities;

namespace Dalrania.MathSolver.Visitors
{
    /// <summary>
    /// Rewrites a sum whose children are all fractions so every fraction shares one denominator:
    /// the LCM of the numeric denominators times the distinct denominator variables.
    /// </summary>
    public class CScaleFractionsByLeastCommonMultipleOfDenominatorsVisitor : CNodeVisitor
    {
        public CScaleFractionsByLeastCommonMultipleOfDenominatorsVisitor()
        {
            
        }

        public override CNode Visit(CAddOperation addOperation)
        {
            // The purpose of this visitor is properly handle forming a least common denominator,
            // which means multiplying each TERM by something that equals 1 (i.e., least common denominator/denominator)

            // If it's not true for any of the children of type DIVIDE, then simply return.
            bool shouldCommonDenom = true;

            // Get the numeric denominators of each fraction.
            var denombers = new List<CNumber>();
            var varbers = new List<CVariable>();
            // Any non-fraction child cancels the rewrite and leaves the sum for the ordinary child
            // visit at the end.
            foreach (var child in addOperation.Children)
            {
                var divChild = child as CDivideOperation;
                if (divChild == null)
                {
                    shouldCommonDenom = false;
                    break;
                }
                else if (divChild.RightChild is CNumber)
                {
                    // Numeric denominators are collected in child order, so the list index matches
                    // the child index used in the scaling loop.
                    denombers.Add(divChild.RightChild as CNumber);
                }
                else if (divChild.RightChild is CTerm)
                {
                    var term = divChild.RightChild as CTerm;
                    denombers.Add(term.Coefficient);
                    // A denominator term with more than one variable stops the visitor: the sum
                    // comes back unchanged and its children are not visited.
                    if (term.Variables.Count > 1)
                        return addOperation;

                    foreach (var v in term.Variables)
                    {
                        varbers.Add(v);
                    }
                }
                else
                {
                    // Any other denominator, a sum say, has no number to scale by, and the list
                    // would no longer line up with the children.
                    shouldCommonDenom = false;
                    break;
                }
            }

            // Zero denominators are left out of the LCM, but they stay in the list so that
            // positions still line up with the children.
            var nonZeroDenominators = denombers.Where(x => x.Value != 0).Select(x => x.Value);

            var distinctDenominators =
                    nonZeroDenominators.Distinct().ToList();
            // Example: 1/(2x) + 1/(3x) gives denominators {2, 3} and variables {x}.
            var distinctVariables =
                varbers.Select(v => v).Distinct().ToList();

            // If there's only found one denominator, or if there are more than one and they are all the same,
            // then don't do anything.... it's useless to multiply by the least common denominator since it's 1
            if (distinctDenominators.Count() <= 1
                && distinctVariables.Count() <= 1)
                shouldCommonDenom = false;

            // This runs only when there are two or more distinct numbers or two or more distinct
            // variables, so index 0 exists.
            if (shouldCommonDenom)
            {
                // Get the least common denominator!
                var leastCommonBase = new CNumber(distinctDenominators[0]);
                for (int i=1; i<distinctDenominators.Count(); i++)
                {
                    // Example: LCM of 2 and 3 is 6, giving the common denominator 6x.
                    leastCommonBase = MathUtilities.LeastCommonMultiple(leastCommonBase,
                        new CNumber(distinctDenominators[i]));
                }

                var leastCommonMultiple = new CTerm();
                leastCommonMultiple.Coefficient = leastCommonBase;
                leastCommonMultiple.Variables.AddRange(distinctVariables);

                for (int j = 0; j < addOperation.Children.Count; j++)
                {
                    // Multiply the term by whatever you need to to get a common denom.
                    // I.e., multiply 1/3x by 2, to get it to the same denominator as 1/6.

                    var divChild = addOperation.Children[j] as CDivideOperation;
                    // Each child gets its own clone because the multiplier is edited below and
                    // must not change the shared LCM.
                    var thisTerm = leastCommonMultiple.Clone() as CTerm;

                    // Divide out, e.g., 6/2, to get terms that can multiply by one another.
                    thisTerm.Coefficient = thisTerm.Coefficient.DividedBy(denombers[j]);

                    // Removing this child's own denominator variables leaves only the missing
                    // factor. Example: 6x divided by 2, minus x, leaves 3.
                    if (divChild.Denominator is CTerm)
                    {
                        var term = divChild.Denominator as CTerm;
                        foreach (var variable in term.Variables)
                        {
                            thisTerm.RemoveVariable(variable);
                        }
                    }

                    // A numerator of one is replaced outright rather than wrapped in a product.
                    if (divChild.LeftChild.IsOne())
                    {
                        divChild.LeftChild = thisTerm;
                        divChild.RightChild = leastCommonMultiple.Clone();
                    }
                    else
                    {
                        var multOp = new CMultiplyOperation();
                        multOp.Append(thisTerm);
                        multOp.Append(divChild.LeftChild);
                        divChild.LeftChild = multOp;
                        divChild.RightChild = leastCommonMultiple.Clone();
                    }

                    // Rewritten children are marked dirty, and the sum is returned without
                    // visiting its children in this pass.
                    divChild.SetDirtyRecursive(true);
                }

                Changed = true;
                return addOperation;
            }

            return VisitChildren(addOperation);
        }
    }
}
