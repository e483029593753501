/*
 * Abstract base for the problem generators. It holds one Random per instance and offers helpers
 * that draw numbers, single-variable terms, variables and operation nodes, and that shuffle node
 * lists or the two sides of an equation. Generate sends a difficulty to the subclass's
 * GenerateEasy, GenerateMedium or GenerateHard, which build the CEquation from these helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalrania.MathSolver;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.Algebra1.ProblemGenerators
{
    public abstract class CProblemGenerator
    {
        protected CExpressionBuilder _ExpressionBuilder = new CExpressionBuilder();

        protected Random _Random = new Random();

        public CNumber GenerateNumber(bool bIncludeNegativeNumbers, int nLow, int nHigh)
        {
            // Next(n) yields 0 to n-1, so the range is inclusive at both ends: with nLow 2 and
            // nHigh 10, Next(9) gives 0 to 8 and the value is 2 to 10. If nHigh is below nLow - 1,
            // the argument is negative and Next throws ArgumentOutOfRangeException.
            int value = _Random.Next(nHigh + 1 - nLow) + nLow;

            // The sign flips with even odds, so 1 to 10 with negatives allowed yields -10 to -1 or
            // 1 to 10, never 0.
            if (bIncludeNegativeNumbers)
            {
                if (_Random.Next(0, 2) == 1)
                {
                    value *= -1;
                }
            }

            return new CNumber(value);
        }

        public CTerm GenerateTerm(bool bIncludeNegativeNumbers, int nLow, int nHigh)
        {
            CTerm term = new CTerm();

            term.Coefficient = GenerateNumber(bIncludeNegativeNumbers, nLow, nHigh);
            term.Variables.Add(GenerateVariable());

            return term;
        }

        public CTerm GenerateTerm(bool bIncludeNegativeNumbers, int nLow, int nHigh, CVariable variable)
        {
            CTerm term = new CTerm();

            term.Coefficient = GenerateNumber(bIncludeNegativeNumbers, nLow, nHigh);
            // The term gets the object returned by Clone, not the caller's instance. If Clone
            // returned something other than a CVariable, the as cast would add null.
            term.Variables.Add(variable.Clone() as CVariable);

            return term;
        }

        public CVariable GenerateVariable()
        {
            // An index of 0 to 25 added to 'a' gives one lowercase letter; for example, 2 gives
            // "c".
            int index = _Random.Next(26);

            return new CVariable(((char)('a' + index)).ToString());
        }

        public CEquation Generate(EDifficulty eDifficulty)
        {

            if (eDifficulty == EDifficulty.EASY)
            {
                return GenerateEasy();
            }
            else if (eDifficulty == EDifficulty.MEDIUM)
            {
                return GenerateMedium();
            }
            else if (eDifficulty == EDifficulty.HARD)
            {
                return GenerateHard();
            }

            // Any difficulty other than the three handled gives null.
            return null;
        }

        public CNode GenerateMultOrDiv()
        {
            if (_Random.Next(0, 2) == 1)
            {
                return new CMultiplyOperation();
            }
            else
            {
                return new CDivideOperation();
            }
        }

        public CNode GenerateAdditionMultOrDiv()
        {
            // Indices 0 and 1 both give addition, so addition comes out half the time and
            // multiplication and division a quarter each.
            int index = _Random.Next(0, 4);

            switch( index )
            {
                case 0:
                case 1:
                    return new CAddOperation();
                case 2:
                    return new CMultiplyOperation();
                case 3:
                    return new CDivideOperation();
            }

            return null;
        }

        public void Shuffle(List<CNode> children)
        {
            // Each position is swapped, in place, with a position drawn from the whole list. An
            // empty or one-element list stays as it was.
            for (int i = 0; i < children.Count; i++)
            {
                int index = _Random.Next(0, children.Count);

                if( i != index )
                {
                    CNode tempNode = children[index];
                    children[index] = children[i];
                    children[i] = tempNode;
                }
            }
        }

        public void Shuffle(CAddOperation addOperation)
        {
            Shuffle(addOperation.Children);
        }

        public void Shuffle(CMultiplyOperation multOperation)
        {
            Shuffle(multOperation.Children);
        }

        public void Shuffle(CEquation equation)
        {
            // Swaps the two sides with even odds, so the side a subclass built as the left may end
            // up on the right.
            int index = _Random.Next(0, 2);

            if( index == 0 )
            {
                CExpression temp = equation.ExpressionLeft;
                equation.ExpressionLeft = equation.ExpressionRight;
                equation.ExpressionRight = temp;
            }
        }

        public void Shuffle( CDivideOperation divOperation )
        {
            Shuffle(divOperation.Children);
        }

        public abstract CEquation GenerateEasy();
        public abstract CEquation GenerateMedium();
        public abstract CEquation GenerateHard();
    }
}
