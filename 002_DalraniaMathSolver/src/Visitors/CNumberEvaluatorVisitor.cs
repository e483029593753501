/*
 * Reads a numeric value from a tree into Result without changing any node. Only a decimal, a term
 * without variables and a proper fraction whose parts are numbers set Result. Every other
 * operation node returns itself without walking its children, so a sum or a product leaves Result
 * as it was. Result is not cleared by this class between walks.
 */
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;
using System;

namespace Dalrania.MathSolver.Visitors
{
    public class CNumberEvaluatorVisitor : CNodeVisitor
    {
        public double Result;

        public CNumberEvaluatorVisitor()
        {
        }

		public override CNode Visit(CDecimal dec)
		{
			Result = dec.Value;
            return dec;
		}
        
        /// <summary>
        /// Visits an addition operation.
        /// </summary>
        /// <param name="addOperation">The addition operation node to visit.</param>
        /// <returns>node that represents this addition operation node.</returns>
        public override CNode Visit(CAddOperation addOperation)
        {
            return addOperation;
        }

        public override CNode Visit(CDivideOperation divideOperation)
        {
            return divideOperation;
        }

        public override CNode Visit(CMultiplyOperation multiplyOperation)
        {
            return multiplyOperation;
        }

        public override CNode Visit(CNegateOperation negateOperation)
        {
            return negateOperation;
        }

        public override CNode Visit(CAbsValueOperation absValueOperation)
        {
            return absValueOperation;
        }

        public override CNode Visit(CRadicalOperation exponentOperation)
        {
            return exponentOperation;
        }

		public override CNode Visit(CProperFractionOperation properFractionOperation)
		{
			// Either part may be a CNumber or a CTerm, and for a term its coefficient is read.
			if (properFractionOperation.Fraction.Numerator.IsNumber() && properFractionOperation.Fraction.Denominator.IsNumber())
			{
                CNumber numerator = (properFractionOperation.Fraction.Numerator as CNumber);
				if(properFractionOperation.Fraction.Numerator is CTerm)
				{
					numerator = (properFractionOperation.Fraction.Numerator as CTerm).Coefficient;
				}

				CNumber denominator = (properFractionOperation.Fraction.Denominator as CNumber);
				if (properFractionOperation.Fraction.Denominator is CTerm)
				{
					denominator = (properFractionOperation.Fraction.Denominator as CTerm).Coefficient;
				}

				double dResult = (double)numerator.Value / (double)denominator.Value;

                // The sign flips only the fractional part, which is then added to the coefficient:
                // 2 3/4 gives 2 + 0.75 = 2.75.
                if (properFractionOperation.IsSignNegative())
                {
                    dResult *= -1;
                }

                dResult = properFractionOperation.Coefficient.Value + dResult;
                // A negative NumDecimalPlaces skips rounding. With 2 places, 0 1/3 gives 0.33.
                if (CMathSolver.Config.NumDecimalPlaces >= 0)
                {
                    dResult = Math.Round(dResult, CMathSolver.Config.NumDecimalPlaces);
                }
                                
                Result = dResult;
			}

			return properFractionOperation;
		}

		public override CNode Visit(CTerm term)
        {
			// A term with variables leaves Result unchanged.
			if (!term.HasVariables())
			{
				Result = term.Coefficient.Value;
			}

            return term;
        }
    }
}
