/*
 * Solves inequations on top of the equation solver and turns the solved state into a text answer.
 * AcceptProblem lets the base class take the string; when the string parses as an inequation, it
 * replaces Equation with that inequation and sets it up. GetResult answers "true" or "false" when
 * there is no variable to solve for. It merges exactly two forked inequations into one range or
 * into "*" for all real numbers, and otherwise joins the distinct answers of the forks with commas
 * or falls back to the whole inequation.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Visitors;

namespace Dalrania.MathSolver.ProblemSolvers
{
    public class CInequationSolver : CEquationSolver
    {
        public CInequationSolver()
        {
        }

        public override void AcceptProblem(string sInequation)
        {
            base.AcceptProblem(sInequation);
            CInequation cInequation = CInequation.Create(sInequation, CMathSolver.ExpressionBuilder);
            if (cInequation != null)
            {
                Equation = cInequation;
                SetupEquation(Equation);
            }
        }

        /// <summary>
        /// Compares the right-hand sides of the first two inequations as doubles. A number node
        /// gives its value directly, and anything else is evaluated by CNumberEvaluatorVisitor. For
        /// right sides 5 and 2 it returns true. The list must hold at least two entries.
        /// </summary>
        private bool IsExpressionGreaterThan(List<CInequation> inequations)
        {
            double value = 0;
            double num = 0;
            if (inequations[0].ExpressionRight.RootNode is CNumber)
            {
                value = (inequations[0].ExpressionRight.RootNode as CNumber).Value;
            }
            else
            {
                CNumberEvaluatorVisitor cNumberEvaluatorVisitor = new CNumberEvaluatorVisitor();
                inequations[0].ExpressionRight.RootNode.Accept(cNumberEvaluatorVisitor);
                value = cNumberEvaluatorVisitor.Result;
            }
            if (inequations[1].ExpressionRight.RootNode is CNumber)
            {
                num = (inequations[1].ExpressionRight.RootNode as CNumber).Value;
            }
            else
            {
                CNumberEvaluatorVisitor cNumberEvaluatorVisitor1 = new CNumberEvaluatorVisitor();
                inequations[1].ExpressionRight.RootNode.Accept(cNumberEvaluatorVisitor1);
                num = cNumberEvaluatorVisitor1.Result;
            }
            return (value > num ? true : false);
        }

        public override string GetResult()
        {
            // An invalid inequation is never solved, so there is no variable and no answer.
            if (!Equation.IsValid)
                return string.Empty;
            // An empty variable name means there is nothing to solve for, so only the truth of the
            // relation is reported.
            if (CMathSolver.VariableToSolveFor.Name == "")
            {
                if (!Equation.RelationIsTrue())
                {
                    return "false";
                }
                return "true";
            }
            List<string> strs = new List<string>();
            // Each fork still being solved contributes one answer string. Duplicates and empty
            // strings are dropped, and the order of first appearance is kept.
            if (base._ForkedEquations.Count > 0)
            {
                List<CInequation> cInequations = new List<CInequation>();
                for (int i = 0; i < base._ForkedEquations.Count; i++)
                {
                    CEquation item = base._ForkedEquations[i];
                    if (item.IsSolvingEquation)
                    {
                        string str = string.Empty;
                        // For an inequation, the whole fork is shown, such as x>2, and kept for
                        // the range merge below. The else branch handles a plain equation and
                        // drops candidate answers, or a 0, that do not satisfy the original
                        // equation.
                        if (Equation as CInequation != null)
                        {
                            str = (item as CInequation).BuildDisplayString();
                            cInequations.Add(item as CInequation);
                        }
                        else
                        {
                            if (Equation.HasCandidateAnswers && (item.ExpressionRightBeforeConversionToDecimals == null || !base.IsSolution(base._OriginalEquation, item.ExpressionRightBeforeConversionToDecimals.RootNode)))
                            {
                                continue;
                            }
                            str = item.ExpressionRight.BuildDisplayString();
                            if (str == "0" && !base.IsSolution(base._OriginalEquation, item.ExpressionRight.RootNode))
                            {
                                continue;
                            }
                        }
                        if (!strs.Contains(str) && !(str == string.Empty))
                        {
                            strs.Add(str);
                        }
                    }
                    else if (base.SolutionIsAllRealNumbers && !strs.Contains("*"))
                    {
                        // A fork that stopped solving adds "*" once when the solution is all real
                        // numbers.
                        strs.Add("*");
                    }
                }
                StringBuilder stringBuilder = new StringBuilder();
                // Two forks are read as two bounds on the variable, with their right sides a and
                // b. When the original contains "<", both bounds must hold: x<a together with x>b,
                // where a is not above b, leaves no number, so the answer is empty, as for x<2 and
                // x>5.
                if (cInequations.Count == 2)
                {
                    if (_OriginalEquation.BuildDisplayString().Contains("<"))
                    {
                        if (!IsExpressionGreaterThan(cInequations) && cInequations[0].IsLessThan() && cInequations[1].IsGreaterThan())
                        {
                            return "";
                        }
                        if (!IsExpressionGreaterThan(cInequations) && cInequations[0].IsGreaterThan() && cInequations[1].IsLessThan())
                        {
                            // For x>2 and x<5 this writes 2, then the first fork's relation
                            // swapped so it reads from the bound side, then x, the second relation
                            // and 5, giving 2<x<5. SwapRelation changes that fork itself.
                            stringBuilder.Append(cInequations[0].ExpressionRight.BuildDisplayString());
                           cInequations[0].SwapRelation();
                            stringBuilder.Append(cInequations[0].GetRelationAsString());
                            stringBuilder.Append(cInequations[0].ExpressionLeft.BuildDisplayString());
                            stringBuilder.Append(cInequations[1].GetRelationAsString());
                            stringBuilder.Append(cInequations[1].ExpressionRight.BuildDisplayString());
                            return stringBuilder.ToString();
                        }
                        else if (IsExpressionGreaterThan(cInequations) && cInequations[0].IsLessThan() && cInequations[1].IsGreaterThan())
                        {
                            // For x<5 and x>2, the lower bound comes from the second fork and the
                            // first fork's relation is used on both sides, giving 2<x<5.
                            stringBuilder.Append(cInequations[1].ExpressionRight.BuildDisplayString());
                            stringBuilder.Append(cInequations[0].GetRelationAsString());
                            stringBuilder.Append(cInequations[0].ExpressionLeft.BuildDisplayString());
                            stringBuilder.Append(cInequations[0].GetRelationAsString());
                            stringBuilder.Append(cInequations[0].ExpressionRight.BuildDisplayString());
                            return stringBuilder.ToString();
                        }
                    }
                    else if (IsExpressionGreaterThan(cInequations) && cInequations[0].IsLessThan() && cInequations[1].IsGreaterThan() || !IsExpressionGreaterThan(cInequations) && cInequations[0].IsGreaterThan() && cInequations[1].IsLessThan())
                    {
                        // Without "<" in the original, bounds that together reach every number,
                        // such as x<5 with x>2, or x>2 with x<5, give "*".
                        return "*";
                    }
                }
                // Cases not matched above fall through to the comma-separated list.
                for (int j = 0; j < strs.Count; j++)
                {
                    if (j > 0)
                    {
                        stringBuilder.Append(",");
                    }
                    stringBuilder.Append(strs[j]);
                }
                return stringBuilder.ToString();
            }
            // Without forks, the answer is "*" for all real numbers, empty when unresolved or
            // without a solution, and otherwise the whole inequation.
            if (base.SolutionIsAllRealNumbers)
            {
                return "*";
            }
            if (!base.IsResolved() || !this.Equation.HasSolution())
            {
                return "";
            }
            return this.Equation.BuildDisplayString();
        }
    }
}
