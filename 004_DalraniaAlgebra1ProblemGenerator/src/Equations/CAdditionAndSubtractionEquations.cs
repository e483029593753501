/*
 * Generates one-step addition and subtraction equations from a sum of numbers and variables.
 * GenerateEquation picks a layout, and GenerateTree fills the sum, which Shuffle then reorders.
 */
using System.Linq;
using Dalrania.MathSolver;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.Algebra1.ProblemGenerators.Equations
{
    class CAdditionAndSubtractionEquations : CProblemGenerator
    {
        public CNode GenerateTree(int nMin, int nMax, int nNumNumbers, int nNumVariables)
        {
            CAddOperation tree = new CAddOperation();
            GenerateMultOrDiv();

            for(int i = 0; i < nNumNumbers ;i++)
            {
                tree.Append(GenerateNumber(true, nMin, nMax));
            }

            for (int i = 0; i < nNumVariables; i++)
            {
                tree.Append(GenerateVariable());
            }

            Shuffle(tree);
            return tree;
        }


        public CEquation GenerateEquation(int nMin, int nMax, int numTerms)
        {
            CEquation equation = new CEquation();
            equation.ExpressionLeft = new CExpression();
            equation.ExpressionRight = new CExpression();
            
            // Type 0 puts numTerms numbers on the left and a variable on the right; type 1 swaps
            // one number for a variable and sets the sum equal to a number. With Easy's numTerms
            // of 2 that gives a + b = x or a + x = c before shuffling.
            int type = _Random.Next(2);

            if (type == 0)
            {
                equation.ExpressionLeft.RootNode = GenerateTree(nMin, nMax, numTerms, 0);
                equation.ExpressionRight.RootNode = GenerateVariable();
            }
            else if(type == 1)
            {
                equation.ExpressionLeft.RootNode = GenerateTree(nMin, nMax, numTerms - 1, 1);
                equation.ExpressionRight.RootNode = GenerateNumber(true, nMin, nMax);
            }

            return equation;
        }

        /// <summary>
        /// Bounds are symmetric around zero: -10 to 10, -20 to 20 and -100 to 100, with 2, 3 and 4
        /// terms.
        /// </summary>
        public override CEquation GenerateEasy()
        {
            return GenerateEquation(-10, 10, 2);
        }

        public override CEquation GenerateMedium()
        {
            return GenerateEquation(-20, 20, 3);
        }

        public override CEquation GenerateHard()
        {
            return GenerateEquation(-100, 100, 4);
        }
    }
}
