/*
 * Character constants for pi and not-equal, the latter joined into matrix inequality strings.
 */
namespace Dalrania.MathSolver
{
    public class MathConstants
    {
        public const char PI_STRING = 'π';
        public const char NOT_EQUAL_STRING = '≠';
    }
}
