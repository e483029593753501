/*
 * Moves one fraction out of a sum on the left side to the right side, when the right side is a
 * single fraction with the same denominator. Like fractions then end up together. Only the first
 * matching child of the sum is moved, and the rule returns right after that single move.
 */
using System.Linq;
using Dalrania.MathSolver.Operations;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Visitors;

namespace Dalrania.MathSolver.Rules
{
    public class CMoveFractionsWithSameDenominatorsRule : CRule
    {
        public CMoveFractionsWithSameDenominatorsRule()
        {
            TranslatorKey = ETranslatorKey.MOVE_FRACTIONS_WITH_SAME_DENOMINATOR;
            CourseFlags = ECourseFlags.ALGEBRA1 | ECourseFlags.GEOMETRY | ECourseFlags.PRE_ALGEBRA;
        }

        public override bool Apply(CEquation equation)
        {
            CExpression expLeft = equation.ExpressionLeft;
            CExpression expRight = equation.ExpressionRight;
            CVariable variable = equation.VariableToSolveFor;

            CAddOperation addRoot = expLeft.RootNode as CAddOperation;
            CDivideOperation rootv = expRight.RootNode as CDivideOperation;

            // 3*x+((-22)/(2))=((2)/(2))*((-1)/(2))
            // -3x + 22/2 = 2/2 * -1/2 == -3x = 2/2 * -1/2 - 22/2

            if(addRoot == null || rootv == null)
            {
                return false;
            }

            for (int i = 0; i < addRoot.Children.Count; i++)
            {
                CDivideOperation divideNode = addRoot.Children[i] as CDivideOperation;

                // must be a division operation
                if (divideNode == null)
                    continue;

                // BuilderEquals compares the two denominator nodes. Children that are not
                // fractions, or whose denominator differs, stay on the left.
                if (false == divideNode.Denominator.BuilderEquals(rootv.Denominator) )
                {
                    continue;
                }

                CAddOperation newRootVal = new CAddOperation();
                newRootVal.Append(expRight.RootNode);

                

                // we are going to negate the node
                // (2 x) + (-22)/2 = (2)/(2)*(-1)/(2)
                CNode negate = new CNegateOperation(addRoot.Children[i]);
                negate.SetDirtyRecursive(true);

                newRootVal.Append(negate);
                expRight.RootNode = newRootVal;
                newRootVal.SetDirty(true);

                // might want to regularize for nodes like this
                // something like a multinodeoperator should bubble up or
                // something
                addRoot.Children.RemoveAt(i);
                if (addRoot.Children.Count == 1)
                {
                    expLeft.RootNode = addRoot.Children[0];
                }

                // notify
                RaiseChangedEvent(equation);
                return true;
            }

            return false;
        }
    }
}
