/*
 * Generates sign-practice problems built from sums of two addends, each of which
 * RandomQuantityOrNegate may negate or wrap in a one-element sum. GenerateTree builds the sum, and
 * GenerateEquation decides which side carries the variable.
 */
using System.Linq;
using Dalrania.MathSolver;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.Algebra1.ProblemGenerators.Fundamentals
{
    class CMultipleSignsProblemGenerator : CProblemGenerator
    {
        /// <summary>
        /// Draws 0, 1 or 2: 0 wraps the node as the single addend of a new sum, 1 negates it, and 2
        /// returns it unchanged.
        /// </summary>
        private CNode RandomQuantityOrNegate(CNode node)
        {
            int val = _Random.Next(3);

            if (val == 0)
            {
                CAddOperation add = new CAddOperation();
                add.Append(node);
                return add;
            }
            else if (val == 1)
            {
                return new CNegateOperation(node);
            }

            return node;
        }

        public CNode GenerateTree(bool bIncludeVariable, int nMin, int nMax)
        {
            CNode tree = null;
            CAddOperation add = new CAddOperation();
            GenerateMultOrDiv();
            CNumber a = GenerateNumber(true, nMin, nMax);
            CVariable variable = GenerateVariable();
            // Draws 0 or 1: the number comes first, or the variable does.
            int num = _Random.Next(2);
            tree = add;

            // With a variable, num sets the order of number and variable; without one, the same
            // number a is used for both addends and each is wrapped independently, so one may be
            // negated while the other is not.
            if (bIncludeVariable)
            {
                if (num == 0)
                {
                    add.Append(RandomQuantityOrNegate(a));
                    add.Append(RandomQuantityOrNegate(variable));
                }
                else if (num == 1)
                {
                    add.Append(RandomQuantityOrNegate(variable));
                    add.Append(RandomQuantityOrNegate(a));
                }
            }
            else
            {
                add.Append(RandomQuantityOrNegate(a));
                add.Append(RandomQuantityOrNegate(a));
            }

            return tree;
        }


        public CEquation GenerateEquation(int nMin, int nMax)
        {
            CEquation equation = new CEquation();
            equation.ExpressionLeft  = new CExpression();
            equation.ExpressionRight = new CExpression();

            // Case 0 puts the variable alone on the right of a numbers-only sum; case 1 moves the
            // variable into the sum and sets the sum equal to a number.
            int num = _Random.Next(2);

            if (num == 0)
            {
                equation.ExpressionLeft.RootNode = GenerateTree(false, nMin, nMax);
                equation.ExpressionRight.RootNode = GenerateVariable();
            }
            else if (num == 1)
            {
                equation.ExpressionLeft.RootNode = GenerateTree(true, nMin, nMax);
                equation.ExpressionRight.RootNode = GenerateNumber(true, nMin, nMax);
            }

            return equation;
        }

        public override CEquation GenerateEasy()
        {
            // Bounds run from -10 to 10, so a and the right-hand number can already be negative
            // before any sign is added.
            return GenerateEquation(-10, 10);
        }

        public override CEquation GenerateMedium()
        {
            return null;
        }

        public override CEquation GenerateHard()
        {
            return null;
        }
    }
}
