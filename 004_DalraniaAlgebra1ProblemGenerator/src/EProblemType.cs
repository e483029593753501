/*
 * Identifies problem kinds by fixed integer values: UNKNOWN is 0, the FUNDAMENTALS group runs from
 * 1 to 7 and the EQUATIONS group runs from 8 to 14.
 */
namespace Dalrania.Algebra1.ProblemGenerators
{
    public enum EProblemType
    {
        /// <summary>
        /// Zero is the default of any EProblemType field, so an unset value reads as UNKNOWN.
        /// </summary>
        UNKNOWN                         = 0,
        FUNDAMENTALS_NEGATIVE_NUMBERS   = 1,
        FUNDAMENTALS_MULTIPLICATION     = 2,
        FUNDAMENTALS_DIVISION           = 3,
        FUNDAMENTALS_MULTIPLE_SIGNS     = 4,
        FUNDAMENTALS_DISTRIBUTIVE_PROPERTY  = 5,
        FUNDAMENTALS_ORDER_OF_OPERATIONS    = 6,
        FUNDAMENTALS_COMBINING_LIKE_TERMS   = 7,
        EQUATIONS_ADDITION_AND_SUBTRACTION  = 8,
        EQUATIONS_MULTIPLICATION_AND_DIVISION = 9,
        EQUATIONS_DISTRIBUTIVE_PROPERTY     = 10,
        EQUATIONS_ABSOLUTE_VALUE            = 11,
        EQUATIONS_RADICALS                  = 12,
        EQUATIONS_RATIONAL                  = 13,
        EQUATIONS_PROPORTIONS               = 14,
    }
}
