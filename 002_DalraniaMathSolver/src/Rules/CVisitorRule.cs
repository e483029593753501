/*
 * Generic rule that applies a visitor chosen by name. It passes that name and its translator key
 * to CExpression.Simplify for each side, and raises one changed event when either side changed.
 */
using Dalrania.MathSolver.Visitors;

namespace Dalrania.MathSolver.Rules
{
    public class CVisitorRule : CRule
    {
        private string _sVisitorRuleName = string.Empty;

        public CVisitorRule(string sVisitorRuleName, ETranslatorKey translatorKey)
        {
            _sVisitorRuleName = sVisitorRuleName;
            TranslatorKey = translatorKey;
        }

        public override bool Apply(CEquation equation)
        {
            // Both sides always run, because | does not short-circuit.
            if (Apply(equation.ExpressionLeft) | Apply(equation.ExpressionRight))
            {
                ChangedEventArgs chgEvent = new ChangedEventArgs();
                chgEvent.RuleName = TranslatorKey;
                equation.RaiseChangedEvent(chgEvent);
                return true;
            }

            return false;
        }

        public override bool Apply(CExpression expression)
        {
            return expression.Simplify(_sVisitorRuleName, TranslatorKey);
        }
    }
}
