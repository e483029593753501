/*
 * Rewrites a fraction whose denominator contains a square root so that the root can later drop out
 * of the denominator. Three denominator shapes are handled: a lone radical with exponent 1/2, a
 * product containing such a radical, and a sum of exactly two terms where either term contains a
 * radical. In each case the numerator and denominator are multiplied by the same factor, so the
 * fraction's value is unchanged. The method sets Changed and returns after the first rewrite, and
 * it leaves the products unexpanded.
 */
using System.Linq;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
    /// <summary>
    /// Multiplies the numerator and denominator of any fractions that have the denominator equal to
    /// radicals, multiplies, or additions.  This removes the radical from the denominator.
    /// This is done to make addition of radicals easier.
    /// </summary>
    public class CRationalizeIrrationalDenominatorVisitor : CNodeVisitor
    {
        public CRationalizeIrrationalDenominatorVisitor()
        {
        }

        public override CNode Visit(CDivideOperation divideOperation)
        {
            if (divideOperation.Denominator is CRadicalOperation)
            {
                CRadicalOperation exponentOp = divideOperation.Denominator as CRadicalOperation;

                if (exponentOp.Exponent.BuilderEquals("1/2"))
                {
                    // a/sqrt(b) becomes (a*sqrt(b))/(sqrt(b)*sqrt(b)). The denominator's equal
                    // pair is the shape that CRadicalMultiplicationVisitor turns into b.
                    CMultiplyOperation multiplyOp = new CMultiplyOperation();
                    multiplyOp.Append(divideOperation.Numerator);
                    multiplyOp.Append(divideOperation.Denominator.Clone());

                    divideOperation.Numerator = multiplyOp;

                    CMultiplyOperation multiplyOp1 = new CMultiplyOperation();
                    multiplyOp1.Append(divideOperation.Denominator);
                    multiplyOp1.Append(divideOperation.Denominator.Clone());

                    divideOperation.Denominator = multiplyOp1;

                    this.Changed = true;
                    return divideOperation;
                }
            }
            else if (divideOperation.Denominator is CMultiplyOperation)
            {
                CMultiplyOperation denominator = divideOperation.Denominator as CMultiplyOperation;

                // Only the first square-root factor is used, because the method returns as soon as
                // one is found.
                for( int i=0; i<divideOperation.Denominator.Children.Count; i++ )
                {
                    CRadicalOperation rad = divideOperation.Denominator.Children[i] as CRadicalOperation;

                    if (rad != null && rad.Exponent.BuilderEquals("1/2"))
                    {
                        CMultiplyOperation multiplyOp = new CMultiplyOperation();
                        multiplyOp.Append(divideOperation.Numerator);
                        multiplyOp.Append(divideOperation.Denominator.Children[i].Clone());

                        divideOperation.Numerator = multiplyOp;

                        // Inserting a copy beside the radical puts the two equal radicals next to
                        // each other. Example: 1/(2*sqrt(3)) becomes sqrt(3)/(2*sqrt(3)*sqrt(3)).
                        denominator.Children.Insert(i, divideOperation.Denominator.Children[i].Clone());

                        this.Changed = true;
                        return divideOperation;
                    }
                }
            }
            else if (divideOperation.Denominator is CAddOperation && divideOperation.Denominator.Children.Count == 2)
            {
                CAddOperation addOp = divideOperation.Denominator as CAddOperation;

                if (addOp.Children[0].HasRadical() || addOp.Children[1].HasRadical())
                {
                    CAddOperation otherVersion = addOp.Clone() as CAddOperation;
                    // Negating the second addend gives the conjugate. For a+sqrt(b) this is
                    // a-sqrt(b), and (a+sqrt(b))*(a-sqrt(b)) = a^2-b, which has no radical once
                    // expanded.
                    otherVersion.Children[1] = otherVersion.Children[1].Negate();

                    CMultiplyOperation multiplyOp = new CMultiplyOperation();
                    multiplyOp.Append(divideOperation.Numerator);
                    // The numerator and the denominator each take their own clone of the conjugate
                    // rather than sharing otherVersion.
                    multiplyOp.Append(otherVersion.Clone());
                    // Marks the new product and its conjugate factor dirty, as the other rewrites
                    // in these visitors do for the nodes they build.
                    multiplyOp.SetDirty(true);
                    multiplyOp.Children[1].SetDirtyRecursive(true);
                    divideOperation.Numerator = multiplyOp;

                    CMultiplyOperation multiplyOp1 = new CMultiplyOperation();
                    multiplyOp1.Append(divideOperation.Denominator);
                    multiplyOp1.Append(otherVersion.Clone());
                    multiplyOp1.SetDirty(true);
                    multiplyOp1.Children[1].SetDirtyRecursive(true);
                    divideOperation.Denominator = multiplyOp1;

                    this.Changed = true;
                    return divideOperation;
                }
            }
            // Reached when no shape matched, including radicals with another exponent and sums of
            // more than two terms.
            return this.VisitChildren(divideOperation);
        }
    }
}
