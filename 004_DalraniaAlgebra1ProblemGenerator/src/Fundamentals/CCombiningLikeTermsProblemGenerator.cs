/*
 * Generates expressions for combining like terms: GenerateTree sums several terms in one variable
 * plus plain numbers and shuffles them. The difficulty methods fill only ExpressionLeft, so each
 * result is an expression with no right side assigned.
 */
using System.Linq;
using Dalrania.MathSolver;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.Algebra1.ProblemGenerators.Fundamentals
{
    class CCombiningLikeTermsProblemGenerator : CProblemGenerator
    {
        public CNode GenerateTree(bool bIncludeNegativeNumbers, int nMin, int nMax, int nNumVars, int nNumNumbers)
        {
            CAddOperation tree = new CAddOperation();
            // One variable serves every term, which makes all the terms alike and combinable.
            CVariable variable = GenerateVariable();
            GenerateTerm(bIncludeNegativeNumbers, nMin, nMax, variable);

            for (int i = 0; i < nNumVars; i++)
            {
                tree.Append(GenerateTerm(bIncludeNegativeNumbers, nMin, nMax, variable));
            }

            for(int i = 0; i < nNumNumbers; i++)
            {
                tree.Append(GenerateNumber(bIncludeNegativeNumbers, nMin, nMax));
            }

            Shuffle(tree);

            return tree;
        }

        /// <summary>
        /// Easy sums 2 terms with bounds 1 to 10; Medium adds 2 numbers with bound 20; Hard uses 3
        /// terms and 3 numbers with bound 100.
        /// </summary>
        public override CEquation GenerateEasy()
        {
            CEquation equation = new CEquation();
            equation.ExpressionLeft = new CExpression();
            equation.ExpressionLeft.RootNode = GenerateTree(true, 1, 10, 2, 0);
            return equation;
        }

        public override CEquation GenerateMedium()
        {
            CEquation equation = new CEquation();
            equation.ExpressionLeft = new CExpression();
            equation.ExpressionLeft.RootNode = GenerateTree(true, 1, 20, 2, 2);
            return equation;
        }

        public override CEquation GenerateHard()
        {
            CEquation equation = new CEquation();
            equation.ExpressionLeft = new CExpression();
            equation.ExpressionLeft.RootNode = GenerateTree(true, 1, 100, 3, 3);
            return equation;
        }
    }
}
