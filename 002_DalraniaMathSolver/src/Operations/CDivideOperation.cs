/*
 * Represents a fraction with Numerator in slot 0 and Denominator in slot 1. It renders the
 * fraction as text or as MathML, and it simplifies by a common divisor in two phases. IsDivisible
 * builds that divisor from the denominator and narrows it until it fits every numerator part.
 * Calculate(CTerm) then divides both sides by it in place. The sign of a fraction comes from its
 * numerator, so negating it changes only the numerator.
 */
using System.Linq;
using System.Text;
using HtmlAgilityPack;
using Dalrania.MathSolver.Interfaces;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Utilities;

namespace Dalrania.MathSolver.Operations
{
    public class CDivideOperation : CTwoNodeOperation
    {
        public CNode Numerator
        {
            get { return LeftChild; }
            set { LeftChild = value; }
        }

        public CNode Denominator
        {
            get { return RightChild; }
            set { RightChild = value; }
        }

        public override CNode Accept(INodeVisitor nodeVisitor)
        {
            return nodeVisitor.Visit(this);
        }

        public override void BuildDisplayString(ref StringBuilder builder)
        {
            // A numerator with several children, such as a sum, is wrapped so that "(x+1)/..."
            // does not read as "x+1/...".
            if (Numerator.Children.Count > 1)
            {
                builder.Append("(");
                Numerator.BuildDisplayString(ref builder);
                builder.Append(")");
            }
            else
            {
                Numerator.BuildDisplayString(ref builder);
            }

            builder.Append("/");

            if (Denominator.RequiresParentheses())
            {
                builder.Append("(");
                Denominator.BuildDisplayString(ref builder);
                builder.Append(")");
            }
            else
            {
                Denominator.BuildDisplayString(ref builder);
            }
        }

        /// <summary>
        /// The numerator inherits the caller's sign handling; when a sum has already drawn a "-"
        /// for this fraction, the numerator skips its own sign. The denominator always draws its
        /// own sign.
        /// </summary>
        public override void BuildMathML(ref HtmlDocument doc, ref HtmlNode htmlParentNode, CNode parent, bool bHandleSign = true)
        {
            HtmlNode node = doc.CreateElement("mfrac");
            if (IsDirty && CMathSolver.Config.ColorStepChanges)
                node.Attributes.Add("color", "#83B2DB");
            else
                node.Attributes.Add("color", "black");
            htmlParentNode.AppendChild(node);
            if (Numerator != null)
            {
                HtmlNode rowNode = doc.CreateElement("mrow");
                if (Numerator.IsDirty && CMathSolver.Config.ColorStepChanges)
                    rowNode.Attributes.Add("color", "#83B2DB");
                else
                    rowNode.Attributes.Add("color", "black");
                node.AppendChild(rowNode);
                Numerator.BuildMathML(ref doc, ref rowNode, this, bHandleSign);
            }
            if (Denominator != null)
            {
                HtmlNode rowNode = doc.CreateElement("mrow");
                if (Denominator.IsDirty && CMathSolver.Config.ColorStepChanges)
                    rowNode.Attributes.Add("color", "#83B2DB");
                else
                    rowNode.Attributes.Add("color", "black");
                node.AppendChild(rowNode);
                Denominator.BuildMathML(ref doc, ref rowNode, this, true);
            }
        }

        public static bool CanProcess(CNumber a, CNumber b)
        {
            // True when |a| mod |b| is below a small tolerance, e.g. 6 and 3 give 0 (true) and 7
            // and 3 give 1 (false). A zero b makes the remainder NaN, so the result is false.
            return System.Math.Abs(a.Value) % System.Math.Abs(b.Value) < 0.0001;
        }

