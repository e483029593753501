/*
 * Solves a system of two or three equations by solving one equation for a variable and
 * substituting the result into the others. AcceptProblem splits the input on semicolons and keeps
 * as many equations as the course allows. Solve makes passes over the equations with one shared
 * CEquationSolver. For each equation still being solved, it picks a variable, simplifies the
 * equation until no rule applies, then rewrites every other equation that holds that variable.
 * Step numbers pass between this class and the helper through CurStep. Change handlers attached in
 * SetupEquation carry an all-real-numbers outcome from the helper back to this solver.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Visitors;

namespace Dalrania.MathSolver.ProblemSolvers
{
    public class CSystemOfEquationsSolver : CProblemSolver
    {
        private CSystemOfEquations _SystemOfEquations;

        /// <summary>
        /// Created anew by Solve and reused for every equation. SetupEquation and
        /// ClearEquationHandlers attach it to, and detach it from, one equation at a time.
        /// </summary>
        private CEquationSolver _EquationSolver;

        public CSystemOfEquationsSolver()
        {
        }

        public void AcceptSystemOfEquations(CSystemOfEquations systemOfEquations)
        {
            this._SystemOfEquations = systemOfEquations;
        }

        public override void AcceptProblem(string sProblem)
        {
            this._sProblem = sProblem;
            CSystemOfEquations cSystemOfEquation = new CSystemOfEquations();
            string[] strArrays = sProblem.Split(new char[] { ';' });
            // Courses up to ALGEBRA1 take two equations and any course above it takes three. Parts
            // beyond that are dropped, so "x+y=3;x-y=1;z=2" keeps only the first two at ALGEBRA1.
            int nEquationCount = CMathSolver.Config.Course <= ECourseFlags.ALGEBRA1 ? 2 : 3;
            strArrays = strArrays.Take<string>(nEquationCount).ToArray<string>();
            string[] strArrays1 = strArrays;
            for (int i = 0; i < (int)strArrays1.Length; i++)
            {
                string str = strArrays1[i];
                cSystemOfEquation.AddInput(str);
            }
            this.AcceptSystemOfEquations(cSystemOfEquation);
        }

        /// <summary>
        /// Undoes SetupEquation for one equation: the helper drops its handlers, and this solver
        /// stops listening for changes.
        /// </summary>
        private void ClearEquationHandlers(CEquation equation)
        {
            this._EquationSolver.ClearHandlers(equation);
            equation.Changed -= new ChangedEventHandler(this.equation_Changed);
        }

        public override int CountNodes()
        {
            int num = 0;
            foreach (CEquation _Equation in this._SystemOfEquations.Equations)
            {
                num += _Equation.CountNodes();
            }
            return num;
        }

        public override string GetResult()
        {
            // "*" stands for all real numbers. An empty string means an equation has lost a side's
            // root, so no answer is given.
            if (this._SystemOfEquations == null)
            {
                return "";
            }
            if (base.SolutionIsAllRealNumbers)
            {
                return "*";
            }
            List<string> results = new List<string>();
            foreach (CEquation _Equation in this._SystemOfEquations.Equations)
            {
                if (_Equation.ExpressionLeft.RootNode == null || _Equation.ExpressionRight.RootNode == null)
                {
                    return "";
                }
                results.Add(_Equation.BuildDisplayString());
            }
            // Sorting makes the answer independent of equation order: x=2 and y=1 give "x=2,y=1"
            // whichever comes first.
            results.Sort();
            return string.Join(",", results);
        }

        public override List<CVariable> GetVariables()
        {
            if (this._SystemOfEquations != null)
            {
                return this._SystemOfEquations.GetVariables();
            }
            return new List<CVariable>();
        }

        public override List<List<CVariable>> GetVariablesByEquation()
        {
            // Keeps one variable list per equation, as the system reports them; the result is
            // empty when no system is loaded.
            List<List<CVariable>> lists = new List<List<CVariable>>();
            if (this._SystemOfEquations != null)
            {
                lists = this._SystemOfEquations.GetVariablesByEquation();
            }
            return lists;
        }

        public override void Reset()
        {
            base.Reset();
            this._SystemOfEquations = null;
            this._EquationSolver = null;
        }

        private void equation_Changed(object sender, ChangedEventArgs e)
        {
            // Only ever sets the flag; nothing here clears it again, and Solve returns as soon as
            // it is set.
            if (this._EquationSolver.SolutionIsAllRealNumbers)
            {
                base.SolutionIsAllRealNumbers = true;
            }
        }
        /// <summary>
        /// True while any equation is still marked as being solved; Solve's outer loop runs on
        /// this.
        /// </summary>
        public bool IsSolvingSystemOfEquations()
        {
            foreach (CEquation _Equation in this._SystemOfEquations.Equations)
            {
                if (!_Equation.IsSolvingEquation)
                {
                    continue;
                }
                return true;
            }
            return false;
        }

        public override void OutputHtmlResults()
        {
            // All real numbers are shown as a double-struck R in MathML, with no equations listed.
            if (SolutionIsAllRealNumbers)
            {
                _Writer.AppendText("Answer: <mrow><mi mathvariant='double-struck'>R</mi></mrow>","h2");
                return;
            }
            // The shared variable to solve for is cleared before the answer equations are written,
            // and only equations with a solution appear.
            CMathSolver.VariableToSolveFor = null;
            _Writer.AppendText("Answer: ", "h2");
            foreach (CEquation _Equation in this._SystemOfEquations.Equations)
            {
                if (!_Equation.HasSolution())
                {
                    continue;
                }
                _Equation.UpdateDepth();
                this._Writer.AppendEquation(_Equation);
            }
        }

        public override void PrintProblem(bool bShowHeader = true)
        {
            this._Writer.AppendTextWithSize(ETranslatorKey.SYSTEM_OF_EQUATIONS,"h2");
            foreach (CEquation _Equation in this._SystemOfEquations.Equations)
            {
                this._Writer.AppendEquation(_Equation);
            }
        }

        public override bool ReplaceVariable(string sVariable, string sNode)
        {

            if (sNode == null)
            {
                return false;
            }
            CExpression cExpression = CMathSolver.ExpressionBuilder.BuildExpression(sNode);
            CReplaceVariableVisitor visitor = VisitorRegistry.Instance.GetVisitor<CReplaceVariableVisitor>();
            visitor.VariableToReplace = new CVariable(sVariable);
            // The same visitor, set up once, rewrites both sides of every equation.
            visitor.ReplaceWithNode = cExpression.RootNode;
            if (this._SystemOfEquations != null)
            {
                foreach (CEquation _Equation in this._SystemOfEquations.Equations)
                {
                    _Equation.ExpressionLeft.RootNode = _Equation.ExpressionLeft.RootNode.Accept(visitor);
                    _Equation.ExpressionRight.RootNode = _Equation.ExpressionRight.RootNode.Accept(visitor);
                }
            }
            base.DidReplaceVariables = true;
            return true;
        }

        /// <summary>
        /// A single equation is not treated as a system. Solving stops after 100 steps, after a
        /// pass that takes no step, on an "all real numbers" result, or quietly on any exception.
        /// </summary>
        public override void Solve(CVariable variable)
        {
            try
            {
                if (_SystemOfEquations == null || _SystemOfEquations.Equations.Count == 1)
                    return;

                _Writer.AppendText("Solution Steps", "h2");

                if (base.DidReplaceVariables)
                    PrintProblem();

                foreach (CEquation equation in _SystemOfEquations.Equations)
                {

                    // Every equation starts marked as being solved, and it leaves the work once it
                    // is marked false.
                    equation.IsSolvingEquation = true;

                }


                _EquationSolver = new CEquationSolver();

                CVariable varToSolveFor = null;


                // _nStep counts written steps across all equations, and it caps the whole system
                // at 100.
                while (IsSolvingSystemOfEquations() && _nStep < 100)
                {
                    // A pass that takes no step leaves every equation as it was, and so would the
                    // next one: the equations left cannot be solved any further.
                    int nStepBefore = _EquationSolver.CurStep;
                    for (int i = 0; i < _SystemOfEquations.Equations.Count; i++)
                    {

                        CEquation equation = _SystemOfEquations.Equations[i];


                        // FindSimplestVariable fills varToSolveFor by ref with the variable to
                        // solve this equation for. When it finds none, the else branch retires the
                        // equation.
                        if (equation.IsSolvingEquation && _SystemOfEquations.FindSimplestVariable(i, ref varToSolveFor))
                        {

                            // Setup runs before the variable is assigned, so the helper's step
                            // counter carries over and this solver hears changes to the equation.
                            SetupEquation(equation);


                            equation.VariableToSolveFor = varToSolveFor;
                            CMathSolver.VariableToSolveFor = varToSolveFor;

                            _Writer.AppendThematicBreak();

                            _Writer.AppendText("Solve for Variable " + VariableToSolveFor.GetName(), "h3");

                            _EquationSolver.PrevEquation = equation.DeepCopy();


                            bool bOutputOnceMore = false;

                            // The equation is simplified until no rule applies. After each step,
                            // depths and dirty marks are refreshed and PrevEquation is replaced,
                            // so it always holds the latest form.
                            while (_EquationSolver.SimplifyEquation(equation, false))
                            {

                                equation.UpdateDepth();
                                equation.SetDirtyRecursive(false);

                                _EquationSolver.PrevEquation = equation.DeepCopy();


                                bOutputOnceMore = true;
                            }

                            // When no rule applied, the equation is written once as it stands, and
                            // a right side without variables means the equation is finished.
                            if (!bOutputOnceMore)
                            {

                                _Writer.AppendEquation(equation);

                                if (!equation.ExpressionRight.HasVariables())
                                {

                                    equation.IsSolvingEquation = false;
                                }

                            }

                            // An equation is finished when no variable is left, or when the left
                            // side is exactly the chosen variable and the right side has none, as
                            // in x=3.
                            if (!equation.HasVariables() || (varToSolveFor.BuilderEquals(equation.ExpressionLeft.RootNode) && !equation.ExpressionRight.HasVariables()))
                            {

                                equation.IsSolvingEquation = false;
                            }


                            // Substitution works on text. In the display strings of each other
                            // equation that holds the chosen variable, the variable's display
                            // string is replaced by the solved right side in parentheses, and both
                            // sides are then parsed again. With x chosen and right side y+1, every
                            // x in the text becomes (y+1).
                            CExpression expressionRightBeforeConversionToDecimals = equation.ExpressionRight;

                            string sRight = "(" + expressionRightBeforeConversionToDecimals.BuildDisplayString() + ")";

                            StringBuilder strVarToSolve = new StringBuilder();

                            varToSolveFor.BuildDisplayString(ref strVarToSolve);

                            string temp = strVarToSolve.ToString();

                            for (int j = 0; j < _SystemOfEquations.Equations.Count; j++)
                            {
                                if (i != j && _SystemOfEquations.Equations[j].HasVariable(varToSolveFor))
                                {


                                    ClearEquationHandlers(equation);

                                    // From here, equation names the other equation, so the next
                                    // iterations of this loop and the clear after it work on the
                                    // last equation substituted into.
                                    equation = _SystemOfEquations.Equations[j];

                                    SetupEquation(equation);

                                    CEquation prevEquation = equation.DeepCopy();

                                    string left = equation.ExpressionLeft.BuildDisplayString();

                                    string right = equation.ExpressionRight.BuildDisplayString();

                                    left = left.Replace(temp, sRight);

                                    right = right.Replace(temp, sRight);

                                    // A new builder parses the rewritten sides, and
                                    // FixMultiNodeOpWithSingleChild then tidies operators that are
                                    // left with a single child.
                                    CExpressionBuilder builder = new CExpressionBuilder();

                                    CExpression leftExpression = builder.BuildExpression(left);
                                    CExpression rightExpression = builder.BuildExpression(right);


                                    leftExpression.FixMultiNodeOpWithSingleChild();
                                    rightExpression.FixMultiNodeOpWithSingleChild();

                                    equation.ExpressionLeft = leftExpression;
                                    equation.ExpressionRight = rightExpression;

                                    List<CVariable> vars = equation.GetVariables();

                                    // If variables remain, the first one becomes the equation's
                                    // target. The substitution is written as a numbered step, with
                                    // the equation shown before and after, and the advanced _nStep
                                    // is handed to the helper so numbering continues. An equation
                                    // left without variables is retired.
                                    if (vars.Count != 0)
                                    {


                                        equation.VariableToSolveFor = vars[0];
                                        CMathSolver.VariableToSolveFor = equation.VariableToSolveFor;

                                        _Writer.AppendRule(_nStep++, ETranslatorKey.SUBSTITUTE_VARIABLE_WITH_EXPRESSION);

                                        _Writer.AppendEquationNotification(prevEquation, "Equation " + (j + 1).ToString() + " before substitution");

                                        _Writer.AppendEquationNotification(equation, "Equation " + (j + 1).ToString() + " after substitution");

                                        _EquationSolver.CurStep = _nStep;

                                        _EquationSolver.PrevEquation = equation.DeepCopy();

                                        ClearEquationHandlers(equation);
                                    }
                                    else
                                    {
                                        equation.IsSolvingEquation = false;
                                    }

                                    ClearEquationHandlers(equation);

                                }
                            }

                            // Also when no other equation held the variable, the handlers added by
                            // SetupEquation are removed again.
                            ClearEquationHandlers(equation);

                            // An all-real-numbers outcome, reported through equation_Changed,
                            // stops solving at once.
                            if (SolutionIsAllRealNumbers)
                            {
                                return;
                            }
                        }
                        else
                        {
                            // An equation with no variable left has nothing more to solve.
                            equation.IsSolvingEquation = false;
                        }
                    }
                    if (_EquationSolver.CurStep == nStepBefore)
                        break;
                }
            }
            catch (Exception )
            {
                return;
            }

        }

        /// <summary>
        /// Saves the helper's step counter in _nStep, resets the helper and writes the counter
        /// back, so step numbers keep running whatever Reset does to them. Then the helper is given
        /// the equation, and this solver subscribes to its changes.
        /// </summary>
        private void SetupEquation(CEquation equation)
        {

            _nStep = _EquationSolver.CurStep;

            _EquationSolver.Reset();

            _EquationSolver.CurStep = _nStep;

            _EquationSolver.SetupEquation(equation);
            equation.Changed += new ChangedEventHandler(this.equation_Changed);
        }
    }
}
