/*
 * Merges square-root factors of a product. Visit scans a multiplication's direct children for
 * radicals whose exponent matches 1/2, and with fewer than two it only recurses into the children.
 * If two of these radicals are equal, that pair is replaced by its base taken once, since
 * sqrt(a)*sqrt(a) is a, and the product is returned at once. Otherwise every such radical is
 * removed and one radical over the product of their bases is appended. Bases that are terms,
 * numbers or variables are folded into one CTerm, and any other base goes into a separate
 * multiplication.
 */
using System.Collections.Generic;
using System.Linq;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
    /// <summary>
    /// Gathers any common radicals and multiplies them under one radical sign.
    /// </summary>
    public class CRadicalMultiplicationVisitor : CNodeVisitor
    {
        public CRadicalMultiplicationVisitor()
        {
        }

        /// <summary>
        /// Sets Changed whenever it rewrites. When the product is left with a single child, that
        /// child is returned in place of the multiplication.
        /// </summary>
        public override CNode Visit(CMultiplyOperation multiplyOperation)
        {
            // Holds, in rising order, the child indices of the square-root factors; the removals
            // further down depend on that order.
            List<int> radicalExponents = new List<int>();
            for (int i = 0; i < multiplyOperation.Children.Count; i++)
            {
                CRadicalOperation inner = multiplyOperation.Children[i] as CRadicalOperation;
                if (inner != null && inner.Exponent.BuilderEquals("1/2"))
                {
                    radicalExponents.Add(i);
                }
            }

            // A single radical has nothing to merge with, so this case falls through to
            // VisitChildren.
            if (radicalExponents.Count > 1)
            {
                CRadicalOperation radicalOp = new CRadicalOperation();
                CMultiplyOperation radicalMultiplier = new CMultiplyOperation();
                CTerm radicalTerm = new CTerm();

                bool found = false;
                // Only the first equal pair is merged per visit, because the return inside the
                // inner loop ends the method.
                for (int r1 = 0; r1 < radicalExponents.Count && !found; r1++)
                {
                    CRadicalOperation firstRad = multiplyOperation.Children[radicalExponents[r1]] as CRadicalOperation;

                    for (int r2 = r1 + 1; r2 < radicalExponents.Count; r2++)
                    {
                        // Compares the whole radical, base and exponent, so sqrt(2)*sqrt(3) is not
                        // a pair here and is merged by the loop further down instead.
                        if (firstRad.BuilderEquals(multiplyOperation.Children[radicalExponents[r2]]))
                        {
                            if (firstRad.Base is CTerm)
                            {
                                CTerm firstRadTerm = firstRad.Base as CTerm;
                                radicalTerm.Coefficient.Multiply(firstRadTerm.Coefficient);

                                for (int i = 0; i < firstRadTerm.Variables.Count; i++)
                                {
                                    radicalTerm.AddVariable(firstRadTerm.Variables[i]);
                                }
                            }
                            else if (firstRad.Base is CNumber)
                            {
                                radicalTerm.Coefficient.Multiply(firstRad.Base as CNumber);
                            }
                            else if (firstRad.Base is CVariable)
                            {
                                radicalTerm.Variables.Add(firstRad.Base as CVariable);
                            }
                            else
                            {
                                // A base such as a sum cannot be folded into a term, so it is
                                // collected in radicalMultiplier, and then only radicalMultiplier
                                // is added back to the product.
                                radicalMultiplier.Append(firstRad.Base);
                            }

                            // r2 comes after r1 in the list, so removing r1 first shifts the
                            // second radical down by one, hence the -1. Example: radicals at
                            // indices 0 and 2 are removed at 0 and then at 1.
                            multiplyOperation.Children.RemoveAt(radicalExponents[r1]);
                            multiplyOperation.Children.RemoveAt(radicalExponents[r2] - 1);

                            if (radicalMultiplier.Children.Count > 0)
                            {
                                multiplyOperation.Children.Add(radicalMultiplier);
                            }
                            else
                            {
                                // The base is added once, not squared. Example: sqrt(5)*x*sqrt(5)
                                // leaves x and gains a term with coefficient 5.
                                multiplyOperation.Children.Add(radicalTerm);
                            }

                            this.Changed = true;

                            if (multiplyOperation.Children.Count == 1)
                            {
                                return multiplyOperation.Children[0];
                            }
                            else
                            {
                                return multiplyOperation;
                            }
                        }
                    }
                }

                if (!found)
                {
                    // Each removal shifts later children left by one, so offset subtracts the
                    // count already removed. Example: radicals at indices 1 and 3 are taken from 1
                    // and then from 3-1=2.
                    int offset = 0;
                    for (int i = 0; i < radicalExponents.Count; i++)
                    {
                        CRadicalOperation firstRad = multiplyOperation.Children[radicalExponents[i]-offset] as CRadicalOperation;
                        multiplyOperation.Children.RemoveAt(radicalExponents[i]-offset);
                        
                        if (firstRad.Base is CTerm)
                        {
                            CTerm firstRadTerm = firstRad.Base as CTerm;
                            radicalTerm.Coefficient.Multiply(firstRadTerm.Coefficient);

                            for (int j = 0; j < firstRadTerm.Variables.Count; j++)
                            {
                                radicalTerm.AddVariable(firstRadTerm.Variables[j]);
                            }
                        }
                        else if (firstRad.Base is CNumber)
                        {
                            radicalTerm.Coefficient.Multiply(firstRad.Base as CNumber);
                        }
                        else if (firstRad.Base is CVariable)
                        {
                            radicalTerm.Variables.Add(firstRad.Base as CVariable);
                        }
                        else
                        {
                            radicalMultiplier.Append(firstRad.Base);
                        }

                        offset++;
                    }
                }

                // A term of 1 is left out as a factor, e.g. sqrt(x+1)*sqrt(2) gives
                // sqrt(2*(x+1)), but sqrt(x+1)*sqrt(y+1) needs no leading term.
                if (!radicalTerm.IsOne())
                {
                    radicalMultiplier.Children.Insert(0, radicalTerm);
                }

                // Builds the 1/2 exponent of the new radical as a division of two numbers.
                CDivideOperation exponentOp = new CDivideOperation();
                exponentOp.Numerator = new CNumber(1);
                exponentOp.Denominator = new CNumber(2);

                radicalOp.Base = radicalMultiplier;
                radicalOp.Exponent = exponentOp;

                // The merged radical goes to the end of the product. Example: 3*sqrt(2)*sqrt(x+1)
                // becomes 3*sqrt(2*(x+1)).
                multiplyOperation.Append(radicalOp);

                this.Changed = true;

                // If the radicals were the only factors, as in sqrt(2)*sqrt(3), the product now
                // holds just the new radical, which is returned on its own.
                if (multiplyOperation.Children.Count == 1)
                {
                    return multiplyOperation.Children[0];
                }
                else
                {
                    return multiplyOperation;
                }
            }
            return this.VisitChildren(multiplyOperation);
        }
    }
}
