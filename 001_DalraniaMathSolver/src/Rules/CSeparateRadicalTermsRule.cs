/*
 * Runs the radical-term separation visitor on each side of an equation through the rule registry,
 * and raises the changed event when either side was altered. Nothing is done when the equation's
 * or the expression's Rule is MOVE_NON_RADICAL_TERMS_TO_RIGHT.
 */
using Dalrania.MathSolver;
using Dalrania.MathSolver.Operations;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Visitors;

namespace Dalrania.MathSolver.Rules
{
    /// <summary>
    /// This rule takes a situation where there are two or more radicals in an equation, and then it
    /// separates them.
    /// </summary>
    internal class CSeparateRadicalTermsRule : CRule
    {
        public CSeparateRadicalTermsRule()
        {
            TranslatorKey = ETranslatorKey.SEPARATE_RADICAL_TERMS;
            CourseFlags = ECourseFlags.ALGEBRA1 | ECourseFlags.ALGEBRA2;
        }

        public override bool Apply(CEquation equation)
        {
            if (equation.Rule == ETranslatorKey.MOVE_NON_RADICAL_TERMS_TO_RIGHT)
                return false;
            // The single | evaluates both calls, so the right side is still processed even after
            // the left one changes.
            if (Apply(equation.ExpressionLeft) | Apply(equation.ExpressionRight))
            {
                RaiseChangedEvent(equation);
                return true;
            }
            return false;
        }

        public override bool Apply(CExpression expression)
        { 
            if (expression.Rule == ETranslatorKey.MOVE_NON_RADICAL_TERMS_TO_RIGHT)
                return false;
            var visitor = VisitorRegistry.Instance.GetVisitor<CSeparateRadicalTermsVisitor>();
            // The result is whatever the registry reports for running CSeparateRadicalTermsVisitor
            // over this expression.
            if (RuleRegistry.Instance.ApplyVisitor<CSeparateRadicalTermsVisitor>(expression))
            {
                return true;
            }
            return false;
        }
    }
}
