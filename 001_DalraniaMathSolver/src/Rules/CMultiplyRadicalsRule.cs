/*
 * Multiplies radicals with CRadicalMultiplicationVisitor on both sides of an equation, raising a
 * single change event if either side changed.
 */
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Visitors;
using Dalrania.MathSolver.Interfaces;

namespace Dalrania.MathSolver.Rules
{
    public class CMultiplyRadicalsRule : CRule
    {
        public CMultiplyRadicalsRule()
        {
            TranslatorKey = ETranslatorKey.MULTIPLY_RADICALS;
            CourseFlags = ECourseFlags.ALGEBRA1 | ECourseFlags.GEOMETRY | ECourseFlags.PRE_ALGEBRA;
        }

        public override bool Apply(CEquation equation)
        {
            // The non-short-circuit | runs the right side even when the left side has already
            // changed.
            if (Apply(equation.ExpressionLeft) | Apply(equation.ExpressionRight))
            {
                RaiseChangedEvent(equation);
                return true;
            }

            return false;
        }

        public override bool Apply(CExpression expression)
        {
            // Expressions whose Rule is SEPARATE_RADICAL_TERMS are left alone.
            if (expression.Rule == ETranslatorKey.SEPARATE_RADICAL_TERMS)
                return false;

            return RuleRegistry.Instance.ApplyVisitor<CRadicalMultiplicationVisitor>(expression);
        }
    }
}
