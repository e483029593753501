/*
 * Builds whole-number division exercises by working back from the answer. It draws two numbers,
 * multiplies them to get the dividend and divides that by the first draw, so the quotient is
 * always the second draw. The difficulties differ only in ranges and in whether signs can be
 * negative.
 */
using Dalrania.MathSolver;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.Algebra1.ProblemGenerators.Fundamentals
{
    class CDivisionProblemGenerator : CProblemGenerator
    {
        public override CEquation GenerateEasy()
        {
            CDivideOperation divOperation = new CDivideOperation();

            CNumber numerator = GenerateNumber(false, 1, 10);
            CNumber denominator = GenerateNumber(false, 2, 10);

            // Example: numerator 4 and denominator 7 give dividend 28, placed as 28 / 4, whose
            // result is 7. The variable numerator becomes the divisor and denominator becomes the
            // quotient.
            CNumber answer = new CNumber(numerator.Value * denominator.Value);

            divOperation.Numerator = answer;
            divOperation.Denominator = numerator;

            CEquation equation = new CEquation();
            equation.ExpressionLeft = new CExpression();
            equation.ExpressionLeft.RootNode = divOperation;

            return equation;
        }

        public override CEquation GenerateMedium()
        {
            CDivideOperation divOperation = new CDivideOperation();

            // Both draws start at 2, and a sign flip never yields zero, so the divisor is never 0.
            // With signs, -5 and 3 give -15 / -5, which is 3.
            CNumber numerator = GenerateNumber(true, 2, 20);
            CNumber denominator = GenerateNumber(true, 2, 20);

            CNumber answer = new CNumber(numerator.Value * denominator.Value);

            divOperation.Numerator = answer;
            divOperation.Denominator = numerator;

            CEquation equation = new CEquation();
            equation.ExpressionLeft = new CExpression();
            equation.ExpressionLeft.RootNode = divOperation;

            return equation;
        }

        public override CEquation GenerateHard()
        {
            CDivideOperation divOperation = new CDivideOperation();

            // Hard draws the divisor from 2 to 100 and the quotient from 20 to 100 in magnitude,
            // so dividends reach a magnitude of 10000.
            CNumber numerator = GenerateNumber(true, 2, 100);
            CNumber denominator = GenerateNumber(true, 20, 100);

            CNumber answer = new CNumber(numerator.Value * denominator.Value);

            divOperation.Numerator = answer;
            divOperation.Denominator = numerator;

            CEquation equation = new CEquation();
            equation.ExpressionLeft = new CExpression();
            equation.ExpressionLeft.RootNode = divOperation;

            return equation;
        }
    }
}
