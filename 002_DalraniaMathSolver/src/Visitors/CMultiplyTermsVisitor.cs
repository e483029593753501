using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;
using System.Linq;

namespace Dalrania.MathSolver.Visitors
{
    /// <summary>
    /// Collapses the numbers and terms in a product into one term, and optionally combines
    /// radicals, one step per visit.
    /// </summary>
    public class CMultiplyTermsVisitor : CNodeVisitor
    {
        public bool MultiplyRadicals { get; set; }

        public CMultiplyTermsVisitor()
        {
            MultiplyRadicals = false;
        }

		public override CNode Visit(CMultiplyOperation multiplyOperation)
		{
            if(multiplyOperation.Children.Count == 0)
            {
                return multiplyOperation;
            }

			bool bChanged = false;

            int numRadical1 = -1;
            int numRadical2 = -1;
            // Only the first two radicals are recorded; further radicals are handled on later
            // passes.
            if(MultiplyRadicals)
            {
                // FIRST, SEE IF THERE ARE 2 RADICALS THAT CAN BE MULTIPLIED TOGETHER
			    for (int i = 0; i < multiplyOperation.Children.Count; i++)
			    {
                    if(multiplyOperation.Children[i] is CRadicalOperation)
                    {
                        if(numRadical1 == -1)
                        {
                            numRadical1 = i;
                        }
                        else if(numRadical2 == -1)
                        {
                            numRadical2 = i;
                            break;
                        }
                    }
                }
            }

            // See if we have 2 radicals we can multiply together, like sqrt(8)*sqrt(2) => sqrt(8*2)
            if(numRadical1 != -1 && numRadical2 != -1)
            {
                CRadicalOperation rad1 = multiplyOperation.Children[numRadical1] as CRadicalOperation;
                CRadicalOperation rad2 = multiplyOperation.Children[numRadical2] as CRadicalOperation;

                // Looking for radicals that have exponents that can be combined
                if(rad1.Exponent is CDivideOperation && rad2.Exponent is CDivideOperation && rad1.Exponent.BuilderEquals(rad2.Exponent))
                {
                    CRadicalOperation newRad = new CRadicalOperation();
                    newRad.Exponent = rad1.Exponent.Clone();

                    CMultiplyOperation mult = new CMultiplyOperation();
                    mult.Append(rad1.Base);
                    mult.Append(rad2.Base);

                    newRad.Base = mult;

                    // The higher index is removed first so the lower index stays valid.
                    multiplyOperation.Children.RemoveAt(numRadical2);
                    multiplyOperation.Children.RemoveAt(numRadical1);
                    multiplyOperation.Append(newRad);

                    Changed = true;
                    return multiplyOperation;
                }

            }
            else if(numRadical1 != -1)
            {
                CRadicalOperation rad = multiplyOperation.Children[numRadical1] as CRadicalOperation;
                CTerm baseTerm = rad.Base as CTerm;

                // More multiplications can happen, so temporarily remove this from list
                multiplyOperation.Children.RemoveAt(numRadical1);

                // Looks for other radicals that have common variables with the variables in this radical,
                // allowing you to create a new multiply operation with both the common variable terms,
                // and also the distinct terms.
                if (baseTerm != null && multiplyOperation.Depth > 0 && Parent is CRadicalOperation)
                {
                    for (int i = 0; i < multiplyOperation.Children.Count; i++)
                    {
                        CTerm i2Term = multiplyOperation.Children[i] as CTerm;
                        if (i2Term != null && baseTerm.Variables.Count == 1 && i2Term.Variables.Count == 1 && baseTerm.Variables[0].CompareTo(i2Term.Variables[0]) == 0)
                        {
                            CMultiplyOperation mult2 = new CMultiplyOperation();

                            // Get the common variable, which is raised to the power of the sqrt in the radical and the power in the original term,
                            // for example, in the radical problem:  sqrt(x)*x is the common variable to multiply, and it will end up as 
                            // x^(1/2+1)
                            CRadicalOperation rad2 = new CRadicalOperation();
                            CVariable varCommon = i2Term.Variables[0].Clone() as CVariable;
                            varCommon.Power = 1;
                            rad2.Base = varCommon;
                            CAddOperation exp2 = new CAddOperation();
                            CTerm commonTerm = new CTerm();
                            commonTerm.Coefficient = new CNumber(i2Term.Variables[0].Power);
                            exp2.Append(commonTerm);
                            exp2.Append(rad.Exponent);
                            rad2.Exponent = exp2;
                            exp2.SetDirtyRecursive(true);

                            // Add the distinct term, which is just the distinct variable with a radical sign raised to the original exponent
                            baseTerm.RemoveVariables();
                            if (!baseTerm.IsOne())
                            {
                                CRadicalOperation rad1 = new CRadicalOperation();
                                rad1.Base = baseTerm;
                                rad1.Exponent = rad.Exponent.Clone();
                                mult2.Append(rad1);
                            }

                            // Add the other term without the common variable
                            i2Term.RemoveVariables();
                            if (!i2Term.IsOne())
                            {
                                mult2.Append(i2Term);
                            }

                            // Finally append the term with the added exponent to the accumulated altered terms
                            mult2.Append(rad2);

                            // Unwrap the resulting mutliply operation if there is only one child left
                            if (mult2.Children.Count == 1)
                            {
                                // A multiply with one child is unwrapped so no single-element
                                // product is left in the tree.
                                multiplyOperation.Children[i] = mult2.Children[0];
                            }
                            else
                            {
                                multiplyOperation.Children[i] = mult2;
                            }

                            Changed = true;

                            // If there is only one child left, return it directly
                            if (multiplyOperation.Children.Count == 1)
                            {
                                return multiplyOperation.Children[0];
                            }

                            return multiplyOperation;
                        }
                    }
                }


                // Add the radical back
                multiplyOperation.Children.Insert(numRadical1, rad);
            }
            else if (multiplyOperation.Children.Count == 2 && multiplyOperation.Children[0].IsNumber() && multiplyOperation.Children[1] is CMultiplyOperation)
            {
                CTerm mainTerm = multiplyOperation.Children[0] as CTerm;
                if(multiplyOperation.Children[0] is CNumber)
                {
                    mainTerm = new CTerm();
                    mainTerm.Coefficient = multiplyOperation.Children[0] as CNumber;
                    // The new term takes the number's place, so what it gathers stays in the tree.
                    multiplyOperation.Children[0] = mainTerm;
                }

                int nChildIndex = 0;
                CMultiplyOperation innerMultOp = (multiplyOperation.Children[1] as CMultiplyOperation);
                while(nChildIndex < innerMultOp.Children.Count)
                {
                    if(innerMultOp.Children[nChildIndex] is CNumber)
                    {
                        mainTerm.MultiplyBy(innerMultOp.Children[nChildIndex] as CNumber);
                        innerMultOp.Children.RemoveAt(nChildIndex);
                        bChanged = true;
                    }
                    else if(innerMultOp.Children[nChildIndex] is CTerm)
                    {
                        mainTerm.MultiplyBy(innerMultOp.Children[nChildIndex] as CTerm);
                        innerMultOp.Children.RemoveAt(nChildIndex);
                        bChanged = true;
                    }
                    else
                    {
                        nChildIndex++;
                    }
                }

                if(bChanged)
                {
                    Changed = true;

                    if(innerMultOp.Children.Count == 0)
                    {
                        return mainTerm;
                    }

                    return multiplyOperation;
                }
            }

            // NOW GET THE FIRST TERM (OR CREATE ONE)
            CTerm firstTerm = new CTerm();
			// Folding requires a number or term in first place; otherwise only the children are
			// visited.
			if (multiplyOperation.Children[0] is CNumber)
			{
				// A clone is used so the removed child is never mutated through the accumulator.
				firstTerm.Coefficient = multiplyOperation.Children[0].Clone() as CNumber;
			}
			else if (multiplyOperation.Children[0] is CTerm)
			{
				firstTerm = multiplyOperation.Children[0].Clone() as CTerm;
			}
			else
			{
				return VisitChildren(multiplyOperation);
			}
			multiplyOperation.Children.RemoveAt(0);

            // START LOOP ON REMAINING CHILDREN
			int nIndex = 0;
			while(nIndex < multiplyOperation.Children.Count)
			{
				// NUMBER CHILD MULTIPLIED TOGETHER
				if(multiplyOperation.Children[nIndex] is CNumber)
				{
					firstTerm.Coefficient.Multiply(multiplyOperation.Children[nIndex] as CNumber);
					multiplyOperation.Children.RemoveAt(nIndex);
					bChanged = true;
				}
				// TERM CHILD MULTIPLIED TOGETHER
				else if(multiplyOperation.Children[nIndex] is CTerm)
				{
					CTerm other = multiplyOperation.Children[nIndex] as CTerm;
					firstTerm.MultiplyBy(other);
					multiplyOperation.Children.RemoveAt(nIndex);
					bChanged = true;
				}
				// NOT A TERM, SO MOVE TO NEXT CHILD
				else
				{
					nIndex++;
				}
			}

			// REMAINING MULTIPLY OPERATION ONLY HAD NUMBER AND/OR TERM
			// SO JUST TO RETURN THE ACCUMULATED TERM
			if(multiplyOperation.Children.Count == 0)
			{
				Changed = true;
				firstTerm.SetDirtyRecursive(true);

				return firstTerm;
			}
			// OTHER CHILDREN REMAIN
			else
			{
				// ORDER THE FIRST TERM WITH NUMBER OR TERM (DEPENDING)
				if((!bChanged && firstTerm.Coefficient.FloatEquals(1)) && (!firstTerm.HasVariables() && !bChanged))
				{
					// DON'T INSERT THE ACCUMULATED TERM
				}
				else
				{
					multiplyOperation.Children.Insert(0, firstTerm);
				}

				// IF THE NEW TERM WOULD BE THE ONLY CHILD
				if(multiplyOperation.Children.Count == 1)
				{
					Changed = true;

					// RETURN IT ALONE
					return multiplyOperation.Children[0];
				}

                if(bChanged)
                {
                    Changed = true;
                    return multiplyOperation;
                }

                // Nothing was folded, so the children are visited for deeper work.
                return VisitChildren(multiplyOperation);
			}
		}
    }
}
