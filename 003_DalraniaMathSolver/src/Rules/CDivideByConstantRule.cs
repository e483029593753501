using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Rules
{
    /// <summary>
    /// Divide Equation by a constant.
    /// </summary>
    public class CDivideByConstantRule : CRule
    {
        #region Construction
        public CDivideByConstantRule()
        {
            TranslatorKey = ETranslatorKey.DIVIDE_BY_CONSTANT;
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
            CVariable var = equation.VariableToSolveFor;

            // The left side must be a product whose first child is a whole number and whose second
            // child is a term holding the variable, as in 4 * (2x) = 8.
            if (!(expLeft.RootNode is CMultiplyOperation) || !expLeft.RootNode.Children[0].IsWholeNumber() || 
                !(expLeft.RootNode.Children[1] is CTerm) || !expLeft.RootNode.Children[1].HasVariable(var))
                return false;

            CMultiplyOperation multiplyNode = expLeft.RootNode as CMultiplyOperation;
            CDivideOperation divideNode = new CDivideOperation();

            divideNode.LeftChild = expRight.RootNode;
            divideNode.RightChild = multiplyNode.Children[0];
            divideNode.SetDirty(true);
            // The new denominator is marked dirty throughout, so later visitors re-examine the
            // divisor moved in from the left side.
            divideNode.Denominator.SetDirtyRecursive(true);

            expRight.RootNode = divideNode;
            // The number leaves the product, so 4 * (2x) = 8 becomes 2x = 8 / 4; any further
            // factors stay beside the term.
            multiplyNode.Children.RemoveAt(0);
            expLeft.RootNode = multiplyNode.Children.Count == 1 ? multiplyNode.Children[0] : multiplyNode;

            RaiseChangedEvent(equation);
            return true;
        }
        #endregion
    }

}
