/*
 * Decides whether an equation can go one step further by undoing a power on its left side. If it
 * can, it rewrites both sides in place, marks the equation as having candidate answers and raises
 * the changed event. The left side's root alone picks the path. A power node there is either
 * matched against an equal fractional power on the right, or removed by raising the right side to
 * the reciprocal exponent. A left sum or product of radicals gets both sides squared.
 * TranslatorKey is instance state that the branches reassign to label the step, and Apply returns
 * false whenever no branch rewrites the equation.
 */
using System;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Rules
{
    /// <summary>
    /// This rule takes an equation with a radical or a power greater than 1 on one or both of the sides,
    /// does an un-do operation on it, which is to take it to both sides. It takes the form of x^2=n, x^3=n.
    /// </summary>
    public class CRaiseBothSidesToPower : CRule
    {
        public CRaiseBothSidesToPower()
        {
            // This is the default step label; Apply reassigns it in some branches, so after a call
            // it holds whatever the last branch set.
            TranslatorKey = ETranslatorKey.RAISE_BOTH_SIDES_TO_POWER;
            CourseFlags = ECourseFlags.ALGEBRA1 | ECourseFlags.ALGEBRA2;
        }

        //raises both sides to a power when:
        // 1. one side has a radical or a fractional power (both sides must have a radical)
        public override bool Apply(CEquation equation)
        {
            var expLeft = equation.ExpressionLeft;
            var expRight = equation.ExpressionRight;

            //check for situations where one of the sides has a radical or a fractional exponent
            //situation #1, the left side has a radical
            if (expLeft.RootNode is CRadicalOperation)
            {
                var leftexpRadical = expLeft.RootNode as CRadicalOperation;
                if (expRight.RootNode is CRadicalOperation)
                {
                    var rightexpRadical = expRight.RootNode as CRadicalOperation;

                    //whole number exponents on both sides are left as they are
                    if (( leftexpRadical.Exponent.IsWholeNumber() && rightexpRadical.Exponent.IsWholeNumber()) )
                    {
                    }
                    //situation #5
                    else if (leftexpRadical.Exponent is CDivideOperation && rightexpRadical.Exponent is CDivideOperation)
                    {
                        var de = leftexpRadical.Exponent as CDivideOperation;
                        var es = rightexpRadical.Exponent as CDivideOperation;

                        var a = de.BuildDisplayString();
                        var b = es.BuildDisplayString();
                        // The fractional exponents are compared by their display strings, so both
                        // must render identically; for example, x^(1/3) = y^(1/3) becomes x = y.
                        if (a == b)
                        {
                            equation.ExpressionLeft.RootNode = leftexpRadical.Base;
                            equation.ExpressionRight.RootNode = rightexpRadical.Base;
                            equation.ExpressionLeft.RootNode.SetDirtyRecursive();
                            equation.ExpressionRight.RootNode.SetDirtyRecursive();

                            // Every rewrite in this rule sets HasCandidateAnswers, since raising
                            // both sides to a power can yield values that do not satisfy the
                            // original equation.
                            equation.HasCandidateAnswers = true;
                            TranslatorKey = ETranslatorKey.RAISE_BOTH_SIDES_TO_POWER;
                            RaiseChangedEvent(equation);
                            return true;
                        }
                    }
                }
                else if (leftexpRadical.Exponent is CDivideOperation)
                {
                    // Only the left side has a fractional power. The left becomes its bare base,
                    // and the old right root is raised to the reciprocal exponent; for example,
                    // x^(1/2) = 3 becomes x = 3 raised to the reciprocal of 1/2.
                    var exp = (leftexpRadical.Exponent as CDivideOperation);
                    var exponent = new CRadicalOperation();
                    exponent.Base = expRight.RootNode;
                    exponent.Exponent = exp.GetReciprocal();
                    expLeft.RootNode = leftexpRadical.Base;
                    expRight.RootNode = exponent;
                    equation.HasCandidateAnswers = true;

                    // The whole equation is marked dirty here, because both sides now have new
                    // roots.
                    equation.SetDirtyRecursive();
                    // The label is SQUARE_BOTH_SIDES only when the new exponent is a plain number
                    // that compares equal to 2. Any other exponent, numeric or not, keeps
                    // RAISE_BOTH_SIDES_TO_POWER.
                    if (exponent.Exponent.IsNumber())
                    {
                        if (exponent.Exponent.GetAsNumber().CompareTo(2) == 0)
                        {
                            TranslatorKey = ETranslatorKey.SQUARE_BOTH_SIDES;
                        }
                        else 
                            TranslatorKey = ETranslatorKey.RAISE_BOTH_SIDES_TO_POWER;
                    }
                    else TranslatorKey = ETranslatorKey.RAISE_BOTH_SIDES_TO_POWER;
                    RaiseChangedEvent(equation);
                    return true;
                }
            }
            else 
            {
            // With no power at the left root, only a left sum or a left product can lead to
            // squaring both sides.
            if (expLeft.RootNode is CAddOperation)
            {
                // A left side whose Rule is SUBTRACT_BOTH_SIDES is left alone by this rule.
                if (expLeft.Rule == ETranslatorKey.SUBTRACT_BOTH_SIDES)
                    return false;
                var condition = true;
                // Every summand must be a radical or contain one. A single summand without one
                // makes condition false; the loop keeps running, but the result is already
                // decided.
                foreach (var node in expLeft.RootNode.Children)
                {
                    if (node is CRadicalOperation || node.HasRadical())
                        continue;
                    condition = false;
                }
                if (!condition)
                    return false;
                

                // Both sides are squared by wrapping each old root in a new power node with
                // exponent 2, giving (left)^2 = (right)^2.
                var operation = new CRadicalOperation();
                operation.Base = expLeft.RootNode;
                operation.Exponent = new CNumber(2L);
                expLeft.RootNode = operation;

                var operation2 = new CRadicalOperation();
                operation2.Base = expRight.RootNode;
                operation2.Exponent = new CNumber(2L);
                expRight.RootNode = operation2;
                equation.HasCandidateAnswers = true;
                RaiseChangedEvent(equation);
                return true;
            }
                // situation 2.5
                #region
                else if (expLeft.RootNode is CMultiplyOperation)
                {
                    // Every factor must itself be a CRadicalOperation, and any factor that is not
                    // makes condition false. A radical whose Exponent contains variables ends the
                    // rule at once with false.
                    var condition = true;
                    foreach (var node in expLeft.RootNode.Children)
                    {
                        var op = node as CRadicalOperation;
                        if (op == null)
                            condition = false;
                        // for the case of 4sqrt [x]
                        else if (op.Exponent.HasVariables())
                            return false;
                    }
                    if (!condition)
                        return false;

                    // Squaring works as in the sum branch, wrapping each side's old root in a
                    // power node with exponent 2.
                    var operation = new CRadicalOperation();
                    operation.Base = expLeft.RootNode;
                    operation.Exponent = new CNumber(2L);
                    expLeft.RootNode = operation;

                    var operation2 = new CRadicalOperation();
                    operation2.Base = expRight.RootNode;
                    operation2.Exponent = new CNumber(2L);
                    expRight.RootNode = operation2;
                    equation.HasCandidateAnswers = true;
                    RaiseChangedEvent(equation);
                    return true;
                }
                #endregion
            }
            // Reached when the left side fits no branch, or when both sides carry powers whose
            // exponents are neither both whole numbers nor matching fractions.
            return false;
        }
    }
}
