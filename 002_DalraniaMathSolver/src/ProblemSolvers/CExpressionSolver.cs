/*
 * Simplifies one expression step by step and writes the steps to the solver's writer. The
 * expression comes from parsing the problem string or is handed in ready-made, and ReplaceVariable
 * can swap a variable for a parsed expression before solving. Solve first checks for division by
 * zero, then calls SimplifyExpression in a loop. Each call applies the first rule in a fixed list
 * that changes the expression, so every pass is one step. After the loop a short fixed sequence of
 * finishing rules runs once each. GetResult and OutputHtmlResults give the final expression unless
 * an error was flagged or the expression is invalid.
 */
using System;
using System.Collections.Generic;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Rules;
using Dalrania.MathSolver.Visitors;

namespace Dalrania.MathSolver.ProblemSolvers
{
    public class CExpressionSolver : CProblemSolver
    {
        /// <summary>
        /// Deep copy of _Expression, taken before the first step and again after each applied one;
        /// Reset clears it.
        /// </summary>
        private CExpression _PrevExpression;

        private CExpression _Expression;

        public CExpressionSolver()
        {
        }

        public override void AcceptProblem(string sProblem)
        {
            _Expression = CMathSolver.ExpressionBuilder.BuildExpression(sProblem);
            base.AcceptProblem(sProblem);
        }

        /// <summary>
        /// Sets the expression directly; unlike AcceptProblem, it does not call base.AcceptProblem.
        /// </summary>
        public void AcceptExpression(CExpression expression)
        {
            _Expression = expression;
        }

        public override int CountNodes()
        {
            if (_Expression != null)
            {
                return _Expression.CountNodes();
            }
            return 0;
        }

        public override string GetResult()
        {
            // An empty string means there is no answer: nothing is loaded, an error was flagged
            // (for example a division by zero or an exception in Solve), or the expression fails
            // validation.
            if (_Expression == null || base.HasError || !_Expression.IsValid())
            {
                return "";
            }
            return _Expression.BuildDisplayString();
        }

        public override List<CVariable> GetVariables()
        {
            if (_Expression != null)
            {
                return _Expression.GetVariables();
            }
            return new List<CVariable>();
        }

        public override List<List<CVariable>> GetVariablesByEquation()
        {
            // Holds one inner list per expression, so the result has a single list, or no list
            // when nothing is loaded.
            List<List<CVariable>> lists = new List<List<CVariable>>();
            if (_Expression != null)
            {
                lists.Add(_Expression.GetVariables());
            }
            return lists;
        }

        public override void OutputHtmlResults()
        {
            // Depths are recomputed from the root before the error check, so they are set even
            // when no answer is written.
            _Expression.RootNode.UpdateDepth(0);
            if (base.HasError || !_Expression.IsValid())
            {
                return;
            }
            _Writer.AppendExpression("Answer: ", _Expression);
        }

        public override void PrintProblem(bool bShowHeader = true)
        {
            // With the header, the expression is written as an h2 under the EXPRESSION_TO_SIMPLIFY
            // label, with step index -1 rather than a step number.
            if (bShowHeader)
            {
                _Writer.AppendExpression(_Expression, -1, ETranslatorKey.EXPRESSION_TO_SIMPLIFY, "h2");
                return;
            }
            _Writer.AppendExpression(_Expression);
        }

        public override bool ReplaceVariable(string sVariable, string sNode)
        {
            if (sNode == null)
            {
                return false;
            }
            // The replacement text is parsed into its own expression, and its root is the node the
            // visitor puts in place of the named variable. The visitor's result becomes the new
            // root.
            CExpression cExpression = CMathSolver.ExpressionBuilder.BuildExpression(sNode);
            CReplaceVariableVisitor visitor = VisitorRegistry.Instance.GetVisitor<CReplaceVariableVisitor>();
            visitor.VariableToReplace = new CVariable(sVariable);
            visitor.ReplaceWithNode = cExpression.RootNode;
            if (_Expression != null)
            {
                _Expression.RootNode = _Expression.RootNode.Accept(visitor);
            }
            // The flag is set and true is returned even when no expression is loaded. Solve uses
            // the flag to write the changed problem before its steps.
            base.DidReplaceVariables = true;
            return true;
        }

