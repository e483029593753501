/*
 * Base config type, and the exponent rule's flag, which that rule hands to its visitor before each
 * walk.
 */
namespace Dalrania.MathSolver.Rules
{
    public class CRuleConfig
    {
        public CRuleConfig()
        {
        }
    }

    public class CExponentEvaluatorRuleConfig : CRuleConfig
    {
        public bool SimplifyTermWithVariable { get; set; }

        public CExponentEvaluatorRuleConfig()
        {
        }
    }

}
