/*
 * Models a relation other than plain equality between two expressions, built on CEquation. Create
 * parses text containing <, <=, >, >= or ≠. It builds the left side from the text before the first
 * sign and the right side from the text after the last sign, both through the supplied
 * CExpressionBuilder. The stored Relation then drives the text form, the MathML operator and the
 * numeric truth test. Swapping the two sides also mirrors the relation.
 */
using System;

using System.Text;
using Dalrania.MathSolver.Nodes;

namespace Dalrania.MathSolver
{
    public class CInequation : CEquation
    {
        #region CInequation members
        /// <summary>
        /// Holds the sign between the sides; GetRelationAsString shows EQUAL_TO, or any value it
        /// does not list, as "=".
        /// </summary>
        public ERelation Relation;

        /// <summary>
        /// Initializes a new instance of the <see cref="CInequation"/> class.
        /// </summary>
        public CInequation()
            : base()
        { }

        /// <summary>
        /// Determines whether this instance is greater than.
        /// </summary>
        /// <returns><c>true</c> if this instance is greater than; otherwise, <c>false</c>.</returns>
        public bool IsGreaterThan() { return (Relation == ERelation.GREATER_THAN) || (Relation == ERelation.GREATER_THAN_OR_EQUAL_TO); }
        /// <summary>
        /// Determines whether this instance is less than.
        /// </summary>
        /// <returns><c>true</c> if this instance is less than; otherwise, <c>false</c>.</returns>
        public bool IsLessThan() { return (Relation == ERelation.LESS_THAN) || (Relation == ERelation.LESS_THAN_OR_EQUAL_TO); }
        #endregion

        #region CEquation overrides
        public override string BuildDisplayString()
        {
            StringBuilder builder = new StringBuilder();
            // The relation is written only when both sides exist; with one side missing the result
            // is that side's text alone, and with neither it is an empty string.
            if (ExpressionLeft != null)
            {
                builder.Append(ExpressionLeft.BuildDisplayString());
                if (ExpressionRight != null)
                    builder.Append(GetRelationAsString());
            }
            if (ExpressionRight != null)
                builder.Append(ExpressionRight.BuildDisplayString());
            return builder.ToString();
        }
        public override CEquation DeepCopy()
        {
            // ExpressionLeft, ExpressionRight and VariableToSolveFor must all be non-null, since
            // each is dereferenced here; Relation is an enum value and is copied directly.
            CEquation equation = new CInequation() { ExpressionLeft = this.ExpressionLeft.DeepCopy(), ExpressionRight = this.ExpressionRight.DeepCopy(), VariableToSolveFor = this.VariableToSolveFor.Clone() as CVariable, Relation = this.Relation };
            return equation;
        }

