/*
 * Builds two-factor multiplication exercises. Each difficulty appends two positive random numbers
 * to a multiply node and sets it as the left expression of a new equation; no level uses
 * negatives.
 */
using System.Linq;
using Dalrania.MathSolver;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.Algebra1.ProblemGenerators.Fundamentals
{
    class CMultiplicationProblemGenerator : CProblemGenerator
    {
        public override CEquation GenerateEasy()
        {
            CMultiplyOperation multOperation = new CMultiplyOperation();

            // Easy factors are 1 to 10 and 2 to 10, so products run from 2 to 100.
            multOperation.Append(this.GenerateNumber(false, 1, 10));
            multOperation.Append(this.GenerateNumber(false, 2, 10));

            CEquation equation = new CEquation();
            equation.ExpressionLeft = new CExpression();
            equation.ExpressionLeft.RootNode = multOperation;

            return equation;
        }
        public override CEquation GenerateMedium()
        {
            CMultiplyOperation multOperation = new CMultiplyOperation();

            multOperation.Append(this.GenerateNumber(false, 2, 20));
            // The second factor starts at 9, so one factor is always 9 to 20 and products run from
            // 18 to 400.
            multOperation.Append(this.GenerateNumber(false, 9, 20));

            CEquation equation = new CEquation();
            equation.ExpressionLeft = new CExpression();
            equation.ExpressionLeft.RootNode = multOperation;

            return equation;
        }
        public override CEquation GenerateHard()
        {
            CMultiplyOperation multOperation = new CMultiplyOperation();

            // Products run from 200 to 10000.
            multOperation.Append(this.GenerateNumber(false, 10, 100));
            multOperation.Append(this.GenerateNumber(false, 20, 100));

            CEquation equation = new CEquation();
            equation.ExpressionLeft = new CExpression();
            equation.ExpressionLeft.RootNode = multOperation;

            return equation;
        }
    }
}
