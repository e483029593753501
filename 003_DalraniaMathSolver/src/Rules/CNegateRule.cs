/*
 * Runs the negate visitor over each side of an equation, then flattens nested sums with the
 * addition collector. A visible change is raised only when some side's display text actually
 * changed, with multiplication signs ignored in the comparison. The DisplayRule flag is shared
 * between the equation and expression overloads of Apply, and Reset restores it.
 */
using System;
using Dalrania.MathSolver;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Interfaces;
using Dalrania.MathSolver.Operations;
using Dalrania.MathSolver.Visitors;

namespace Dalrania.MathSolver.Rules
{
    public class CNegateRule : CRule
    {
        public CNegateRule()
        {
            TranslatorKey = ETranslatorKey.NEGATE;
            CourseFlags = (ECourseFlags)15;
        }

        /// <summary>
        /// DisplayRule must be restored here because Apply(CExpression) can only switch it off.
        /// </summary>
        public override void Reset()
        {
            DisplayRule = true;
        }

        public override bool Apply(CEquation equation)
        {
            // The non-short-circuit | makes the right side get processed even when the left side
            // has already changed.
            if (Apply(equation.ExpressionLeft) | Apply(equation.ExpressionRight))
            {
                if (DisplayRule)
                {
                    RaiseChangedEvent(equation, true);
                }
                else
                {
                   // When the visitor changed structure but not text, for example only '*' signs,
                   // the change is flagged as internal instead of being shown.
                   equation.InternalChangeOnly = true;
                }
                return true;
            }

            return false;
        }

        public override bool Apply(CExpression expression)
        {
            string oldString = expression.BuildDisplayString().Replace("*", "");
            if (RuleRegistry.Instance.ApplyVisitor<CNegateVisitor>(expression))
            {
                string newString = expression.BuildDisplayString().Replace("*", "");
                if(oldString == newString)
                {
                    // Once either side keeps the same text, DisplayRule stays false for the whole
                    // equation until Reset is called.
                    DisplayRule = false;
                }

                var visitor = VisitorRegistry.Instance.GetVisitor("CAdditionCollectorVisitor");
                if (visitor != null)
                {
                    // The rebuilt tree replaces the root. If no collector visitor is registered,
                    // nested sums are left as they are.
                    expression.RootNode = expression.RootNode.Accept(visitor) as CNode;
                }

                return true;
            }

            return false;
        }
    }
}
