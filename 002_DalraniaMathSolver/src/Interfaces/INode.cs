/*
 * Node contract: visitor acceptance returning a node, and a test for a given variable.
 */
using Dalrania.MathSolver.Nodes;

namespace Dalrania.MathSolver.Interfaces
{
    public interface INode
    {
        CNode Accept(INodeVisitor nodeVisitor);
        bool HasVariable(CVariable variable);
    }
}
