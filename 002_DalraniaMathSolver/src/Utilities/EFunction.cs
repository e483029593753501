/*
 * Names function kinds; FUNCTION_UNKNOWN is set to -1, so the other five members take 0 through 4.
 */
namespace Dalrania.MathSolver.Utilities
{
    public enum EFunction
    {
        FUNCTION_UNKNOWN = -1,
        FUNCTION_MULTIPLY_NUMBER_BY_NUMBER,
        FUNCTION_DIVIDE_NUMBER_BY_NUMBER,
        FUNCTION_LEAST_COMMON_MULTIPLE,
        FUNCTION_GREATEST_COMMON_FACTOR,
        FUNCTION_FACTORS
    }
}
