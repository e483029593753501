/*
 * Flags a radical whose base is a negative number and whose exponent is a numeric fraction with a
 * larger denominator than numerator, such as (-4)^(1/2). It does this by setting the inherited
 * Changed flag without changing the node; any other radical has its children visited.
 */
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Visitors
{
    public class CImaginaryNumberVisitor : CNodeVisitor
    {
        public CImaginaryNumberVisitor() : base()
        {
            
        }

        public override Nodes.CNode Visit(CRadicalOperation exponentOp)
        {
            if (exponentOp.Base.IsNumber()
                && true == exponentOp.Base.IsSignNegative()
                && exponentOp.Exponent is CDivideOperation)
            {
                CDivideOperation DivideExponent = exponentOp.Exponent as CDivideOperation;
                if (DivideExponent.Numerator.IsNumber() && DivideExponent.Denominator.IsNumber())
                {
                    // Either part of the exponent may be a plain number or a term; for a term, its
                    // coefficient is what gets compared.
                    Nodes.CNumber Numerator = DivideExponent.Numerator as Nodes.CNumber;
                    if (DivideExponent.Numerator is Nodes.CTerm)
                    {
                        Numerator = (DivideExponent.Numerator as Nodes.CTerm).Coefficient;
                    }
                    Nodes.CNumber Denominator = DivideExponent.Denominator as Nodes.CNumber;
                    if (DivideExponent.Denominator is Nodes.CTerm)
                    {
                        Denominator = (DivideExponent.Denominator as Nodes.CTerm).Coefficient;
                    }

                    // Denominator 2 against numerator 1 passes here, and the radical is returned
                    // without visiting its children.
                    if (Denominator.GreaterThan(Numerator.Value))
                    {
                        Changed = true;
                        return exponentOp;
                    }
                }
            }

            return VisitChildren(exponentOp);
        }
    }
}
