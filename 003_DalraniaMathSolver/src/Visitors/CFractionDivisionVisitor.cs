/*
 * Removes one level of fraction nesting from a division. A fraction in the denominator is inverted
 * and multiplied by the numerator, so 3/(2/5) becomes 3*(5/2). A numerator of one returns just the
 * inversion. A fraction numerator over a term or a number moves that divisor into the inner
 * fraction's denominator, so (a/b)/c becomes a/(b*c). Other shapes only descend into the children.
 */
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
	public class CFractionDivisionVisitor : CNodeVisitor
	{
		public CFractionDivisionVisitor()
		{
		}

		public override CNode Visit(CDivideOperation divideOperation)
		{
			if (divideOperation.Denominator is CDivideOperation)
			{
				// divide(a/c, b/d) = (a/c)*(d/b) = (a*d) / (b*c)
				
				CDivideOperation pivotOperation = divideOperation.Denominator as CDivideOperation;
				// The inversion is a new node that reuses the inner fraction's two children with
				// their places swapped.
				CDivideOperation inversion = new CDivideOperation();

				inversion.Numerator = pivotOperation.Denominator;
				inversion.Denominator = pivotOperation.Numerator;

				inversion.SetDirtyRecursive();

				Changed = true;

				if (divideOperation.Numerator.IsOne())
				{
					return inversion;
				}

				CMultiplyOperation multiNodeOperation = new CMultiplyOperation();
				multiNodeOperation.Append(divideOperation.Numerator);
				multiNodeOperation.Append(inversion);

				multiNodeOperation.SetDirty();

				return multiNodeOperation;
			}
			else if (divideOperation.Numerator is CDivideOperation)
			{
				// here is denominator is either a term or a numeral (either variable or wholenumber)

				if (divideOperation.Denominator is CTerm || divideOperation.Denominator.IsNumber())
				{
					// divide((a/b), c) = (a/b)*(1/c)
					CMultiplyOperation multi = new CMultiplyOperation();
					// The inner fraction node itself is returned after its denominator is replaced
					// by the product b*c.
					CDivideOperation pivotOperation = divideOperation.Numerator as CDivideOperation;
					multi.Append(pivotOperation.Denominator);
					multi.Append(divideOperation.Denominator);
					pivotOperation.Denominator = multi;

					multi.SetDirtyRecursive();

					Changed = true;
					return pivotOperation;
				}
			}

			return base.VisitChildren(divideOperation);
		}
	}
}
