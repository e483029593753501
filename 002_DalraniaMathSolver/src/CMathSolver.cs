/*
 * Turns a typed math problem into a step-by-step HTML solution. AcceptInput resets state and
 * normalizes the text: it removes spaces, maps common symbols, and turns braces and single
 * brackets into parentheses. It then rejects unbalanced input, picks a problem solver by the
 * characters present and hands it the problem. Solve afterwards runs that solver and outputs its
 * HTML steps through the static writer. The writer, expression builder, config and variable to
 * solve for are static, so all instances share them and the latest constructor or AcceptInput call
 * wins.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.ProblemSolvers;
using Dalrania.MathSolver.Rules;
using Dalrania.MathSolver.Visitors;

namespace Dalrania.MathSolver {
    
    public abstract class CMathSolver {   
        public const string       VARIABLE_TO_SOLVE_FOR_COLOR = "#FF7A77";
        public const string       STEP_CHANGE_COLOR           = "#83B2DB";
        public const string       DEFAUL_COLOR                = "black";

        /// <summary>
        /// Static, so any instance's AcceptInput replaces it, and the static Writer property reads
        /// it.
        /// </summary>
        protected static CHtmlMathWriter                   _Writer;

        private CDataRepository                            _DataRepository;
        /// <summary>
        /// Static and replaced by every constructor. AcceptInput also hands it the multi-character
        /// variable list when that option is on.
        /// </summary>
        public static CExpressionBuilder                   ExpressionBuilder;
        private List<string>                               _MultiCharVariables;
        private CProblemSolver                             _ProblemSolver;
        private CTranslator                                _Translator;

       
        protected bool                                     _bUseCompleteMathML;
        
        public static CHtmlMathWriter Writer {
            get { return _Writer; }
        }

        /// <summary>
        /// Static. Reset sets it to null at the start of each AcceptInput.
        /// </summary>
        public static CVariable                            VariableToSolveFor { 
            get; 
            set; 
        }
        
        /// <summary>
        /// Set only by the constructor. CNodeFactory gets a copy of it on each AcceptInput.
        /// </summary>
        public static SMathConfig                          Config {
            get;
            private set;
        }


        public struct SMathConfig {
            public ECourseFlags                            Course;
            public bool                                    UseCompleteMathML;
            public bool                                    ConvertImproperFractionsToProperFractions;
            public bool                                    ConvertFractionsToDecimals;
            public int                                     NumDecimalPlaces;
            public bool                                    HandleMultipleCharVariables;
            public bool                                    HandleSymbolicConstants;
            public bool                                    UseNegativeSquareRoot;
            public bool                                    ColorStepChanges;

            /// <summary>
            /// Course is not set here, so it keeps the default value of ECourseFlags.
            /// </summary>
            public static readonly SMathConfig DefaultConfig = new SMathConfig { 
                UseCompleteMathML               = true,
                ConvertImproperFractionsToProperFractions = true,
                ConvertFractionsToDecimals      = true,
                NumDecimalPlaces                = -1,
                HandleMultipleCharVariables     = false,
                HandleSymbolicConstants         = false,
                UseNegativeSquareRoot           = true,
                ColorStepChanges                = true
            };
        }

        /// <summary>
        /// Order matters: both registries are reset and given the course before this solver's rules
        /// and visitors are registered. The translator receives the opposite of UseCompleteMathML.
        /// </summary>
        public CMathSolver(SMathConfig mathConfig) {
            Config               = mathConfig;
            _bUseCompleteMathML  = Config.UseCompleteMathML;
            _Translator          = new CTranslator(!_bUseCompleteMathML);
            _DataRepository      = new CDataRepository();
            ExpressionBuilder    = new CExpressionBuilder();
            VisitorRegistry.Instance.Reset();
            RuleRegistry.Instance.Reset();
           
            RuleRegistry.Instance.Course = Config.Course;
            
            RegisterMathSolverRules();
            RegisterMathSolverVisitors();
        }

        public void RegisterMathSolverRules() {
            RuleRegistry.Instance.Register(new CMultiplyBothSidesByMatrixInverseRule());
        }

        /// <summary>
        /// Registers nine visitors. The five matrix visitors are also registered as rules, each
        /// tied to the translator key that names its step.
        /// </summary>
        public void RegisterMathSolverVisitors() {     
            VisitorRegistry.Instance.Register(new CMultiplyTermsVisitor());
            VisitorRegistry.Instance.Register(new CVariableExistenceVisitor());
            VisitorRegistry.Instance.Register(new CVariableCollectionVisitor());
            VisitorRegistry.Instance.Register(new CExponentEvaluatorVisitor());
            VisitorRegistry.Instance.Register(new CAddMatricesVisitor());
            VisitorRegistry.Instance.Register(new CCalculateMatrixDeterminantVisitor());
            VisitorRegistry.Instance.Register(new CDivideMatrixByTermVisitor());
            VisitorRegistry.Instance.Register(new CMultiplyMatrixByMatrixVisitor());
            VisitorRegistry.Instance.Register(new CMultiplyMatrixByTermVisitor());
            RuleRegistry.Instance.RegisterVisitorRule<CAddMatricesVisitor>(ETranslatorKey.ADD_MATRICES);
            RuleRegistry.Instance.RegisterVisitorRule<CCalculateMatrixDeterminantVisitor>(ETranslatorKey.CALCULATE_MATRIX_DETERMINANT);
            RuleRegistry.Instance.RegisterVisitorRule<CDivideMatrixByTermVisitor>(ETranslatorKey.DIVIDE_MATRIX_BY_TERM);
            RuleRegistry.Instance.RegisterVisitorRule<CMultiplyMatrixByMatrixVisitor>(ETranslatorKey.MULTIPLY_MATRICES);
            RuleRegistry.Instance.RegisterVisitorRule<CMultiplyMatrixByTermVisitor>(ETranslatorKey.MULTIPLY_MATRIX_BY_TERM);
        }

        public void SetUnresolvedEquationsPath(string sUnresolvedEquationsPath) {
           
        }

        /// <summary>
        /// Empty input is invalid. Otherwise input is invalid only when the counts of '(' and ')'
        /// differ; their order is not compared. Because this runs after
        /// ReplaceBracketsWithParentheses, converted braces and brackets are counted too.
        /// </summary>
        private bool IsInvalidInput(string s) {
            if(s.Length == 0)
                return true;

            int nNumOpenParentheses = 0;
            int nNumCloseParentheses = 0;
            for(int i = 0; i < s.Length; ++i) {
                char c = s[i];
                if(c == '(')
                    ++nNumOpenParentheses;
                else if(c == ')')
                    ++nNumCloseParentheses;
            }

            return nNumOpenParentheses != nNumCloseParentheses;
        }

        public void AcceptInput(string sProblem, bool bGenerateFullPage = true) {
            AcceptInput(sProblem, bGenerateFullPage, null);
        }

        /// <summary>
        /// Any exception during parsing is caught and reported on the page as invalid input, and
        /// GetResult returns empty.
        /// </summary>
        public virtual void AcceptInput(string sProblem, bool bGenerateFullPage, List<string> multiCharVariables) {
            // The steps run in this order: state is cleared, the factory gets the config before
            // any node is built, and a new writer is initialized before anything appends to it,
            // including the error message in the catch.
            try {
                Reset();
                CNodeFactory.Config = Config;
                // Without this option, the builder keeps whatever list it held before, while the
                // stored list stays null from Reset.
                if(Config.HandleMultipleCharVariables) {
                    _MultiCharVariables = multiCharVariables;
                    ExpressionBuilder.MultiCharVariables = multiCharVariables;
                }

                _Writer = new CHtmlMathWriter(_bUseCompleteMathML, _Translator);
                _Writer.Initialize(bGenerateFullPage);
           
                // Spaces are removed first so the trailing '=' check sees the real last character.
                // Bracket replacement runs before the parenthesis count.
                RemoveSpaces(ref sProblem);

                FixCommonInputErrors(ref sProblem);
                ReplaceBracketsWithParentheses(ref sProblem);
                // On invalid input the solver stays null from Reset, so GetResult and GetVariables
                // return empty values.
                if(IsInvalidInput(sProblem)) {
                    _Writer.AppendError(ETranslatorKey.ERROR_THE_INPUT_IS_INVALID);
                    return;
                }

                _ProblemSolver = CreateProblemSolver(sProblem);
                _ProblemSolver.AcceptProblem(sProblem);
            } catch {
                // Input that could not be read is reported on the page and is not solved.
                _ProblemSolver = null;
                _Writer.AppendError(ETranslatorKey.ERROR_THE_INPUT_IS_INVALID);
            }
        }

        /// <summary>
        /// notIn holds the allowed characters: digits, ASCII letters, and the listed operators and
        /// brackets. Anything else, including spaces, ';', '&lt;', '&gt;' and '{', makes the result
        /// true.
        /// </summary>
        private bool ContainsInvalidCharacters(string sEquation) {
            List<char> notIn = new List<char> { '=', '+', '-', '*', '/', '-', '_', '^', '(', ')', '[', ']', '.' };

            for(char c = '0'; c <= '9'; c++)
                notIn.Add(c);

            for(char c = 'a'; c <= 'z'; c++)
                notIn.Add(c);

            for(char c = 'A'; c <= 'Z'; c++)
                notIn.Add(c);

            foreach(var c in sEquation)
                if(!notIn.Contains(c))
                    return true;

            return false;
        }

        /// <summary>
        /// The order of checks decides the solver: ';' wins over everything, then '&lt;', '&gt;' or
        /// '≠', then '='. For example, "x&lt;=3" becomes an inequation and "x=1;y=2" a system,
        /// while "2+3" contains none of these and becomes an expression.
        /// </summary>
        public CProblemSolver CreateProblemSolver(string sProblem) { 
            if(sProblem.Contains(";"))
                return new CSystemOfEquationsSolver();
            else if(sProblem.IndexOfAny(new char[]{'<', '>', '≠'}) != -1)
                return new CInequationSolver();
            else if(sProblem.Contains("="))
                return new CEquationSolver();
            else
                return new CExpressionSolver();
        }

        private void FixCommonInputErrors(ref string sInput) {
            if(sInput.Length == 0) {
                return;
            }

            // Drops the '=' only when the first '=' is the last character. So "2+3=" becomes "2+3"
            // and later goes to the expression solver, while "x=2=" is left as it is.
            if(sInput.IndexOf('=') == sInput.Length-1) {
                sInput = sInput.Substring(0, sInput.Length-1);
            }        

            // The multiplication signs map to '*', and the division sign and backslash map to '/'.
            sInput = sInput.Replace('×', '*');
            sInput = sInput.Replace('⋅', '*');
            sInput = sInput.Replace('÷', '/');
            sInput = sInput.Replace('\\', '/');
            sInput = sInput.Replace('[', '[');
            sInput = sInput.Replace(']', ']');
        }

        /// <summary>
        /// Needs AcceptInput first, because the writer is created there.
        /// </summary>
        public string GetHtmlSolution() {
            return _Writer.GetHtml();
        }

        public string GetResult() {
            return _ProblemSolver == null ? string.Empty : _ProblemSolver.GetResult();
        }
   
        public List<CVariable> GetVariables() {
            return _ProblemSolver == null ? new List<CVariable>() : _ProblemSolver.GetVariables();
        }

        public List<List<CVariable>> GetVariablesByEquation() {
            return _ProblemSolver == null ? new List<List<CVariable>>() : _ProblemSolver.GetVariablesByEquation();
        }

        /// <summary>
        /// Each ASCII letter counts as its own variable and repeats are dropped, so "xy+2x" yields
        /// "x" and "y". Multi-character names are not recognized here.
        /// </summary>
        public List<string> GetVariables(string sEquation) {
            var vars = new List<string>();
            foreach(var c in sEquation) {
                if((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z')) {
                    vars.Add(c + "");
                }
            }

            return vars.Distinct().ToList();
        }

        public bool HasVariables(string sEquation) {
            return GetVariables(sEquation).Count > 0;
        }

        /// <summary>
        /// Requires non-empty text with at least one letter and only allowed characters, so "2+3"
        /// fails for lacking a variable.
        /// </summary>
        public bool IsEquationValid(string sEquation) {
            if(sEquation.Length == 0)
                return false;

            if(!HasVariables(sEquation))
                return false;

            if(ContainsInvalidCharacters(sEquation))
                return false;

            return true;
        }

        /// <summary>
        /// If sNode contains the variable name, the expression is returned unchanged, which also
        /// means the search, resuming at the insertion point, can't find the name inside inserted
        /// text. At each match one character is removed, and a '*' goes before sNode when a digit
        /// precedes it. Example: ("2x+x", "x", "3") gives "2*3+x" at index 1, then finds x at 4
        /// after '+', and returns "2*3+3".
        /// </summary>
        public static string ReplaceVariable(string sExpression, string sVariable, string sNode) {
            
            if(sNode.Contains(sVariable)) {
                return sExpression;
            }

            for(int nIndex = sExpression.IndexOf(sVariable); nIndex != -1; nIndex = sExpression.IndexOf(sVariable, nIndex)) {
                
                if(nIndex > 0 && char.IsDigit(sExpression[nIndex - 1])) {
                    sExpression = sExpression.Remove(nIndex, 1);
                    sExpression = sExpression.Insert(nIndex, "*" + sNode);
                } else {
                    sExpression = sExpression.Remove(nIndex, 1);
                    sExpression = sExpression.Insert(nIndex, sNode);
                }
            }
        
            return sExpression;
        }

        public void RemoveSpaces(ref string sExpression) {
            sExpression = sExpression.Replace(" ", string.Empty);
        }

        /// <summary>
        /// Braces always become parentheses. Single square brackets also become parentheses, but a
        /// run opened by "[[" is copied unchanged until "]]" closes it, so brackets inside it stay.
        /// Example: "[[1]]+[x]" keeps "[[1]]" and returns "[[1]]+(x)".
        /// </summary>
        public void ReplaceBracketsWithParentheses(ref string sExpression) {
            sExpression = sExpression.Replace('{', '(');
            sExpression = sExpression.Replace('}', ')');

            // With one character or fewer there is no pair to inspect, and the check of sb[1]
            // below needs at least two.
            if(sExpression.Length <= 1) {
                return;
            }
            
            StringBuilder sb = new StringBuilder(sExpression);
            bool bDoubleParentheses = false;
            
            if(sb[0] == '[' && sb[1] == '[') {
                bDoubleParentheses = true;
            } else if(sb[0] == '[') {
                sb[0] = '(';
            }

            // The loop stops before the last character so that sb[i+1] stays in range. The last
            // character is handled after the loop.
            for(int i = 1; i < sb.Length-1; ++i) {

                if(bDoubleParentheses) {
                    if(sb[i] == ']' && sb[i-1] == ']') {
                        bDoubleParentheses = false;
                    }

                } else if(sb[i] == '[' && sb[i+1] == '[') {
                    // Only the flag is set here. The second '[' is then skipped because the next
                    // pass is in double mode.
                    bDoubleParentheses = true;

                } else if(sb[i] == '[') {
                   sb[i] = '(';
                } else if(sb[i] == ']') {
                   sb[i] = ')';
                }
            }

            // A final ']' becomes ')' only outside a "[[" run. A run that ends at the string's end
            // never clears the flag, because the closing "]]" ends on the final index, which the
            // loop skips; "[[1]]" is therefore left unchanged.
            if(!bDoubleParentheses && sb[sb.Length-1] == ']') {
                sb[sb.Length-1] = ')';
            }

            sExpression = sb.ToString();
        }

        /// <summary>
        /// Needs a solver from AcceptInput. With none, _ProblemSolver is null and the call throws.
        /// </summary>
        public bool ReplaceVariable(string sVariable, string sNode) {
            return _ProblemSolver.ReplaceVariable(sVariable, sNode);
        }

        /// <summary>
        /// Leaves the writer and the builder as they are. AcceptInput replaces the writer right
        /// after calling this.
        /// </summary>
        public void Reset() {
            _MultiCharVariables   = null;
            VariableToSolveFor    = null;
            _ProblemSolver        = null;
        }

        public void SaveToHtml(string sFile) {
            _Writer.SaveToHTML(sFile);
        }

        public void PrintHtml(string sFile) {
          
        }

        public void PrintProblem() {
            if(_ProblemSolver == null) return;
            _ProblemSolver.PrintProblem(true);
        }

        
        /// <summary>
        /// Prefers the variable x when present, otherwise the first variable the solver reports.
        /// With no variables it calls Solve with an empty name. Any exception is caught and
        /// discarded here, unlike the other Solve overloads.
        /// </summary>
        public void Solve() {
            try {
                if(_ProblemSolver == null) return;

                var vars = _ProblemSolver.GetVariables();
                if(vars.Count >= 1) {
                    if(vars.Contains(new CVariable("x"))) {
                        _ProblemSolver.Solve(new CVariable("x"));
                        _ProblemSolver.OutputHtmlResults();
                    } else {
                        _ProblemSolver.Solve(vars.First());
                        _ProblemSolver.OutputHtmlResults();
                    }
                } else {
                    Solve("");
                }
            } catch {}
        }


        /// <summary>
        /// The match relies on CVariable equality, as Solve does when looking for "x".
        /// </summary>
        public bool HasVariable(string sVariable) {
            return GetVariables().Contains(new CVariable(sVariable));
        }

        public void Solve(string sVariable) {
            if(_ProblemSolver == null) return;
            _ProblemSolver.Solve(new CVariable(sVariable));
            _ProblemSolver.OutputHtmlResults();
        }

        public void Solve(CVariable variable) {
            if(_ProblemSolver == null) return;
            _ProblemSolver.Solve(variable);
            _ProblemSolver.OutputHtmlResults();
        }
    }
}
