/*
 * Builds addition exercises over signed numbers with two, four or six terms by difficulty. Each
 * term is drawn with a random sign and may then pass through Negate. The loop condition makes sure
 * at least one term is negated, forcing the last term when no earlier one was.
 */
using System.Linq;
using Dalrania.MathSolver;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.Algebra1.ProblemGenerators.Fundamentals
{
    public class CNegativeNumbersProblemGenerator : CProblemGenerator
    {
        public override CEquation GenerateEasy()
        {
            CAddOperation addOperation = new CAddOperation();

            bool bOnceNegative = false;

            for (int i = 0, j = 2; i < j; ++i)
            {
                // Negate is applied on top of a number whose sign GenerateNumber has already
                // chosen at random.
                CNumber number = this.GenerateNumber(true, 1, 20);
                CNode tempNode = number;

                // && binds tighter than ||, so this reads (no negation yet and last term) or coin
                // flip. With j = 2: at i = 0 the first part is false and the coin decides. At i =
                // 1, if nothing was negated, the first part is true and the coin is not drawn.
                // After any negation, each later term depends on the coin alone.
                if (bOnceNegative == false && i == j - 1 || _Random.Next(0, 2) == 1)
                {
                    bOnceNegative = true;
                    tempNode = number.Negate();
                }

                addOperation.Append(tempNode);
            }

            CEquation equation = new CEquation();
            equation.ExpressionLeft = new CExpression();
            equation.ExpressionLeft.RootNode = addOperation;

            return equation;
        }

        public override CEquation GenerateMedium()
        {
            CAddOperation addOperation = new CAddOperation();

            bool bOnceNegative = false;

            for (int i = 0, j = 4; i < j; ++i)
            {
                CNumber number = this.GenerateNumber(true, 1, 20);
                CNode tempNode = number;

                if (bOnceNegative == false && i == j - 1 || _Random.Next(0, 2) == 1)
                {
                    bOnceNegative = true;
                    tempNode = number.Negate();
                }

                addOperation.Append(tempNode);
            }

            CEquation equation = new CEquation();
            equation.ExpressionLeft = new CExpression();
            equation.ExpressionLeft.RootNode = addOperation;

            return equation;
        }
        public override CEquation GenerateHard()
        {
            CAddOperation addOperation = new CAddOperation();

            bool bOnceNegative = false;

            for (int i = 0, j = 6; i < j; ++i)
            {
                // Hard widens the range to 1 through 100 for all six terms.
                CNumber number = this.GenerateNumber(true, 1, 100);
                CNode tempNode = number;

                if (bOnceNegative == false && i == j - 1 || _Random.Next(0, 2) == 1)
                {
                    bOnceNegative = true;
                    tempNode = number.Negate();
                }

                addOperation.Append(tempNode);
            }

            CEquation equation = new CEquation();
            equation.ExpressionLeft = new CExpression();
            equation.ExpressionLeft.RootNode = addOperation;

            return equation;
        }
    }
}
