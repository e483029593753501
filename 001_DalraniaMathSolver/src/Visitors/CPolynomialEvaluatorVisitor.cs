/*
 * Expands powers and products of sums one step at a time. A sum raised to a whole-number power
 * above 1 becomes a clone of the sum times the sum raised to one less. A product of exactly two
 * sums, each with at least two terms, is distributed term by term over the second sum.
 */
using Dalrania.MathSolver.Utilities;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
    public class CPolynomialEvaluatorVisitor : CNodeVisitor
    {
        public CPolynomialEvaluatorVisitor()
        {
        }

        public override CNode Visit(CRadicalOperation exponentOp)
        {
            if (exponentOp.Base is CAddOperation && exponentOp.Exponent.IsWholeNumber())
            {
                var op = exponentOp.Base as CAddOperation;
                var power = exponentOp.Exponent as CNumber;
                if (exponentOp.Exponent is CTerm)
                    power = (exponentOp.Exponent as CTerm).Coefficient;

                // Single-term sums and powers of 1 or less are skipped, and power stays null when
                // the exponent is neither a number nor a term.
                if (op.Children.Count >= 2 && power != null && power.GreaterThan(1))
                {
                    var multOp = new CMultiplyOperation();

                    multOp.Append(exponentOp.Base.Clone());
                    // One is subtracted from the exponent's number and the same node is reused, so
                    // (a + b)^3 becomes (a + b)·(a + b)^2, which later passes keep splitting.
                    power.Subtract(new CNumber(1L));

                    // (a + b)^2, x = a + b
                    // we just want to expand to (a + b)(a + b), don't re-write x = a + b
                    if (power.FloatEquals(1))
                        multOp.Append(exponentOp.Base);
                    else
                        multOp.Append(exponentOp);

                    Changed = true;
                    multOp.SetDirtyRecursive();
                    return multOp;
                }
            }
            return VisitChildren(exponentOp);
        }

        public override CNode Visit(CMultiplyOperation multiplyOperation)
        {
            if (multiplyOperation.Children.Count == 2 && multiplyOperation.Children[0] is CAddOperation &&
                multiplyOperation.Children[1] is CAddOperation &&
                multiplyOperation.Children[0].Children.Count >= 2 &&
                multiplyOperation.Children[1].Children.Count >= 2)
            {
                var outer = new CAddOperation();
                CMultiplyOperation product = null;

                // Each term of the first sum is paired with a fresh clone of the second, so (a +
                // b)(c + d) becomes a(c + d) + b(c + d). The terms of the first sum are used as
                // they are, not cloned.
                foreach (var child in multiplyOperation.Children[0].Children)
                {
                    product = new CMultiplyOperation();
                    product.Append(child);
                    product.Append(multiplyOperation.Children[1].Clone());
                    outer.Append(product);
                }

                Changed = true;
                return outer;
            }
            return VisitChildren(multiplyOperation);
        }
    }
}
