/*
 * Clears denominators that appear on both sides of an equation. Apply takes each side's
 * denominator list from GetCommonDenominators and trims the left list to unique entries, other
 * than "1", that also occur on the right. It then calls RemoveCommonDenominator on both sides for
 * each remaining entry and raises the changed event itself. RemoveCommonDenominator handles either
 * a root division or the direct children of the root: it removes the factor from a product
 * denominator, or replaces a fraction whose denominator matches with its numerator.
 */
using System.Collections.Generic;
using System.Linq;
using Dalrania.MathSolver;
using Dalrania.MathSolver.Operations;
using Dalrania.MathSolver.Interfaces;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Visitors;

namespace Dalrania.MathSolver.Rules
{
    public class CRemoveCommonDenominatorRule : CRule
    {
        public CRemoveCommonDenominatorRule()
        {
            TranslatorKey = ETranslatorKey.ELIMINATE_GREATEST_COMMON_DENOMINATOR;
            CourseFlags = (ECourseFlags)15;
        }

        public override bool Apply(CEquation equation)
        {
            // Check for common denominators
            List<CNode> commonDenominatorsLeft = equation.ExpressionLeft.GetCommonDenominators();
            List<CNode> commonDenominatorsRight = equation.ExpressionRight.GetCommonDenominators();

            // If either side yields no list, there is nothing to compare and no change is made.
            if (commonDenominatorsLeft == null || commonDenominatorsRight == null)
            {
                return false;
            }

            // i advances only when an entry is kept; every removal continues at the same index.
            // Trace: left [x, 1, x, y] with right [x] drops 1, then the earlier x, then y (absent
            // on the right), leaving [x].
            for (int i = 0; i < commonDenominatorsLeft.Count; )
            {
                // Remove 1 factors
                if (commonDenominatorsLeft[i].BuilderEquals("1"))
                {
                    commonDenominatorsLeft.RemoveAt(i);
                    continue;
                }
                // Remove duplicate factors
                bool duplicate = false;
                for (int j = 0; j < i; j++)
                {
                    if (commonDenominatorsLeft[j].BuilderEquals(commonDenominatorsLeft[i]))
                    {
                        // Removing the earlier copy at j shifts the current entry down to i-1,
                        // next to equal entries already accepted. Index i therefore now points at
                        // the next unseen entry.
                        commonDenominatorsLeft.RemoveAt(j);
                        duplicate = true;
                        break;
                    }
                }
                if (duplicate)
                    continue;

                // Search for the common denominator from the other expression
                bool foundCommonDenominator = false;
                for (int j = 0; j < commonDenominatorsRight.Count; j++)
                {
                    if (commonDenominatorsRight[j].BuilderEquals(commonDenominatorsLeft[i]))
                    {
                        foundCommonDenominator = true;
                        break;
                    }
                }

                // No common denominator found
                if (!foundCommonDenominator)
                {
                    commonDenominatorsLeft.RemoveAt(i);
                    continue;
                }
                i++;
            }
            if (commonDenominatorsLeft.Count == 0)
                return false;

            // Each surviving denominator is removed from both sides, which keeps the two sides
            // equal.
            foreach (var denominator in commonDenominatorsLeft)
            {
                // Remove Common Denominator
                RemoveCommonDenominator(equation.ExpressionLeft, denominator);
                RemoveCommonDenominator(equation.ExpressionRight, denominator);
            }

            // Raise the rule changed event
            var f = new ChangedEventArgs();
            f.RuleName = ETranslatorKey.ELIMINATE_GREATEST_COMMON_DENOMINATOR;
            // The event is raised directly on the equation, with only RuleName set.
            equation.RaiseChangedEvent(f);

            return true;
        }

        public void RemoveCommonDenominator(CExpression expression, CNode commonDenominator)
        {
            // Check if the expression is a divide right away
            if (expression.RootNode is CDivideOperation)
            {
                var divideRootNode = expression.RootNode as CDivideOperation;

                // Remove factor from denominator
                // Example: a/(xy) - remove x or y
                if (divideRootNode.Denominator is CMultiplyOperation)
                {
                    (divideRootNode.Denominator as CMultiplyOperation).RemoveFactor(commonDenominator);
                }
                else if (divideRootNode.Denominator.BuilderEquals(commonDenominator))
                {
                    // For example, a/x with common denominator x becomes a.
                    expression.RootNode = divideRootNode.Numerator;
                }
            }
            else
            {
                // Only the root's direct children are examined; fractions nested deeper are not
                // searched.
                for (int i = 0; i < expression.RootNode.Children.Count; i++)
                {
                    var divideNode = (expression.RootNode.Children[i] as CDivideOperation);
                    // Remove factor from denominator
                    // Example: a + b/(xy) - remove x or y
                    if (divideNode.Denominator is CMultiplyOperation)
                    {
                        (divideNode.Denominator as CMultiplyOperation).RemoveFactor(commonDenominator);
                    }
                    else if (divideNode.Denominator.BuilderEquals(commonDenominator))
                    {
                        // The child is replaced in place, so a/x + b/x with x becomes a + b.
                        expression.RootNode.Children[i] = divideNode.Numerator;
                    }
                }
            }
        }
    }
}
