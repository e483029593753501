using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
    /// <summary>
    /// Separates the factors inside the radical of a multiplication into their own radical... it is easier to work with.
    /// </summary>
    public class CSeparateRadicalTermsVisitor : CNodeVisitor
    {
        public CSeparateRadicalTermsVisitor()
        {
        }

        public override CNode Visit(CRadicalOperation exponentOp)
        {
            // Only a product base is split; sqrt(a*b) becomes sqrt(a)*sqrt(b), with each new root
            // taking its own clone of the exponent.
            if (exponentOp.Base is CMultiplyOperation)
            {
                CMultiplyOperation multi = exponentOp.Base as CMultiplyOperation;

                for (int i = 0; i < multi.Children.Count; i++)
                {
                    CRadicalOperation rad = new CRadicalOperation();
                    rad.Base = multi.Children[i];
                    rad.Exponent = exponentOp.Exponent.Clone();
                    multi.Children[i] = rad;
                }

                this.Changed = true;

                multi.SetDirtyRecursive(true);

                // The product node that was the base now takes the place of the radical, so the
                // old radical node is dropped.
                return multi;
            }
            return this.VisitChildren(exponentOp);
        }
    }
}
