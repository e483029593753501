/*
 * Builds order-of-operations exercises from small trees that mix one addition with one
 * multiplication or division. GenerateTree links the two nodes in one of four shapes.
 * FillOperations then pads every operation with random numbers until it has two children. A tree
 * that would divide by a zero sum is drawn again. Easy returns one tree; medium and hard add two
 * or three trees together.
 */
using System;
using System.Linq;
using Dalrania.MathSolver;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.Algebra1.ProblemGenerators.Fundamentals
{
    class COrderOfOperationsProblemGenerator : CProblemGenerator
    {
        public CNode GenerateTree( bool bIncludeNegativeNumbers, int nMin, int nMax )
        {
            CNode root = null;

            CAddOperation add = new CAddOperation();

            CNode multOrDiv = GenerateMultOrDiv();

            //generate numbers

            CNumber number = GenerateNumber( bIncludeNegativeNumbers, nMin, nMax );


            // Shapes after filling, with n a random number and ∘ the multiply or divide: 0 gives
            // (n ∘ n) + n, 1 gives n + (n ∘ n), 2 gives (n + n) ∘ n, 3 gives n ∘ (n + n).
            int index = _Random.Next(0, 4);

            if (index == 0)
            {
                root = add;
                add.Append(multOrDiv);
            }
            else if( index == 1 )
            {
                root = add;

                add.Append(number);
                add.Append(multOrDiv);
            }
            else if (index == 2)
            {
                root = multOrDiv;

                multOrDiv.Children.Add(add);
            }
            else if (index == 3)
            {
                root = multOrDiv;

                multOrDiv.Children.Add(number);
                multOrDiv.Children.Add(add);

            }

            FillOperations(root, bIncludeNegativeNumbers, nMin, nMax);

            // A sum that divides must not be zero, as in 19/(-18+18): such a tree is drawn again.
            if (multOrDiv is CDivideOperation && (multOrDiv as CDivideOperation).Denominator == add && add.Children.Sum(n => (n as CNumber).Value) == 0)
            {
                // Only shapes 2 and 3 place the add node under the operation, and there it holds
                // only numbers, so the CNumber casts apply. The redraw recurses with the same
                // arguments until the divisor sum is nonzero. Easy never redraws, because its
                // numbers are all positive.
                return GenerateTree(bIncludeNegativeNumbers, nMin, nMax);
            }
            return root;
        }

        private void FillOperations(CNode node, bool bIncludeNegativeNumbers, int nMin, int nMax)
        {
            if (node is COperation)
            {
                // Null children are dropped first, so they do not count toward the two-child
                // minimum.
                node.Children.RemoveAll((s) => s == null);

                // A node with no children gets two numbers, and one with a single child gets one
                // more. Nodes already holding two or more keep their count.
                while (node.Children.Count < 2)
                {
                    // With nMin of 1 or 2 a padded number is never 0, so a single-number divisor
                    // is never zero; only a sum can be, which GenerateTree checks.
                    node.Children.Add(GenerateNumber(bIncludeNegativeNumbers, nMin, nMax));
                }

                // Recursion stops at numbers, which fail the COperation test.
                foreach (CNode n in node.Children)
                {
                    FillOperations(n, bIncludeNegativeNumbers, nMin, nMax);
                }
            }
        }

        public override CEquation GenerateEasy()
        {
            CEquation equation = new CEquation();
            equation.ExpressionLeft = new CExpression();

            equation.ExpressionLeft.RootNode = GenerateTree(false, 1, 10);

            return equation;
        }
        public override CEquation GenerateMedium()
        {
            CEquation equation = new CEquation();
            equation.ExpressionLeft = new CExpression();

            CAddOperation addOperation = new CAddOperation();

            equation.ExpressionLeft.RootNode = addOperation;

            // Each subtree is drawn separately, so each gets its own shape and may redraw on its
            // own.
            addOperation.Append(GenerateTree(true, 2, 20));

            addOperation.Append(GenerateTree(true, 2, 20));

            return equation;
        }

        public override CEquation GenerateHard()
        {
            CEquation equation = new CEquation();
            equation.ExpressionLeft = new CExpression();

            CAddOperation addOperation = new CAddOperation();

            equation.ExpressionLeft.RootNode = addOperation;

            addOperation.Append(GenerateTree(true, 2, 100));

            addOperation.Append(GenerateTree(true, 2, 100));

            addOperation.Append(GenerateTree(true, 2, 100));

            return equation;
        }
    }
}
