/*
 * Models an equation as a left and a right expression tree, along with the event-argument types
 * that carry step changes, errors and forks to subscribers. CEquation hands most of its work to
 * its two CExpression sides and joins them with a relation: display strings, MathML, copying,
 * validation, collecting variables, dirty marking and depth updates. Subclasses can change the
 * relation through GetRelationAsMathMlOperator, RelationIsTrue and SwapRelation. RaiseChangedEvent
 * stores the step's rule name in Rule before it notifies listeners, so Rule holds the last
 * reported step. FixCommonErrors, GetVariables, HasSolution, HasVariable, RelationIsTrue and
 * UpdateDepth use both sides without null checks, so both expressions must be set before they are
 * called; the other members guard against a missing side.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Dalrania.MathSolver.Interfaces;
using Dalrania.MathSolver.Operations;
using Dalrania.MathSolver.Nodes;

namespace Dalrania.MathSolver
{
    public partial class ChangedEventArgs : EventArgs
    {
        public ETranslatorKey RuleName
        {
            get; set;
        }
        public string RuleString
        {
            get; set;
        }
        public bool Notification
        {
            get; set;
        }
        public bool ShowEquation
        {
            get; set;
        }
        /// <summary>
        /// A public field rather than a property; the constructor starts it at MINIMUM.
        /// </summary>
        public EVerbosityLevel eVerbosityLevel;

        public bool MakeDirty
        {
            get;
            set;
        }

        /// <summary>
        /// With these defaults a raised change is not a notification, is shown with its equation,
        /// has MakeDirty set and uses minimum verbosity, so callers only assign what differs.
        /// </summary>
        public ChangedEventArgs()
        {
            Notification = false;
            ShowEquation = true;
            eVerbosityLevel = EVerbosityLevel.MINIMUM;
            MakeDirty = true;
        }
    }

    public partial class ErrorEventArgs : EventArgs
    {
        public ETranslatorKey Error
        {
            get; set;
        }
    }

    public partial class ForkEquationArgs : EventArgs
    {
        public CEquation equation
        {
            get; set;
        }
        public int equationNum
        {
            get; set;
        }
    }

    public class CEquation
    {
        public event ChangedEventHandler Changed;
        public event ErrorEventHandler Error;
        public event ForkEquationHandler Fork;

        public CExpression ExpressionLeft { get; set; }
        public CExpression ExpressionRight { get; set; }
        /// <summary>
        /// Filled only by BackupExpressionRight and left null until that is called.
        /// </summary>
        public CExpression ExpressionRightBeforeConversionToDecimals { get; private set; }
        /// <summary>
        /// Set to true only by CheckForErrors, when both sides exist and both report valid; false
        /// on construction and cleared again by Reset.
        /// </summary>
        public bool IsValid { get; private set; }

        public bool IsSolvingEquation { get; set; }

        public bool HasCandidateAnswers { get; set; }
        public bool InternalChangeOnly { get; set; }
        public CVariable VariableToSolveFor { get; set; }
        public ETranslatorKey Rule { get; set; }
        public bool RelationIsDirty { get; set; }

        public CEquation()
        {
            IsValid = false;
            IsSolvingEquation = false;
            InternalChangeOnly = false;
        }

        // Deep Copies expression right into a hidden attribute so that after the spaces and number rules are applied
        // we can show the current display string in our steps and have one step that shows the conversion from repeating
        // decimals to fractions.
        public void BackupExpressionRight()
        {
            ExpressionRightBeforeConversionToDecimals = ExpressionRight.DeepCopy();
        }

        /// <summary>
        /// Adds the node counts of whichever sides are present, so an equation with neither side
        /// gives 0.
        /// </summary>
        public int CountNodes()
        {
            int count = 0;
            if (ExpressionLeft != null)
            {
                count += ExpressionLeft.CountNodes();
            }
            if (ExpressionRight != null)
            {
                count += ExpressionRight.CountNodes();
            }
            return count;
        }

        /// <summary>
        /// Clears solving state and the rule but keeps both expressions and VariableToSolveFor;
        /// HasCandidateAnswers is left as it was.
        /// </summary>
        public void Reset()
        {
            IsValid = false;
            IsSolvingEquation = false;
            RelationIsDirty = false;
            Rule = ETranslatorKey.DEFAULT;
            InternalChangeOnly = false;
        }
        /// <summary>
        /// "=" is only written when both sides exist, so a lone side prints as just that
        /// expression; left "x+1" and right "3" give "x+1=3". This text always uses "=", whatever
        /// GetRelationAsMathMlOperator returns.
        /// </summary>
        public virtual string BuildDisplayString()
        {
            StringBuilder builder = new StringBuilder();
            if (ExpressionLeft != null)
            {
                builder.Append(ExpressionLeft.BuildDisplayString());
                if (ExpressionRight != null)
                {
                    builder.Append("=");
                }

            }
            if (ExpressionRight != null)
            {
                builder.Append(ExpressionRight.BuildDisplayString());
            }
            return builder.ToString();
        }

        public void BuildMathML(ref HtmlAgilityPack.HtmlDocument doc,
                                ref HtmlAgilityPack.HtmlNode htmlParentNode,
                                CNode parent)
        {
            // Without a right side the equation renders as a bare expression, with no mrow wrapper
            // and no relation operator; with neither side nothing is appended.
            if (ExpressionRight == null)
            {
                if (ExpressionLeft != null)
                {
                    ExpressionLeft.BuildMathML(ref doc, ref htmlParentNode, null);
                }
                return;
            }
            // From here on ExpressionLeft is used without a check, so it must be set whenever
            // ExpressionRight is.
            HtmlAgilityPack.HtmlNode htmlrow = doc.CreateElement("mrow");
            ExpressionLeft.BuildMathML(ref doc, ref htmlrow, null);
            HtmlAgilityPack.HtmlNode htmleq = doc.CreateElement("mo");
            htmleq.InnerHtml = GetRelationAsMathMlOperator();
            // The relation is coloured only when it changed in this step and step colouring is
            // switched on in the config; UpdateDepth clears RelationIsDirty.
            if (RelationIsDirty && CMathSolver.Config.ColorStepChanges)
            {
                htmleq.Attributes.Add("color", "#83B2DB");

            }
            else
            {
                htmleq.Attributes.Add("color", "black");
            }
            htmlrow.AppendChild(htmleq);
            ExpressionRight.BuildMathML(ref doc, ref htmlrow, null);
            htmlParentNode.AppendChild(htmlrow);
        }




        /// <summary>
        /// Copies both sides, the solve variable and Rule. Event subscribers, IsValid, the other
        /// flags and the backed-up right side are not carried over, so the copy starts invalid and
        /// with no listeners.
        /// </summary>
        public virtual CEquation DeepCopy()
        {
            CEquation equation = new CEquation();
            if (ExpressionLeft != null)
            {
                equation.ExpressionLeft = ExpressionLeft.DeepCopy();
            }

            if (ExpressionRight != null)
            {
                equation.ExpressionRight = ExpressionRight.DeepCopy();
            }
            if (VariableToSolveFor != null)
            {
                equation.VariableToSolveFor = VariableToSolveFor.Clone() as CVariable;
            }
            equation.Rule = Rule;
            return equation;
        }

        public void CheckForErrors()
        {
            // A missing side makes the equation invalid; otherwise both sides must report valid.
            if (ExpressionLeft == null || ExpressionRight == null)
            {
                IsValid = false;
            }
            else
            {
                IsValid = ExpressionLeft.IsValid() && ExpressionRight.IsValid();
            }
        }

        // Fixes common errors in the equations
        public void FixCommonErrors()
        {
            this.ExpressionLeft.FixMultiNodeOpWithSingleChild();
            this.ExpressionRight.FixMultiNodeOpWithSingleChild();
        }

        protected virtual string GetRelationAsMathMlOperator()
        {
            return "=";
        }

        /// <summary>
        /// Starts from the left side's list and appends each right-side variable that Contains does
        /// not find, so a variable on both sides appears once; left {x} and right {x, y} give {x,
        /// y}.
        /// </summary>
        public List<CVariable> GetVariables()
        {
            List<CVariable> variables = ExpressionLeft.GetVariables();
            List<CVariable> tmp = ExpressionRight.GetVariables();
            foreach (CVariable v in tmp)
            {
                if (!variables.Contains(v))
                {
                    variables.Add(v);
                }
            }
            return variables;
        }

        public bool HasVariables()
        {
            return GetVariables().Count > 0;
        }

        /// <summary>
        /// Rule is assigned before the handlers run, so a handler reading Rule already sees this
        /// step's rule; the assignment happens even when nobody is subscribed.
        /// </summary>
        public virtual void RaiseChangedEvent(ChangedEventArgs changedEventArgs)
        {
            Rule = changedEventArgs.RuleName;
            if (Changed != null)
            {
                Changed(this, changedEventArgs);
            }

        }

        public virtual void RaiseErrorEvent(ErrorEventArgs errorEventArgs)
        {
            if (Error != null)
            {
                Error(this, errorEventArgs);
            }
        }

        public virtual void RaiseForkEvent(ForkEquationArgs forkEquationArgs)
        {
            if (Fork != null)
            {
                Fork(this, forkEquationArgs);
            }
        }

        /// <summary>
        /// Returns false when either side has no root, when the registered division-by-zero visitor
        /// reports true, or when a named solve variable appears on neither side; otherwise true.
        /// </summary>
        public bool HasSolution()
        {
            if (ExpressionLeft.RootNode == null || ExpressionRight.RootNode == null)
            {
                return false;
            }
            // The roots are checked first, so the visitor and the HasVariable calls below always
            // see non-null roots.
            if (RuleRegistry.Instance.ApplyVisitor("CDivisionByZeroVisitor", this))
            {
                return false;
            }

            // If the variable we're trying to solve for hasn't been specified by the user, it likely doesn't need to exist (i.e trig problem), so don't exit early here
            if (VariableToSolveFor != null && VariableToSolveFor.Name != "" &&
                !ExpressionLeft.RootNode.HasVariable(VariableToSolveFor) &&
                !ExpressionRight.RootNode.HasVariable(VariableToSolveFor))
            {
                return false;
            }
            return true;
        }

        public bool HasVariable(CVariable variable)
        {
            return ExpressionLeft.HasVariable(variable) || ExpressionRight.HasVariable(variable);
        }

        //Subclasses will override this
        public virtual bool RelationIsTrue()
        {
            // Compares the two sides' display text, so sides that print differently count as
            // unequal even when their values match; an invalid side gives false.
            if (!ExpressionLeft.IsValid() || !ExpressionRight.IsValid())
            {
                return false;
            }
            string sLeftDisplay = ExpressionLeft.BuildDisplayString();
            string sRightDisplay = ExpressionRight.BuildDisplayString();
            return sLeftDisplay == sRightDisplay;
        }

        public void ClearRules()
        {
            if (ExpressionLeft != null)
            {
                ExpressionLeft.ClearRule();
            }
            if (ExpressionRight != null)
            {
                ExpressionRight.ClearRule();
            }
        }

        /// <summary>
        /// Marks only root nodes whose expression and root both exist; pass false to clear the
        /// marks.
        /// </summary>
        public void SetDirtyRecursive(bool bDirty = true)
        {
            if (ExpressionLeft != null &&
                ExpressionLeft.RootNode != null)
            {
                ExpressionLeft.RootNode.SetDirtyRecursive(bDirty);
            }
            if (ExpressionRight != null &&
                ExpressionRight.RootNode != null)
            {
                ExpressionRight.RootNode.SetDirtyRecursive(bDirty);
            }
        }

        /// <summary>
        /// Exchanges the two expression references only; it does not call SwapRelation.
        /// </summary>
        public virtual void SwapExpressions()
        {
            CExpression temp = ExpressionLeft;
            ExpressionLeft = ExpressionRight;
            ExpressionRight = temp;
        }
        /// <summary>
        /// Empty because "=" reads the same both ways; subclasses can override it to flip their
        /// relation.
        /// </summary>
        public virtual void SwapRelation()
        {
        }

        /// <summary>
        /// Besides restarting depth numbering at 0 on each side's root, this clears
        /// RelationIsDirty; both expressions must be non-null.
        /// </summary>
        public void UpdateDepth()
        {
            RelationIsDirty = false;
            if (ExpressionLeft.RootNode != null)
            {
                ExpressionLeft.RootNode.UpdateDepth(0);
            }
            if (ExpressionRight.RootNode != null)
            {
                ExpressionRight.RootNode.UpdateDepth(0);
            }
        }
    }
}
