using Dalrania.MathSolver;
using Dalrania.MathSolver.Rules;
using Dalrania.MathSolver.Visitors;


namespace Dalrania.PreAlgebraSolver
{
    /// <summary>
    /// Fills the process-wide RuleRegistry and VisitorRegistry singletons, so every solver that
    /// uses them sees what is registered here.
    /// </summary>
    public class CPreAlgebraRegistry
	{
		#region Course-Specific Rule and Visitor Registration
		/// <summary>
        /// Register any Rules that are only applicable for this course here.
		/// </summary>
		public static void RegisterCourseRules()
		{
			// Each rule is registered as a single instance, so state such as a rule's
			// TranslatorKey is shared by every equation it is applied to.
			RuleRegistry.Instance.Register(new CAddConstantsRule());
            RuleRegistry.Instance.Register(new CDivideBothSidesByTermRule());
            RuleRegistry.Instance.Register(new CDivideByConstantRule());
			RuleRegistry.Instance.Register(new CExponentEvaluatorRule());
            RuleRegistry.Instance.Register(new CFactorRadicalsRule());
            RuleRegistry.Instance.Register(new CFractionAdditionRule());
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
			// Visitors must be registered before the visitor rules below and before any rule asks
			// the registry for a visitor by type. CAddConstantsRule, for example, fetches its
			// visitor through GetVisitor.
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
			// ZeroTermRemovalVisitor and FractionToDecimalVisitor are named without the C prefix,
			// so any lookup by type name must use these exact names.
			VisitorRegistry.Instance.Register(new ZeroTermRemovalVisitor());
            VisitorRegistry.Instance.Register(new CReplaceVariableVisitor());

            // Ties each visitor type to the translator key reported when that visitor changes an
            // expression. A visitor registered above with no entry here, such as
            // CImaginaryNumberVisitor's neighbours CRadicalExistenceVisitor and
            // CReplaceVariableVisitor, gets no key of its own.
            RuleRegistry.Instance.RegisterVisitorRule<CAdditionCollectorVisitor>(ETranslatorKey.CollectAndCombineLikeTermsAddition);
            RuleRegistry.Instance.RegisterVisitorRule<CMultiplicationCollectorVisitor>(ETranslatorKey.CollectAndCombineLikeTermsMultiplication);
            // The single-child cleanup visitor reports under the Default key instead of a
            // step-specific one.
            RuleRegistry.Instance.RegisterVisitorRule<CFixMultiNodeOpWithSingleChildVisitor>(ETranslatorKey.Default);
            RuleRegistry.Instance.RegisterVisitorRule<CDecimalAdditionVisitor>(ETranslatorKey.DecimalAddition);
            RuleRegistry.Instance.RegisterVisitorRule<CDecimalToFractionVisitor>(ETranslatorKey.DecimalToFraction);
            RuleRegistry.Instance.RegisterVisitorRule<FractionToDecimalVisitor>(ETranslatorKey.FractionToDecimal);
            RuleRegistry.Instance.RegisterVisitorRule<CImproperToProperFractionVisitor>(ETranslatorKey.ImproperToProperFraction);
            RuleRegistry.Instance.RegisterVisitorRule<CImaginaryNumberVisitor>(ETranslatorKey.ImaginaryNumbers);
            RuleRegistry.Instance.RegisterVisitorRule<COrderByPowerVisitor>(ETranslatorKey.OrderByPower);
            RuleRegistry.Instance.RegisterVisitorRule<CDistributiveMultiplicationVisitor>(ETranslatorKey.MultiplyUsingDistributiveProperty);
            // Number division is keyed to NumberDivisionFIXLIMIT, not a plain NumberDivision key,
            // so translations must use that name.
            RuleRegistry.Instance.RegisterVisitorRule<CNumberDivisionVisitor>(ETranslatorKey.NumberDivisionFIXLIMIT);
            RuleRegistry.Instance.RegisterVisitorRule<CNumberMultiplicationVisitor>(ETranslatorKey.NumberMultiplication);
            RuleRegistry.Instance.RegisterVisitorRule<CAddConstantsVisitor>(ETranslatorKey.AddConstants);
            RuleRegistry.Instance.RegisterVisitorRule<CRemoveAbsoluteValueVisitor>(ETranslatorKey.AbsoluteValue);
            RuleRegistry.Instance.RegisterVisitorRule<CDivisionByOneVisitor>(ETranslatorKey.DivisionByOne);
            RuleRegistry.Instance.RegisterVisitorRule<CDivisionByZeroVisitor>(ETranslatorKey.DivisionByZero);
            RuleRegistry.Instance.RegisterVisitorRule<CNegateVisitor>(ETranslatorKey.Negate);
            RuleRegistry.Instance.RegisterVisitorRule<CAddTermsVisitor>(ETranslatorKey.AddTerms);
            RuleRegistry.Instance.RegisterVisitorRule<CEliminateDenominatorTermVisitor>(ETranslatorKey.EliminateDenominatorTerms);
            RuleRegistry.Instance.RegisterVisitorRule<CScaleFractionsByLeastCommonMultipleOfDenominatorsVisitor>(ETranslatorKey.ScalingFractionsByLeastCommonMultipleOfDenominators);
            RuleRegistry.Instance.RegisterVisitorRule<CGreatestCommonDivisorVisitor>(ETranslatorKey.Simplify);
            RuleRegistry.Instance.RegisterVisitorRule<CFractionAdditionVisitor>(ETranslatorKey.FractionAddition);
            RuleRegistry.Instance.RegisterVisitorRule<CFractionDivisionVisitor>(ETranslatorKey.FractionDivision);
            RuleRegistry.Instance.RegisterVisitorRule<CMultiplyByZeroVisitor>(ETranslatorKey.MultiplyByZero);
            RuleRegistry.Instance.RegisterVisitorRule<CFractionMultiplicationVisitor>(ETranslatorKey.MultiplyFractions);
            RuleRegistry.Instance.RegisterVisitorRule<CFractionNegativeSignVisitor>(ETranslatorKey.FractionNegativeSignSwapped);
            RuleRegistry.Instance.RegisterVisitorRule<CNegateTermVisitor>(ETranslatorKey.NegateTerm);
            RuleRegistry.Instance.RegisterVisitorRule<CProperToImproperFractionVisitor>(ETranslatorKey.ProperToImproperFraction);
            RuleRegistry.Instance.RegisterVisitorRule<CDivideByTermVisitor>(ETranslatorKey.DivideByTerm);
            RuleRegistry.Instance.RegisterVisitorRule<ZeroTermRemovalVisitor>(ETranslatorKey.RemoveZeroTerm);
		}
		#endregion
	}
}
