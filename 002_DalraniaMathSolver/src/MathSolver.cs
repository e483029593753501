/*
 * Declares the shared vocabulary of the solver: event-argument classes, their handler delegates,
 * and enums for message keys, course levels, inequality relations and verbosity. Each event-args
 * class carries a single value (a title string, a translator key, or an equation string), and each
 * delegate pairs with one of them in the usual sender-plus-arguments event shape. The classes are
 * declared partial, so more members for them can be declared in other partial declarations.
 * Nothing here holds state or logic; the enums are plain values consumed by the solver code.
 */
using System;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;
using Dalrania.MathSolver.Interfaces;
using Dalrania.MathSolver.Utilities;
using HtmlAgilityPack;

namespace Dalrania.MathSolver
{
    public partial class ChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Title text carried with a change notification; null unless the raiser sets it.
        /// </summary>
        public string TitleText { get; set; }
    }

    public delegate void ChangedEventHandler(object sender, ChangedEventArgs e);

    /// <summary>
    /// Keys naming the solution steps, titles, results and error messages.
    /// </summary>
    public enum ETranslatorKey
    {
        /// <summary>
        /// DEFAULT is pinned to 0 and every later member is numbered implicitly in declaration
        /// order (ABSOLUTE_VALUE_OF_CONSTANT is 1, ADD_CONSTANTS is 2, and so on), so inserting or
        /// reordering members changes the numeric value of every member after that point.
        /// </summary>
        DEFAULT = 0,
        ABSOLUTE_VALUE_OF_CONSTANT,
        ADD_CONSTANTS,
        ADD_DECIMALS,
        ADD_FRACTIONS,
        ADD_MATRICES,
        ADD_TERMS,
        APPLY_FOIL_METHOD,
        APPLY_QUADRATIC_FORMULA,
        CALCULATE_MATRIX_DETERMINANT,
        COLLECT_TERMS,
        COLLECT_TERMS_IN_OPERATION,
        CONVERT_DECIMALS_TO_FRACTIONS,
        CONVERT_FRACTIONS_TO_DECIMALS,
        CONVERT_IMPROPER_FRACTIONS_TO_PROPER_FRACTIONS,
        CONVERT_PROPER_TO_IMPROPER_FRACTIONS,
        DIVIDE_BOTH_SIDES_BY_CONSTANT,
        DIVIDE_BOTH_SIDES_BY_TERM,
        DIVIDE_BY_CONSTANT,
        DIVIDE_BY_RADICAL,
        DIVIDE_BY_ONE,
        DIVIDE_CONSTANTS,
        DIVIDE_BY_TERM,
        DIVIDE_MATRIX_BY_TERM,
        ELIMINATE_DENOMINATOR_TERM,
        ELIMINATE_GREATEST_COMMON_DENOMINATOR,
        ERROR_A_VALID_EQUATION_MUST_HAVE_A_VARIABLE_TO_SOLVE_FOR,
        ERROR_CANNOT_SIMPLIFY_THE_EXPRESSION_FURTHER,
        ERROR_COMPLEXITY_LIMIT_REACHED,
        ERROR_DIVISION_BY_ZERO,
        ERROR_MAXIMUM_NUMBER_OF_STEPS_REACHED,
        ERROR_THE_EQUATION_IS_INVALID,
        ERROR_THE_EXPRESSION_IS_INVALID,
        ERROR_THE_INPUT_IS_INVALID,
        ERROR_TOO_MANY_EQUALS_SIGNS,
        EQUATION_IS_TOO_LONG,
        EQUATION_TO_SOLVE,
        EXPAND_POLYNOMIALS,
        EXPRESSION_TO_SIMPLIFY,
        FACTOR_FRACTION_BY_DENOMINATOR,
        FACTOR_RADICALS,
        FACTOR_TERM,
        FACTOR_TRINOMIAL,
        FACTOR_VARIABLE,
        FORKED_EQUATION,
        INEQUALITY_NO_SOLUTION_SPECIAL_CASE,
        MOVE_CONSTANTS_TO_RIGHT,
        MOVE_FRACTIONS_WITH_SAME_DENOMINATOR,
        MOVE_NON_RADICAL_TERMS_TO_RIGHT,
        MOVE_TERMS_TO_RIGHT,
        MOVE_TERM_WITH_VARIABLE_TO_LEFT,
        MOVE_TERM_WITH_VARIABLE_TO_RIGHT,
        MOVE_QUANTITY_TO_RIGHT,
        MULTIPLY_BOTH_SIDES_BY_CONSTANT,
        MULTIPLY_BOTH_SIDES_BY_DENOMINATOR,
        MULTIPLY_BOTH_SIDES_BY_MATRIX_INVERSE,
        MULTIPLY_BOTH_SIDES_BY_TERM,
        MULTIPLY_BY_FRACTION_RECIPROCAL,
        MULTIPLY_BY_ZERO,
        MULTIPLY_CONSTANTS,
        MULTIPLY_FRACTIONS,
        MULTIPLY_MATRICES,
        MULTIPLY_MATRIX_BY_TERM,
        MULTIPLY_RADICALS,
        MULTIPLY_TERMS,
        MULTIPLY_USING_DISTRIBUTIVE_PROPERTY,
        NEGATE,
        NEGATE_BOTH_SIDES,
        NEGATE_EXPONENTS,
        NEGATE_TERMS,
        NO_REAL_SOLUTION_CAN_BE_FOUND,
        NO_SOLUTION,
        OOPS_IT_LOOKS_LIKE_DID_NOT_SOLVE_THIS_PROBLEM_CORRECTLY,
        ORDER_TERMS,
        RAISE_BOTH_SIDES_TO_POWER,
        RATIONALIZE_IRRATIONAL_DENOMINATOR,
        RECIPROCATE_BOTH_SIDES,
        REDUCE_RADICALS,
        REMOVE_ABSOLUTE_VALUE,
        REMOVE_ZERO_TERMS,
        SCALE_FRACTIONS_BY_LEAST_COMMON_MULTIPLE_OF_DENOMINATORS,
        SEPARATE_RADICAL_TERMS,
        SIMPLIFY_EXPONENTS,
        SIMPLIFY_FRACTION_EXPONENTS,
        SIMPLIFY_FRACTION_NEGATIVE_SIGNS,
        SOLVE_FOR_VARIABLE,
        TAKE_SQUARE_ROOT_OF_BOTH_SIDES,
        SOLUTION_STEPS,
        SPLIT_FRACTION,
        SQUARE_BOTH_SIDES,
        SUBSTITUTE_VARIABLE_WITH_EXPRESSION,
        SUBTRACT_CONSTANTS,
        SWAP_BOTH_SIDES_OF_EQUATION,
        SYSTEM_OF_EQUATIONS,
        THE_EQUATION_HAS_AN_IMAGINARY_SOLUTION,
        THE_SOLUTION_IS_ALL_REAL_NUMBERS,
        SIMPLIFY,
        ISOLATE_VARIABLE_ON_CRITICAL_VALUE,
        SUBTRACT_BOTH_SIDES,
    }

    /// <summary>
    /// Values are single bits so they can be combined with | and tested with &amp; or HasFlag.
    /// </summary>
    [Flags]
    public enum ECourseFlags
    {
        NONE = 0,
        PRE_ALGEBRA = 1,
        ALGEBRA1 = 2,
        ALGEBRA2 = 4,
        GEOMETRY = 8,
        PRE_CALCULUS = 16,
        /// <summary>
        /// CALCULUS is not a bit of its own: ALGEBRA1 | PRE_CALCULUS is 2 | 16 = 18, so any value
        /// that has both of those bits set also tests as containing CALCULUS.
        /// </summary>
        CALCULUS = ALGEBRA1 | PRE_CALCULUS,
        /// <summary>
        /// 1 | 2 | 4 | 8 | 16 = 31; the bits of CALCULUS are already inside this value.
        /// </summary>
        ALL = PRE_ALGEBRA | ALGEBRA1 | ALGEBRA2 | GEOMETRY | PRE_CALCULUS
    }

    public partial class ErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Defaults to ETranslatorKey.DEFAULT (0) when not assigned.
        /// </summary>
        public ETranslatorKey ErrorKey { get; set; }
    }

    public delegate void ErrorEventHandler(object sender, ErrorEventArgs e);

    /// <summary>
    /// Relations other than equality; LESS_THAN is 0, so an unassigned ERelation reads as
    /// LESS_THAN.
    /// </summary>
    public enum ERelation
    {
        LESS_THAN,
        LESS_THAN_OR_EQUAL_TO,
        GREATER_THAN,
        GREATER_THAN_OR_EQUAL_TO,
        NOT_EQUAL_TO,
    }

    public partial class ForkEquationArgs : EventArgs
    {
        /// <summary>
        /// The equation text handed to a fork-equation handler.
        /// </summary>
        public string Equation { get; set; }
    }

    public delegate void ForkEquationHandler(object sender, ForkEquationArgs e);

    /// <summary>
    /// MINIMUM is 0, so an unassigned verbosity level reads as MINIMUM.
    /// </summary>
    public enum EVerbosityLevel
    {
        MINIMUM, FULL
    }
}
