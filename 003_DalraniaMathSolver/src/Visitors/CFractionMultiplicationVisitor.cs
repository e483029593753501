/*
 * Merges fractions with their neighbouring factors inside a product node.
 * Visit(CMultiplyOperation) tries each ordered pair of children and, by the kinds of the two
 * nodes, hands them to one of the Multiply helpers. These helpers return a replacement node and
 * often change the nodes they are given in place. The replacement takes one slot, the partner
 * child is removed, and Changed is set. After the pair loop, a product left with a single child is
 * replaced by that child; otherwise the visitor goes on into the children.
 */
using System.Linq;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;
using Dalrania.MathSolver.Utilities;

namespace Dalrania.MathSolver.Visitors
{
    /// <summary>
    /// Multiplies two fractions together.
    /// Pattern: (1/2)(2/3)
    /// </summary>
    public class CFractionMultiplicationVisitor : CNodeVisitor
    {
        public CFractionMultiplicationVisitor()
        {
        }

        /// <summary>
        /// Multiplies a whole number or term by a fraction; the result may be node0 itself, the
        /// numerator, or the fraction with a new numerator. Example: 6 * (1/3): the divisor 3 turns
        /// the denominator into 1 and node0 into 2, and with numerator and denominator both one,
        /// node0 (now 2) is returned.
        /// </summary>
        public CNode MultiplyWholeNumberWithFraction(CNode node0, CDivideOperation node1)
        {
            CDivideOperation divideOperation = node1;
            // With a whole-number denominator, the numeric parts of both sides (a number, or a
            // term's coefficient) are reduced by their greatest common divisor, so 4 * (3/6)
            // becomes 2 and 3/3 here.
            if (divideOperation.Denominator.IsWholeNumber())
            {
                CNumber divDen = divideOperation.Denominator as CNumber;
                if (divideOperation.Denominator is CTerm)
                {
                    divDen = (divideOperation.Denominator as CTerm).Coefficient;
                }

                CNumber otherNum = node0 as CNumber;
                if (node0 is CTerm)
                {
                    otherNum = (node0 as CTerm).Coefficient;
                }

                CNumber gcm = new CNumber(MathUtilities.GreatestCommonDivisor(divDen, otherNum));

                // The results of DivideBy are not kept, and the IsOne checks below read node0 and
                // the denominator after these calls.
                divDen.DivideBy(gcm);
                otherNum.DivideBy(gcm);

            }
            else if (node0 is CTerm && divideOperation.Denominator is CTerm)
            {
                // Otherwise a term multiplier and a term denominator go to FactorTerm, which takes
                // the multiplier by reference.
                CTerm den = divideOperation.Denominator as CTerm;
                CTerm term = node0 as CTerm;
                den.FactorTerm(ref term);
            }
            
            // When node0 and RightChild are both one, LeftChild alone is the product; otherwise
            // node0 replaces a numerator of one or is multiplied with any other numerator.
            if (!(node0.IsOne() && divideOperation.RightChild.IsOne()))
            {
                if (divideOperation.Numerator.IsOne())
                {
                    if (divideOperation.Denominator.IsOne())
                        return node0;
                    else
                        divideOperation.Numerator = node0;
                }
                else
                {
                    CMultiplyOperation multiOperation = new CMultiplyOperation();
                    multiOperation.Append(node0);
                    multiOperation.Append(divideOperation.Numerator);

                    divideOperation.Numerator = multiOperation;
                }
            }
            else
                return divideOperation.LeftChild;

            // A denominator reduced to one is dropped: 4 * (3/2) reduces to 2 and 3/1, giving 2*3.
            if (divideOperation.Denominator.IsOne())
                return divideOperation.Numerator;
            else
                return divideOperation;
        }

