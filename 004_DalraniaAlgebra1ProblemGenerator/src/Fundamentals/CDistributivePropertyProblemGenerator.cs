/*
 * Builds distributive-property exercises: a product of one number and a sum of a number and a
 * one-variable term, for example 3 with the sum 5 + 4x. GenerateTree draws the outer number and
 * GenerateAddOp builds the sum; each puts its two children in random order. The difficulty methods
 * only choose the range and whether signs may be negative. Each assigns the tree to a fresh left
 * expression.
 */
using System.Linq;
using Dalrania.MathSolver;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.Algebra1.ProblemGenerators.Fundamentals
{
    public class CDistributivePropertyProblemGenerator : CProblemGenerator
    {
        public CNode GenerateAddOp( bool bIncludeNegativeNumbers, int nMin, int nMax )
        {
            CAddOperation add = new CAddOperation();

            //generate numbers

            CNumber number = GenerateNumber( bIncludeNegativeNumbers, nMin, nMax );
            // The constant and the coefficient share one range and sign rule. The variable letter
            // is drawn fresh on every call, so it can differ between problems.
            CTerm term = GenerateTerm( bIncludeNegativeNumbers, nMin, nMax ); 

            // Next(0, 2) returns only 0 or 1, so exactly one branch runs and both children are
            // always appended.
            int index = _Random.Next(0, 2);

            if (index == 0)
            {
                add.Append(number);
                add.Append(term);
            }
            else if( index == 1 )
            {
                add.Append(term);
                add.Append(number);
            }

            return add;
        }

        public CNode GenerateTree( bool bIncludeNegativeNumbers, int nMin, int nMax )
        {
            CMultiplyOperation multOperation = new CMultiplyOperation();

            CNumber number = GenerateNumber(bIncludeNegativeNumbers, nMin, nMax);

            int index = _Random.Next(0, 2);

            if( index == 0 )
            {
                multOperation.Append( number );
                multOperation.Append( GenerateAddOp( bIncludeNegativeNumbers, nMin, nMax ) );
            }
            else if( index == 1 )
            {
                multOperation.Append(GenerateAddOp(bIncludeNegativeNumbers, nMin, nMax));
                multOperation.Append(number);
            }

            return multOperation;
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
            // Medium and hard let the outer number, the constant and the coefficient all be
            // negative. Hard raises their magnitudes to 20 through 100.
            equation.ExpressionLeft.RootNode = GenerateTree(true, 2, 20);

            return equation;
        }
        public override CEquation GenerateHard()
        {
            CEquation equation = new CEquation();
            equation.ExpressionLeft = new CExpression();
            equation.ExpressionLeft.RootNode = GenerateTree(true, 20, 100);

            return equation;
        }
    }
}
