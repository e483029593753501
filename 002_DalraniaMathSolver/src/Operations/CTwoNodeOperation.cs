/*
 * Limits a binary operation to two child slots, which start as nulls, exposed as LeftChild and
 * RightChild; the RightChild getter returns null when the list is shorter.
 */
using Dalrania.MathSolver.Nodes;

namespace Dalrania.MathSolver.Operations
{
    public abstract class CTwoNodeOperation : COperation
    {
        public CNode LeftChild
        {
            get { return Children[0]; }
            set { Children[0] = value; }
        }

        public CNode RightChild
        {
            get
            {
                if (Children.Count > 1)
                    return Children[1];
                else
                    return null;
            }

            set {Children[1] = value;}
        }

        public CTwoNodeOperation()
            : base()
        {
            Children.Add(null);
            Children.Add(null);
        }
    }
}