        /// <summary>
        /// Expects a divisor that IsDivisible produced. Every numerator part and the denominator
        /// are divided in place.
        /// </summary>
        public CNode Calculate(CTerm commonDenominator)
        {
            if (Numerator is CAddOperation)
            {
                foreach (CNode child in Numerator.Children)
                {
                    if(child is CTerm)
                        DivisionUtility.DivideTermByTerm(child as CTerm, commonDenominator);
                    else if (child is CMultiplyOperation)
                    {
                        CMultiplyOperation multOp = child as CMultiplyOperation;
                        DivisionUtility.DivideMultOpByTerm(multOp, commonDenominator);
                    }
                }
            }
            else if (Numerator is CNumber)
            {
                CNumber num = Numerator as CNumber;
                // A zero numerator turns the whole fraction into 0, whatever the denominator is.
                if (num.FloatEquals(0))
                    return new CNumber(0);
                num.DivideBy(commonDenominator.Coefficient);
            }
            else if (Numerator is CTerm)
            {
                DivisionUtility.DivideTermByTerm(Numerator as CTerm, commonDenominator);
            }

            if (Denominator is CNumber)
            {
                CNumber denom = Denominator as CNumber;
                denom.DivideBy(commonDenominator.Coefficient);
            }
            else if (Denominator is CTerm)
            {
                DivisionUtility.DivideTermByTerm(Denominator as CTerm, commonDenominator);
            }

            // Once the denominator has become one, the fraction collapses to its numerator.
            if (Denominator.IsOne())
                return Numerator;

            return this;
        }

        public CNode Calculate(CNumber a, CNumber b)
        {
            // Plain double division; a zero b yields infinity or NaN instead of throwing.
            double value = a.Value / b.Value;
            CNumber result = new CNumber(value.ToString());
            return result;
        }

        public CNode Calculate(CTerm a, CTerm b)
        {
            CTerm result = a;

            // Changes a in place, and only when both terms are whole numbers; otherwise a is
            // returned unchanged.
            if (a.IsWholeNumber() && b.IsWholeNumber())
            {
                result.Coefficient.DivideBy(b.Coefficient);
            }
            return result;
        }

        public override CNode Clone()
        {
            CDivideOperation op = new CDivideOperation();
            op.Numerator = Numerator.Clone();
            op.Denominator = Denominator.Clone();
            return op;
        }

        /// <summary>
        /// Both parts are deep copies, swapped, and nothing collapses; GetReciprocal is the variant
        /// that simplifies a one in the denominator.
        /// </summary>
        public COperation CloneInverse()
        {
            CDivideOperation op = new CDivideOperation();
            op.Numerator = Denominator.Clone();
            op.Denominator = Numerator.Clone();
            return op;
        }

        /// <summary>
        /// The opposite of division is multiplication by the denominator, placed in slot 1; slot 0
        /// is left for the caller.
        /// </summary>
        public override COperation CloneOpposite()
        {
            CMultiplyOperation operation = new CMultiplyOperation();
            operation.Append(null);
            // The denominator node itself is appended, not a clone, so the multiplication and this
            // fraction share it.
            operation.Append(Denominator);
            return operation;
        }
        
        public CNode GetReciprocal()
        {
            CDivideOperation operation = new CDivideOperation();
            operation.Numerator = Denominator.Clone();
            operation.Denominator = Numerator.Clone();
            // For example, the reciprocal of 1/3 comes back as just the copy of 3.
            if (operation.Denominator.IsOne())
                return operation.Numerator;
            return operation;
        }

        /// <summary>
        /// Swaps in place, unlike GetReciprocal, and marks the subtree as changed.
        /// </summary>
        public void Reciprocate()
        {
            CNode temp = Denominator;
            Denominator = Numerator;
            Numerator = temp;
            SetDirtyRecursive(true);
        }

        public bool IsDivisible(ref CTerm commonDivisor)
        {
            if (Children.Count != 2)
                return false;

            // A term denominator is cloned. A number is wrapped in a new term that holds the same
            // CNumber instance as its coefficient. Any other denominator cannot act as a divisor.
            if (Denominator is CTerm)
                commonDivisor = Denominator.Clone() as CTerm;
            else if (Denominator is CNumber)
            {
                commonDivisor = new CTerm();
                commonDivisor.Coefficient = Denominator as CNumber;
            }
            else
                return false;

            if (Numerator is CAddOperation)
            {
                // Each numerator part may narrow commonDivisor in turn, so the divisor that
                // remains fits all of them.
                foreach (CNode child in Numerator.Children)
                {
                    if (!IsNodeDivisibleByTerm(child, ref commonDivisor))
                        return false;
                }
                
                return true;
            }

            // The zero-divisor check runs only for numerators that are not sums.
            if (commonDivisor.IsZero())
                return false;

            if (Numerator is CNumber || Numerator is CTerm)
            {
                return IsNodeDivisibleByTerm(Numerator, ref commonDivisor);
            }

            return false;
        }

