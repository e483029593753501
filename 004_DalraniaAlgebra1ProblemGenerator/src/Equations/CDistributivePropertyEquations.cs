/*
 * Generates equations whose sides are sums of numbers and of terms in one shared variable, where
 * each sum may be negated or multiplied by a number. GenerateEquation splits each side's term
 * count between numbers and variable terms, calls GenerateTree once per side and then shuffles the
 * equation.
 */
using System;
using System.Linq;
using Dalrania.MathSolver;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.Algebra1.ProblemGenerators.Equations
{
    public class CDistributivePropertyEquations : CProblemGenerator
    {
        public CNode GenerateTree(int nMin, int nMax, int nNumNumbers, int nNumVariables, CVariable variable){
            CAddOperation add = new CAddOperation();
            CNode tree = add;
            
            for(int i = 0; i < nNumNumbers; i++){
                add.Append(GenerateNumber(true, nMin, nMax));
            }

            for (int i = 0; i < nNumVariables; i++)
            {
                add.Append(GenerateTerm(true, nMin, nMax, variable));
            }

            Shuffle(add);
            
            // One draw in four negates the sum; otherwise a sum with more than one addend is
            // multiplied by a number, and a single-addend sum is returned unwrapped.
            int val = _Random.Next(4);

            if (val == 0)
            {
                tree = new CNegateOperation(add);
            }
            else if (nNumNumbers + nNumVariables > 1)
            {
                CMultiplyOperation m = new CMultiplyOperation();
                m.Append(GenerateNumber(true, nMin, nMax));
                m.Append(add);
                tree = m;
            }

            return tree;
        }

        public CEquation GenerateEquation(int nMin, int nMax, int numTermsLeft, int numTermsRight)
        {
            CEquation equation = new CEquation();
            equation.ExpressionLeft = new CExpression();
            equation.ExpressionRight = new CExpression();
            CVariable variable = GenerateVariable();

            _Random.Next();
            // numTermsLeft minus a draw below numTermsLeft lies between 1 and numTermsLeft, so the
            // left side keeps at least one variable term; for example, 3 terms with a draw of 2
            // gives 1 variable term and 2 numbers.
            int numLeftSimpleNodes = Math.Max(1, numTermsLeft - _Random.Next(numTermsLeft));
            int numLeftNodesForTerms =  numTermsLeft - numLeftSimpleNodes;
            
            
            equation.ExpressionLeft.RootNode = GenerateTree(nMin, nMax,
                numLeftNodesForTerms, numLeftSimpleNodes, variable);

            // The right side splits the same way; with Easy's single right term the draw is 0,
            // giving one variable term and no numbers.
            int numRightSimpleNodes = numTermsRight - _Random.Next(numTermsRight);
            int numRightNodesForTerms = numTermsRight - numRightSimpleNodes;
            equation.ExpressionRight.RootNode = GenerateTree(nMin, nMax,
                numRightNodesForTerms, numRightSimpleNodes, variable);
            Shuffle(equation);
            return equation;
        }

        public override CEquation GenerateEasy()
        {
            return GenerateEquation(1, 10, 2, 1);
        }

        public override CEquation GenerateMedium()
        {
            return GenerateEquation(1, 20, 3, 2);
        }

        public override CEquation GenerateHard()
        {
            return GenerateEquation(1, 100, 4, 3);
        }
    }
}
