/*
 * Generates radical equations whose variable sits under a root, built as a CRadicalOperation with
 * exponent 1/2. GenerateTree builds the radicand and the root. GenerateEasy sets the root equal to
 * a number, GenerateMedium first adds a number to it or multiplies it by one, and GenerateHard
 * puts a root on each side. Every number here is generated with the first flag false, where the
 * other generators pass true.
 */
using System.Linq;
using Dalrania.MathSolver;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.Algebra1.ProblemGenerators.Equations
{
    class CRadicalEquations : CProblemGenerator
    {
        public CNode GenerateTree(int nMin, int nMax, CVariable variable)
        {
            CNode tree = null;
            // Picks the radicand: the bare variable, b times the variable, a number over the
            // variable, or the variable plus b. The product is not shuffled, so b stays the first
            // factor.
            int type = _Random.Next(4);
            CNumber b = GenerateNumber(false, nMin, nMax);
            
            if (type == 0)
            {
                tree = variable;
            }
            else if (type == 1)
            {
                CMultiplyOperation multiply = new CMultiplyOperation();
                multiply.Append(b);
                multiply.Append(variable);
                tree = multiply;
            }
            else if (type == 2)
            {
                CDivideOperation divide = new CDivideOperation();
                divide.Numerator = GenerateNumber(false, nMin, nMax);
                divide.Denominator = variable;
                Shuffle(divide);
                tree = divide;
            }
            else if (type == 3)
            {
                CAddOperation add = new CAddOperation();
                add.Append(variable);
                add.Append(b);
                Shuffle(add);
                tree = add;
            }

            CRadicalOperation radicalOperation = new CRadicalOperation();
            radicalOperation.Base = tree;

            // The exponent is a divide node of 1 over 2 rather than a single number, so the root
            // is expressed as a power of one half.
            CDivideOperation exponent = new CDivideOperation();
            exponent.Numerator = new CNumber(1);
            exponent.Denominator = new CNumber(2);

            radicalOperation.Exponent = exponent;

            return radicalOperation;
        }

        /// <summary>
        /// Same construction as GenerateEasy, but it takes the bounds as arguments.
        /// </summary>
        public CEquation GenerateEquation(int nMin, int nMax)
        {
            CEquation equation = new CEquation();
            equation.ExpressionLeft = new CExpression();
            equation.ExpressionRight = new CExpression();

            CVariable variable = GenerateVariable();
            equation.ExpressionLeft.RootNode = GenerateTree(nMin, nMax, variable);
            equation.ExpressionRight.RootNode = GenerateNumber(false, nMin, nMax);

            Shuffle(equation);
            return equation;
        }

        public override CEquation GenerateEasy()
        {
            int nMin = 1;
            int nMax = 10;

            CEquation equation = new CEquation();
            equation.ExpressionLeft = new CExpression();
            equation.ExpressionRight = new CExpression();

            CVariable variable = GenerateVariable();
            equation.ExpressionLeft.RootNode = GenerateTree(nMin, nMax, variable);
            equation.ExpressionRight.RootNode = GenerateNumber(false, nMin, nMax);

            Shuffle(equation);
            return equation;
        }

        public override CEquation GenerateMedium()
        {
            int nMin = 1;
            int nMax = 20;

            CEquation equation = new CEquation();
            equation.ExpressionLeft = new CExpression();
            equation.ExpressionRight = new CExpression();

            CVariable variable = GenerateVariable();
            equation.ExpressionLeft.RootNode = GenerateTree(nMin, nMax, variable);
            // Type 0 adds a number to the root and type 1 multiplies the root by a number; that
            // number's upper bound is nMax / 2, which is 10 here.
            int type = _Random.Next(2);

            if (type == 0)
            {
                CAddOperation add = new CAddOperation();
                add.Append(equation.ExpressionLeft.RootNode);
                add.Append(GenerateNumber(false, nMin, nMax / 2));
                Shuffle(add);

                equation.ExpressionLeft.RootNode = add;
            }
            else if (type == 1)
            {
                CMultiplyOperation multiply = new CMultiplyOperation();
                multiply.Append(equation.ExpressionLeft.RootNode);
                multiply.Append(GenerateNumber(false, nMin, nMax / 2));

                // The product is not shuffled, so the root stays the first factor.
                equation.ExpressionLeft.RootNode = multiply;
            }

            equation.ExpressionRight.RootNode = GenerateNumber(false, nMin, nMax);

            Shuffle(equation);
            return equation;
        }

        /// <summary>
        /// Hard keeps Medium's bound of 20 and instead places a separately drawn radical on each
        /// side, both over the same variable node.
        /// </summary>
        public override CEquation GenerateHard()
        {
            int nMin = 1;
            int nMax = 20;

            CEquation equation = new CEquation();
            equation.ExpressionLeft = new CExpression();
            equation.ExpressionRight = new CExpression();

            CVariable variable = GenerateVariable();
            equation.ExpressionLeft.RootNode = GenerateTree(nMin, nMax, variable);
            equation.ExpressionRight.RootNode = GenerateTree(nMin, nMax, variable);

            Shuffle(equation);
            return equation;
        }
    }
}