        public static CInequation Create(string sInequation, CExpressionBuilder _ExpressionBuilder)
        {
            // Searches for <, > or ≠ only; an "=" on its own is not a sign here, so text holding
            // just "=" gets null back at the next check.
            int iStartIndex = sInequation.IndexOfAny(new char[] { '<', '>', '≠' });
            if (sInequation.IndexOfAny(new char[] { '<', '>', '≠' }) == -1)
                return null;
            CInequation inequation = new CInequation();
            int iPreviousIndex = 0;
            string sSubString = string.Empty;
            // Each pass takes the text between the previous sign and this one. Example "x>=4": '>'
            // is at index 1, so the substring is "x" and iPreviousIndex becomes 2; the '=' at
            // index 2 gives GREATER_THAN_OR_EQUAL_TO and moves iPreviousIndex to 3; no sign is
            // found from 3 on, so the right side is built from "4".
            while (iStartIndex != -1)
            {
                char ch = sInequation[iStartIndex];
                sSubString = sInequation.Substring(iPreviousIndex, iStartIndex - iPreviousIndex);
                iPreviousIndex = iStartIndex + 1;
                // Looks at the character after the sign, if there is one, to detect "<=" or ">=".
                if (iStartIndex + 1 < sInequation.Length && sInequation[iStartIndex + 1] == '=')
                {
                    if (ch == '<')
                        inequation.Relation = ERelation.LESS_THAN_OR_EQUAL_TO;
                    else if (ch == '>')
                        inequation.Relation = ERelation.GREATER_THAN_OR_EQUAL_TO;
                    // Steps past the '=' so it does not become part of the next piece of text.
                    iPreviousIndex++;
                }
                else if (ch == '<')
                    inequation.Relation = ERelation.LESS_THAN;
                else if (ch == '>')
                    inequation.Relation = ERelation.GREATER_THAN;
                else if (ch == '≠')
                    inequation.Relation = ERelation.NOT_EQUAL_TO;
                // Only the text before the first sign becomes the left side; with several signs,
                // later passes overwrite Relation, so the last sign wins and the text between
                // signs is not kept.
                if (inequation.ExpressionLeft == null)
                    inequation.ExpressionLeft = _ExpressionBuilder.BuildExpression(sSubString);
                iStartIndex = sInequation.IndexOfAny(new char[] { '<', '>', '≠' }, iPreviousIndex);
            }
            // The text after the last sign, and after its '=' if it had one, forms the right side.
            sSubString = sInequation.Substring(iPreviousIndex);
            inequation.ExpressionRight = _ExpressionBuilder.BuildExpression(sSubString);
            return inequation;
        }
        /// <summary>
        /// Gets the relation as string.
        /// </summary>
        /// <returns>The relation as string.</returns>
        public string GetRelationAsString()
        {
		switch (Relation) {
		case ERelation.LESS_THAN: return "<";
		case ERelation.LESS_THAN_OR_EQUAL_TO:  return "<=";
		case ERelation.GREATER_THAN:  return ">";
		case ERelation.GREATER_THAN_OR_EQUAL_TO:  return ">=";
		case ERelation.NOT_EQUAL_TO: return '≠'.ToString();
		default:  return "="; // EQUAL_TO
		}
        }
        /// <summary>
        /// Returns character entities for the MathML mo element, so that "&lt;" and "&gt;" are not
        /// read as markup.
        /// </summary>
        protected override string GetRelationAsMathMlOperator()
        {
            switch (this.Relation)
            {
		case ERelation.LESS_THAN: return "&lt;";
		case ERelation.LESS_THAN_OR_EQUAL_TO: return "&le;";
		case ERelation.GREATER_THAN: return "&gt;";
		case ERelation.GREATER_THAN_OR_EQUAL_TO: return "&ge;";
		case ERelation.NOT_EQUAL_TO: return "&ne;";
		default: return "=";
            }
        }
        public override bool RelationIsTrue()
        {
            string leftHandAnswerAsString, rightHandAnswerAsString;
            // The sides are compared through their display text, so only text that parses as a
            // whole number within long's range is compared numerically; "2.5" or "x" goes on to
            // the string check below.
            leftHandAnswerAsString = this.ExpressionLeft.BuildDisplayString();
            rightHandAnswerAsString = this.ExpressionRight.BuildDisplayString();
            long leftHandAnswer = 0;
            long rightHandAnswer = 0;
            if (long.TryParse(leftHandAnswerAsString, out leftHandAnswer) && long.TryParse(rightHandAnswerAsString, out rightHandAnswer))
            {
                switch (this.Relation)
                {
                    // For example, "3" and "5" with LESS_THAN give true; EQUAL_TO and any other
                    // value fall to the default case and give false.
                    case ERelation.LESS_THAN: return leftHandAnswer < rightHandAnswer;
                    case ERelation.LESS_THAN_OR_EQUAL_TO: return leftHandAnswer <= rightHandAnswer;
                    case ERelation.GREATER_THAN: return leftHandAnswer > rightHandAnswer;
                    case ERelation.GREATER_THAN_OR_EQUAL_TO: return leftHandAnswer >= rightHandAnswer;
                    case ERelation.NOT_EQUAL_TO: return leftHandAnswer != rightHandAnswer;
                    default: return false;
                }
            }
		// Identical non-numeric text counts as equal, which is true only for <= and >=; for <, >
		// and ≠, and for text that differs, the result is false.
		if (leftHandAnswerAsString == rightHandAnswerAsString) { return (Relation == ERelation.GREATER_THAN_OR_EQUAL_TO) || (Relation == ERelation.LESS_THAN_OR_EQUAL_TO); }
            return false;
        }

        public override void SwapExpressions()
        {
            // Mirrors the sign together with the base call, so that exchanging the sides of "x<3"
            // yields "3>x" rather than "3<x".
            SwapRelation();
            base.SwapExpressions();
        }

        public override void SwapRelation()
        {
            // The relation is marked dirty up front. ≠ stays the same after the swap but stays
            // marked, while EQUAL_TO or any other value clears the mark.
            RelationIsDirty = true;
            switch (Relation)
            {
                case ERelation.LESS_THAN: Relation = ERelation.GREATER_THAN; break;
                case ERelation.LESS_THAN_OR_EQUAL_TO: Relation = ERelation.GREATER_THAN_OR_EQUAL_TO; break;
                case ERelation.GREATER_THAN: Relation = ERelation.LESS_THAN; break;
                case ERelation.GREATER_THAN_OR_EQUAL_TO: Relation = ERelation.LESS_THAN_OR_EQUAL_TO; break;
                case ERelation.NOT_EQUAL_TO: break;
                default: RelationIsDirty = false; break;
            }
        }
        #endregion
    }
}
