using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Rules
{
    /// <summary>
    /// Rule to divide both sides of an equation by a term.
    /// </summary>
    public class CDivideBothSidesByTermRule : CRule
    {
        #region Construction
        public CDivideBothSidesByTermRule()
        {
            TranslatorKey = ETranslatorKey.DIVIDE_BOTH_SIDES_BY_TERM;
            CourseFlags = ECourseFlags.ALL;
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Apply rule to an equation.
        /// </summary>
        /// <param name="equation">The equation.</param>
        /// <returns>True if the rule was applied.</returns>
        public override bool Apply(CEquation equation)
        {
            CExpression expLeft = equation.ExpressionLeft;
            CExpression expRight = equation.ExpressionRight;
            // The rule applies only when the left side is a single term holding the variable and
            // the right side is free of the variable. A bare variable with coefficient 1, such as
            // x, is left alone.
            CVariable var = equation.VariableToSolveFor;

            // Error check that the left side of this expression is a term
            if (!(expLeft.RootNode is CTerm))
                return false;

            // Cast this as a term for later use
            CTerm term = expLeft.RootNode as CTerm;

            // Next check that this term has this variable and this side has a coefficient other than 1
            if (!term.HasVariable(var) || ((term.Coefficient.FloatEquals(1.0) && term.Variables.Count == 1) || expRight.HasVariable(var)))
                return false;

            // A coefficient of -1 is left for the negate rules, so here -x = 5 returns false.
            if (!term.Coefficient.FloatEquals(-1))
            {

                CDivideOperation divide = new CDivideOperation();
                divide.LeftChild = expRight.RootNode;
                // ExtractVariable is called before Clone, so the divisor is whatever remains of
                // the term once the variable is taken out. For 3x = 12 that is x = 12 / 3.
                CVariable extracted = term.ExtractVariable(var);
                CTerm divisor = term.Clone() as CTerm;
                divide.RightChild = divisor;
                divide.RightChild.SetDirty(true);
                expLeft.RootNode = extracted;
                expRight.RootNode = divide;
                divide.SetDirty(true);

                // Dividing by a negative reverses an inequality. For -2x < 6 the result is x > 6 /
                // -2, with the relation flipped.
                if (divisor.IsSignNegative())
                {
                    equation.SwapRelation();
                }
            
                RaiseChangedEvent(equation);
                return true;
            }
            return false;
        }
        #endregion
    }

}
