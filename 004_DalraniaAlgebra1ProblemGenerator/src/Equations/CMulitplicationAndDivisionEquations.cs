/*
 * Generates multiplication and division equations. GenerateEquation sets a number equal to the
 * quotient that GenerateDivision builds and then passes the result to Shuffle. Easy divides by a
 * bare variable, while Medium and Hard divide by a full term.
 */
using System.Linq;
using Dalrania.MathSolver;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.Algebra1.ProblemGenerators.Equations
{
    class CMulitplicationAndDivisionEquations : CProblemGenerator
    {
        /// <summary>
        /// Builds a shuffled sum of nNumNumbers numbers and nNumVariables variables, each variable
        /// coming from its own GenerateVariable call.
        /// </summary>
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

        /// <summary>
        /// The numerator is a number, and bFullTermWithVariable chooses whether the denominator is
        /// GenerateTerm's result or a bare variable. Either way the variable comes from a new
        /// GenerateVariable call inside this method, not from the caller.
        /// </summary>
        public CDivideOperation GenerateDivision(int nMin, int nMax, bool bFullTermWithVariable)
        {
            CDivideOperation divide = new CDivideOperation();
            divide.Numerator = GenerateNumber(true, nMin, nMax);

            if (bFullTermWithVariable)
            {
                divide.Denominator = GenerateTerm(true, nMin, nMax, GenerateVariable());
            }
            else
            {
                divide.Denominator = GenerateVariable();
            }
            Shuffle(divide);
            return divide;
        }

        public CEquation GenerateEquation(int nMin, int nMax, bool bFullTermWithVariable)
        {
            CEquation equation = new CEquation();
            equation.ExpressionLeft = new CExpression();
            equation.ExpressionRight = new CExpression();
            CVariable variable = GenerateVariable();

            int type = _Random.Next(2);
            type = 1;
            if (type == 0)
            {
                equation.ExpressionLeft.RootNode = GenerateNumber(true, nMin, nMax);
                equation.ExpressionRight.RootNode = GenerateTerm(true, nMin, nMax, variable);
            }
            else if(type == 1)
            {
                equation.ExpressionLeft.RootNode = GenerateNumber(true, nMin, nMax);
                equation.ExpressionRight.RootNode = GenerateDivision(nMin, nMax, bFullTermWithVariable);
            }
            
            Shuffle(equation);
            return equation;
        }

        /// <summary>
        /// Bounds start at 1 on every level and end at 10, 20 and 100.
        /// </summary>
        public override CEquation GenerateEasy()
        {
            return GenerateEquation(1, 10, false);
        }

        public override CEquation GenerateMedium()
        {
            return GenerateEquation(1, 20, true);
        }

        public override CEquation GenerateHard()
        {
            return GenerateEquation(1, 100, true);
        }
    }
}
