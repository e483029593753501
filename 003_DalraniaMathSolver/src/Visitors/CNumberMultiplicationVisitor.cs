/*
 * Folds a product whose factors are all numbers into one number, setting the inherited Changed
 * flag. A product with any other factor has its children visited instead.
 */
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
    public class CNumberMultiplicationVisitor : CNodeVisitor
    {
        public CNumberMultiplicationVisitor() : base()
        {
            
        }

        public override CNode Visit(CMultiplyOperation multiplyOperation)
        {
            bool bAllChildrenAreNumbers = true;
            foreach (CNode Child in multiplyOperation.Children)
            {
                if (false == (Child is CNumber))
                {
                    bAllChildrenAreNumbers = false;
                }
            }

            // An empty product is not folded. Factors are combined left to right through
            // Calculate, so 2·3·4 gives 6 and then 24. A single factor is returned itself, marked
            // dirty.
            if (bAllChildrenAreNumbers && multiplyOperation.Children.Count > 0)
            {
                // Combine into one node.
                CNumber Total = multiplyOperation.Children[0] as CNumber;

                for (int i = 1; i < multiplyOperation.Children.Count; i++)
                {
                    Total = multiplyOperation.Calculate(Total, multiplyOperation.Children[i] as CNumber);
                }

                Changed = true;
                Total.SetDirty(true);

                return Total;
            }

            return VisitChildren(multiplyOperation);
        }
    }
}
