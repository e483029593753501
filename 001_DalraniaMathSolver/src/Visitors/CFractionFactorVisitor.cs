/*
 * Removes the fraction bar when the denominator is a whole number and FactorUtility says the
 * numerator can be divided by it. A sum numerator gets each term divided separately, and a product
 * numerator has RemoveFactor applied with that number. Other fractions are left to the children.
 */
using Dalrania.MathSolver.Utilities;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
    public class CFractionFactorVisitor : CNodeVisitor
    {
        public CFractionFactorVisitor()
        {
        }

        public override CNode Visit(CDivideOperation divideOperation)
        {
            // Does we want a division by a number, coefficient or term that can produce whole number result?
            if (divideOperation.Denominator.IsWholeNumber())
            {
                // div is the denominator itself when that is a number, or the coefficient when it
                // is a term.
                var div = divideOperation.Denominator as CNumber;
                if (divideOperation.Denominator is CTerm)
                {
                    div = (divideOperation.Denominator as CTerm).Coefficient;
                }

                if (divideOperation.Numerator is CAddOperation)
                {
                    var numerator = divideOperation.Numerator as CAddOperation;

                    var canFactor = FactorUtility.CanFactorAddOpByNum(numerator, div);
                    if (canFactor)
                    {
                        // Each summand is wrapped in its own division by a clone of div, so (4x +
                        // 6)/2 becomes 4x/2 + 6/2, and that sum is returned in place of the
                        // fraction.
                        for (var i = 0; i < divideOperation.Numerator.Children.Count; i++)
                        {
                            var child = divideOperation.Numerator.Children[i];
                            var tmp = new CDivideOperation();
                            tmp.Numerator = child;
                            tmp.Denominator = div.Clone();
                            divideOperation.Numerator.Children[i] = tmp;
                        }
                        Changed = true;
                        return divideOperation.Numerator;
                    }
                }
                else if (divideOperation.Numerator is CMultiplyOperation)
                {
                    var numeratorOp = divideOperation.Numerator as CMultiplyOperation;
                    if (FactorUtility.CanFactorMultOpByNum(numeratorOp, div))
                    {
                        // The product returned after RemoveFactor replaces the whole fraction, and
                        // no denominator is kept.
                        numeratorOp.RemoveFactor(div);
                        Changed = true;
                        return numeratorOp;
                    }
                }
            }
            return VisitChildren(divideOperation);
        }
    }
}
