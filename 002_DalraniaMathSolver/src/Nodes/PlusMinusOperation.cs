using Dalrania.MathSolver.Interfaces;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Nodes
{
}