        /// <summary>
        /// Multiplies a fraction by a number or term after it, first reducing the two numeric parts
        /// by their greatest common divisor. The caller only uses it with a whole-number
        /// denominator. Example: (5/6) * 4 reduces to 5/3 and 2, giving (5*2)/3.
        /// </summary>
        public CNode MultiplyFractionWithWholeNumber(CDivideOperation node0, CNode node1)
        {
            CDivideOperation divideOperation = node0;
            CMultiplyOperation multiOperation = new CMultiplyOperation();

            CNumber divDen = divideOperation.Denominator as CNumber;
            if (divideOperation.Denominator is CTerm)
            {
                divDen = (divideOperation.Denominator as CTerm).Coefficient;
            }

            CNumber otherNum = node1 as CNumber;
            if (node1 is CTerm)
            {
                otherNum = (node1 as CTerm).Coefficient;
            }

            CNumber gcm = new CNumber(MathUtilities.GreatestCommonDivisor(divDen, otherNum));

            divDen.DivideBy(gcm);
            otherNum.DivideBy(gcm);

            // The multiplier is always appended to the existing numerator, so the numerator
            // becomes a product even when it is one.
            multiOperation.Append(divideOperation.LeftChild);
            multiOperation.Append(node1);

            divideOperation.LeftChild = multiOperation;

            if (divideOperation.Denominator.IsOne())
                return divideOperation.Numerator;
            else
                return divideOperation;
        }

        /// <summary>
        /// Cancels what a term shares with the fraction's denominator and multiplies in what is
        /// left; both arguments are changed in place, result is always set and true is always
        /// returned.
        /// </summary>
        public bool MultiplyFractionWithTerm(CDivideOperation node0, CTerm node1, ref CNode result)
        {
            CDivideOperation divideOperation = node0;

            // In a product denominator, the first factor equal to the term is removed and nothing
            // is added to the numerator; an empty product leaves only the numerator, while one
            // remaining factor still stays in a product node.
            if (divideOperation.Denominator is CMultiplyOperation)
            {
                for (int i = 0; i < divideOperation.Denominator.Children.Count; ++i)
                {
                    if (divideOperation.Denominator.Children[i].BuilderEquals(node1))
                    {
                        divideOperation.Denominator.Children.RemoveAt(i);

                        if (divideOperation.Denominator.Children.Count == 0)
                        {
                            result = divideOperation.Numerator;
                            return true;
                        }

                        result = divideOperation;
                        return true;
                    }
                }
            }

            // For a term denominator, both coefficients are reduced by their common divisor, and
            // each variable that FactorVariable reports as taken out of the denominator is removed
            // from the term. Example: 4y times x/(6z) reduces the coefficients to 2 and 3.
            if (divideOperation.Denominator is CTerm)
            {
                CTerm denominator = divideOperation.Denominator as CTerm;
                bool changed = false;

                CNumber gcm = new CNumber(MathUtilities.GreatestCommonDivisor(node1.Coefficient, denominator.Coefficient));

                if (!gcm.IsOne())
                {
                    node1.Coefficient.DivideBy(gcm);
                    denominator.Coefficient.DivideBy(gcm);
                    changed = true;
                }


                // Variables are removed from the term while it is indexed forward, so i steps back
                // after each removal to check the element that shifts into its slot.
                for (int i = 0; i < node1.Variables.Count; ++i)
                {
                    if (denominator.FactorVariable(node1.Variables[i]))
                    {
                        node1.Variables.RemoveAt(i--);
                        changed = true;
                    }
                }

                // If anything cancelled, the rest of the term becomes a separate factor beside the
                // fraction, or it is dropped when it is one; a denominator reduced to one leaves
                // just the numerator.
                if (changed)
                {
                    CNode denomNode = node0;
                    if (node0.Denominator.IsOne())
                        denomNode = node0.Numerator;

                    if (node1.IsOne())
                    {
                        result = denomNode;
                    }
                    else
                    {
                        CMultiplyOperation multOperation = new CMultiplyOperation();
                        multOperation.Append(node1);
                        multOperation.Append(denomNode);
                        result = multOperation;
                    }

                    return true;

                }
            }


            // Nothing cancelled, or the denominator was neither a product nor a term: the term is
            // multiplied into the numerator.
            CMultiplyOperation multiOperation = new CMultiplyOperation();
            multiOperation.Append(divideOperation.Numerator);
            multiOperation.Append(node1);

            divideOperation.Numerator = multiOperation;
            result = divideOperation;
            return true;
        }


