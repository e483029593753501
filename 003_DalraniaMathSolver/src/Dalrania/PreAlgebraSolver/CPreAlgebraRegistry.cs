/*
 * Fills two singleton registries with this course's objects. RegisterCourseRules adds one new
 * instance of each rule to RuleRegistry. RegisterCourseVisitors adds one new instance of each
 * visitor to VisitorRegistry, then ties visitor types to translator keys in RuleRegistry. Rules
 * reach their visitors through these registries: CAddConstantsRule, for example, asks
 * VisitorRegistry for CAddConstantsVisitor and runs it through RuleRegistry.ApplyVisitor, so both
 * methods must have run before a solve. Each call creates fresh instances, and
 * CPreAlgebraMathSolver makes both calls in its constructor.
 */
using Dalrania.MathSolver;
using Dalrania.MathSolver.Rules;
using Dalrania.MathSolver.Visitors;


namespace Dalrania.PreAlgebraSolver
{
    /// <summary>
    /// Holds no state; both methods are static and act only on RuleRegistry.Instance and
    /// VisitorRegistry.Instance.
    /// </summary>
    public class CPreAlgebraRegistry
	{
		#region Course-Specific Rule and Visitor Registration
		/// <summary>
        /// Register any Rules that are only applicable for this course here.
		/// </summary>
		public static void RegisterCourseRules()
		{
			// CAddConstantsRule picks ADD_CONSTANTS or SUBTRACT_CONSTANTS from the
			// AllNegativeTerms flag of the CAddConstantsVisitor it gets from VisitorRegistry, so
			// that visitor must be registered too.
			RuleRegistry.Instance.Register(new CAddConstantsRule());
            // CDivideBothSidesByTermRule swaps the equation's relation when the divisor's sign is
            // negative, so an inequality keeps its meaning after the division.
            RuleRegistry.Instance.Register(new CDivideBothSidesByTermRule());
            RuleRegistry.Instance.Register(new CDivideByConstantRule());
			RuleRegistry.Instance.Register(new CExponentEvaluatorRule());
            // CFactorRadicalsRule looks its visitor up by the name string "CFactorRadicalsVisitor"
            // rather than by type, and declines anything tagged
            // ISOLATE_VARIABLE_ON_CRITICAL_VALUE.
            RuleRegistry.Instance.Register(new CFactorRadicalsRule());
            RuleRegistry.Instance.Register(new CFractionAdditionRule());
            // CHasImaginarySolutionRule ends the solve by clearing IsSolvingEquation and raises a
            // notification that hides the equation; it depends on CImaginaryNumberVisitor.
            RuleRegistry.Instance.Register(new CHasImaginarySolutionRule());
            RuleRegistry.Instance.Register(new CMoveConstantsToRightRule());
            RuleRegistry.Instance.Register(new CMoveQuantityToRightRule());
            RuleRegistry.Instance.Register(new CMoveTermsToRightRule());
            RuleRegistry.Instance.Register(new CMoveVariablesToLeftSideRule());
            RuleRegistry.Instance.Register(new CMoveVariableToRight());
            RuleRegistry.Instance.Register(new CMultiplyBothSidesByConstantRule());
            RuleRegistry.Instance.Register(new CMultiplyBothSidesRule());
            RuleRegistry.Instance.Register(new CMultiplyTermsRule());
            RuleRegistry.Instance.Register(new CMultiplyUsingDistributivePropertyRule());
            RuleRegistry.Instance.Register(new CNegateBothSidesRule());
            RuleRegistry.Instance.Register(new CNegateRule());
            RuleRegistry.Instance.Register(new CReciprocateBothSidesRule());
        	RuleRegistry.Instance.Register(new CRemoveCommonDenominatorRule());
            RuleRegistry.Instance.Register(new CMultiplyBothSidesByDenominatorRule());
            RuleRegistry.Instance.Register(new CFactorTermRule());
            RuleRegistry.Instance.Register(new CTakeSquareRootOfBothSides());
            RuleRegistry.Instance.Register(new CSwapBothSidesRule());
		}

