/*
 * Cancels shared variables between a term numerator and a term denominator, and moves negative
 * powers across the fraction bar with the sign flipped. Both variable lists are walked together
 * like a merge, comparing with CompareTo, so the walk relies on both lists being in that order.
 * Fractions whose parts are not both terms, or where nothing changes, are left to the children.
 */
using System;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
    public class CFractionExponentVisitor : CNodeVisitor
    {
        public CFractionExponentVisitor()
        {
        }

        public override CNode Visit(CDivideOperation divideOp)
        {
            if (divideOp.Numerator is CTerm && divideOp.Denominator is CTerm)
            {
                var numerator = divideOp.Numerator as CTerm;
                var denominator = divideOp.Denominator as CTerm;

                var i = 0;
                var j = 0;
                while (i < numerator.Variables.Count && j < denominator.Variables.Count)
                {
                    var v1 = numerator.Variables[i];
                    var v2 = denominator.Variables[j];
                    var c = v1.CompareTo(v2);
                    // For equal variables the smaller power is subtracted from the larger, and the
                    // side that reaches zero loses the variable. Indices do not advance, because
                    // the next variable slides into the removed slot. For x^2·y over x^5, the x
                    // pair leaves y over x^3.
                    if (c == 0)
                    {
                        if (v1.Power == v2.Power)
                        {
                            numerator.Variables.RemoveAt(i);
                            denominator.Variables.RemoveAt(j);
                            Changed = true;
                        }
                        else if (v1.Power > v2.Power)
                        {
                            v1.Power -= v2.Power;
                            denominator.Variables.RemoveAt(j);
                            Changed = true;
                        }
                        else
                        {
                            v2.Power -= v1.Power;
                            numerator.Variables.RemoveAt(i);
                            Changed = true;
                        }
                    }
                    else if (c < 0)
                    {
                        // A negative power in the numerator is moved below the bar as a positive
                        // power, and j steps past it; the next numerator variable is then at i.
                        if (v1.Power < 0)
                        {
                            numerator.Variables.RemoveAt(i);
                            v1.Power = -v1.Power;
                            denominator.Variables.Insert(j++, v1);
                            Changed = true;
                        }
                        else
                            i++;
                    }
                    else
                    {
                        if (v2.Power < 0)
                        {
                            v2.Power = -v2.Power;
                            numerator.Variables.Insert(i++, v2);
                            denominator.Variables.RemoveAt(j);
                            Changed = true;
                        }
                        else
                            j++;
                    }
                }

                // Once anything has changed, a denominator that IsOne is dropped and the numerator
                // term is returned alone. Variables left after either list runs out are not
                // examined.
                if (Changed)
                {
                    if (denominator.IsOne())
                        return numerator;
                    return divideOp;
                }
            }
            return VisitChildren(divideOp);
        }
    }
}
