/*
 * Pre-algebra solver: the constructor passes its config to CMathSolver, then fills the shared rule
 * and visitor registries through CPreAlgebraRegistry, rules first.
 */
using Dalrania.MathSolver;
using Dalrania.MathSolver.Rules;

namespace Dalrania.PreAlgebraSolver
{
	public class CPreAlgebraMathSolver: CMathSolver
	{
		public CPreAlgebraMathSolver(SMathConfig config)
			: base(config)
		{
            CPreAlgebraRegistry.RegisterCourseRules();
            CPreAlgebraRegistry.RegisterCourseVisitors();
		}

        /// <summary>
        /// Ready-made course settings for the constructor: improper fractions become proper, and
        /// fractions are not turned into decimals.
        /// </summary>
        public static readonly SMathConfig preAlgebraConfig = new SMathConfig
        {
            Course = ECourseFlags.PRE_ALGEBRA,
            UseCompleteMathML = true,
            ConvertImproperFractionsToProperFractions = true,
            ConvertFractionsToDecimals = false,
            NumDecimalPlaces = -1,
            ColorStepChanges = true
        };
	}
}
