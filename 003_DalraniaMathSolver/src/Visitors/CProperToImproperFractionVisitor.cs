/*
 * Rewrites a mixed number w b/c as the improper quotient (|w|·c + b)/c, wrapped in a negation when
 * the mixed number is negative. The product and sum are left as nodes rather than evaluated. A
 * mixed number without a fraction part is returned unchanged.
 */
using System.Linq;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
    public class CProperToImproperFractionVisitor : CNodeVisitor
    {
        public CProperToImproperFractionVisitor() : base()
        {
            
        }

        public override Nodes.CNode Visit(CProperFractionOperation properFractionOp)
        {
            if (null == properFractionOp.Fraction)
            {
                return properFractionOp;
            }

            CDivideOperation DivideOp = new CDivideOperation();
            CAddOperation AddOp = new CAddOperation();
            CMultiplyOperation MultOp = new CMultiplyOperation();

            MultOp.Append(properFractionOp.Coefficient.Abs());
            // The denominator is cloned once for the product and again for the new denominator, so
            // the two positions do not share a node.
            MultOp.Append(properFractionOp.Fraction.Denominator.Clone());

            AddOp.Append(MultOp);
            AddOp.Append(properFractionOp.Fraction.Numerator.Clone());

            // For example, -2 1/3 becomes -(2·3 + 1)/3.
            if (properFractionOp.IsSignNegative())
            {
                CNegateOperation NegateOp = new CNegateOperation();
                NegateOp.Child = AddOp;
                DivideOp.Numerator = NegateOp;
            }
            else
            {
                DivideOp.Numerator = AddOp;
            }

            DivideOp.Denominator = properFractionOp.Fraction.Denominator.Clone();
            DivideOp.Numerator.SetDirtyRecursive(true);

            Changed = true;

            return DivideOp;
        }
    }
}
