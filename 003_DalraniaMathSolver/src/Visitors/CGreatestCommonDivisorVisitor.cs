/*
 * Reduces fractions in the expression tree by common factors. A quotient is replaced with 1, with
 * its bare numerator, or with a smaller fraction whose parts were divided in place.
 * Visit(CDivideOperation) tries its cases in a fixed order, returns on the first that applies and
 * sets the inherited Changed flag; when none applies it falls back to VisitChildren, so nested
 * quotients are reached. Visit(CAddOperation) stops that descent for a sum whose terms all share
 * one denominator. Numbers on both sides are edited in place, so the returned node often still
 * holds the original children.
 */
using System;
using System.Linq;
using System.Text;

using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;
using Dalrania.MathSolver.Utilities;

namespace Dalrania.MathSolver.Visitors
{
    public class CGreatestCommonDivisorVisitor : CNodeVisitor
    {
        public CGreatestCommonDivisorVisitor() : base()
        {
            
        }

        public override CNode Visit(CDivideOperation divideOperation)
        {
            // A quotient without a denominator is left as is, and its children are not visited.
            if (null == divideOperation.Denominator)
            {
                return divideOperation;
            }

            if (divideOperation.Numerator is CTerm && divideOperation.Denominator is CTerm)
            {
                CTerm NumeratorTerm = divideOperation.Numerator as CTerm;
                CTerm DenominatorTerm = divideOperation.Denominator as CTerm;

                // Two equal terms, such as 3x over 3x, cancel to the number 1.
                if (0 == NumeratorTerm.CompareTo(DenominatorTerm))
                {
                    Changed = true;
                    CNumber NewNode = new CNumber(1);
                    NewNode.SetDirty(true);
                    return NewNode;
                    
                }
            }

            // Covers a number or term over a whole-number denominator; for a term, its coefficient
            // is used as its number below, so the coefficient is what gets divided.
            if ((divideOperation.Numerator is CNumber || divideOperation.Numerator is CTerm)
                && divideOperation.Denominator.IsWholeNumber())
            {
                CNumber NumberNumerator = divideOperation.Numerator as CNumber;
                CNumber NumberDenominator = divideOperation.Denominator as CNumber;
                // Both null checks are needed because the cast yields null on a side that is a
                // term.
                if (null != NumberNumerator && null != NumberDenominator && 0 == NumberNumerator.CompareTo(NumberDenominator))
                {
                    Changed = true;
                    CNumber Result = new CNumber(1);
                    Result.SetDirty(true);
                    return Result;
                }

                if (divideOperation.Numerator is CTerm)
                {
                    NumberNumerator = (divideOperation.Numerator as CTerm).Coefficient;
                }
                if (divideOperation.Denominator is CTerm)
                {
                    NumberDenominator = (divideOperation.Denominator as CTerm).Coefficient;
                }

                // The GCD is taken from the two numbers or coefficients before either is changed.
                CNumber GCD = new CNumber(MathUtilities.GreatestCommonDivisor(NumberNumerator, NumberDenominator));

                // When the GCD equals the denominator, it divides the numerator evenly: 6/3 has
                // GCD 3, so the numerator becomes 2 and the quotient node is dropped.
                if (0 == GCD.CompareTo(NumberDenominator))
                {
                    NumberNumerator.DivideBy(GCD);

                    NumberNumerator.SetDirtyRecursive(true);

                    Changed = true;

                    // The denominator is a factor of the numerator and the numerator is already reduced. Return it.
                    return divideOperation.Numerator;
                }
                else if (0 != GCD.CompareTo(new CNumber(1)))
                {
                    // Otherwise a common factor above 1 divides both sides in place: 4/6 has GCD 2
                    // and becomes 2/3.
                    NumberNumerator.DivideBy(GCD);
                    NumberDenominator.DivideBy(GCD);
                    divideOperation.SetDirtyRecursive(true);

                    Changed = true;

                    // A plain-number denominator that reduced to 1 is removed. One that reduced to
                    // -1 is also removed, and the numerator node is negated instead.
                    if (divideOperation.Denominator.IsNumber())
                    {
                        if (0 == NumberDenominator.CompareTo(1))
                        {
                            return NumberNumerator;
                        }
                        else if (0 == NumberDenominator.CompareTo(-1))
                        {
                            return divideOperation.Numerator.Negate();
                        }
                    }

                    return divideOperation;
                }
            }

            // The remaining branches form one else-if chain. A product numerator over a
            // whole-number denominator therefore never reaches the term-factor branch, even when
            // no number factor shares a divisor.
            if (divideOperation.Numerator is CMultiplyOperation && divideOperation.Denominator.IsWholeNumber())
            {
                CNumber Denominator = divideOperation.Denominator as CNumber;

                if (divideOperation.Denominator is CTerm)
                {
                    Denominator = (divideOperation.Denominator as CTerm).Coefficient;
                }

                // Only the first whole-number factor with a GCD above 1 is reduced per visit. For
                // example, (6·x)/4 has GCD 2 with the factor 6 and becomes (3·x)/2; any further
                // factors wait for a later pass.
                for (int i = 0; i < divideOperation.Numerator.Children.Count; ++i)
                {
                    // Need numbers from each child that is a number.
                    if (divideOperation.Numerator.Children[i].IsWholeNumber())
                    {
                        CNumber Numerator = divideOperation.Numerator.Children[i] as CNumber;

                        if (divideOperation.Numerator.Children[i] is CTerm)
                        {
                            Numerator = (divideOperation.Numerator.Children[i] as CTerm).Coefficient;
                        }

                        CNumber GCD = new CNumber(MathUtilities.GreatestCommonDivisor(Numerator, Denominator));

                        if (false == GCD.IsOne())
                        {
                            Numerator.DivideBy(GCD);
                            Denominator.DivideBy(GCD);
                            Changed = true;
                            // When the denominator reduces to 1, the product alone replaces the
                            // quotient.
                            if (Denominator.IsOne())
                            {
                                return divideOperation.Numerator;
                            }
                            return divideOperation;
                        }
                    }
                }
            }
            else if (divideOperation.Numerator is CMultiplyOperation && divideOperation.Denominator is CTerm)
            {
                CMultiplyOperation MultiplyNumerator = divideOperation.Numerator as CMultiplyOperation;
                CTerm TermDenominator = divideOperation.Denominator as CTerm;

                CTerm FactorOfMultOpTerm = null;
                // For a product over a term, a factor matching the term is searched for; the ref
                // argument receives it when found.
                if (FactorUtility.FindFactorMultOpByTerm(MultiplyNumerator, TermDenominator, ref FactorOfMultOpTerm))
                {
                    // The found factor is divided out of the product and then out of the
                    // denominator term, so both sides drop the same factor.
                    DivisionUtility.DivideMultOpByTerm(MultiplyNumerator, FactorOfMultOpTerm);

                    // A product left with one factor is replaced by that factor as the numerator.
                    if (MultiplyNumerator.Children.Count == 1)
                    {
                        divideOperation.Numerator = MultiplyNumerator.Children[0];
                    }

                    DivisionUtility.DivideTermByTerm(TermDenominator, FactorOfMultOpTerm);

                    Changed = true;

                    return divideOperation;
                }
            }
            else if (divideOperation.Numerator is CAddOperation && divideOperation.Denominator is CTerm)
            {
                CTerm TermDenominator = divideOperation.Denominator as CTerm;
                CAddOperation AddNumerator = divideOperation.Numerator as CAddOperation;

                // For a sum over a term, the helper divides the sum by the term and reports
                // whether it did.
                bool bSucceeded = DivisionUtility.DivideAddOpByTerm(AddNumerator, TermDenominator);

                if (true == bSucceeded)
                {
                    Changed = true;
                    divideOperation.SetDirtyRecursive(true);

                    // A denominator that became one is dropped, and the sum itself is returned.
                    if (TermDenominator.IsOne())
                    {
                        return AddNumerator;
                    }
                    return divideOperation;
                }
            }

            return VisitChildren(divideOperation);
        }