        /// <summary>
        /// Tests whether term b divides node a and may shrink b to fit a. The coefficient can drop
        /// to 1, variables that a lacks are removed, and powers are lowered to a's. For example,
        /// with a = 6x^2 and b = 4x^3, if 6 is not divisible by 4, b becomes 1·x^2 and the result
        /// is true.
        /// </summary>
        bool IsNodeDivisibleByTerm(CNode a, ref CTerm b)
        {
            // A numerator of plus or minus one cannot be divided by a divisor that has variables.
            if (a.IsOneOrNegativeOne() && b.HasVariables())
                return false;

            if (a.IsWholeNumber() && b.IsWholeNumber())
            {
                CNumber numA = a as CNumber;
                if (a is CTerm)
                    numA = (a as CTerm).Coefficient;
                CNumber numB = b.Coefficient;

                if (numA == null || numB == null)
                    return false;
                // Zero is divisible by any whole divisor.
                if (numA != null && numA.FloatEquals(0))
                    return true;
                return DivisionUtility.IsDivisible(numA, numB);
            }

            if(a is CTerm)
            {
                if(!DivisionUtility.IsDivisible((a as CTerm).Coefficient, b.Coefficient))
                    b.Coefficient = new CNumber(1);
            }

            if(a.HasVariables() && b.HasVariables() && a is CTerm)
            {
                CTerm term = a as CTerm;
                // The index advances only when nothing is removed, so the variable that shifts
                // into a freed slot is still checked.
                for (int outerIndex = 0; outerIndex < b.Variables.Count;)
                {
                    CVariable var = b.Variables[outerIndex];
                    if (!term.HasVariable(var))
                    {
                        b.Variables.RemoveAt(outerIndex);
                        continue;
                    }

                    for (int innerIndex = 0; innerIndex < term.Variables.Count; innerIndex++)
                    {
                        CVariable var2 = term.Variables[innerIndex];
                        if (var.CompareTo(var2) == 0)
                        {
                            if(var.Power == var2.Power)
                            {
                                break;
                            }
                            if(var.Power > var2.Power)
                            {
                                var.Power = var2.Power;
                            }
                        }
                    }

                    ++outerIndex;
                }
                // True only if some variable of the divisor is left after narrowing.
                return b.HasVariables();
            }

            if (a is CMultiplyOperation)
            {
                CMultiplyOperation operation = a as CMultiplyOperation;
                // A product counts as divisible if any one factor is. A factor that fails can
                // still have narrowed b first.
                foreach(CNode child in operation.Children)
                {
                    if (IsNodeDivisibleByTerm(child, ref b))
                        return true;
                }
            }

            return false;
        }

        public override bool IsSignPositive()
        {
            // A missing numerator counts as positive.
            if (LeftChild == null)
                return true;

            return LeftChild.IsSignPositive();
        }

        public override bool IsResultPositive()
        {
            // The result is positive when both signs agree, e.g. -2/-3 but not -2/3.
            if (LeftChild.IsSignPositive() && RightChild.IsSignPositive())
                return true;
            if (!LeftChild.IsSignPositive() && !RightChild.IsSignPositive())
                return true;
            return false;
        }

        public override bool IsValid()
        {
            if (Numerator == null || Denominator == null)
                return false;

            return (Numerator.IsValid() && Denominator.IsValid());
        }

        public override bool CanNegate()
        {
            return Numerator.CanNegate();
        }

        /// <summary>
        /// Only the numerator is negated, since IsSignPositive reads the sign from it; a null
        /// numerator gives null.
        /// </summary>
        public override CNode Negate()
        {
            if (Numerator == null)
                return null;

            Numerator = Numerator.Negate();
            SetDirtyRecursive(true);
            return this;
        }
    }
}
