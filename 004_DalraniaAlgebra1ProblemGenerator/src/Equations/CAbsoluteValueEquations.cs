/*
 * Generates absolute-value equations. GenerateEquation draws one variable, passes it to
 * GenerateTree for the left side, puts a single number on the right and then hands the equation to
 * Shuffle. GenerateTree first asks GenerateAbsNodeWithVariable for an absolute-value node and then
 * chooses how to combine it with one more number. The three difficulty overrides differ only in
 * the number bounds they pass.
 */
using System.Linq;
using Dalrania.MathSolver;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.Algebra1.ProblemGenerators.Equations
{
    class CAbsoluteValueEquations : CProblemGenerator
    {
        /// <summary>
        /// Picks one of three bodies for the absolute value: the term a, the sum of a and b, or the
        /// variable over b. In the quotient case the bare variable is the numerator, not the term
        /// a.
        /// </summary>
        private CNode GenerateAbsNodeWithVariable(int nMin, int nMax, CVariable variable)
        {
            int num = _Random.Next(3);
            CTerm a = GenerateTerm(true, nMin, nMax, variable);
            CNumber b = GenerateNumber(true, nMin, nMax);

            if (num == 0)
            {
                return new CAbsValueOperation(a);
            }
            else if (num == 1)
            {
                CAddOperation add = new CAddOperation();
                add.Append(a);
                add.Append(b);
                Shuffle(add);
                return new CAbsValueOperation(add);
            }
            else if (num == 2)
            {
                CDivideOperation divide = new CDivideOperation();
                divide.Numerator = variable;
                divide.Denominator = b;
                Shuffle(divide);
                return new CAbsValueOperation(divide);
            }

            return new CAbsValueOperation(a);
        }


        /// <summary>
        /// Chooses among four shapes around the absolute-value node: alone, multiplied by a number,
        /// a number divided by it, or plus a number; a draw outside 0 to 3 would leave tree null.
        /// </summary>
        public CNode GenerateTree(int nMin, int nMax, CVariable variable)
        {
            CNode tree = null;
            int num = _Random.Next(4);
            CNode absNode = GenerateAbsNodeWithVariable(nMin, nMax, variable);
            CNumber number_left = GenerateNumber(true, nMin, nMax);

            if (num == 0)
            {
                tree = absNode;
            }
            else if (num == 1)
            {
                CMultiplyOperation multiply = new CMultiplyOperation();
                multiply.Append(number_left);
                multiply.Append(absNode);
                Shuffle(multiply);
                tree = multiply;
            }
            else if (num == 2)
            {
                CDivideOperation divide = new CDivideOperation();
                divide.Numerator = number_left;
                divide.Denominator = absNode;
                Shuffle(divide);
                tree = divide;
            }
            else if (num == 3)
            {
                // This sum is not passed to Shuffle, so the absolute-value node stays the first
                // addend.
                CAddOperation add = new CAddOperation();
                add.Append(absNode);
                add.Append(number_left);
                tree = add;
            }

            return tree;
        }

        public CEquation GenerateEquation(int nMin, int nMax)
        {
            CEquation equation = new CEquation();
            equation.ExpressionLeft = new CExpression();
            equation.ExpressionRight = new CExpression();
            
            CVariable variable = GenerateVariable();
            equation.ExpressionLeft.RootNode = GenerateTree(nMin, nMax, variable);
            equation.ExpressionRight.RootNode = GenerateNumber(true, nMin, nMax);
            Shuffle(equation);
            return equation;
        }

        /// <summary>
        /// Easy, Medium and Hard pass the bounds 1 to 10, 10 to 20 and 20 to 100 to every number
        /// and term.
        /// </summary>
        public override CEquation GenerateEasy()
        {
            return GenerateEquation(1, 10);
        }

        public override CEquation GenerateMedium()
        {
            return GenerateEquation(10, 20);
        }

        public override CEquation GenerateHard()
        {
            return GenerateEquation(20, 100);
        }
    }
}
