/*
 * Splits a fraction with a whole-number denominator into a sum of fractions when some addend of
 * the numerator matches that denominator. Example: (x+3)/3 becomes x/3 + 3/3. The values compared
 * are plain numbers or term coefficients, and CDivideOperation.CanProcess decides whether an
 * addend matches.
 */
using System.Linq;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
    /// <summary>
    /// Splits fraction into two fractions if the numerator has a factor with the fraction-denominator.
    /// 
    /// Example:  x + 3 / 3  ===  x/3 + 1
    /// </summary>
    public class CSplitFractionVisitor : CNodeVisitor
    {
        public CSplitFractionVisitor()
        {
        }

        public override CNode Visit(CDivideOperation divideOperation)
        {
            if (divideOperation.Children.Count == 2 && divideOperation.Numerator is CAddOperation && divideOperation.Denominator.IsWholeNumber())
            {
                bool hasFactor = false;

                CNumber denom = divideOperation.Denominator as CNumber;

                if (divideOperation.Denominator is CTerm)
                {
                    denom = (divideOperation.Denominator as CTerm).Coefficient;
                }

                foreach (CNode node in divideOperation.Numerator.Children)
                {
                    CNumber num = node as CNumber;

                    if (node is CTerm)
                    {
                        num = (node as CTerm).Coefficient;
                    }

                    // One matching addend is enough. denom is null when the whole-number
                    // denominator is neither a CNumber nor a CTerm, and then nothing is split.
                    if (num != null && denom != null && CDivideOperation.CanProcess(num, denom))
                    {
                        hasFactor = true;
                    }
                }

                if (hasFactor)
                {
                    CAddOperation add = new CAddOperation();

                    // Every addend is split, not only the matching ones. Each addend keeps its own
                    // node as a numerator and gets its own clone of the denominator.
                    foreach (CNode node in divideOperation.Numerator.Children)
                    {
                        CDivideOperation divure = new CDivideOperation();
                        divure.Numerator = node;
                        divure.Denominator = divideOperation.Denominator.Clone();
                        add.Append(divure);
                    }

                    this.Changed = true;
                    add.SetDirtyRecursive(true);

                    return add;
                }
            }
            // Reached when there is no sum over a whole number or no addend matches.
            return this.VisitChildren(divideOperation);
        }
    }
}
