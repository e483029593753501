using Dalrania.MathSolver;
using Dalrania.MathSolver.Nodes;

namespace Dalrania.MathSolver.Utilities
{
	/// <summary>
	/// Runs one plain number task on A and B, chosen by Function, and returns the result as text.
	/// </summary>
	public class CFunctionsSolver
	{
		/// <summary>
		/// Gets or sets the a.
		/// </summary>
		/// <value>The a.</value>
		public long A { get; set;}
		/// <summary>
		/// Gets or sets the b.
		/// </summary>
		/// <value>The b.</value>
		public long B { get; set;}
		/// <summary>
		/// Gets or sets the function.
		/// </summary>
		/// <value>The function.</value>
		public EFunction Function { get; set;}
		/// <summary>
		/// Initializes a new instance of the <see cref="Dalrania.MathSolver.Utilities.CFunctionsSolver"/> class.
		/// </summary>
		public CFunctionsSolver() {}
		/// <summary>
		/// Solve this instance.
		/// </summary>
		public string Solve() {
			// Any Function value not handled below yields an empty string.
			string answer = string.Empty;
			if (Function == EFunction.FUNCTION_MULTIPLY_NUMBER_BY_NUMBER) {
				// The long product can overflow and wrap without an error, since unchecked
				// arithmetic is the default.
				answer = "" + (A * B);
			} else if (Function == EFunction.FUNCTION_DIVIDE_NUMBER_BY_NUMBER) {
				// Division is done in double, so B equal to zero gives infinity or NaN as text
				// rather than throwing; 7 and 2 give "3.5".
				answer = "" + ((double)A / (double)B);
			} else if (Function == EFunction.FUNCTION_LEAST_COMMON_MULTIPLE) {
				answer = "" + MathUtilities.LeastCommonMultiple (A, B);
			} else if (Function == EFunction.FUNCTION_GREATEST_COMMON_FACTOR) {
				answer = "" + MathUtilities.GreatestCommonDivisor (A, B);
			} else if (Function == EFunction.FUNCTION_FACTORS) {
				// Only A is used for the factor list; B is ignored.
				CNumber cNumberA = new CNumber (A);
				var factors = cNumberA.GetFactors(false);
				string s = "";
				foreach (var factor in factors) {
					s += " " + factor;
				}
				// Each factor is preceded by a space and two spaces follow at the end; for factors
				// 1, 2, 4 the result is " 1 2 4  ".
				answer = s + "  ";
			}
			return answer;

		}
	}
}
