namespace Dalrania.MathSolver.Rules
{
    /// <summary>
    /// Decides an inequation that lost its variable: a false statement has no solution, a true
    /// one holds for all real numbers.
    /// </summary>
    public class CInequalityNoSolutionRule : CRule
    {
        public CEquation OriginalEquation { get; set; }

        public CInequalityNoSolutionRule()
        {
            TranslatorKey = ETranslatorKey.INEQUALITY_NO_SOLUTION_SPECIAL_CASE;
            CourseFlags = ECourseFlags.ALGEBRA1 | ECourseFlags.ALGEBRA2 | ECourseFlags.GEOMETRY;
        }

        public override bool Apply(CEquation equation)
        {
            return equation.RelationIsTrue();
        }
    }
}
