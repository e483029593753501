/*
 * Defines the visitor contract for CNode trees: one Visit overload per node type, each returning a
 * CNode, plus read-only state callers can check after a visit.
 */
namespace Dalrania.MathSolver.Interfaces
{
    using Dalrania.MathSolver.Nodes;
    using Dalrania.MathSolver.Operations;

    #region public interface INodeVisitor

    /// <summary>
    /// Visitor pattern interface for CNode subclasses.
    /// </summary>
    public interface INodeVisitor
    {
        /// <summary>
        /// True if the last call to Visit changed the node tree.
        /// </summary>
        bool Changed { get; }

        bool InternalChangeOnly { get; }

        EVerbosityLevel VerbosityLevel { get; }  

        CNode Visit(CAbsValueOperation absValueOperation);
        CNode Visit(CAddOperation addOperation);
        CNode Visit(CDeterminantOperation determinantOperation);
        CNode Visit(CDivideOperation divideOperation);
        CNode Visit(CMultiplyOperation multiplyOperation);
        CNode Visit(CNegateOperation negateOperation);
        CNode Visit(CRadicalOperation exponentOperation);
        CNode Visit(CProperFractionOperation properFraction);
        CNode Visit(CVariable variable);

        /// <summary>
        /// Overloads are chosen by the argument's compile-time type, so a call with an argument
        /// typed as CNode, or a node type lacking its own overload, lands here.
        /// </summary>
        CNode Visit(CNode node);
        CNode Visit(CTerm term);
        CNode Visit(CDecimal dec);        
        CNode Visit(CMatrix matrix);
    }

   #endregion //public interface INodeVisitor

}
