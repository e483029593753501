/*
 * Rewrites CRadicalOperation nodes, each a base raised to an exponent, into simpler forms during a
 * tree walk. Visit first walks the children alone and returns at once if anything below changed,
 * so a lower change is reported before this node is rewritten. Otherwise it picks a case by the
 * shape of the base. A zero exponent gives 1. A fraction base spreads the exponent over numerator
 * and denominator. A number base is raised with Pow. A variable or term base folds the exponent
 * into powers, or splits into radicals of each factor. A nested radical multiplies its exponents.
 * When no case fires, only the exponent is simplified through CExpressionSolver.
 */
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;
using Dalrania.MathSolver.ProblemSolvers;
using Dalrania.MathSolver.Rules;
using Dalrania.MathSolver.Utilities;
using System;

namespace Dalrania.MathSolver.Visitors
{
    internal class CExponentEvaluatorVisitor : CNodeVisitor
    {
        /// <summary>
        /// Read by CExponentEvaluatorRule after a walk; the constructor and Reset set it to
        /// SIMPLIFY_EXPONENTS.
        /// </summary>
        public ETranslatorKey TranslatorKey { get; set; }
        /// <summary>
        /// When false, a term base whose coefficient is not one and which has variables is left
        /// whole rather than split into separate radicals.
        /// </summary>
        public bool SimplifyTermWithVariable { get; set; }

        public CExponentEvaluatorVisitor()
        {
            TranslatorKey = ETranslatorKey.SIMPLIFY_EXPONENTS;
            SimplifyTermWithVariable = true;
        }

        public override void Reset()
        {
            base.Reset();

            TranslatorKey = ETranslatorKey.SIMPLIFY_EXPONENTS;
            SimplifyTermWithVariable = true;
        }

