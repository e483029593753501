/*
 * Reorders products and sums: whole-number factors move to the front of a product, and a sum made
 * only of terms is sorted by descending variable order. Both Visit methods work in place and
 * return the same node without visiting further down. The one exception is that a sum visits the
 * products among its direct children. Of the Order overloads, only the one for a number followed
 * by a product changes anything, by swapping the parent's first two children.
 */
using System.Collections.Generic;
using System.Linq;

using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
    public class COrderByPowerVisitor : CNodeVisitor
    {
        public COrderByPowerVisitor() : base()
        {

        }

        public bool Order(CNode parent, CNode left, CNode right)
        {
            return false;
        }

        public bool Order(CNode parent, CNumber left, CMultiplyOperation right)
        {
            CNode temp = left;
            // Swaps the first two children of parent; the other overloads leave the parent alone
            // and return false.
            parent.Children[0] = right;
            parent.Children[1] = temp;
            return true;
        }

        public bool Order(CNode parent, CVariable left, CVariable right)
        {
            return false;
        }

        public override CNode Visit(CMultiplyOperation multiplyOperation)
        {
            bool bAllNumbers = true;
            // Each whole number found after any non-number is moved to index 0. The shift leaves
            // an already seen element at index i, so no element is skipped or visited twice. For
            // example, x·2·y·3 becomes 2·x·y·3 and then 3·2·x·y, so moved numbers end up in
            // reverse order of appearance.
            for (int i = 0; i < multiplyOperation.Children.Count; ++i)
            {
                if (multiplyOperation.Children[i].IsWholeNumber() == false)
                {
                    bAllNumbers = false;
                }
                else if (false == bAllNumbers
                    && multiplyOperation.Children[i].IsWholeNumber())
                {
                    CNode Temp = multiplyOperation.Children[i];
                    multiplyOperation.Children.RemoveAt(i);
                    multiplyOperation.Children.Insert(0, Temp);
                    Changed = true;
                }
            }
            return multiplyOperation;
        }

        public override CNode Visit(CAddOperation addOperation)
        {
            bool bAllChildrenTerms = true;
            bool bAllChildrenOrdered = true;
            // The high starting value lets the first term always count as ordered; each later term
            // must not exceed the one before it.
            long lLastPower = 999999;
            foreach (CNode Child in addOperation.Children)
            {
                if (Child is CTerm)
                {
                    CTerm term = Child as CTerm;
                    if (term.GetVariableOrder() > lLastPower)
                    {
                        bAllChildrenOrdered = false;
                    }

                    lLastPower = term.GetVariableOrder();
                }
                else if (Child is CMultiplyOperation)
                {
                    // Maybe the variable exists somewhere.
                    Visit(Child as CMultiplyOperation);

                    // The product is reordered in place, but a sum that contains a product is
                    // never sorted.
                    bAllChildrenTerms = false;
                }
                else
                {
                    bAllChildrenTerms = false;
                }
            }

            if (bAllChildrenTerms && false == bAllChildrenOrdered)
            {
                // The LINQ orderby is stable, so terms of equal order keep their relative
                // positions; terms with orders 1, 3, 2 become 3, 2, 1.
                List<CNode> SortedList = (from c in addOperation.Children
                                          orderby (c as CTerm).GetVariableOrder() descending
                                          select c).ToList();

                addOperation.SetChildren(SortedList);
                Changed = true;
            }
            return addOperation;
        }
    }
}
