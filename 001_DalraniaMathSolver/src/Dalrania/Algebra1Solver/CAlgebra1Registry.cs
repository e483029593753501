/*
 * Registers the Algebra 1 rules and visitors in the shared RuleRegistry and VisitorRegistry
 * singletons, on top of the pre-algebra set. CAlgebra1MathSolver's constructor calls
 * RegisterCourseRules and then RegisterCourseVisitors. Each method first runs its pre-algebra
 * counterpart and then adds the Algebra 1 entries. Visitors are registered as instances first and
 * only then bound to a translator key and course flags through RegisterVisitorRule, so each
 * instance is in the registry before its binding is made.
 */
using Dalrania.MathSolver;
using Dalrania.MathSolver.Rules;
using Dalrania.MathSolver.Visitors;
using Dalrania.PreAlgebraSolver;

namespace Dalrania.Algebra1Solver
{
    /// <summary>
    /// Abstract and holding only static members, so it is never instantiated; it only groups the
    /// two registration calls.
    /// </summary>
    public abstract class CAlgebra1Registry
    {
        /// <summary>
        /// Each call registers fresh rule instances into the same singleton, so constructing a
        /// second CAlgebra1MathSolver runs this again against a registry that already holds these
        /// rules.
        /// </summary>
        public static void RegisterCourseRules()
        {
            // for algebra 1 we reuse some rules and visitors from pre-algebra1 solver
            CPreAlgebraRegistry.RegisterCourseRules();

            RuleRegistry.Instance.Register(new CApplyFoilMethod());
            RuleRegistry.Instance.Register(new CApplyQuadraticFormulaRule());
            RuleRegistry.Instance.Register(new CExpandPolynomialsRule());
            RuleRegistry.Instance.Register(new CFactorEquationRule());
            RuleRegistry.Instance.Register(new CFactorPolynomialRule());
            RuleRegistry.Instance.Register(new CForkAbsoluteValueRule());
            RuleRegistry.Instance.Register(new CInequalityNoSolutionRule());
            RuleRegistry.Instance.Register(new CMoveFractionsWithSameDenominatorsRule());
            RuleRegistry.Instance.Register(new CMultiplyRadicalsRule());
            RuleRegistry.Instance.Register(new CSeparateRadicalTermsRule());
            RuleRegistry.Instance.Register(new CRaiseBothSidesToPower());
        }

        /// <summary>
        /// Twelve visitor instances are registered, but only eleven of them are bound to translator
        /// keys below. CFactorPolynomialVisitor gets no RegisterVisitorRule entry;
        /// CFactorPolynomialRule fetches it directly with GetVisitor.
        /// </summary>
        public static void RegisterCourseVisitors()
        {
            // for algebra 1 we reuse some rules and visitors from pre-algebra1 solver
            CPreAlgebraRegistry.RegisterCourseVisitors();

            VisitorRegistry.Instance.Register(new CFactorRadicalsVisitor());
            VisitorRegistry.Instance.Register(new CFractionExponentVisitor());
            VisitorRegistry.Instance.Register(new CFractionFactorVisitor());
            VisitorRegistry.Instance.Register(new CNegativeExponentEvaluator());
            VisitorRegistry.Instance.Register(new CRationalizeIrrationalDenominatorVisitor());
            VisitorRegistry.Instance.Register(new CReduceRadicalVisitor());
            VisitorRegistry.Instance.Register(new CSeparateRadicalTermsVisitor());
            VisitorRegistry.Instance.Register(new CSplitFractionVisitor());
            VisitorRegistry.Instance.Register(new CPolynomialEvaluatorVisitor());
            VisitorRegistry.Instance.Register(new CRadicalMultiplicationVisitor());
            VisitorRegistry.Instance.Register(new CFoilMethodVisitor());
            VisitorRegistry.Instance.Register(new CFactorPolynomialVisitor());

            // Each binding pairs a visitor type with a translator key and the course flags it runs
            // under. EXPAND_POLYNOMIALS and APPLY_FOIL_METHOD are the same keys that
            // CExpandPolynomialsRule and CApplyFoilMethod set as their TranslatorKey.
            RuleRegistry.Instance.RegisterVisitorRule<CFactorRadicalsVisitor>(ETranslatorKey.FACTOR_RADICALS,
                ECourseFlags.ALGEBRA1 | ECourseFlags.GEOMETRY | ECourseFlags.PRE_ALGEBRA);

            RuleRegistry.Instance.RegisterVisitorRule<CFractionExponentVisitor>(ETranslatorKey.SIMPLIFY_FRACTION_EXPONENTS,
                ECourseFlags.ALGEBRA1 | ECourseFlags.GEOMETRY | ECourseFlags.PRE_ALGEBRA);

            RuleRegistry.Instance.RegisterVisitorRule<CSeparateRadicalTermsVisitor>(ETranslatorKey.SEPARATE_RADICAL_TERMS,
                ECourseFlags.ALGEBRA1 | ECourseFlags.GEOMETRY | ECourseFlags.PRE_ALGEBRA);

            RuleRegistry.Instance.RegisterVisitorRule<CNegativeExponentEvaluator>(ETranslatorKey.NEGATE_EXPONENTS,
                ECourseFlags.ALGEBRA1 | ECourseFlags.GEOMETRY | ECourseFlags.PRE_ALGEBRA);

            // Unlike every other binding here, rationalizing an irrational denominator leaves out
            // PRE_ALGEBRA and is flagged only for Algebra 1 and Geometry.
            RuleRegistry.Instance.RegisterVisitorRule<CRationalizeIrrationalDenominatorVisitor>(ETranslatorKey.RATIONALIZE_IRRATIONAL_DENOMINATOR,
                ECourseFlags.ALGEBRA1 | ECourseFlags.GEOMETRY);

            RuleRegistry.Instance.RegisterVisitorRule<CReduceRadicalVisitor>(ETranslatorKey.REDUCE_RADICALS,
                ECourseFlags.ALGEBRA1 | ECourseFlags.GEOMETRY | ECourseFlags.PRE_ALGEBRA);

            RuleRegistry.Instance.RegisterVisitorRule<CFractionFactorVisitor>(ETranslatorKey.FACTOR_FRACTION_BY_DENOMINATOR,
                ECourseFlags.ALGEBRA1 | ECourseFlags.GEOMETRY | ECourseFlags.PRE_ALGEBRA);

            RuleRegistry.Instance.RegisterVisitorRule<CSplitFractionVisitor>(ETranslatorKey.SPLIT_FRACTION,
                ECourseFlags.ALGEBRA1 | ECourseFlags.GEOMETRY | ECourseFlags.PRE_ALGEBRA);

            RuleRegistry.Instance.RegisterVisitorRule<CRadicalMultiplicationVisitor>(ETranslatorKey.MULTIPLY_RADICALS,
                ECourseFlags.ALGEBRA1 | ECourseFlags.GEOMETRY | ECourseFlags.PRE_ALGEBRA);

            RuleRegistry.Instance.RegisterVisitorRule<CPolynomialEvaluatorVisitor>(ETranslatorKey.EXPAND_POLYNOMIALS,
                ECourseFlags.ALGEBRA1 | ECourseFlags.GEOMETRY | ECourseFlags.PRE_ALGEBRA);

            RuleRegistry.Instance.RegisterVisitorRule<CFoilMethodVisitor>(ETranslatorKey.APPLY_FOIL_METHOD,
                ECourseFlags.ALGEBRA1 | ECourseFlags.GEOMETRY | ECourseFlags.PRE_ALGEBRA);
        }
    }
}
