/*
 * Solves one equation or inequation for a chosen variable and writes each step through the
 * solver's writer. AcceptProblem splits the text on '=' into the main equation and, through
 * SetupEquation, subscribes to its Changed, Error and Fork events. Solve then calls
 * SimplifyEquation in a loop, and each call applies at most one rule from a fixed chain, until
 * nothing applies or a limit is hit. Branches raised through Fork are collected and solved
 * afterwards by the same loop, and all these loops share the step counter _nStep. GetResult and
 * OutputHtmlResults read the main equation or the branches and check candidate answers against a
 * copy taken when Solve starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Rules;
using Dalrania.MathSolver.Visitors;


namespace Dalrania.MathSolver.ProblemSolvers
{
	public class CEquationSolver : CProblemSolver
	{
		/// <summary>
		/// Deep copy of the equation taken in Solve before any simplification. IsSolution
		/// substitutes candidates into this copy, so GetResult and OutputHtmlResults depend on
		/// Solve having run first.
		/// </summary>
		protected CEquation _OriginalEquation;
		/// <summary>
		/// Snapshot of the equation as of the last applied step. Solve refreshes it after every
		/// step, and a fork or Reset sets it to null.
		/// </summary>
		protected CEquation _PrevEquation;
		public CEquation Equation;

		/// <summary>
		/// Branches raised through the Fork event, kept in the order they arrived. A branch's index
		/// plus one is the number printed for it, and forks of forks land in this same flat list.
		/// </summary>
		protected List<CEquation> _ForkedEquations;


		public CEquation PrevEquation
		{
			set
			{
				this._PrevEquation = value;
			}
		}

		public CEquationSolver()
			: base()
		{
			// The list is created here and is emptied in place, not replaced, by Reset.
			this._ForkedEquations = new List<CEquation>();
		}

		public override void AcceptProblem(string sEquation)
		{
			// Splitting on '=' gives one part for a plain expression and two for an equation, e.g.
			// "2x+1=5" gives "2x+1" and "5". Three or more parts, as with "a=b=c", are rejected.
			var sSides = sEquation.Split('=');
			if (sSides.Count() > 2)
			{
				this._Writer.AppendError(ETranslatorKey.ERROR_TOO_MANY_EQUALS_SIGNS);
			}
			else
			{
				// Handlers are attached before the sides are built, so the writer receives the
				// Changed, Error and Fork events this equation raises from here on.
				this.Equation = new CEquation();
				this.SetupEquation(this.Equation);

				this.Equation.ExpressionLeft = Dalrania.MathSolver.CMathSolver.ExpressionBuilder.BuildExpression(sSides[0]);

				// With no '=' only the left side is built and ExpressionRight stays unset, so
				// GetResult and OutputHtmlResults return early for such an equation.
				if (sSides.Length >= 2)
				{
					this.Equation.ExpressionRight = Dalrania.MathSolver.CMathSolver.ExpressionBuilder.BuildExpression(sSides[1]);
				}

				this.Equation.SetDirtyRecursive(false);
			}

			// The base call runs in both branches. After a too-many-equals error, Equation keeps
			// whatever it held before.
			base.AcceptProblem(sEquation);
		}

		/// <summary>
		/// Takes an already built equation as it is. No handlers are attached here, so its steps
		/// reach the writer only if the caller also passes it to SetupEquation.
		/// </summary>
		public void AcceptEquation(CEquation equation)
		{
			this.Equation = equation;
		}

		public void CheckForUnresolvedEquation()
		{
			// in this case, the equation was forked and it was solved by taking the square root of both sides
			// each side has produced its own solution that must be verified
			// so we return
			if (this._ForkedEquations.Count > 0)
			{
				return;
			}

			// With an empty variable name, the relation itself is evaluated and printed as true or
			// false, and the resolution check below is skipped.
			if (this.Equation.VariableToSolveFor.Name == "")
			{
				if (this.Equation.RelationIsTrue())
				{
					this._Writer.AppendText("true", "h3");
				}
				else
				{
					this._Writer.AppendText("false", "h3");
				}

				return;
			}

			// Otherwise the main equation must have reached a resolved form, as IsResolved defines
			// it, or an error is written.
			if (!this.IsResolved())
			{
				this._Writer.AppendError(ETranslatorKey.OOPS_IT_LOOKS_LIKE_DID_NOT_SOLVE_THIS_PROBLEM_CORRECTLY);
			}

		}

		/// <summary>
		/// Sums the nodes of the main equation and of every fork. Solve compares this sum with its
		/// limit of 200, so nodes in earlier forks count against later ones.
		/// </summary>
		public override int CountNodes()
		{
			int nCount = 0;

			if (this.Equation != null)
			{
				nCount += this.Equation.CountNodes();
			}

			foreach (var equation in this._ForkedEquations)
			{
				nCount += equation.CountNodes();
			}

			return nCount;
		}

		/// <summary>
		/// Adopts a branch raised by an equation. The branch gets all three handlers, so its own
		/// steps and any further forks are reported, and the last-step snapshot is dropped.
		/// </summary>
		void _Equation_Fork(object sender, ForkEquationArgs e)
		{
			var equation = e.equation;

			equation.Changed += new ChangedEventHandler(this._Equation_Changed);
			equation.Fork += new ForkEquationHandler(this._Equation_Fork);
			equation.Error += new ErrorEventHandler(this._Equation_Error);

			this._PrevEquation = null;

			var cea = new ChangedEventArgs();
			cea.RuleName = ETranslatorKey.FORKED_EQUATION;
			// The fork number is taken before the Add below, so the first fork is announced as 1,
			// the second as 2, and so on.
			cea.RuleString = (this._ForkedEquations.Count + 1).ToString();
			cea.Notification = true;
			// The notification is raised on the new equation, so it reaches the Changed handler
			// attached just above.
			equation.RaiseChangedEvent(cea);

			this._ForkedEquations.Add(equation);
		}

		void _Equation_Error(object sender, ErrorEventArgs e)
		{
			this._Writer.AppendError(e.Error);
		}

		void _Equation_Changed(object sender, ChangedEventArgs e)
		{
			// Events whose verbosity level is above the solver's own level are dropped, e.g. a
			// level-2 event is skipped when the solver runs at level 1.
			if (this._eVerbosityLevel < e.eVerbosityLevel)
				return;

			var equation = sender as CEquation;

			// There are four output forms. Notifications print without a step number, while
			// ordinary steps take the current _nStep and advance it, so only non-notification
			// events count toward the 100-step limit in Solve.
			if (e.ShowEquation)
			{
				if (e.Notification)
				{
					this._Writer.AppendEquationNotification(equation, e.RuleName, e.RuleString);
				}
				else
				{
					this._Writer.AppendEquation(equation, this._nStep++, e.RuleName, "h3");
				}
			}
			else
			{
				if (e.Notification)
				{
					this._Writer.AppendText(e.RuleName, e.RuleString);
				}
				else
				{
					this._Writer.AppendRule(this._nStep++, e.RuleName);
				}
			}
		}

		public override string GetResult()
		{
			// Returns an empty string when either side is missing, e.g. for input with no '=' or
			// after a no-solution path has cleared the root nodes.
			if (this.Equation == null || this.Equation.ExpressionLeft == null || this.Equation.ExpressionRight == null)
				return "";

			if (this.Equation.ExpressionLeft.RootNode == null || this.Equation.ExpressionRight.RootNode == null)
				return "";

			// "*" marks the all-real-numbers answer and takes precedence over any forks.
			if (this.SolutionIsAllRealNumbers)
			{
				return "*";
			}

			List<string> vResults = new List<string>();

			// With forks, each solving branch contributes its right side, and the distinct strings
			// are joined with commas. For example, branches ending in x = 3, x = -3 and x = 3 give
			// "3,-3".
			if (this._ForkedEquations.Count > 0)
			{
				for (int i = 0; i < this._ForkedEquations.Count; i++)
				{
					var forkedEquation = this._ForkedEquations[i];

					if (forkedEquation.IsSolvingEquation)
					{
						string sResult = string.Empty;

						// When the main equation has candidate answers, a branch counts only if
						// its right side, as saved before decimal conversion, satisfies the
						// original equation.
						if (!this.Equation.HasCandidateAnswers ||
							(forkedEquation.ExpressionRightBeforeConversionToDecimals != null &&
							this.IsSolution(this._OriginalEquation, forkedEquation.ExpressionRightBeforeConversionToDecimals.RootNode))
							)
						{
							sResult = forkedEquation.ExpressionRight.BuildDisplayString();

							// A "0" answer is kept only if it also satisfies the original
							// equation. Empty strings and repeats are skipped.
							if ((sResult != "0" || this.IsSolution(this._OriginalEquation, forkedEquation.ExpressionRight.RootNode)) &&
								vResults.Contains(sResult) == false &&
								sResult != string.Empty)
							{
								vResults.Add(sResult);
							}
						}
					}
					else
					{
						if (this.SolutionIsAllRealNumbers && !vResults.Contains("*"))
						{
							vResults.Add("*");
						}
					}
				}

				var sEquations = new StringBuilder();
				for (int i = 0; i < vResults.Count; i++)
				{
					if (i != 0)
					{
						sEquations.Append(",");
					}
					sEquations.Append(vResults[i]);
				}
				return sEquations.ToString();
			}

			// Without forks, an unresolved main equation yields no answer.
			if (!this.IsResolved())
			{
				return "";
			}

			// Candidate answers count only if they satisfy the original equation, as in
			// OutputHtmlResults.
			if (this.Equation.HasCandidateAnswers &&
				(this.Equation.ExpressionRightBeforeConversionToDecimals == null ||
				!this.IsSolution(this._OriginalEquation, this.Equation.ExpressionRightBeforeConversionToDecimals.RootNode)))
			{
				return "";
			}

			// Once IsResolved has passed its variable checks, the right side no longer holds the
			// target variable, so its display string is the answer.
			return this.Equation.ExpressionRight.BuildDisplayString();
		}

		public override List<CVariable> GetVariables()
		{
			if (this.Equation != null)
			{
				return this.Equation.GetVariables();
			}

			return new List<CVariable>();
		}

		/// <summary>
		/// Returns one inner list for the single equation, or an empty outer list when there is
		/// none. Forks are not included.
		/// </summary>
		public override List<List<CVariable>> GetVariablesByEquation()
		{
			var vVariablesByEquation = new List<List<CVariable>>();
			if (this.Equation != null)
			{
				vVariablesByEquation.Add(this.Equation.GetVariables());
			}
			return vVariablesByEquation;
		}

		/// <summary>
		/// Tests a candidate by text substitution: both sides are printed, the variable is replaced
		/// by the parenthesised candidate, and the strings are parsed again, simplified and
		/// compared. For 2x = 6 and candidate 3, "2(3)" and "6" both simplify to "6", so it returns
		/// true.
		/// </summary>
		public bool IsSolution(CEquation equation, CNode candidate)
		{
			if (candidate == null || equation.VariableToSolveFor == null)
				return false;

			var sLeftExpression = equation.ExpressionLeft.BuildDisplayString();
			var sRightExpression = equation.ExpressionRight.BuildDisplayString();
			var sCandidate = new StringBuilder();

			candidate.BuildDisplayString(ref sCandidate);
			// The parentheses keep a negative or compound candidate as one operand, so with x^(2)
			// and candidate -3 the text becomes (-3)^(2) rather than -3^(2).
			var sParenCandidate = "(" + sCandidate.ToString() + ")";

			sLeftExpression = Dalrania.MathSolver.CMathSolver.ReplaceVariable(sLeftExpression, equation.VariableToSolveFor.Name, sParenCandidate);
			sRightExpression = Dalrania.MathSolver.CMathSolver.ReplaceVariable(sRightExpression, equation.VariableToSolveFor.Name, sParenCandidate);

			CExpressionBuilder builder = new CExpressionBuilder();

			CExpression expression1 = builder.BuildExpression(sLeftExpression);
			expression1.FixMultiNodeOpWithSingleChild();

			CExpression expression2 = builder.BuildExpression(sRightExpression);
			expression2.FixMultiNodeOpWithSingleChild();

			// Each side is simplified until SimplifyExpression reports no change or the counter
			// reaches 100, which caps the loop at 101 calls per side.
			int nLimit = 0;
			while (CExpressionSolver.SimplifyExpression(expression1) && nLimit++ < 100) ;
			nLimit = 0; // has to restart because expression changes
			while (CExpressionSolver.SimplifyExpression(expression2) && nLimit++ < 100) ;

			// A candidate that leads to division by zero on either side is rejected, even if the
			// printed sides would match.
			if (RuleRegistry.Instance.ApplyVisitor("CDivisionByZeroVisitor", expression1) ||
				RuleRegistry.Instance.ApplyVisitor("CDivisionByZeroVisitor", expression2))
			{
				return false;
			}

			sLeftExpression = expression1.BuildDisplayString();
			sRightExpression = expression2.BuildDisplayString();

			// Equality is decided on display strings, so both sides must simplify to the same
			// printed form.
			if (sLeftExpression == sRightExpression)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// An all-real-numbers solution, or an equation with no solution, counts as resolved.
		/// Otherwise the right side must be free of the target, and the left side must be the
		/// target variable alone or a CTerm whose only variable is the target. For example, x = 3x
		/// - 1 fails at the right-side check.
		/// </summary>
		public bool IsResolved()
		{
			if (this.SolutionIsAllRealNumbers || !this.Equation.HasSolution())
				return true;

			if (this.Equation.ExpressionRight.HasVariable(this.Equation.VariableToSolveFor))
			{
				return false;
			}

			if (this.Equation.ExpressionLeft.RootNode is CVariable)
			{
				var variable = this.Equation.ExpressionLeft.RootNode as CVariable;
				if (variable.CompareTo(this.Equation.VariableToSolveFor) == 0)
				{
					return true;
				}
			}
			else if (this.Equation.ExpressionLeft.RootNode is CTerm)
			{
				var term = this.Equation.ExpressionLeft.RootNode as CTerm;

				if (!term.HasVariables())
					return false;

				if (term.Variables.Count == 1 && term.Variables[0].CompareTo(this.Equation.VariableToSolveFor) == 0)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Writes the final answers after the steps, using the same filtering as GetResult:
		/// candidate answers must satisfy the original equation and a "0" must be confirmed. Here
		/// each distinct answer is numbered as Answer 1, Answer 2 and so on.
		/// </summary>
		public override void OutputHtmlResults()
		{
			if (this.Equation == null || this.Equation.ExpressionLeft == null || this.Equation.ExpressionRight == null)
				return;

			if (this.Equation.ExpressionLeft.RootNode == null || this.Equation.ExpressionRight.RootNode == null)
				return;

			this.Equation.UpdateDepth();
			this._Writer.AppendThematicBreak();

			if (this.Equation.HasCandidateAnswers)
			{
				this._Writer.AppendText("Plug candidate answers into original equation...", "h3");
			}

			if (this._ForkedEquations.Count > 0)
			{
				int nCurrentAnswer = 1;
				List<string> vResults = new List<string>();

				for (int i = 0; i < this._ForkedEquations.Count; i++)
				{
					var forkedEquation = this._ForkedEquations[i];
					forkedEquation.UpdateDepth();

					if (forkedEquation.IsSolvingEquation)
					{
						if (!this.Equation.HasCandidateAnswers ||
							(forkedEquation.ExpressionRightBeforeConversionToDecimals != null &&
							this.IsSolution(this._OriginalEquation, forkedEquation.ExpressionRightBeforeConversionToDecimals.RootNode))
						   )
						{
							string sResult = forkedEquation.ExpressionRight.BuildDisplayString();
							if ((sResult != "0" || this.IsSolution(this._OriginalEquation, forkedEquation.ExpressionRight.RootNode)) && sResult != "")
							{
								forkedEquation.ExpressionRight.RootNode.SetDirtyRecursive(false);

								// An inequation answer is shown and deduplicated as the whole
								// relation, so the relation sign appears with the value. An
								// equation shows only its right side.
								if (forkedEquation is CInequation)
								{
									if (!vResults.Contains(forkedEquation.BuildDisplayString()))
									{
										this._Writer.AppendEquation("Answer " + (nCurrentAnswer++) + ": ", forkedEquation);
										vResults.Add(forkedEquation.BuildDisplayString());
									}
								}
								else
								{
									if (!vResults.Contains(forkedEquation.ExpressionRight.BuildDisplayString()))
									{
										this._Writer.AppendExpression("Answer " + (nCurrentAnswer++) + ": ", forkedEquation.ExpressionRight);
										vResults.Add(forkedEquation.ExpressionRight.BuildDisplayString());
									}
								}
							}
						}
					}
					else if (this.SolutionIsAllRealNumbers)
					{
						// A branch that is not in solving mode prints the real-number symbol when
						// the solution is all real numbers, once for each such branch.
						this._Writer.AppendText("<mrow><mi mathvariant='double-struck'>R</mi></mrow>", "h2");
					}
				}
			}
			else if (this.IsResolved())
			{
				// Without forks, the main equation is printed only when IsResolved holds, and the
				// all-real-numbers case ends here with the real-number symbol.
				if (this.SolutionIsAllRealNumbers)
				{
					this._Writer.AppendText("Answer: <mrow><mi mathvariant='double-struck'>R</mi></mrow>", "h2");
					return;
				}

				if (this.Equation.HasCandidateAnswers)
				{
					// Candidate answers are checked against the original equation using the right
					// side saved before decimal conversion. A missing backup or a failed check
					// prints the no-solution message.
					if (this.Equation.ExpressionRightBeforeConversionToDecimals == null ||
						this.IsSolution(this._OriginalEquation, this.Equation.ExpressionRightBeforeConversionToDecimals.RootNode) == false)
					{
						this._Writer.AppendText(ETranslatorKey.NO_SOLUTION);
					}
					else
					{
						this._Writer.AppendExpression("Answer: ", this.Equation.ExpressionRight);
					}
				}
				else
				{
					this._Writer.AppendExpression("Answer: ", this.Equation.ExpressionRight);
				}

			}
		}

		/// <summary>
		/// The header form passes -1 as the step and does not advance _nStep, so the problem
		/// statement is not counted as a step.
		/// </summary>
		public override void PrintProblem(bool bShowHeader = true)
		{
			if (this.Equation == null)
				return;

			if (bShowHeader)
			{
				this._Writer.AppendEquation(this.Equation, -1, ETranslatorKey.EQUATION_TO_SOLVE, "h2");
			}
			else
			{
				this._Writer.AppendEquation(this.Equation);
			}
		}

		/// <summary>
		/// Substitutes a parsed expression for the named variable on both sides of the main
		/// equation. A null replacement returns false and leaves DidReplaceVariables unchanged.
		/// </summary>
		public override bool ReplaceVariable(string sVariable, string sNode)
		{
			if (sNode == null)
			{
				return false;
			}

			var expression = Dalrania.MathSolver.CMathSolver.ExpressionBuilder.BuildExpression(sNode);
			var replaceVariable = VisitorRegistry.Instance.GetVisitor<CReplaceVariableVisitor>();

			replaceVariable.VariableToReplace = new CVariable(sVariable);
			replaceVariable.ReplaceWithNode = expression.RootNode;

			if (this.Equation != null)
			{
				this.Equation.ExpressionLeft.RootNode = this.Equation.ExpressionLeft.RootNode.Accept(replaceVariable);
				this.Equation.ExpressionRight.RootNode = this.Equation.ExpressionRight.RootNode.Accept(replaceVariable);
			}

			// The flag is set even when there is no equation, and it makes Solve print the problem
			// again before the steps.
			this.DidReplaceVariables = true;

			return true;
		}

		/// <summary>
		/// After the base state is reset, the main equation, the snapshot and the forks are
		/// cleared, and the fork list is emptied in place.
		/// </summary>
		public override void Reset()
		{
			base.Reset();

			this.Equation = null;
			this._PrevEquation = null;
			this._ForkedEquations.Clear();
		}

		/// <summary>
		/// Unsubscribes the three handlers. A new delegate for the same method and target matches
		/// the one that was added, so each call undoes one SetupEquation subscription.
		/// </summary>
		public void ClearHandlers(CEquation equation)
		{
			equation.Changed -= new ChangedEventHandler(this._Equation_Changed);
			equation.Error -= new ErrorEventHandler(this._Equation_Error);
			equation.Fork -= new ForkEquationHandler(this._Equation_Fork);
		}

		/// <summary>
		/// Subscribes the handlers that feed the writer. Calling this twice on one equation
		/// subscribes them twice, and each event is then written twice.
		/// </summary>
		public void SetupEquation(CEquation equation)
		{
			equation.Changed += new ChangedEventHandler(this._Equation_Changed);
			equation.Error += new ErrorEventHandler(this._Equation_Error);
			equation.Fork += new ForkEquationHandler(this._Equation_Fork);
		}

		// will return true if can still simplify
		public bool SimplifyEquation(CEquation equation, bool bAllowConvertFractionsToDecimals = true)
		{
			// if you call AppendEquation, the flags are cleared so there is no way to properly keep track of 
			// whether or not an expression changed with those flags
			// so our method will not work with them because we need that information
			// a correct work-around for this is change the AppendEquation method so that it determines if its a new expression
			// including sub-nodes, but for now, manually uncheck changed flags
			equation.ExpressionLeft.Changed = false;
			equation.ExpressionRight.Changed = false;
			equation.InternalChangeOnly = false;

			// With no variable to solve for left, the equation is a plain statement. It either
			// proves all real numbers, gives no solution, or is an inequality that
			// CInequalityNoSolutionRule decides.
			if (!equation.HasSolution())
			{
				// Zero terms are removed before the display check below compares the left side
				// with "0".
				RuleRegistry.Instance.ApplyVisitor("ZeroTermRemovalVisitor", equation);

				// An inequation whose left side reads "0" and no longer holds the target goes to
				// CInequalityNoSolutionRule, but only from Algebra 1 courses up and after at least
				// one step. Otherwise nothing is reported here and false is returned.
				if (equation is CInequation &&
					this.VariableToSolveFor.Name != "" &&
					!equation.HasVariable(this.VariableToSolveFor) &&
					equation.ExpressionLeft.BuildDisplayString() == "0")
				{
					if ((int)CMathSolver.Config.Course >= (int)ECourseFlags.ALGEBRA1 &&
						this._nStep > 0 &&
						equation is CInequation)
					{
						var rule = RuleRegistry.Instance.GetRule<CInequalityNoSolutionRule>();
						rule.OriginalEquation = this._OriginalEquation;

						// if it can't use the rule, the equation is truely unsolveable
						if (rule.Apply(equation) == false)
						{
							// Both roots are cleared so that GetResult and OutputHtmlResults
							// return early, and then NO_SOLUTION is raised.
							equation.ExpressionLeft.RootNode = null;
							equation.ExpressionRight.RootNode = null;

							var eventArgs = new ErrorEventArgs();
							eventArgs.Error = ETranslatorKey.NO_SOLUTION;
							equation.RaiseErrorEvent(eventArgs);

							return false;
						}

						// The remaining statement holds, so every value of the variable does.
						this.SolutionIsAllRealNumbers = true;
						return false;
					}
				}
				else if (equation.RelationIsTrue())
				{
					// A true statement makes every value a solution, and the notification goes out
					// without printing the equation.
					this.SolutionIsAllRealNumbers = true;

					// need to inform the writer to append a notification about the solution being all real numbers
					var eventArgs = new ChangedEventArgs();
					eventArgs.RuleName = ETranslatorKey.THE_SOLUTION_IS_ALL_REAL_NUMBERS;
					eventArgs.ShowEquation = false;
					eventArgs.Notification = true;

					equation.RaiseChangedEvent(eventArgs);
				}
				else
				{
					// non-compatible statements or equations require the expression trees to be cleared
					// to avoid further messing with the equations in the main program
					equation.ExpressionLeft.RootNode = null;
					equation.ExpressionRight.RootNode = null;

					var eventArgs = new ErrorEventArgs();
					// At step 0 the input itself had no variable, so the message asks for one.
					// After some steps, a relation that does not hold is reported as no solution.
					if (this._nStep == 0)
					{
						eventArgs.Error = ETranslatorKey.ERROR_A_VALID_EQUATION_MUST_HAVE_A_VARIABLE_TO_SOLVE_FOR;
					}
					else
					{
						eventArgs.Error = ETranslatorKey.NO_SOLUTION;
					}

					equation.RaiseErrorEvent(eventArgs);
				}

				return false;
			}

			// this check must be placed before CFactorRadicalsRule because
			// that rule may factor negative radicands in a way that a imaginary solution
			// CAN be applied to it. An example:
			// x^(2) + 36 = 0
			// Factors 36 into 6i^(2) before CHasImaginarySolutionRule
			// if that factorization is permitted, then no imaginary solution is possible with rule
			// So we check before this behavior because it preserves the imaginary solution behavior
			if (RuleRegistry.Instance.Apply("CHasImaginarySolutionRule", equation, null))
			{
				// When this rule applies, false is returned, so the solving loop stops without
				// trying any other rule.
				return false;
			}

			// FixCommonErrors can fix equations that are not solvable
			// so it should apply everything so that the equation is left to a canonical form
			equation.FixCommonErrors();

			// Each call applies at most one step: the || chain short-circuits at the first rule or
			// visitor that reports a change, so the order sets the priority, and the next call
			// starts again from the top. For example, if CSwapBothSidesRule applies, no later
			// entry runs in this call, and reordering the chain changes which steps appear.
			if (RuleRegistry.Instance.Apply("CSwapBothSidesRule", equation) ||
				RuleRegistry.Instance.ApplyVisitor("CMultiplyByZeroVisitor", equation) ||
				RuleRegistry.Instance.ApplyVisitor("CDivisionByOneVisitor", equation) ||
				RuleRegistry.Instance.ApplyVisitor("ZeroTermRemovalVisitor", equation) ||
				RuleRegistry.Instance.ApplyVisitor("COrderByPowerVisitor", equation) ||
				RuleRegistry.Instance.ApplyVisitor("CProperToImproperFractionVisitor", equation) ||
				RuleRegistry.Instance.Apply("CNegateRule", equation) ||
				RuleRegistry.Instance.Apply("CRemoveCommonDenominatorRule", equation) ||
				RuleRegistry.Instance.Apply("CFactorEquationRule", equation) ||
				RuleRegistry.Instance.Apply("CApplyQuadraticFormulaRule", equation) ||
				RuleRegistry.Instance.Apply("CAddConstantsRule", equation) ||
				RuleRegistry.Instance.ApplyVisitor("CNumberDivisionVisitor", equation) ||
				RuleRegistry.Instance.ApplyVisitor("CNumberMultiplicationVisitor", equation) ||
				RuleRegistry.Instance.ApplyVisitor("CRemoveAbsoluteValueVisitor", equation) ||
				RuleRegistry.Instance.ApplyVisitor("CDecimalAdditionVisitor", equation) ||
				RuleRegistry.Instance.ApplyVisitor("CAddMatricesVisitor", equation) ||
				RuleRegistry.Instance.ApplyVisitor("CCalculateMatrixDeterminantVisitor", equation) ||
				RuleRegistry.Instance.Apply("CMoveFractionsWithSameDenominatorsRule", equation) ||
				RuleRegistry.Instance.Apply("CMultiplyBothSidesByConstantRule", equation) ||
				RuleRegistry.Instance.ApplyVisitor("CNegativeExponentEvaluator", equation) ||
				RuleRegistry.Instance.Apply("CMoveQuantityToRightRule", equation) ||
				RuleRegistry.Instance.Apply("CApplyFoilMethod", equation) ||
				RuleRegistry.Instance.Apply("CSeparateRadicalTermsRule", equation) ||
				RuleRegistry.Instance.ApplyVisitor("CFractionMultiplicationVisitor", equation) ||
				RuleRegistry.Instance.Apply("CMultiplyTermsRule", equation, new CMuliplyTermsRuleConfig { MultiplyRadicals = true }) ||
				RuleRegistry.Instance.ApplyVisitor("CMultiplyMatrixByMatrixVisitor", equation) ||
				RuleRegistry.Instance.Apply("CMultiplyBothSidesByMatrixInverseRule", equation) ||
				RuleRegistry.Instance.ApplyVisitor("CMultiplyMatrixByTermVisitor", equation) ||
				RuleRegistry.Instance.Apply("CMultiplyBothSidesByDenominatorRule", equation) ||
				RuleRegistry.Instance.ApplyVisitor("CAddTermsVisitor", equation) ||
				RuleRegistry.Instance.ApplyVisitor("CScaleFractionsByLeastCommonMultipleOfDenominatorsVisitor", equation) ||
				RuleRegistry.Instance.ApplyVisitor("CGreatestCommonDivisorVisitor", equation) ||
				RuleRegistry.Instance.Apply("CReciprocateBothSidesRule", equation) ||
				RuleRegistry.Instance.ApplyVisitor("CFractionDivisionVisitor", equation) ||
				RuleRegistry.Instance.Apply("CFractionAdditionRule", equation) ||
				RuleRegistry.Instance.Apply("CFactorPolynomialRule", equation) ||
				RuleRegistry.Instance.ApplyVisitor("CDivideByTermVisitor", equation) ||
				RuleRegistry.Instance.ApplyVisitor("CDivideMatrixByTermVisitor", equation) ||
				RuleRegistry.Instance.Apply("CMoveVariablesToLeftSideRule", equation) ||
				RuleRegistry.Instance.ApplyVisitor("CNegateTermVisitor", equation) ||
				RuleRegistry.Instance.Apply("CDivideByConstantRule", equation) ||
				RuleRegistry.Instance.ApplyVisitor("CAdditionCollectorVisitor", equation) ||
				RuleRegistry.Instance.Apply("CDivideBothSidesByTermRule", equation) ||
				RuleRegistry.Instance.ApplyVisitor("CFractionNegativeSignVisitor", equation) ||
				RuleRegistry.Instance.Apply("CNegateBothSidesRule", equation) ||
				RuleRegistry.Instance.ApplyVisitor("CDecimalToFractionVisitor", equation) ||
				RuleRegistry.Instance.ApplyVisitor("CFractionExponentVisitor", equation) ||
				RuleRegistry.Instance.Apply("CMoveTermsToRightRule", equation) ||
				RuleRegistry.Instance.Apply("CExpandPolynomialsRule", equation) ||
				RuleRegistry.Instance.Apply("CTakeSquareRootOfBothSides", equation) ||
				RuleRegistry.Instance.Apply("CFactorTermRule", equation) ||
				RuleRegistry.Instance.Apply("CForkAbsoluteValueRule", equation) ||
				RuleRegistry.Instance.Apply("CFactorRadicalsRule", equation) ||
				RuleRegistry.Instance.Apply("CMultiplyRadicalsRule", equation) ||
				RuleRegistry.Instance.Apply("CExponentEvaluatorRule", equation, new CExponentEvaluatorRuleConfig { SimplifyTermWithVariable = false }) ||
				RuleRegistry.Instance.Apply("CRaiseBothSidesToPower", equation) ||
				RuleRegistry.Instance.Apply("CMoveVariableToRight", equation) ||
				RuleRegistry.Instance.Apply("CMultiplyBothSidesRule", equation) ||
				RuleRegistry.Instance.Apply("CMultiplyUsingDistributivePropertyRule", equation) ||
				RuleRegistry.Instance.Apply("CMoveConstantsToRightRule", equation) ||
				RuleRegistry.Instance.ApplyVisitor("CEliminateDenominatorTermVisitor", equation) ||
				RuleRegistry.Instance.ApplyVisitor("CRationalizeIrrationalDenominatorVisitor", equation) ||
				RuleRegistry.Instance.ApplyVisitor("CSplitFractionVisitor", equation)
				)
			{
				return true;
			}

			// Nothing in the chain applied, so the equation is final. Rules are cleared, and the
			// return values of the tidying visitors below are ignored.
			equation.ClearRules();

			RuleRegistry.Instance.ApplyVisitor("CFractionFactorVisitor", equation);
			RuleRegistry.Instance.ApplyVisitor("CImproperToProperFractionVisitor", equation);
			RuleRegistry.Instance.ApplyVisitor("CReduceRadicalVisitor", equation);

			// but we don't have to convert it to decimals before doing any simplifying
			equation.BackupExpressionRight();

			// Decimals are produced only when both the configuration and the caller allow them.
			// The backup taken just before keeps the exact right side that GetResult and
			// OutputHtmlResults use to check candidate answers.
			if (CMathSolver.Config.ConvertFractionsToDecimals)
			{
				if (bAllowConvertFractionsToDecimals)
				{
					RuleRegistry.Instance.ApplyVisitor("FractionToDecimalVisitor", equation);
				}
			}

			return false;
		}

		/// <summary>
		/// The order matters: validation, then copies of the original, the main loop, the
		/// unresolved check and finally the forks. All of it runs inside one try, so any exception
		/// ends with the not-solved message.
		/// </summary>
		public override void Solve(CVariable variable)
		{
			try
			{
				if (this.Equation == null)
					return;

				this._Writer.AppendText("Solution Steps", "h2");

				if (this.DidReplaceVariables)
				{
					this.PrintProblem(true);
				}

				this.Equation.FixCommonErrors();
				this.Equation.CheckForErrors();

				// An invalid equation stops here, before the variable is set or any copy is taken.
				if (!this.Equation.IsValid)
				{
					this._Writer.AppendError(ETranslatorKey.ERROR_THE_EQUATION_IS_INVALID);
					return;
				}

				this.Equation.IsSolvingEquation = true;
				this.Equation.VariableToSolveFor = variable;
				// The variable is also stored in the static CMathSolver.VariableToSolveFor, where
				// it outlives this instance's call.
				CMathSolver.VariableToSolveFor = variable;

				// The original is copied after FixCommonErrors but before any step, and candidate
				// checks substitute into this copy.
				this._OriginalEquation = this.Equation.DeepCopy();
				this._PrevEquation = this._OriginalEquation.DeepCopy();

				// Each true from SimplifyEquation is one applied step. The loop also ends when a
				// rule turns IsSolvingEquation off.
				while (this.SimplifyEquation(this.Equation) && this.Equation.IsSolvingEquation)
				{
					this.Equation.UpdateDepth();
					this.Equation.SetDirtyRecursive(false);

					// Limits are checked only after steps that changed more than internal state:
					// 100 counted steps, or more than 200 nodes across the main equation and all
					// forks.
					if (!this.Equation.InternalChangeOnly)
					{
						// _nStep is shared with the forked loops and is only advanced by the
						// Changed handler, so a later fork starts at the count an earlier one
						// reached.
						if (this._nStep >= 100)
						{
							this._Writer.AppendError(ETranslatorKey.ERROR_MAXIMUM_NUMBER_OF_STEPS_REACHED);
							break;
						}
						else if (this.CountNodes() > 200)
						{
							this._Writer.AppendError(ETranslatorKey.ERROR_COMPLEXITY_LIMIT_REACHED);
							break;
						}
					}

					this._PrevEquation = this.Equation.DeepCopy();
				}

				// This runs before the forks are solved. If any fork exists it returns at once,
				// and the branches are judged through their own answers.
				this.CheckForUnresolvedEquation();

				// Count is read on every pass, so forks raised while a fork is being solved are
				// appended and solved later in this same loop, numbered after the others.
				for (int i = 0; i < this._ForkedEquations.Count; i++)
				{
					var forkedEquation = this._ForkedEquations[i];

					forkedEquation.IsSolvingEquation = true;
					forkedEquation.VariableToSolveFor = variable;

					this._Writer.AppendThematicBreak();
					this._Writer.AppendText("Now Solving Equation " + (i + 1), "h3");
					this._Writer.AppendEquationNotification(forkedEquation, "");

					this._PrevEquation = forkedEquation.DeepCopy();

					// This is the same step loop as above, applied to the fork. Forks share _nStep
					// with the main loop, so the 100-step limit applies to the running total.
					while (this.SimplifyEquation(forkedEquation) && forkedEquation.IsSolvingEquation)
					{
						forkedEquation.UpdateDepth();

						// may happen if you end up with an equation that can't be solved
						// solver will error infinitely, so need this exit condition
						if (!forkedEquation.InternalChangeOnly)
						{
							if (_nStep >= 100)
							{
								this._Writer.AppendError(ETranslatorKey.ERROR_MAXIMUM_NUMBER_OF_STEPS_REACHED);
								break;
							}
							else if (this.CountNodes() > 200)
							{
								this._Writer.AppendError(ETranslatorKey.ERROR_COMPLEXITY_LIMIT_REACHED);
								break;
							}
						}

						this._PrevEquation = forkedEquation.DeepCopy();
					}

					this._Writer.AppendText("End of Equation " + (i + 1), "h3");
				}
			}
			catch (Exception)
			{
				// The solving stopped part way, so the page says the problem was not solved.
				this._Writer.AppendError(ETranslatorKey.OOPS_IT_LOOKS_LIKE_DID_NOT_SOLVE_THIS_PROBLEM_CORRECTLY);
			}
		}
	}
}