        public override CNode Visit(CRadicalOperation exponentOp)
        {
            // Changed is cleared so that only changes under this node are seen. The earlier value
            // is put back when none happened, which keeps a change made elsewhere in the tree.
            bool oldval = Changed;
            Changed = false;

            CNode node = VisitChildren(exponentOp);
            if (Changed)
            {
                return node;
            }
            Changed = oldval;

            // An exponent with variables, such as in 2^x, leaves the node as it is.
            if (exponentOp.Exponent.HasVariables())
            {
                return exponentOp;
            }

            // For a term exponent the coefficient is tested; exponents with variables have already
            // returned above.
            CNumber expNum = exponentOp.Exponent as CNumber;
            if (exponentOp.Exponent is CTerm)
            {
                expNum = (exponentOp.Exponent as CTerm).Coefficient;
            }

            // Any base to the power zero becomes a new number 1, for example 5^0 gives 1.
            if (expNum != null && expNum.FloatEquals(0))
            {
                Changed = true;

                CNumber returnNum = new CNumber(1);
                returnNum.SetDirty(true);
                return returnNum;
            }

			// A multiply with one child is unwrapped, so that the child's own type chooses the
			// case below.
			if (exponentOp.Base is CMultiplyOperation && exponentOp.Base.Children.Count == 1)
			{
				exponentOp.Base = exponentOp.Base.Children[0];
			}

            // (a/b)^n becomes a^n / b^n. Each new radical gets its own clone of the exponent, and
            // the fraction node itself is returned in place of the radical.
            if (exponentOp.Base is CDivideOperation)
            {
                CDivideOperation div = (exponentOp.Base as CDivideOperation);

                CRadicalOperation newExpNum = new CRadicalOperation();
                newExpNum.Base = div.Numerator;
                newExpNum.Exponent = exponentOp.Exponent.Clone();
                div.Numerator = newExpNum;

                CRadicalOperation newExpDenom = new CRadicalOperation();
                newExpDenom.Base = div.Denominator;
                newExpDenom.Exponent = exponentOp.Exponent.Clone();
                div.Denominator = newExpDenom;

                Changed = true;
                div.SetDirtyRecursive(true);

                return div;
            }
            else if(exponentOp.Base is CNumber)
            {
                CNumber b = (exponentOp.Base as CNumber);
                // Stays NaN when the exponent is not a plain number or a fraction of plain
                // numbers (a sum, say); the base is then not raised at all.
                double exp = double.NaN;

                // A fraction exponent is used only when its numerator and denominator are numbers
                // or terms without variables, for example 8^(2/3) gives exp = 2/3.
                if (exponentOp.Exponent is CDivideOperation)
                {
                    CDivideOperation exponentDiv = (exponentOp.Exponent as CDivideOperation);
                    CNumber expNumerator = (exponentDiv.Numerator as CNumber);
                    CNumber expDenominator = (exponentDiv.Denominator as CNumber);

                    if (exponentDiv.Numerator is CTerm && !(exponentDiv.Numerator as CTerm).HasVariables())
                    {
                        expNumerator = (exponentDiv.Numerator as CTerm).Coefficient;
                    }

                    if (exponentDiv.Denominator is CTerm && !(exponentDiv.Denominator as CTerm).HasVariables())
                    {
                        expDenominator = (exponentDiv.Denominator as CTerm).Coefficient;
                    }

                    if (expNumerator != null && expDenominator != null)
                    {
                        exp = (double)expNumerator.Value / (double)expDenominator.Value;
                    }
                }
                else if (exponentOp.Exponent is CTerm)
                {
                    // Exponents with variables returned earlier, so the coefficient is the whole
                    // value here.
                    exp = (exponentOp.Exponent as CTerm).Coefficient.Value;
                }
                else if (exponentOp.Exponent is CNumber)
                {
                    exp = (exponentOp.Exponent as CNumber).Value;
                }

                // Pow reports whether it could raise the number. When it returns false the node
                // goes on to the exponent simplification at the end.
                bool done = !double.IsNaN(exp) && b.Pow(exp);
                if (done)
                {
                    Changed = true;
                    b.SetDirtyRecursive(true);
                    return b;
                }
            }
            else if (exponentOp.Base is CVariable)
            {
                // Only a variable-free term exponent is folded into the variable: a variable with
                // power 2 raised to the term 3 gets power 6. A plain number or a fraction exponent
                // falls through to the end.
                if (exponentOp.Exponent is CTerm)
                {
                    CTerm rnum = (exponentOp.Exponent as CTerm);
                    if (!rnum.HasVariables())
                    {
                        CVariable bvar = (exponentOp.Base as CVariable);
                        // The base variable is changed in place and moved into a new term.
                        bvar.Power *= rnum.Coefficient.Value;

                        CTerm b = new CTerm();
                        b.Variables.Add(bvar);

                        bvar.SetDirty(true);
                        Changed = true;
                        return b;
                    }
                }
            }
            else
            {
                if (exponentOp.Base is CTerm)
                {
                    CTerm baseTerm = exponentOp.Base as CTerm;

                    // This radical has a coefficent of one
                    if (baseTerm.Coefficient.CompareTo(1) == 0)
                    {
                        // A term of coefficient one with no variables is 1, and 1 to any power is
                        // 1, so the term is returned as it is.
                        if (!baseTerm.HasVariables())
                        {
                            Changed = true;
                            baseTerm.SetDirtyRecursive(true);
                            return baseTerm;
                        }
                        else if(exponentOp.Exponent.IsWholeNumber())
                        {
                            // For a whole-number exponent every variable's power is multiplied,
                            // for example (x^2 y)^3 gives x^6 y^3.
                            CNumber exp = exponentOp.Exponent as CNumber;
                            if (exponentOp.Exponent is CTerm)
                            {
                                exp = (exponentOp.Exponent as CTerm).Coefficient;
                            }

                            // InternalChangeOnly stays true only when every variable had power 1,
                            // as in (xy)^2. Any other power clears it and marks that variable
                            // dirty.
                            InternalChangeOnly = true;
                            foreach (CVariable var in baseTerm.Variables)
                            {
                                if (var.Power.CompareTo(1) != 0)
                                {
                                    InternalChangeOnly = false;
                                    var.SetDirty(true);
                                }

                                var.Power *= exp.Value;
                            }                            
                            
                            Changed = true;
                            return baseTerm;
                        }
                        else if(exponentOp.Exponent is CDivideOperation)
                        {
                            CDivideOperation expoonentDiv = (exponentOp.Exponent as CDivideOperation);
                            CNumber expNumerator = (expoonentDiv.Numerator as CNumber);
                            CNumber expDenominator = (expoonentDiv.Denominator as CNumber);

                            if(expoonentDiv.Numerator is CTerm)
                            {
                                expNumerator = (expoonentDiv.Numerator as CTerm).Coefficient;
                            }

                            if(expoonentDiv.Denominator is CTerm)
                            {
                                expDenominator = (expoonentDiv.Denominator as CTerm).Coefficient;
                            }

                            if(expNumerator != null && expDenominator != null)
                            {
                                // A single variable whose power equals the root index cancels the
                                // root, and the exponent's numerator becomes the new power:
                                // (x^3)^(2/3) becomes x^2.
                                if(baseTerm.Variables.Count == 1 && MathUtilities.FloatEquals(baseTerm.Variables[0].Power, expDenominator.Value))
                                {
                                    baseTerm.Variables[0].Power = expNumerator.Value;
                                    baseTerm.Variables[0].SetDirty(true);
                                    Changed = true;
                                    return baseTerm;
                                }
                            }
                        }
                    }

                    // This radical has a coefficient that is not one, and it is raised to some power
                    else if(!baseTerm.HasVariables())
                    {
                        // done records whether the exponent could be read as a number; when it
                        // could not, exp keeps 1 but is never used.
                        bool done = false;
                        double exp = 1;

                        if (exponentOp.Exponent is CDivideOperation)
                        {
                            CDivideOperation exponentDiv = (exponentOp.Exponent as CDivideOperation);
                            CNumber expNumerator = (exponentDiv.Numerator as CNumber);
                            CNumber expDenominator = (exponentDiv.Denominator as CNumber);

                            if(exponentDiv.Numerator is CTerm)
                            {
                                expNumerator = (exponentDiv.Numerator as CTerm).Coefficient;
                            }

                            if(exponentDiv.Denominator is CTerm)
                            {
                                expDenominator = (exponentDiv.Denominator as CTerm).Coefficient;
                            }

                            if(expNumerator != null && expDenominator != null)
                            {
                                exp = (double)expNumerator.Value / (double)expDenominator.Value;
                                done = true;
                            }
                        }
                        else if(exponentOp.Exponent is CTerm)
                        {
                            exp = (exponentOp.Exponent as CTerm).Coefficient.Value;
                            done = true;
                        }
                        else if(exponentOp.Exponent is CNumber)
                        {
                            exp = (exponentOp.Exponent as CNumber).Value;
                            done = true;
                        }

                        if(done)
                        {
                            // TRY TO SIMPLFY THE COEFFICIENT
                            bool success = baseTerm.Coefficient.Pow(exp);
                            // A successful Pow changes the coefficient in place, so the same term
                            // is returned with only its coefficient marked dirty.
                            if (success)
                            {
                                // SIMPLIFIED COEFFICENT
                                Changed = true;
                                baseTerm.Coefficient.SetDirtyRecursive(true);
                                return baseTerm;
                            }
                            else if(exp > 0.4999 && exp < 0.50001)
                            {
                                // TRY TO FACTOR COEFFICENT

								long maxFactor = (long)Math.Ceiling(Math.Sqrt((double)baseTerm.Coefficient.Value));
								// Only for an exponent of about one half, a square root. The
								// search runs from ceil(sqrt(c)) down to 2 for a square that is a
								// factor. For example, for sqrt(12) i starts at ceil(3.46) = 4,
								// and when i*i = 4 divides 12 the coefficient becomes 3 and the
								// result is 2 * sqrt(3).
								long i = 0;

								for (i = maxFactor; i > 1; i--)
								{
									if(baseTerm.Coefficient.IsFactor(i*i))
									{
										baseTerm.Coefficient.DivideBy(new CNumber(i*i));

										// exponentOp itself, whose base term has now been divided,
										// becomes the second factor beside i.
										CMultiplyOperation newMultOp = new CMultiplyOperation();
										newMultOp.Append(new CNumber(i));
										newMultOp.Append(exponentOp);

										newMultOp.SetDirtyRecursive(true);
										Changed = true;
										return newMultOp;
									}
								}
                            }
                        }
                    }
                    else if(SimplifyTermWithVariable)
                    {
                        // (c x y)^n becomes c^n times x^n times y^n as separate radicals. Each
                        // radical gets its own clone of the exponent, and the variables are
                        // reused, not copied.
                        CMultiplyOperation multOp = new CMultiplyOperation();

						CRadicalOperation rad = new CRadicalOperation();
						rad.Base = baseTerm.Coefficient;
						rad.Exponent = exponentOp.Exponent.Clone();

						multOp.Append(rad);
                        foreach (CVariable var in baseTerm.Variables)
						{
							CRadicalOperation varRad = new CRadicalOperation();
							varRad.Base = var;
							varRad.Exponent = exponentOp.Exponent.Clone();

							multOp.Append(varRad);
						}

						Changed = true;
						multOp.SetDirtyRecursive(true);
						return multOp;
                    }
                }
                else if(exponentOp.Base is CRadicalOperation)
                {
                    // (a^m)^n becomes a^(m*n), with the product left as an unevaluated multiply of
                    // both exponent nodes, appended without cloning. For example, (x^2)^3 gives
                    // x^(2*3).
                    CRadicalOperation rad = exponentOp.Base as CRadicalOperation;

                        // Multiply both exponents together
                        CMultiplyOperation multOp = new CMultiplyOperation();
                        multOp.Append(rad.Exponent);
                        multOp.Append(exponentOp.Exponent);

                        CRadicalOperation newRoot = new CRadicalOperation();
                        newRoot.Base = rad.Base;
                        newRoot.Exponent = multOp;

                        Changed = true;
                        newRoot.SetDirtyRecursive(true);
                        return newRoot;
                }
            }

            // The exponent is wrapped in a temporary expression so the full solver can simplify
            // it, for example x^(1+1) gets its exponent reduced while x stays the base.
            CExpression tmpExp = new CExpression();
            tmpExp.RootNode = exponentOp.Exponent;

            // A nested simplification can alter this visitor's Changed and
            // SimplifyTermWithVariable, so both are saved and put back when it changes nothing.
            bool bTmpChanged = Changed;
            bool bTmpSimpTermVar = SimplifyTermWithVariable;

            if(CExpressionSolver.SimplifyExpression(tmpExp))
            {
                Changed = true;
                // The nested step's key replaces SIMPLIFY_EXPONENTS, so the rule reports the
                // change that actually happened.
                TranslatorKey = tmpExp.Rule;

                exponentOp.Exponent = tmpExp.RootNode;
                return exponentOp;
            }
            else
            {
                Changed = bTmpChanged;
                SimplifyTermWithVariable = bTmpSimpTermVar;
                // When nothing changed, the children are walked again and their result is
                // returned.
                return VisitChildren(exponentOp);
            }
        }
    }
}
