/*
 * Moves perfect-square factors out of a square root. For a whole-number base, it finds the largest
 * square in the base's factor list, divides the base by that square and returns the square's root
 * times the radical. For a term with variables, it halves each variable's power and moves the
 * result into a new term in front, leaving any odd remainder under the root. Each successful visit
 * makes one rewrite, sets Changed and marks the returned nodes dirty; otherwise it recurses into
 * the children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
    /// <summary>
    /// Pulls any radicals that can be pulled outside of the radical.
    /// 
    /// Example:  sqrt(2^8*q^2*r^2*s) = 16*q*r*sqrt(s)
    /// </summary>
    public class CReduceRadicalVisitor : CNodeVisitor
    {
        public CReduceRadicalVisitor()
        {
        }

        public override CNode Visit(CRadicalOperation exponentOp)
        {
            if (exponentOp.Exponent.BuilderEquals("1/2"))
            {
                if (exponentOp.Base.IsWholeNumber())
                {
                    CNumber exp_num = exponentOp.Base as CNumber;

                    if (exponentOp.Base is CTerm)
                    {
                        exp_num = (exponentOp.Base as CTerm).Coefficient;
                    }

                    // Starts from the ceiling of the square root, so i*i is at least the base and
                    // no candidate square is skipped. Example: 72 has a root of about 8.49, so the
                    // count starts at 9.
                    long sqrt = (long)(Math.Ceiling(Math.Sqrt((double)exp_num.Value)) + 0.5);
                    List<long> exp_factors = exp_num.GetFactors(false);

                    // Counts down so that the first match is the largest square, and stops above 1
                    // since dividing by 1 changes nothing. Example: for 72, the candidates 81, 64
                    // and 49 fail and 36 matches, giving 6*sqrt(2).
                    for (long i = sqrt; i > 1; i--)
                    {
                        long num = i * i;
                        if (exp_factors.Contains(num))
                        {
                            // Divides the value read from the base by the square before exponentOp
                            // is placed as the second factor of the new product.
                            exp_num.DivideBy(new CNumber(num));

                            CMultiplyOperation multiply = new CMultiplyOperation();
                            multiply.Append(new CNumber(i));
                            multiply.Append(exponentOp);

                            this.Changed = true;
                            multiply.SetDirtyRecursive(true);
                            return multiply;
                        }
                    }
                }
                else if (exponentOp.Base.HasVariables())
                {
                    // Only a CTerm base is handled here, and its coefficient stays under the root
                    // unchanged.
                    CTerm base_term = exponentOp.Base as CTerm;

                    if (base_term != null)
                    {
                        CTerm left_side = new CTerm();

                        // i only advances in the last branch. The first branch removes the
                        // variable at i, and the second leaves a power of 1 that the next pass
                        // then steps over.
                        for (int i = 0; i < base_term.Variables.Count; )
                        {
                            CVariable var = base_term.Variables[i];

                            // Even powers, 0 included, are halved and moved out entirely. Example:
                            // q^2 moves out as q.
                            if (var.Power % 2 == 0)
                            {
                                var.Power = var.Power / 2;

                                left_side.Variables.Add(var);
                                base_term.Variables.RemoveAt(i);
                            }
                            else if (var.Power > 1)
                            {
                                // Example: r^3 puts r^1 outside and leaves r^1 inside, since 3/2
                                // is 1 and 3%2 is 1.
                                CVariable new_var = new CVariable(var.GetName());
                                new_var.Power = (var.Power / 2);
                                left_side.Variables.Add(new_var);
                                var.Power = var.Power % 2; // the left over
                            }
                            else
                            {
                                i++;
                            }
                        }

                        if (left_side.HasVariables())
                        {
                            this.Changed = true;
                            // When nothing is left under the root, as with sqrt(q^2), the outside
                            // term alone replaces the radical.
                            if (exponentOp.Base.IsOne())
                            {
                                left_side.SetDirtyRecursive(true);
                                return left_side;
                            }
                            else
                            {
                                CMultiplyOperation multiply = new CMultiplyOperation();
                                multiply.Append(left_side);
                                multiply.Append(exponentOp);

                                multiply.SetDirtyRecursive(true);
                                return multiply;
                            }
                        }
                    }
                }
            }

            // Reached for other exponents, for bases with no square factor, and for variables
            // whose powers are all 1.
            return this.VisitChildren(exponentOp);
        }
    }
}