        public override CNode Visit(CAddOperation addOperation)
        {
            // A sum of two or more quotients whose denominators all print the same text is
            // returned without visiting its children. Those quotients are not reduced and keep the
            // shared denominator; denominators are compared by display string, not by value.
            if (1 < addOperation.Children.Count
                && addOperation.Children[0] is CDivideOperation)
            {
                CNode FirstDenom = (addOperation.Children[0] as CDivideOperation).Denominator;
                StringBuilder FirstDenomString = new StringBuilder();
                FirstDenom.BuildDisplayString(ref FirstDenomString);
                string SearchDenom = FirstDenomString.ToString();
                bool bContinueChecking = true;
                for (int i = 1; i < addOperation.Children.Count; ++i)
                {
                    // Any child that is not a quotient ends the check, and the sum is then visited
                    // normally.
                    CDivideOperation DivideOp = addOperation.Children[i] as CDivideOperation;
                    if (null == DivideOp)
                    {
                        bContinueChecking = false;
                        break;
                    }

                    // The builder is reused for each later denominator, so it is cleared before
                    // each build.
                    FirstDenomString.Clear();
                    DivideOp.Denominator.BuildDisplayString(ref FirstDenomString);
                    string NewDenom = FirstDenomString.ToString();
                    if (NewDenom != SearchDenom)
                    {
                        bContinueChecking = false;
                        break;
                    }
                }

                if (bContinueChecking)
                {
                    return addOperation;
                }
            }

            return VisitChildren(addOperation);
        }
    }
}
