/*
 * Provides Insert, which takes an equation string and an ip string; its body does nothing.
 */
namespace Dalrania.MathSolver
{
    public class CDataRepository
    {
        public void Insert(string sEquation, string ip)
        {
        }
    }
}
