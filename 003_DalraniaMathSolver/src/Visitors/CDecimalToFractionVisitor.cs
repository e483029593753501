/*
 * Turns a decimal constant into a fraction whose denominator is 10 raised to GetNumBits(). The
 * numerator is the absolute value scaled by that denominator, wrapped in a negation when the sign
 * is negative.
 */
using System;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
	public class CDecimalToFractionVisitor : CNodeVisitor
	{
		public CDecimalToFractionVisitor()
		{
		}

		public override CNode Visit(CDecimal dec)
		{
			int numBits = dec.GetNumBits();
			CDivideOperation div = new CDivideOperation();
			// Adding 0.0001 before truncating to long keeps a power computed as 99.9999… from
			// dropping to 99. If GetNumBits returns 2 for -0.25, the denominator is 100 and the
			// numerator is 25, giving -(25)/100.
			CNumber denominator = new CNumber((long)(Math.Pow(10, numBits) + 0.0001));
			div.Numerator = new CNumber((long)(Math.Abs(dec.Value) * denominator.Value + 0.0001));
			div.Denominator = denominator;

			if (dec.IsSignNegative())
			{
				CNegateOperation negateOp = new CNegateOperation();
				negateOp.Child = div.Numerator;
				div.Numerator = negateOp;
			}

			div.SetDirtyRecursive();

			Changed = true;

			return div;
		}
	}
}