        /// <summary>
        /// Builds a new fraction: a numerator of one on either side is dropped, while the two
        /// denominators always go into a new product. Example: (1/2)(2/3) gives 2/(2*3), with no
        /// cancelling done here.
        /// </summary>
        public CNode MultiplyFractionWithFraction(CDivideOperation node0, CDivideOperation node1)
        {
            CDivideOperation divideNode = new CDivideOperation();
            if (node0.Numerator.IsOne())
                divideNode.Numerator = node1.Numerator;
            else if (node1.Numerator.IsOne())
                divideNode.Numerator = node0.Numerator;
            else
            {
                CMultiplyOperation multiOperation = new CMultiplyOperation();
                multiOperation.Append(node0.Numerator);
                multiOperation.Append(node1.Numerator);
                divideNode.Numerator = multiOperation;
            }

            
            CMultiplyOperation multiOperation2 = new CMultiplyOperation();
            multiOperation2.Append(node0.Denominator);
            multiOperation2.Append(node1.Denominator);
            divideNode.Denominator = multiOperation2;
            
            return divideNode;
        }

        /// <summary>
        /// Combines each pair of children (i, j) with j after i. A combined pair writes its result
        /// to one slot and removes the other child, and j steps back so that the next sibling,
        /// now in slot j, is tried too.
        /// </summary>
        public override CNode Visit(CMultiplyOperation multiplyOperation)
        {
            for (int i = 0; i < multiplyOperation.Children.Count; ++i)
            {
                for (int j = i+1; j < multiplyOperation.Children.Count; ++j)
                {
                    // Whole number followed by a fraction: the result replaces slot i, and
                    // continue keeps the same i, so the new node is paired with the later
                    // children.
                    if (multiplyOperation.Children[i].IsWholeNumber() && multiplyOperation.Children[j] is CDivideOperation)
                    {
                        multiplyOperation.Children[i] = MultiplyWholeNumberWithFraction(multiplyOperation.Children[i], multiplyOperation.Children[j] as CDivideOperation);
                        multiplyOperation.Children[i].SetDirtyRecursive();
                        multiplyOperation.Children.RemoveAt(j--);
                        Changed = true;
                        continue;
                    }
                    else if (multiplyOperation.Children[i] is CDivideOperation)
                    {
                        // A fraction followed by a number or term uses
                        // MultiplyFractionWithWholeNumber for a whole-number denominator and
                        // MultiplyFractionWithTerm for any other; a fraction followed by anything
                        // else falls through to the checks below.
                        if (multiplyOperation.Children[j] is CTerm || multiplyOperation.Children[j] is CNumber)
                        {
                            CDivideOperation divideOperation = multiplyOperation.Children[i] as CDivideOperation;

                            // Check if the denominator is a whole number.
                            if (divideOperation.Denominator.IsWholeNumber())
                            {
                                multiplyOperation.Children[i] = MultiplyFractionWithWholeNumber(divideOperation, multiplyOperation.Children[j]);
                                multiplyOperation.Children[i].SetDirtyRecursive();
                                multiplyOperation.Children.RemoveAt(j--);
                                Changed = true;
                                continue;
                            }

                            CTerm node =  multiplyOperation.Children[j] as CTerm;
                            
                            // A plain number is wrapped in a new term with that number as
                            // coefficient, so MultiplyFractionWithTerm can treat both kinds alike.
                            if (multiplyOperation.Children[j] is CNumber)
                            {
                                node = new CTerm();
                                node.Coefficient = multiplyOperation.Children[j] as CNumber;
                            }

                            CNode replacement = null;

                            // MultiplyFractionWithTerm always sets replacement and returns true,
                            // so its return value is not checked.
                            MultiplyFractionWithTerm(divideOperation, node, ref replacement);
                            multiplyOperation.Children[i] = replacement;
                            multiplyOperation.Children[i].SetDirtyRecursive();
                            multiplyOperation.Children.RemoveAt(j--);
                            Changed = true;
                            continue;
                        }
                            
                    }
                    // A term followed by a fraction is passed with the arguments swapped, and the
                    // result still goes to slot i.
                    if (multiplyOperation.Children[i] is CTerm && multiplyOperation.Children[j] is CDivideOperation)
                    {
                        CNode replacement = null;

                        MultiplyFractionWithTerm(multiplyOperation.Children[j] as CDivideOperation, multiplyOperation.Children[i] as CTerm, ref replacement);
                        multiplyOperation.Children[i] = replacement;
                        multiplyOperation.Children[i].SetDirtyRecursive();
                        multiplyOperation.Children.RemoveAt(j--);
                        Changed = true;
                        continue;
                    }
                    else if (multiplyOperation.Children[i] is CDivideOperation && multiplyOperation.Children[j] is CDivideOperation)
                    {
                        multiplyOperation.Children[i] = MultiplyFractionWithFraction(multiplyOperation.Children[i] as CDivideOperation, multiplyOperation.Children[j] as CDivideOperation);
                        multiplyOperation.Children[i].SetDirtyRecursive();
                        multiplyOperation.Children.RemoveAt(j--);
                        Changed = true;
                        continue;
                    }
                    else if (multiplyOperation.Children[i] is COperation && multiplyOperation.Children[j] is CDivideOperation)
                    {
                        CNode result = null;
                        // An operation followed by a fraction merges only when it cancels the
                        // whole denominator or one factor of a product denominator; otherwise the
                        // pair stays as it is.
                        if (MultiplyOperationWithFraction(multiplyOperation.Children[i] as COperation, multiplyOperation.Children[j] as CDivideOperation, ref result))
                        {
                            multiplyOperation.Children[i] = result;
                            multiplyOperation.Children[i].SetDirtyRecursive();
                            multiplyOperation.Children.RemoveAt(j--);
                            Changed = true;
                            continue;
                        }

                    }
                    else if (multiplyOperation.Children[i] is CDivideOperation && multiplyOperation.Children[j] is COperation)
                    {
                        CNode result = null;
                        // In this order the result is written to slot j and child i is removed, so
                        // the merged node takes the later position.
                        if (MultiplyOperationWithFraction(multiplyOperation.Children[j] as COperation, multiplyOperation.Children[i] as CDivideOperation, ref result))
                        {
                            multiplyOperation.Children[j] = result;
                            multiplyOperation.Children[j].SetDirtyRecursive();
                            multiplyOperation.Children.RemoveAt(i);
                            Changed = true;
                            continue;
                        }

                    }
                    else if (multiplyOperation.Children[j] is CAddOperation)
                    {
                        // A factor before a sum is merged only when MultiplyNodeWithAddOperation
                        // can cancel it into the sum's fractions; the sum is changed in place and
                        // the factor at i is removed.
                        if (MultiplyNodeWithAddOperation(multiplyOperation.Children[i], multiplyOperation.Children[j] as CAddOperation))
                        {
                            multiplyOperation.Children[j].SetDirtyRecursive();
                            multiplyOperation.Children.RemoveAt(i);
                            Changed = true;
                            continue;
                        }
                    }
                }
            }

            // A product reduced to one factor is replaced by that factor without visiting it;
            // otherwise VisitChildren goes on into the remaining children.
            if (multiplyOperation.Children.Count == 1)
                return multiplyOperation.Children[0];

            return VisitChildren(multiplyOperation);
        }