        public override void Reset()
        {
            base.Reset();
            _Expression = null;
            _PrevExpression = null;
        }

        /// <summary>
        /// Applies at most one simplification rule per call. The long condition uses short-circuit
        /// ||, so rules are tried in the listed order, and the first one that reports a change ends
        /// the search; later rules wait for a later call. The order therefore decides which step is
        /// shown first: multiplication by zero is tried before any arithmetic, and proper fractions
        /// become improper ones before the fraction rules further down the list. Returns false only
        /// when no listed rule applies, which ends the loop in Solve.
        /// </summary>
        public static bool SimplifyExpression(CExpression expression)
        {
            // Both flags are cleared so that afterwards they describe only the rule applied in
            // this call. Solve reads InternalChangeOnly to decide whether to write the step.
            expression.Changed = false;
            expression.InternalChangeOnly = false;
            expression.FixMultiNodeOpWithSingleChild();
            if (RuleRegistry.Instance.ApplyVisitor("CMultiplyByZeroVisitor", expression) || RuleRegistry.Instance.ApplyVisitor("COrderByPowerVisitor", expression) || RuleRegistry.Instance.ApplyVisitor("CProperToImproperFractionVisitor", expression) || RuleRegistry.Instance.Apply("CNegateRule", expression, null) || RuleRegistry.Instance.Apply("CAddConstantsRule", expression, null) || RuleRegistry.Instance.ApplyVisitor("ZeroTermRemovalVisitor", expression) || RuleRegistry.Instance.ApplyVisitor("CNumberDivisionVisitor", expression) || RuleRegistry.Instance.ApplyVisitor("CNumberMultiplicationVisitor", expression) || RuleRegistry.Instance.ApplyVisitor("CRemoveAbsoluteValueVisitor", expression) || RuleRegistry.Instance.ApplyVisitor("CDecimalAdditionVisitor", expression) || RuleRegistry.Instance.ApplyVisitor("CAddMatricesVisitor", expression) || RuleRegistry.Instance.ApplyVisitor("CCalculateMatrixDeterminantVisitor", expression) || RuleRegistry.Instance.Apply("CFactorPolynomialRule", expression, null) || RuleRegistry.Instance.ApplyVisitor("CNegativeExponentEvaluator", expression) || RuleRegistry.Instance.ApplyVisitor("CDivideByTermVisitor", expression) || RuleRegistry.Instance.ApplyVisitor("CDivideMatrixByTermVisitor", expression) || RuleRegistry.Instance.Apply("CMultiplyTermsRule", expression, new CMuliplyTermsRuleConfig() { MultiplyRadicals = true }) || RuleRegistry.Instance.ApplyVisitor("CMultiplyMatrixByMatrixVisitor", expression) || RuleRegistry.Instance.ApplyVisitor("CMultiplyMatrixByTermVisitor", expression) || RuleRegistry.Instance.Apply("CApplyFoilMethod", expression, null) || RuleRegistry.Instance.Apply("CExponentEvaluatorRule", expression, new CExponentEvaluatorRuleConfig() { SimplifyTermWithVariable = true }) || RuleRegistry.Instance.Apply("CSeparateRadicalTermsRule", expression, null) || RuleRegistry.Instance.ApplyVisitor("CFractionMultiplicationVisitor", expression) || RuleRegistry.Instance.ApplyVisitor("CAddTermsVisitor", expression) || RuleRegistry.Instance.Apply("CFractionAdditionRule", expression, null) || RuleRegistry.Instance.ApplyVisitor("CNegateTermVisitor", expression) || RuleRegistry.Instance.Apply("CMultiplyUsingDistributivePropertyRule", expression, null) || RuleRegistry.Instance.ApplyVisitor("CAdditionCollectorVisitor", expression) || RuleRegistry.Instance.ApplyVisitor("CFractionDivisionVisitor", expression) || RuleRegistry.Instance.ApplyVisitor("CScaleFractionsByLeastCommonMultipleOfDenominatorsVisitor", expression) || RuleRegistry.Instance.ApplyVisitor("CGreatestCommonDivisorVisitor", expression) || RuleRegistry.Instance.ApplyVisitor("CFractionNegativeSignVisitor", expression) || RuleRegistry.Instance.ApplyVisitor("CDecimalToFractionVisitor", expression) || RuleRegistry.Instance.ApplyVisitor("CFractionExponentVisitor", expression) || RuleRegistry.Instance.Apply("CExpandPolynomialsRule", expression, null) || RuleRegistry.Instance.Apply("CMultiplyRadicalsRule", expression, null) || RuleRegistry.Instance.ApplyVisitor("CEliminateDenominatorTermVisitor", expression) || RuleRegistry.Instance.ApplyVisitor("CRationalizeIrrationalDenominatorVisitor", expression) || RuleRegistry.Instance.Apply("CFactorRadicalsRule", expression, null) || RuleRegistry.Instance.ApplyVisitor("CReduceRadicalVisitor", expression))
            {
                // Runs after whichever rule applied, as part of the same step; its own return
                // value is ignored.
                RuleRegistry.Instance.ApplyVisitor("CMultiplicationCollectorVisitor", expression);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes the steps and stops at 100 shown steps, more than 200 nodes, or a division by
        /// zero. Any exception ends solving with the steps written so far and no answer.
        /// </summary>
        public override void Solve(CVariable variable)
        {
            try
            {
                // Nothing is written, not even the heading, when no expression is loaded.
                if (_Expression == null)
                {
                    return;
                }
                _Writer.AppendText("Solution Steps", "h2");
                // After ReplaceVariable, the problem is written again so the steps start from the
                // substituted form.
                if (base.DidReplaceVariables)
                {
                    PrintProblem(true);
                }
                if (!_Expression.IsValid())
                {
                    _Writer.AppendError(ETranslatorKey.ERROR_THE_EXPRESSION_IS_INVALID);
                    return;
                }
                _PrevExpression = _Expression.DeepCopy();
                int num = 0;
                // Division by zero is checked before any step. When it is found, no simplification
                // runs and the else branch writes the error.
                if (!RuleRegistry.Instance.ApplyVisitor("CDivisionByZeroVisitor", _Expression))
                {
                    while (CExpressionSolver.SimplifyExpression(this._Expression))
                    {
                        // After each step, depths are recomputed and dirty marks are cleared, so
                        // the next pass starts from a fresh tree.
                        this._Expression.RootNode.UpdateDepth(0);
                        this._PrevExpression = this._Expression.DeepCopy();
                        // A change marked internal only is applied but not written and does not
                        // advance num, so the 100-step limit counts written steps only.
                        if (!this._Expression.InternalChangeOnly)
                        {
                            // num++ passes the old value, so the first written step is numbered 0.
                            this._Writer.AppendExpression(this._Expression, num++, this._Expression.Rule, "h3");
                        }
                        this._Expression.RootNode.SetDirtyRecursive(false);
                        // The limit is checked after the step is written, so the 100th step
                        // appears before the error.
                        if (num == 100)
                        {
                            this._Writer.AppendError(ETranslatorKey.ERROR_MAXIMUM_NUMBER_OF_STEPS_REACHED);
                            return;
                        }
                        else if (this.CountNodes() > 200)
                        {
                            // Solving stops when CountNodes reports more than 200 nodes after a
                            // step.
                            this._Writer.AppendError(ETranslatorKey.ERROR_COMPLEXITY_LIMIT_REACHED);
                            return;
                        }
                        else if (RuleRegistry.Instance.ApplyVisitor("CDivisionByZeroVisitor", this._Expression))
                        {
                            // Division by zero is checked again after each step, since simplifying
                            // may leave a zero divisor. Finding one flags the error, so GetResult
                            // and OutputHtmlResults give no answer.
                            this._Writer.AppendError(ETranslatorKey.ERROR_DIVISION_BY_ZERO);
                            base.HasError = true;
                            return;
                        }
                    }
                    // These are finishing rules. Each runs once, in this order, and each one that
                    // applies is written as a further numbered step. The step and node limits are
                    // not checked here.
                    this._Expression.ClearRule();
                    this._Expression.FixMultiNodeOpWithSingleChild();
                    if (RuleRegistry.Instance.Apply("CMultiplyRadicalsRule", this._Expression, null))
                    {
                        this._PrevExpression = this._Expression.DeepCopy();
                        this._Writer.AppendExpression(this._Expression, num++, this._Expression.Rule, "h3");
                    }
                    // Exponents are evaluated again with SimplifyTermWithVariable false, where the
                    // loop used true, and the term multiplication below uses MultiplyRadicals
                    // false, where the loop used true.
                    if (RuleRegistry.Instance.Apply<CExponentEvaluatorRule>(this._Expression, new CExponentEvaluatorRuleConfig() { SimplifyTermWithVariable = false }))
                    {
                        this._PrevExpression = this._Expression.DeepCopy();
                        this._Writer.AppendExpression(this._Expression, num++, this._Expression.Rule, "h3");
                    }
                    if (RuleRegistry.Instance.Apply<CMultiplyTermsRule>(this._Expression, new CMuliplyTermsRuleConfig() { MultiplyRadicals = false }))
                    {
                        this._PrevExpression = this._Expression.DeepCopy();
                        this._Writer.AppendExpression(this._Expression, num++, this._Expression.Rule, "h3");
                    }
                    this._Expression.FixMultiNodeOpWithSingleChild();
                    if (RuleRegistry.Instance.ApplyVisitor("CFactorRadicalsVisitor", this._Expression))
                    {
                        this._PrevExpression = this._Expression.DeepCopy();
                        this._Writer.AppendExpression(this._Expression, num++, this._Expression.Rule, "h3");
                    }
                    if (RuleRegistry.Instance.ApplyVisitor("CDivideByTermVisitor", this._Expression))
                    {
                        this._PrevExpression = this._Expression.DeepCopy();
                        this._Writer.AppendExpression(this._Expression, num++, this._Expression.Rule, "h3");
                    }
                    if (RuleRegistry.Instance.ApplyVisitor("CGreatestCommonDivisorVisitor", this._Expression))
                    {
                        this._PrevExpression = this._Expression.DeepCopy();
                        this._Writer.AppendExpression(this._Expression, num++, this._Expression.Rule, "h3");
                    }
                    // The loop turns proper fractions into improper ones, so the mixed form
                    // appears only here, and only when the configuration asks for it. Decimal
                    // conversion, also optional, comes last.
                    if (CMathSolver.Config.ConvertImproperFractionsToProperFractions && RuleRegistry.Instance.ApplyVisitor("CImproperToProperFractionVisitor", this._Expression))
                    {
                        this._PrevExpression = this._Expression.DeepCopy();
                        this._Writer.AppendExpression(this._Expression, num++, this._Expression.Rule, "h3");
                    }
                    if (CMathSolver.Config.ConvertFractionsToDecimals && RuleRegistry.Instance.ApplyVisitor("FractionToDecimalVisitor", this._Expression))
                    {
                        this._PrevExpression = this._Expression.DeepCopy();
                        this._Writer.AppendExpression(this._Expression, num++, this._Expression.Rule, "h3");
                    }
                }
                else
                {
                    this._Writer.AppendError(ETranslatorKey.ERROR_DIVISION_BY_ZERO);
                    base.HasError = true;
                }
            }
            catch (Exception )
            {
                // A partly simplified expression is not an answer.
                base.HasError = true;
                return;
            }
        }
    }
}
