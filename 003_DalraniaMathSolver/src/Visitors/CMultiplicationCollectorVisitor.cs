/*
 * Flattens nested multiplications into their parent, so a*(b*c)*d becomes a*b*c*d with the factors
 * kept in order. A node that was flattened is returned without visiting its children, so deeper
 * nesting needs another pass.
 */
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
    public class CMultiplicationCollectorVisitor : CNodeVisitor
    {
        public CMultiplicationCollectorVisitor()
        {
        }

        public override CNode Visit(CMultiplyOperation multOperation)
        {
            var modifiedChildren = false;

            // i moves forward only past kept or newly inserted nodes, so factors spliced in here
            // are not checked again in this loop.
            for (int i=0; i<multOperation.Children.Count; )
            {
                if (multOperation.Children[i] is CMultiplyOperation)
                {
                    modifiedChildren = true;
                    var multChild = multOperation.Children[i] as CMultiplyOperation;
                    if (multChild.IsDirty)
                        multOperation.SetDirty(true);


                    multOperation.Children.RemoveAt(i);
                    foreach (var node in multChild.Children)
                    {
                        multOperation.Children.Insert(i, node);
                        i++;
                    }
                    
                }
                else
                    i++;
            }

            if (modifiedChildren)
                return multOperation;

            return VisitChildren(multOperation);
        }
    }
}