        /// <summary>
        /// Cancels an operation against a fraction's denominator. An equal denominator leaves only
        /// the numerator, so (x+1) times a/(x+1) gives a. A product denominator that RemoveFactor
        /// shrinks leaves the changed fraction. In every other case it returns false and leaves
        /// result as it was.
        /// </summary>
        private bool MultiplyOperationWithFraction(COperation operation, CDivideOperation fraction, ref CNode result)
        {
            if (fraction.Denominator.BuilderEquals(operation))
            {
                result = fraction.Numerator;
                return true;
            }

            if (fraction.Denominator is CMultiplyOperation)
            {
                CMultiplyOperation multOperation = fraction.Denominator as CMultiplyOperation;
                if (multOperation.RemoveFactor(operation))
                {
                    result = fraction;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Multiplies a sum by a factor only when the factor cancels: each fraction child needs the
        /// factor as its denominator or as one factor of a product denominator. Example: x times
        /// (a/x + b/(x*y)) gives a + b/y, with y still in a one-factor product.
        /// </summary>
        private bool MultiplyNodeWithAddOperation(CNode nodeMultiple, CAddOperation addOperation)
        {
            // This first pass only checks, apart from the mixed-fraction case, so a sum that
            // cannot take the factor is left as it was.
            for (int i = 0; i < addOperation.Children.Count; ++i)
            {
                CNode child = addOperation.Children[i];

                if (child is CDivideOperation)
                {
                    CDivideOperation divideChild = child as CDivideOperation;

                    if (divideChild.Denominator.BuilderEquals(nodeMultiple))
                        continue;

                    if (divideChild.Denominator is CMultiplyOperation)
                    {
                        bool denominationHasNode = false;
                        foreach (CNode childOfDenominator in divideChild.Denominator.Children)
                        {
                            if (childOfDenominator.BuilderEquals(nodeMultiple))
                                denominationHasNode = true;
                        }
                        if (denominationHasNode)
                            continue;
                    }

                    return false;
                }
                
                // Mixed Fraction.
                if (i == 1 && addOperation.Children.Count == 2)
                {
                    // A non-fraction child is accepted only as the second of exactly two children,
                    // after a fraction that passed the check. The factor then cancels from that
                    // fraction and multiplies the second child, so x times (a/x + 3) gives a +
                    // 3*x. A non-fraction in any other position returns false.
                    CDivideOperation dividend = addOperation.Children[0] as CDivideOperation;

                    // The multiplier cancels the whole denominator, or only its factor in a
                    // product denominator, as in the second pass below.
                    if (dividend.Denominator.BuilderEquals(nodeMultiple))
                        addOperation.Children[0] = dividend.Numerator;
                    else
                        (dividend.Denominator as CMultiplyOperation).RemoveFactor(nodeMultiple);

                    CMultiplyOperation multOperation = new CMultiplyOperation();
                    multOperation.Append(addOperation.Children[1]);
                    multOperation.Append(nodeMultiple);

                    addOperation.Children[1] = multOperation;

                    return true;
                }

                return false;
            }

            // The second pass is reached only when every child is a fraction. An equal denominator
            // gives way to its numerator, and a product denominator loses its first factor equal
            // to the multiplier.
            for (int i = 0; i < addOperation.Children.Count; ++i)
            {
                CDivideOperation child = addOperation.Children[i] as CDivideOperation;
                if (child.Denominator.BuilderEquals(nodeMultiple))
                {
                    addOperation.Children[i] = child.Numerator;
                    continue;
                }

                if (child.Denominator is CMultiplyOperation)
                {
                    bool denominationHasNode = false;
                    // The loop stops at the first match, so a factor that appears twice in the
                    // denominator is cancelled only once.
                    for (int j = 0; j < child.Denominator.Children.Count && !denominationHasNode; ++j)
                    {
                        CNode childOfDenominator = child.Denominator.Children[j];
                        if (childOfDenominator.BuilderEquals(nodeMultiple))
                        {
                            denominationHasNode = true;
                            child.Denominator.Children.RemoveAt(j);
                        }

                    }
                }


            }

            return true;
        }

    }
}
