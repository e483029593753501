namespace Dalrania.MathSolver.Nodes
{
    /// <summary>
    /// A named constant such as π: it sits in a term like a variable but is never solved for.
    /// </summary>
    public class CSymbolicConstant : CVariable
    {
        public static readonly CSymbolicConstant PI_SYMBOL = new CSymbolicConstant("π");

        public CSymbolicConstant(string sName)
            : base(sName)
        {
        }

        public override CNode Clone()
        {
            return new CSymbolicConstant(GetName()) { Power = Power };
        }
    }
}
