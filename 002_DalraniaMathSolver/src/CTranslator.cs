/*
 * Maps each ETranslatorKey to the text shown for solver steps, labels and messages. The
 * constructor fills a single dictionary in one of two modes. Encode mode stores a placeholder
 * built from each key's integer value, while the other mode stores fixed English text. Translate
 * only looks a key up, so any key that will be asked for must have been added by the chosen mode.
 * In encode mode the keys come from reflection over the enum through GetEnumValues, so they follow
 * the enum; the English table lists its keys by hand.
 */
using System.Collections.Generic;
using System;

namespace Dalrania.MathSolver
{
	/// <summary>
	/// Holds no state besides the dictionary, which is filled once in the constructor.
	/// </summary>
	public class CTranslator
	{
		/// <summary>
		/// Public and mutable, so other code can read, add or replace entries after construction;
		/// Translate reads whatever the dictionary holds at call time.
		/// </summary>
		public Dictionary<ETranslatorKey, string> m_Dictionary;
		/// <summary>
		/// bEncode picks the mode for the whole instance; the only way to change the entries
		/// afterwards is by editing m_Dictionary directly.
		/// </summary>
		public CTranslator (bool bEncode) 
		{
			m_Dictionary = new Dictionary<ETranslatorKey, string>();
			if (bEncode) {
				// GetEnumValues returns boxed ints, and the foreach casts each one back to
				// ETranslatorKey. If two enum names shared one value, Add would throw
				// ArgumentException on the repeat and stop construction.
				foreach (ETranslatorKey item in MobileExtensions.GetEnumValues(typeof(ETranslatorKey))) {
					// The placeholder is the key's integer in braces: a key whose value is 7 maps
					// to "{7}".
					m_Dictionary.Add(item, "{" + (int) item + "}");
				}
			} else {
				// Each key is added once with a literal. Add throws ArgumentException if a key
				// appears twice, so a repeated line here would make the constructor fail.
				m_Dictionary.Add (ETranslatorKey.ABSOLUTE_VALUE_OF_CONSTANT						,"Absolute Value of Constant"			);
				m_Dictionary.Add (ETranslatorKey.ADD_CONSTANTS 									,"Add Constants"						);
				m_Dictionary.Add (ETranslatorKey.ADD_DECIMALS 									,"Add Decimals"							);
				m_Dictionary.Add (ETranslatorKey.ADD_FRACTIONS 									,"Add Fractions"						);
				m_Dictionary.Add (ETranslatorKey.ADD_MATRICES 									,"Add Matrices"							);
				m_Dictionary.Add (ETranslatorKey.ADD_TERMS 										,"Add Terms"							);
				m_Dictionary.Add (ETranslatorKey.APPLY_FOIL_METHOD 								,"Apply FOIL Method"					);
				m_Dictionary.Add (ETranslatorKey.APPLY_QUADRATIC_FORMULA						,"Apply Quadratic Formula"				);
				m_Dictionary.Add (ETranslatorKey.CALCULATE_MATRIX_DETERMINANT					,"Calculate Matrix Determinant"			);
				m_Dictionary.Add (ETranslatorKey.COLLECT_TERMS 									,"Collect Term"							);
				m_Dictionary.Add (ETranslatorKey.COLLECT_TERMS_IN_OPERATION						,"Collect Terms in Operation"			);
				m_Dictionary.Add (ETranslatorKey.CONVERT_DECIMALS_TO_FRACTIONS					,"Convert Decimals to Fractions"		);
				m_Dictionary.Add (ETranslatorKey.CONVERT_FRACTIONS_TO_DECIMALS					,"Convert Fractions to Decimals"		);
				m_Dictionary.Add (ETranslatorKey.CONVERT_IMPROPER_FRACTIONS_TO_PROPER_FRACTIONS	,"Convert Improper Fractions to Proper Fractions");
				m_Dictionary.Add (ETranslatorKey.CONVERT_PROPER_TO_IMPROPER_FRACTIONS			,"Convert Proper to Improper Fractions"	);
				m_Dictionary.Add (ETranslatorKey.DIVIDE_BOTH_SIDES_BY_CONSTANT					,"Divide Both Sides by Constant"		);
				m_Dictionary.Add (ETranslatorKey.DIVIDE_BOTH_SIDES_BY_TERM						,"Divide Both Sides by Term"			);
				m_Dictionary.Add (ETranslatorKey.DIVIDE_BY_CONSTANT								,"Divide by Constant"					);
				m_Dictionary.Add (ETranslatorKey.DIVIDE_BY_ONE 									,"Divide by One"						);
				m_Dictionary.Add (ETranslatorKey.DIVIDE_BY_RADICAL								,"Divide by Radical"					);
				m_Dictionary.Add (ETranslatorKey.DIVIDE_BY_TERM									,"Divide by Term"						);
				m_Dictionary.Add (ETranslatorKey.DIVIDE_MATRIX_BY_TERM							,"Divide Matrix by Term"				);
				m_Dictionary.Add (ETranslatorKey.DIVIDE_CONSTANTS 								,"Divide Constants"						);
				m_Dictionary.Add (ETranslatorKey.ELIMINATE_DENOMINATOR_TERM						,"Eliminate Denominator Term"			);
				m_Dictionary.Add (ETranslatorKey.ELIMINATE_GREATEST_COMMON_DENOMINATOR			,"Eliminate Greatest Common Denominator");
				// Error entries carry the "Error:" prefix inside the stored text, so Translate
				// returns them with that prefix already in place.
				m_Dictionary.Add (ETranslatorKey.ERROR_A_VALID_EQUATION_MUST_HAVE_A_VARIABLE_TO_SOLVE_FOR	,"Error: A valid equation must have a variable to solve for!");
				m_Dictionary.Add (ETranslatorKey.ERROR_CANNOT_SIMPLIFY_THE_EXPRESSION_FURTHER	,"Error: Cannot simplify the expression further!");
				m_Dictionary.Add (ETranslatorKey.ERROR_COMPLEXITY_LIMIT_REACHED					,"Error: The complexity limit has been reached!");
				m_Dictionary.Add (ETranslatorKey.ERROR_DIVISION_BY_ZERO							,"Error: Divison by Zero");
				m_Dictionary.Add (ETranslatorKey.ERROR_MAXIMUM_NUMBER_OF_STEPS_REACHED			,"Error: Maximum number of steps reached!");
				m_Dictionary.Add (ETranslatorKey.ERROR_THE_EQUATION_IS_INVALID					,"Error: The equation is invalid!");
				m_Dictionary.Add (ETranslatorKey.ERROR_THE_EXPRESSION_IS_INVALID				,"Error: The expression is invalid!");
				m_Dictionary.Add (ETranslatorKey.ERROR_THE_INPUT_IS_INVALID						,"Error: The input is invalid!");
				m_Dictionary.Add (ETranslatorKey.ERROR_TOO_MANY_EQUALS_SIGNS					,"Error: Too many equals signs!");
				// This key has no ERROR_ prefix in its name, but its text still begins with
				// "Error:" like the entries above.
				m_Dictionary.Add (ETranslatorKey.EQUATION_IS_TOO_LONG							,"Error: Equation is too long!");
				// EQUATION_TO_SOLVE, EXPRESSION_TO_SIMPLIFY and SOLUTION_STEPS hold label text
				// rather than the name of a solving action.
				m_Dictionary.Add (ETranslatorKey.EQUATION_TO_SOLVE								,"Equation to Solve"					);
				m_Dictionary.Add (ETranslatorKey.EXPAND_POLYNOMIALS								,"Expand Polynomials"					);
				m_Dictionary.Add (ETranslatorKey.EXPRESSION_TO_SIMPLIFY							,"Expression to Simplify"				);
				m_Dictionary.Add (ETranslatorKey.FACTOR_RADICALS								,"Factor Radicals"						);
				m_Dictionary.Add (ETranslatorKey.FACTOR_TERM									,"Factor Term"							);
				m_Dictionary.Add (ETranslatorKey.FACTOR_TRINOMIAL								,"Factor Trinomial"						);
				m_Dictionary.Add (ETranslatorKey.FACTOR_FRACTION_BY_DENOMINATOR				,"Factor Fraction by Denominator"		);
				m_Dictionary.Add (ETranslatorKey.FACTOR_VARIABLE								,"Factor Variable"						);
				// The text keeps its trailing space, and Translate returns it unchanged.
				m_Dictionary.Add (ETranslatorKey.FORKED_EQUATION								,"Forked Equation "						);
				m_Dictionary.Add (ETranslatorKey.INEQUALITY_NO_SOLUTION_SPECIAL_CASE			,"Inequality No Solution Special Case"	);
				m_Dictionary.Add (ETranslatorKey.MOVE_CONSTANTS_TO_RIGHT						,"Move Constants to Right"				);
				m_Dictionary.Add (ETranslatorKey.MOVE_FRACTIONS_WITH_SAME_DENOMINATOR			,"Move Fractions with Same Denominator"	);
				m_Dictionary.Add (ETranslatorKey.MOVE_NON_RADICAL_TERMS_TO_RIGHT				,"Move Non-Radical Terms to Right"		);
				m_Dictionary.Add (ETranslatorKey.MOVE_TERMS_TO_RIGHT							,"Move Terms to Right"					);
				m_Dictionary.Add (ETranslatorKey.MOVE_TERM_WITH_VARIABLE_TO_LEFT				,"Move Term with Variable to Left"		);
				m_Dictionary.Add (ETranslatorKey.MOVE_TERM_WITH_VARIABLE_TO_RIGHT				,"Move Term with Variable to Right"		);
				m_Dictionary.Add (ETranslatorKey.MOVE_QUANTITY_TO_RIGHT							,"Move Quantity to Right"				);
				m_Dictionary.Add (ETranslatorKey.MULTIPLY_BOTH_SIDES_BY_CONSTANT				,"Multiply Both Sides by Constant"		);
				m_Dictionary.Add (ETranslatorKey.MULTIPLY_BOTH_SIDES_BY_DENOMINATOR				,"Multiply Both Sides by Denominator"	);
				m_Dictionary.Add (ETranslatorKey.MULTIPLY_BOTH_SIDES_BY_MATRIX_INVERSE			,"Multiply Both Sides by Matrix Inverse");
				m_Dictionary.Add (ETranslatorKey.MULTIPLY_BOTH_SIDES_BY_TERM					,"Multiply Both Sides by Term"			);
				m_Dictionary.Add (ETranslatorKey.MULTIPLY_BY_FRACTION_RECIPROCAL				,"Multiply by Fraction Reciprocal"		);
				m_Dictionary.Add (ETranslatorKey.MULTIPLY_BY_ZERO								,"Multiply by Zero"						);
				m_Dictionary.Add (ETranslatorKey.MULTIPLY_CONSTANTS								,"Multiply Constants"					);
				m_Dictionary.Add (ETranslatorKey.MULTIPLY_FRACTIONS								,"Multiply Fractions"					);
				m_Dictionary.Add (ETranslatorKey.MULTIPLY_MATRICES								,"Multiply Matrices"					);
				m_Dictionary.Add (ETranslatorKey.MULTIPLY_MATRIX_BY_TERM						,"Multiply Matrix by Term"				);
				m_Dictionary.Add (ETranslatorKey.MULTIPLY_RADICALS								,"Multiply Radicals"					);
				m_Dictionary.Add (ETranslatorKey.MULTIPLY_TERMS 								,"Multiply Terms"						);
				m_Dictionary.Add (ETranslatorKey.MULTIPLY_USING_DISTRIBUTIVE_PROPERTY			,"Multiply Using Distributive Property"	);
				m_Dictionary.Add (ETranslatorKey.NEGATE 										,"Negate"								);
				m_Dictionary.Add (ETranslatorKey.NEGATE_BOTH_SIDES								,"Negate Both Sides"					);
				m_Dictionary.Add (ETranslatorKey.NEGATE_EXPONENTS								,"Negate Exponents"						);
				m_Dictionary.Add (ETranslatorKey.NEGATE_TERMS									,"Negate Terms"							);
				// These result messages are full sentences ending in punctuation, unlike the
				// title-case step names around them.
				m_Dictionary.Add (ETranslatorKey.NO_REAL_SOLUTION_CAN_BE_FOUND					,"No real solution can be found."		);
				m_Dictionary.Add (ETranslatorKey.NO_SOLUTION									,"There is no solution to this problem.");
				m_Dictionary.Add (ETranslatorKey.OOPS_IT_LOOKS_LIKE_DID_NOT_SOLVE_THIS_PROBLEM_CORRECTLY	,"Oops, it looks like I did not solve this problem correctly!");
				m_Dictionary.Add (ETranslatorKey.ORDER_TERMS 									,"Order Terms"							);
				m_Dictionary.Add (ETranslatorKey.RAISE_BOTH_SIDES_TO_POWER						,"Raise Both Sides to Power"			);
				m_Dictionary.Add (ETranslatorKey.RATIONALIZE_IRRATIONAL_DENOMINATOR				,"Rationalize Irrational Denominator"	);
				m_Dictionary.Add (ETranslatorKey.RECIPROCATE_BOTH_SIDES							,"Reciprocate Both Sides"				);
				m_Dictionary.Add (ETranslatorKey.REDUCE_RADICALS								,"Reduce Radicals"						);
				m_Dictionary.Add (ETranslatorKey.REMOVE_ABSOLUTE_VALUE							,"Remove Absolute Value"				);
				m_Dictionary.Add (ETranslatorKey.REMOVE_ZERO_TERMS								,"Remove Zero Terms"					);
				m_Dictionary.Add (ETranslatorKey.SCALE_FRACTIONS_BY_LEAST_COMMON_MULTIPLE_OF_DENOMINATORS,"Scale Fractions By Least Common Multiple of Denominators");
				m_Dictionary.Add (ETranslatorKey.SEPARATE_RADICAL_TERMS							,"Separate Radical Terms"				);
				m_Dictionary.Add (ETranslatorKey.SIMPLIFY_EXPONENTS								,"Simplify Exponents"					);
				m_Dictionary.Add (ETranslatorKey.SIMPLIFY_FRACTION_EXPONENTS					,"Simplify Fraction Exponents"			);
				m_Dictionary.Add (ETranslatorKey.SIMPLIFY_FRACTION_NEGATIVE_SIGNS				,"Simplify Fraction Negative Signs"		);
				m_Dictionary.Add (ETranslatorKey.SOLVE_FOR_VARIABLE								,"Solve for Variable"					);
				m_Dictionary.Add (ETranslatorKey.TAKE_SQUARE_ROOT_OF_BOTH_SIDES					,"Take Square Root of Both Sides"		);
				m_Dictionary.Add (ETranslatorKey.SOLUTION_STEPS									,"Soltuion Steps"						);
				m_Dictionary.Add (ETranslatorKey.SPLIT_FRACTION									,"Split Fraction" 						);
				m_Dictionary.Add (ETranslatorKey.SQUARE_BOTH_SIDES								,"Square Both Sides of Equation"		);
				m_Dictionary.Add (ETranslatorKey.SUBSTITUTE_VARIABLE_WITH_EXPRESSION			,"Substitute Variable with Expression"	);
				m_Dictionary.Add (ETranslatorKey.SUBTRACT_CONSTANTS								,"Subtract Constants"					);
				m_Dictionary.Add (ETranslatorKey.SWAP_BOTH_SIDES_OF_EQUATION					,"Swap Both Sides of Equation"			);
				m_Dictionary.Add (ETranslatorKey.SYSTEM_OF_EQUATIONS							,"System of Equations"					);
				m_Dictionary.Add (ETranslatorKey.THE_EQUATION_HAS_AN_IMAGINARY_SOLUTION		,"The equation has an imaginary solution!");
				m_Dictionary.Add (ETranslatorKey.THE_SOLUTION_IS_ALL_REAL_NUMBERS				,"The solution is all real numbers."	);
				// The last few entries break alphabetical order; the order of the Add calls has no
				// effect on lookups.
				m_Dictionary.Add (ETranslatorKey.SIMPLIFY										,"Simplify"								);
				m_Dictionary.Add (ETranslatorKey.ISOLATE_VARIABLE_ON_CRITICAL_VALUE			,"Isolate Variable on Critical Value"	);
				m_Dictionary.Add (ETranslatorKey.SUBTRACT_BOTH_SIDES							,"Subtract Both Sides"					);

			}
		}
		/// <summary>
		/// Translate the specified key.
		/// </summary>
		/// <param name="eTranslatorKey">E translator key.</param>
		public string Translate(ETranslatorKey eTranslatorKey)
		{
			// The indexer throws KeyNotFoundException for a key the chosen mode did not add. In
			// encode mode every enum value is present; in English mode only the keys listed in the
			// constructor are present.
			return m_Dictionary [eTranslatorKey];
		}
	}
}