		/// <summary>
		/// Register any Visitors that are only applicable for this course here.
		/// </summary>
		public static void RegisterCourseVisitors()
		{
			// CAddConstantsRule calls ApplyVisitor for CAddConstantsVisitor and then reads
			// AllNegativeTerms from the instance GetVisitor returned, so rules can read visitor
			// state through this registry.
			VisitorRegistry.Instance.Register(new CAddConstantsVisitor());
            VisitorRegistry.Instance.Register(new CAdditionCollectorVisitor());
			VisitorRegistry.Instance.Register(new CMultiplicationCollectorVisitor());
			VisitorRegistry.Instance.Register(new CAddTermsVisitor());
			VisitorRegistry.Instance.Register(new CDistributiveMultiplicationVisitor());
			VisitorRegistry.Instance.Register(new CDecimalAdditionVisitor());
            VisitorRegistry.Instance.Register(new CDecimalToFractionVisitor());
			VisitorRegistry.Instance.Register(new CDivideByVariableVisitor());
			VisitorRegistry.Instance.Register(new CDivisionByOneVisitor());
			VisitorRegistry.Instance.Register(new CDivisionByZeroVisitor());
			VisitorRegistry.Instance.Register(new CEliminateDenominatorTermVisitor());
			VisitorRegistry.Instance.Register(new CFixMultiNodeOpWithSingleChildVisitor());
            VisitorRegistry.Instance.Register(new CFractionAdditionVisitor());
			VisitorRegistry.Instance.Register(new CFractionDivisionVisitor());
			VisitorRegistry.Instance.Register(new CFractionMultiplicationVisitor());
			VisitorRegistry.Instance.Register(new CFractionNegativeSignVisitor());
			VisitorRegistry.Instance.Register(new FractionToDecimalVisitor());
			VisitorRegistry.Instance.Register(new CScaleFractionsByLeastCommonMultipleOfDenominatorsVisitor());
			VisitorRegistry.Instance.Register(new CGreatestCommonDivisorVisitor());
			VisitorRegistry.Instance.Register(new CImaginaryNumberVisitor());
			VisitorRegistry.Instance.Register(new CImproperToProperFractionVisitor());
			VisitorRegistry.Instance.Register(new CMultiplyByZeroVisitor());
			VisitorRegistry.Instance.Register(new CNegateVisitor());
			VisitorRegistry.Instance.Register(new CNegateTermVisitor());
			VisitorRegistry.Instance.Register(new CNumberDivisionVisitor());
			VisitorRegistry.Instance.Register(new CNumberMultiplicationVisitor());
			VisitorRegistry.Instance.Register(new CRemoveAbsoluteValueVisitor());
			VisitorRegistry.Instance.Register(new COrderByPowerVisitor());
			VisitorRegistry.Instance.Register(new CProperToImproperFractionVisitor());
            VisitorRegistry.Instance.Register(new CRadicalExistenceVisitor());
            VisitorRegistry.Instance.Register(new CDivideByTermVisitor());
			VisitorRegistry.Instance.Register(new ZeroTermRemovalVisitor());
            VisitorRegistry.Instance.Register(new CReplaceVariableVisitor());

            // From here on, each visitor type, all of them registered above, is tied to the
            // translator key that names its step. CDivideByVariableVisitor,
            // CRadicalExistenceVisitor and CReplaceVariableVisitor get no key.
            RuleRegistry.Instance.RegisterVisitorRule<CAdditionCollectorVisitor>(ETranslatorKey.COLLECT_TERMS);
            // The two collectors get separate keys: additions use COLLECT_TERMS and
            // multiplications use COLLECT_TERMS_IN_OPERATION.
            RuleRegistry.Instance.RegisterVisitorRule<CMultiplicationCollectorVisitor>(ETranslatorKey.COLLECT_TERMS_IN_OPERATION);
            // This visitor gets the DEFAULT key rather than one that names a specific step.
            RuleRegistry.Instance.RegisterVisitorRule<CFixMultiNodeOpWithSingleChildVisitor>(ETranslatorKey.DEFAULT);
            RuleRegistry.Instance.RegisterVisitorRule<CDecimalAdditionVisitor>(ETranslatorKey.ADD_DECIMALS);
            RuleRegistry.Instance.RegisterVisitorRule<CDecimalToFractionVisitor>(ETranslatorKey.CONVERT_DECIMALS_TO_FRACTIONS);
            RuleRegistry.Instance.RegisterVisitorRule<FractionToDecimalVisitor>(ETranslatorKey.CONVERT_FRACTIONS_TO_DECIMALS);
            RuleRegistry.Instance.RegisterVisitorRule<CImproperToProperFractionVisitor>(ETranslatorKey.CONVERT_IMPROPER_FRACTIONS_TO_PROPER_FRACTIONS);
            // The same key is the TranslatorKey of CHasImaginarySolutionRule, which runs this
            // visitor on both sides.
            RuleRegistry.Instance.RegisterVisitorRule<CImaginaryNumberVisitor>(ETranslatorKey.THE_EQUATION_HAS_AN_IMAGINARY_SOLUTION);
            RuleRegistry.Instance.RegisterVisitorRule<COrderByPowerVisitor>(ETranslatorKey.ORDER_TERMS);
            RuleRegistry.Instance.RegisterVisitorRule<CDistributiveMultiplicationVisitor>(ETranslatorKey.MULTIPLY_USING_DISTRIBUTIVE_PROPERTY);
            RuleRegistry.Instance.RegisterVisitorRule<CNumberDivisionVisitor>(ETranslatorKey.DIVIDE_CONSTANTS);
            RuleRegistry.Instance.RegisterVisitorRule<CNumberMultiplicationVisitor>(ETranslatorKey.MULTIPLY_CONSTANTS);
            // Through its own TranslatorKey, CAddConstantsRule can still report this visitor's
            // work as SUBTRACT_CONSTANTS when all terms are negative.
            RuleRegistry.Instance.RegisterVisitorRule<CAddConstantsVisitor>(ETranslatorKey.ADD_CONSTANTS);
            RuleRegistry.Instance.RegisterVisitorRule<CRemoveAbsoluteValueVisitor>(ETranslatorKey.ABSOLUTE_VALUE_OF_CONSTANT);
            RuleRegistry.Instance.RegisterVisitorRule<CDivisionByOneVisitor>(ETranslatorKey.DIVIDE_BY_ONE);
            RuleRegistry.Instance.RegisterVisitorRule<CDivisionByZeroVisitor>(ETranslatorKey.ERROR_DIVISION_BY_ZERO);
            RuleRegistry.Instance.RegisterVisitorRule<CNegateVisitor>(ETranslatorKey.NEGATE);
            RuleRegistry.Instance.RegisterVisitorRule<CAddTermsVisitor>(ETranslatorKey.ADD_TERMS);
            RuleRegistry.Instance.RegisterVisitorRule<CEliminateDenominatorTermVisitor>(ETranslatorKey.ELIMINATE_DENOMINATOR_TERM);
            RuleRegistry.Instance.RegisterVisitorRule<CScaleFractionsByLeastCommonMultipleOfDenominatorsVisitor>(ETranslatorKey.SCALE_FRACTIONS_BY_LEAST_COMMON_MULTIPLE_OF_DENOMINATORS);
            // Keys need not match visitor names: the greatest-common-divisor visitor is labeled
            // SIMPLIFY, and fraction division is labeled MULTIPLY_BY_FRACTION_RECIPROCAL.
            RuleRegistry.Instance.RegisterVisitorRule<CGreatestCommonDivisorVisitor>(ETranslatorKey.SIMPLIFY);
            RuleRegistry.Instance.RegisterVisitorRule<CFractionAdditionVisitor>(ETranslatorKey.ADD_FRACTIONS);
            RuleRegistry.Instance.RegisterVisitorRule<CFractionDivisionVisitor>(ETranslatorKey.MULTIPLY_BY_FRACTION_RECIPROCAL);
            RuleRegistry.Instance.RegisterVisitorRule<CMultiplyByZeroVisitor>(ETranslatorKey.MULTIPLY_BY_ZERO);
            RuleRegistry.Instance.RegisterVisitorRule<CFractionMultiplicationVisitor>(ETranslatorKey.MULTIPLY_FRACTIONS);
            RuleRegistry.Instance.RegisterVisitorRule<CFractionNegativeSignVisitor>(ETranslatorKey.SIMPLIFY_FRACTION_NEGATIVE_SIGNS);
            RuleRegistry.Instance.RegisterVisitorRule<CNegateTermVisitor>(ETranslatorKey.NEGATE_TERMS);
            RuleRegistry.Instance.RegisterVisitorRule<CProperToImproperFractionVisitor>(ETranslatorKey.CONVERT_PROPER_TO_IMPROPER_FRACTIONS);
            // CFractionAdditionRule skips expressions whose Rule is DIVIDE_BY_TERM unless their
            // root evaluates to a rational number.
            RuleRegistry.Instance.RegisterVisitorRule<CDivideByTermVisitor>(ETranslatorKey.DIVIDE_BY_TERM);
            RuleRegistry.Instance.RegisterVisitorRule<ZeroTermRemovalVisitor>(ETranslatorKey.REMOVE_ZERO_TERMS);
		}
		#endregion
	}
}
