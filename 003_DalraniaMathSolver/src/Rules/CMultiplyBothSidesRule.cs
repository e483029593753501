/*
 * Clears fractions by multiplying both sides of an equation by a common factor. A left quotient
 * whose denominator lacks the variable moves that denominator onto the right side. A left sum is
 * multiplied through by the least common multiple of its numeric denominators, extended by a
 * whole-number right denominator; failing that, by variables taken from term denominators or by
 * some other denominator. A left side that is neither, facing a right sum, is multiplied through
 * by the multiple of the right side's numeric denominators. Both sides get clones of the factor,
 * and the changed event is raised.
 */
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;
using Dalrania.MathSolver.Utilities;
using System;
namespace Dalrania.MathSolver.Rules
{
	public class CMultiplyBothSidesRule : CRule
	{
		public CMultiplyBothSidesRule()
		{
			base.TranslatorKey = ETranslatorKey.MULTIPLY_BOTH_SIDES_BY_TERM;
			base.CourseFlags = ECourseFlags.ALL;
		}
		public override bool Apply(CEquation equation)
		{
			CExpression expressionLeft = equation.ExpressionLeft;
			CExpression expressionRight = equation.ExpressionRight;
			CVariable variableToSolveFor = equation.VariableToSolveFor;
			// multiplier accumulates the denominator multiple, variableTerm gathers variables from
			// term denominators, and factorTerm is the factor used when the multiple is not one.
			CNumber multiplier = new CNumber(1L);
			CTerm variableTerm = new CTerm();
			CTerm factorTerm = new CTerm();
			if (expressionLeft.RootNode is CDivideOperation)
			{
				CDivideOperation cDivideOperation = expressionLeft.RootNode as CDivideOperation;
				// e.g. (x + 1)/k = 5 becomes x + 1 = k·5 for a k without the variable.
				if (cDivideOperation.Numerator.HasVariable(variableToSolveFor) && !cDivideOperation.Denominator.HasVariable(variableToSolveFor))
				{
					expressionLeft.RootNode = cDivideOperation.Numerator;
					CMultiplyOperation cMultiplyOperation = new CMultiplyOperation();
					cMultiplyOperation.Append(cDivideOperation.Denominator);
					cMultiplyOperation.Append(expressionRight.RootNode);
					expressionRight.RootNode = cMultiplyOperation;
					cDivideOperation.Denominator.SetDirtyRecursive(true);
					base.RaiseChangedEvent(equation, true);
					return true;
				}
			}
			else
			{
				if (expressionLeft.RootNode is CAddOperation)
				{
					CAddOperation cAddOperation = expressionLeft.RootNode as CAddOperation;
					CNode otherDenominator = null;
					foreach (CNode addend in cAddOperation.Children)
					{
						if (addend is CDivideOperation)
						{
							CDivideOperation fraction = addend as CDivideOperation;
							if (fraction.Denominator.IsNumber() || fraction.Denominator is CTerm)
							{
								// The numeric part is the number itself or a term's coefficient.
								CNumber denominatorValue = fraction.Denominator as CNumber;
								if (fraction.Denominator is CTerm)
								{
									CTerm denominatorTerm = fraction.Denominator as CTerm;
									denominatorValue = denominatorTerm.Coefficient;
									if (denominatorTerm.HasVariables())
									{
										// The first variable is cloned in; later ones are added
										// only when they differ from that first one.
										if (variableTerm.Variables.Count == 0)
										{
											variableTerm.Variables.Add(denominatorTerm.Variables[0].Clone() as CVariable);
										}
										else
										{
											if (variableTerm.Variables[0].CompareTo(denominatorTerm.Variables[0]) != 0)
											{
												variableTerm.AddVariable(denominatorTerm.Variables[0]);
											}
										}
									}
								}
								// e.g. addends x/2 and x/3 take multiplier from 1 to 2, then to 6.
								multiplier = MathUtilities.LeastCommonMultiple(multiplier, denominatorValue);
							}
							else
							{
								// Any other denominator is remembered, with the last one seen
								// winning, and it is used only if the numeric multiple stays one.
								otherDenominator = fraction.Denominator;
							}
						}
					}
					CNode factor = null;
					if (!multiplier.IsOne())
					{
						CDivideOperation rightFraction;
						if (expressionRight.RootNode is CDivideOperation)
						{
							rightFraction = (expressionRight.RootNode as CDivideOperation);
							if (rightFraction.Denominator.IsWholeNumber())
							{
								CNumber rightDenominator = rightFraction.Denominator as CNumber;
								if (rightFraction.Denominator is CTerm)
								{
									rightDenominator = (rightFraction.Denominator as CTerm).Coefficient;
								}
								multiplier = MathUtilities.LeastCommonMultiple(multiplier, rightDenominator);
							}
						}
						// factorTerm carries the number alone; variables gathered in variableTerm
						// are not part of it.
						factorTerm.Coefficient = multiplier;
						factor = factorTerm;
					}
					else
					{
						// With the numeric multiple at one, e.g. when every denominator is a term
						// with coefficient 1, the collected variables become the factor. With no
						// variables and no other denominator, nothing changes.
						if (otherDenominator == null)
						{
							if (variableTerm.Variables.Count == 0)
							{
								return false;
							}
							factorTerm = variableTerm;
							factor = factorTerm;
						}
						else
						{
							factor = otherDenominator;
						}
					}
					if (factor != null)
					{
						CMultiplyOperation cMultiplyOperation = new CMultiplyOperation();
						// The factor goes in front on both sides, e.g. 6·(x/2 + x/3) = 6·5.
						cMultiplyOperation.Append(factor.Clone());
						cMultiplyOperation.Append(expressionLeft.RootNode);
						expressionLeft.RootNode = cMultiplyOperation;
						cMultiplyOperation.Children[0].SetDirtyRecursive(true);
						cMultiplyOperation.SetDirty(true);
						cMultiplyOperation = new CMultiplyOperation();
						cMultiplyOperation.Append(factor.Clone());
						cMultiplyOperation.Append(expressionRight.RootNode);
						expressionRight.RootNode = cMultiplyOperation;
						cMultiplyOperation.Children[0].SetDirtyRecursive(true);
						cMultiplyOperation.SetDirty(true);
						base.RaiseChangedEvent(equation, true);
						return true;
					}
				}
				else
				{
					if (expressionRight.RootNode is CAddOperation)
					{
						// A bare variable, or a term with coefficient 1 or -1 facing a
						// variable-free right side, is left alone.
						if (expressionLeft.RootNode is CVariable)
						{
							return false;
						}
						if (expressionLeft.RootNode is CTerm && !expressionRight.RootNode.HasVariable(variableToSolveFor))
						{
							CTerm leftTerm = expressionLeft.RootNode as CTerm;
							if (leftTerm.Coefficient.IsOneOrNegativeOne() && leftTerm.HasVariables())
							{
								return false;
							}
						}
						CAddOperation rightSum = expressionRight.RootNode as CAddOperation;
						foreach (CNode addend in rightSum.Children)
						{
							if (addend is CDivideOperation)
							{
								CDivideOperation fraction = addend as CDivideOperation;
								if (fraction.Denominator.IsNumber())
								{
									CNumber denominatorValue = fraction.Denominator as CNumber;
									if (fraction.Denominator is CTerm)
									{
										denominatorValue = (fraction.Denominator as CTerm).Coefficient;
									}
									multiplier = MathUtilities.LeastCommonMultiple(multiplier, denominatorValue);
								}
							}
						}
						// e.g. 3x = 1/2 + 1/4 gives multiplier 4 and then 4·3x = 4·(1/2 + 1/4);
						// with no numeric denominators it stays 1 and nothing changes.
						if (multiplier.FloatEquals(1.0))
						{
							return false;
						}
						if (expressionLeft.RootNode is CDivideOperation)
						{
							CDivideOperation leftFraction = expressionLeft.RootNode as CDivideOperation;
							if (leftFraction.Denominator.IsWholeNumber())
							{
								CNumber leftDenominator = leftFraction.Denominator as CNumber;
								if (leftFraction.Denominator is CTerm)
								{
									leftDenominator = (leftFraction.Denominator as CTerm).Coefficient;
								}
								multiplier = MathUtilities.LeastCommonMultiple(multiplier, leftDenominator);
							}
						}
						// Here the right side is wrapped first, then the left, each with its own
						// copy of multiplier.
						CMultiplyOperation cMultiplyOperation = new CMultiplyOperation();
						cMultiplyOperation.Append(multiplier.Clone());
						cMultiplyOperation.Append(expressionRight.RootNode);
						expressionRight.RootNode = cMultiplyOperation;
						cMultiplyOperation.Children[0].SetDirtyRecursive(true);
						cMultiplyOperation = new CMultiplyOperation();
						cMultiplyOperation.Append(multiplier.Clone());
						cMultiplyOperation.Append(expressionLeft.RootNode);
						expressionLeft.RootNode = cMultiplyOperation;
						cMultiplyOperation.Children[0].SetDirtyRecursive(true);
						base.RaiseChangedEvent(equation, true);
						return true;
					}
				}
			}
			return false;
		}
	}
}
