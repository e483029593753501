/*
 * Factors the common variables out of a sum on the left side of an equation. When the right side
 * is zero, it also splits the factored product into two equations, one per factor. Apply first
 * works out whether the right side is a zero number or a term with a zero coefficient, then calls
 * SimplifyGreatestCommonFactor, which rewrites the left expression as a product: the common-factor
 * term first, the reduced sum second. In the zero case, Apply deep-copies the equation twice, sets
 * each copy's left side to one child of that product, and raises a fork event for each copy that
 * still holds the variable being solved for. It then marks the original equation as no longer
 * solving.
 */
using System.Collections.Generic;
using System.Linq;
using Dalrania.MathSolver;
using Dalrania.MathSolver.Operations;
using Dalrania.MathSolver.Interfaces;
using Dalrania.MathSolver.Nodes;

namespace Dalrania.MathSolver.Rules
{
    public class CFactorTermRule : CRule
    {
        public CFactorTermRule()
        {
            TranslatorKey = ETranslatorKey.FACTOR_TERM;
            CourseFlags = (ECourseFlags)15;
        }

        public override bool Apply(CEquation equation)
        {
            var exprLeft = equation.ExpressionLeft;
            var exprRight = equation.ExpressionRight;

            // rightConstant stays null unless the right side is a bare number or a term. A term
            // contributes its coefficient, so a right side such as 0x also counts as zero.
            CNumber rightConstant = exprRight.RootNode as CNumber;

            if (exprRight.RootNode is CTerm)
            {
                rightConstant = (exprRight.RootNode as CTerm).Coefficient;
            }

            if (rightConstant != null && rightConstant.FloatEquals(0))
            {
                // If factoring fails here, the else branch is not tried and the method returns
                // false. SimplifyGreatestCommonFactor changes nothing on failure, so no partial
                // rewrite is left behind.
                if (SimplifyGreatestCommonFactor(exprLeft))
                {
                    exprLeft.RootNode.SetDirtyRecursive(true);
                    RaiseChangedEvent(equation, true);
                 
                    // Use equation.DeepCopy() to make copies
                    // Solve equation 1
                    CEquation newEquation = equation.DeepCopy();
                    // Children[0] is the common-factor term from SimplifyGreatestCommonFactor, so
                    // for x(x + 3) = 0 this copy becomes x = 0.
                    newEquation.ExpressionLeft.RootNode = newEquation.ExpressionLeft.RootNode.Children[0];
                    // A copy whose factor lacks the solve-for variable is dropped without a fork.
                    if (newEquation.HasVariable(CMathSolver.VariableToSolveFor))
                    {
                        var f = new ForkEquationArgs();
                        f.equation = newEquation;
                        f.equationNum = 1;
                        equation.RaiseForkEvent(f);
                    }

                    // Solve equation 2
                    CEquation newEquation2 = equation.DeepCopy();
                    // Children[1] is the reduced sum, so the same example gives x + 3 = 0 in this
                    // copy.
                    newEquation2.ExpressionLeft.RootNode = newEquation2.ExpressionLeft.RootNode.Children[1];
                    if (newEquation2.HasVariable(CMathSolver.VariableToSolveFor))
                    {
                        var f = new ForkEquationArgs();
                        f.equation = newEquation2;
                        f.equationNum = 2;
                        equation.RaiseForkEvent(f);
                    }

                    // Only the forked copies carry on solving; the original equation stops here.
                    equation.IsSolvingEquation = false;

                    return true;
                }
            }
            else if (SimplifyGreatestCommonFactor(exprLeft))
            {
                exprLeft.RootNode.SetDirtyRecursive(true);
                RaiseChangedEvent(equation, true);
                return true;
            }

            return false;
        }

        public bool SimplifyGreatestCommonFactor(CExpression expression)
        {
            CNode rootNode = expression.RootNode;

            // Only sums with at least two operands can have a common factor pulled out.
            if (rootNode is CAddOperation && rootNode.Children.Count > 1)
            {
                CAddOperation add = rootNode as CAddOperation;
                var term = add.Children[0] as CTerm;
                List<CVariable> variableFactors = new List<CVariable>();

                // Get the first factors
                if (term != null && add.Children.Count > 1)
                {
                    // Candidates are clones of the first operand's variables with power forced to
                    // 1, so the original term is untouched and x^2 yields candidate x. If the
                    // first operand is not a term, the list stays empty and nothing is factored.
                    foreach (var var in term.Variables)
                    {
                        CVariable variableFactor = var.Clone() as CVariable;
                        variableFactor.Power = 1;
                        variableFactors.Add(variableFactor);
                    }
                }

                // Each later operand filters the candidate list, and the loop stops early once it
                // is empty. For x^2y + 3xz the candidates x and y shrink to just x, because the
                // second operand fails HasVariable for y.
                for (int i = 1; i < add.Children.Count && variableFactors.Count > 0; i++)
                {
                    term = add.Children[i] as CTerm;

                    if (term == null)
                    {
                        // A non-term operand aborts with false before any node has been changed.
                        return false;
                    }

                    // j advances only when nothing was removed, because RemoveAt shifts the next
                    // candidate into slot j.
                    for (int j = 0; j < variableFactors.Count; )
                    {
                        if (term.HasVariable(variableFactors[j]) == false)
                        {
                            variableFactors.RemoveAt(j);
                        }
                        else
                        {
                            j++;
                        }
                    }
                }

                if (variableFactors.Count > 0)
                {
                    for (int i = 0; i < add.Children.Count; i++)
                    {
                        // This cast needs no check. Operands 1 onward were proven to be terms by
                        // the filter loop, and operand 0 must be a term or no candidates would
                        // exist.
                        term = add.Children[i] as CTerm;
                        for (int j = 0; j < variableFactors.Count; j++)
                        {
                            term.FactorVariable(variableFactors[j]);
                        }
                    }

                    CMultiplyOperation multiply = new CMultiplyOperation();
                    // The common-factor term receives only variables. Numeric factors shared by
                    // the operands are not pulled out by this method.
                    CTerm gcf = new CTerm();
                    for (int i = 0; i < variableFactors.Count; i++)
                    {
                        gcf.Variables.Add(variableFactors[i]);
                    }
                    // The factor term must be appended before the sum, because Apply reads
                    // Children[0] as the factor and Children[1] as the sum.
                    multiply.Append(gcf);
                    multiply.Append(add);

                    expression.RootNode = multiply;

                    return true;
                }
            }

            return false;
        }
    }
}
