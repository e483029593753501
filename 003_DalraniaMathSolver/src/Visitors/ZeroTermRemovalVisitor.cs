/*
 * Removes zeros from the tree: zero-coefficient terms become 0, zero children are dropped from
 * sums, and a quotient with a zero numerator becomes 0. Each rewrite sets Changed, and once
 * Changed is set the sum visit returns without visiting children.
 */
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
    public class ZeroTermRemovalVisitor : CNodeVisitor
    {
        public ZeroTermRemovalVisitor()
        {
        }

        public override CNode Visit(CTerm term)
        {
            // For example, 0x is replaced by the number 0.
            if (term.Coefficient.FloatEquals(0) && term.HasVariables())
            {
                Changed = true;

                if (term.HasVariables())
                    return new CNumber(0);
                else
                    return null;
            }
            return term;
        }

        public override CNode Visit(CAddOperation addOperation)
        {
            // In 3 + 0 + 0x both zero children are removed in place, leaving 3. i advances only
            // when the child at i is kept.
            for (int i=0; i<addOperation.Children.Count; )
            {
                var num = addOperation.Children[i] as CNumber;
                if (num != null && num.FloatEquals(0))
                {
                    Changed = true;
                    addOperation.Children.RemoveAt(i);
                }
                else if (addOperation.Children[i] is CTerm
                    && (addOperation.Children[i] as CTerm).Coefficient.FloatEquals(0))
                {
                    Changed = true;
                    addOperation.Children.RemoveAt(i);
                }
                else
                    i++;
            }

            // A sum with no children left becomes 0, and a sum with one child left is replaced by
            // that child.
            if (addOperation.Children.Count == 0)
                return new CNumber(0);
            else if (addOperation.Children.Count == 1)
                return addOperation.Children[0];

            if (Changed)
                return addOperation;

            return VisitChildren(addOperation);
        }

        public override CNode Visit(CDivideOperation divideOperation)
        {
            if (divideOperation.Numerator.IsZero())
            {
                Changed = true;
                return new CNumber(0);
            }

            return VisitChildren(divideOperation);
        }
    }

    
}
