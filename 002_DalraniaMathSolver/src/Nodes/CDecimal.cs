/*
 * Represents a floating-point number as a node, keeping both its source text in Number and the
 * parsed double in Value. Visitors, display building and MathML building all read these two
 * fields, with MathML using Value and the display string using Number. Equality and sign checks
 * use small tolerances instead of exact comparison. Negate changes the node in place.
 */
using System;
using System.Text;
using HtmlAgilityPack;
using Dalrania.MathSolver.Interfaces;

namespace Dalrania.MathSolver.Nodes
{
    public class CDecimal : CNode
    {
        public string Number { get; set; }
        public double Value { get; private set; }

        public CDecimal(string sNumber)
        {
            Number = sNumber;
            // Double.Parse throws on text that is not a number, so Number is assumed to be
            // numeric.
            Value = Double.Parse(Number);
        }

        public CDecimal(double dValue)
        {
            Number = dValue.ToString();
            Value = dValue;
        }

        public override CNode Accept(INodeVisitor nodeVisitor)
        {
            return nodeVisitor.Visit(this);
        }

        public override void BuildDisplayString(ref System.Text.StringBuilder builder)
        {
            builder.Append(Number);
        }

        public override void BuildMathML(ref HtmlDocument doc, ref HtmlNode htmlParentNode, CNode parent, bool bHandleSign)
        {
            double dRealValue = Value;

            // Translate into MathML
            HtmlNode htmlMrow = doc.CreateElement("mn");
            if (IsDirty && CMathSolver.Config.ColorStepChanges == true)
            {
                htmlMrow.Attributes.Add("color", "#83B2DB");
            }
            else
            {
                htmlMrow.Attributes.Add("color", "black");
            }

            // When the caller handles the sign, only the magnitude is written, so -2.5 renders as
            // 2.5.
            if (bHandleSign == false)
                dRealValue = System.Math.Abs(dRealValue);
            // Value is written rather than Number, so an input of "2.50" renders as 2.5.
            htmlMrow.InnerHtml = dRealValue.ToString();

            htmlParentNode.AppendChild(htmlMrow);
        }

        public override CNode Clone()
        {
            // The clone is rebuilt from Value, so its Number is reformatted rather than copied.
            return new CDecimal(Value);
        }

        public bool FloatEquals(double f)
        {
            // Decimal close!
            const double PRECISION = 0.0001;
            // Both bounds are excluded, so 1.00005 matches 1 but 1.0001 does not.
            if (Value > f - PRECISION && Value < f + PRECISION)
                return true;
            return false;
        }

        public override double GetAsNumber()
        {
            return Value;
        }

        public int GetNumBits()
        {
            // Byte 2 of the fourth element holds the decimal scale, the number of digits after the
            // point, so 2.25 gives 2.
            var bits = decimal.GetBits((decimal)Value);
            var bytes = BitConverter.GetBytes(bits[3]);

            return bytes[2];
        }

        public override bool IsNumber()
        {
            return true;
        }

        public override bool IsWholeNumber()
        {
            return false;
        }

        public override bool IsSignPositive()
        {
            double PRECISION = 0.00001;

            // Values down to -0.00001 count as positive, so -0.000005 is treated as positive.
            return Value > -PRECISION;
        }

        public override bool IsValid()
        {
            return Number != null;
        }

        public override bool CanNegate()
        {
            return true;
        }

        public override CNode Negate()
        {
            // The node itself is changed and returned, not a copy.
            Value *= -1;
            Number = Value.ToString();
            return this;
        }
    }
}
