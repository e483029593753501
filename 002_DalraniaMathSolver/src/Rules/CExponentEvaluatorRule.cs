/*
 * Wraps the exponent-simplifying visitor as a rule. The equation overload runs the expression
 * overload on each side. The expression overload passes the config's SimplifyTermWithVariable flag
 * to the registry's CExponentEvaluatorVisitor, rewrites the root, and compares the display strings
 * from before and after. A change that leaves that string the same counts as applied but turns
 * DisplayRule off. A change that shows copies the visitor's TranslatorKey onto the rule and the
 * expression. One changed event is raised for the equation when either side changed and a change
 * on some side showed.
 */
using System;
using Dalrania.MathSolver.Visitors;

namespace Dalrania.MathSolver.Rules
{
    public class CExponentEvaluatorRule : CRule
    {
        private CExponentEvaluatorRuleConfig Config
        {
            get
            {
                return RuleConfig as CExponentEvaluatorRuleConfig;
            }

            set
            {
                RuleConfig = value;
            }
        }

        public CExponentEvaluatorRule()
        {
            Config = new CExponentEvaluatorRuleConfig();
            Config.SimplifyTermWithVariable = true;

            TranslatorKey = ETranslatorKey.SIMPLIFY_EXPONENTS;
            CourseFlags = ECourseFlags.PRE_ALGEBRA | ECourseFlags.ALGEBRA1 | ECourseFlags.ALGEBRA2 | ECourseFlags.GEOMETRY;
        }

        /// <summary>
        /// Restores the defaults that Apply overwrites: TranslatorKey is replaced by the visitor's
        /// key, and DisplayRule is cleared by a change that does not show.
        /// </summary>
        public override void Reset()
        {
            TranslatorKey = ETranslatorKey.SIMPLIFY_EXPONENTS;
            Config.SimplifyTermWithVariable = true;
            DisplayRule = true;
        }

        public override bool Apply(CEquation equation)
        {
            // A nested simplification of the left side resets this shared rule with another
            // config, so the right side is given the equation call's setting again.
            bool bSimplifyTermWithVariable = Config.SimplifyTermWithVariable;
            bool bLeftChanged = Apply(equation.ExpressionLeft);
            // A side whose change does not show turns DisplayRule off, so a shown change on the
            // left is remembered before the right side is simplified.
            bool bLeftShown = bLeftChanged && DisplayRule;
            Config.SimplifyTermWithVariable = bSimplifyTermWithVariable;

            // The non-short-circuit | makes the right side run even when the left side already
            // changed.
            if (bLeftChanged | Apply(equation.ExpressionRight))
            {
                if (DisplayRule || bLeftShown)
                {
                    RaiseChangedEvent(equation, true);
                }

                return true;
            }

            return false;
        }

        public override bool Apply(CExpression expression)
        {
            CExponentEvaluatorVisitor mmVisitor = VisitorRegistry.Instance.GetVisitor<CExponentEvaluatorVisitor>();
            // The flag is set on the registry's visitor before every walk, so a value left over
            // from another caller is not used.
            mmVisitor.SimplifyTermWithVariable = Config.SimplifyTermWithVariable;

            // Multiplication signs are dropped, so a rewrite that only adds or removes one, such
            // as 2*x into 2x, compares equal.
            string sBefore = expression.BuildDisplayString().Replace("*", "");
            expression.RootNode = expression.RootNode.Accept(mmVisitor);
            string sAfter = expression.BuildDisplayString().Replace("*", "");

            if (!mmVisitor.Changed)
            {
                return false;
            }

            if (sBefore == sAfter)
            {
                DisplayRule = false;
                return true;
            }

            // The visitor may have replaced SIMPLIFY_EXPONENTS with the key of a nested
            // simplification of an exponent, and that key is what the expression and the event
            // report.
            TranslatorKey = mmVisitor.TranslatorKey;
            expression.Rule = TranslatorKey;
            DisplayRule = true;

            return true;
        }
    }
}
