/*
 * UNKNOWN is 0, the default of an unset field; EASY to HARD run 1 to 3.
 */
namespace Dalrania.Algebra1.ProblemGenerators
{
    public enum EDifficulty
    {
        UNKNOWN = 0,
        EASY    = 1,
        MEDIUM  = 2,
        HARD    = 3,
    }
}
