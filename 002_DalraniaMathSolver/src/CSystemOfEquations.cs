/*
 * Holds the equations of a system and answers variable questions about them. AddInput splits raw
 * text on '=' and parses each side with the shared CMathSolver.ExpressionBuilder.
 * FindSimplestVariable scans the terms of one parsed equation. GetVariables merges the variables
 * of every equation in first-seen order.
 */
using System.Collections.Generic;
using System.Linq;
using Dalrania.MathSolver.Nodes;

namespace Dalrania.MathSolver
{
    /// <summary>
    /// The equations of a system, in input order.
    /// </summary>
    public class CSystemOfEquations
    {
        public List<CEquation> Equations { get; private set; }

        public CSystemOfEquations()
        {
            Equations = new List<CEquation>();
        }

        public void AddInput(string sEquation)
        {
            // Only the first two pieces are used, so "x=y=z" keeps x and y and drops z. Text with
            // no '=' gets an empty right side, which the builder turns into an expression with a
            // null RootNode.
            string[] sSides = sEquation.Split('=');
            CEquation equation = new CEquation();
            equation.ExpressionLeft = CMathSolver.ExpressionBuilder.BuildExpression(sSides[0]);
            equation.ExpressionRight = CMathSolver.ExpressionBuilder.BuildExpression(sSides.Length > 1 ? sSides[1] : "");
            Equations.Add(equation);
        }

        /// <summary>
        /// Picks the variable of equation nEquation that is easiest to isolate: one with a
        /// coefficient of 1 or -1 and no power, else the first. False when it has no variable.
        /// </summary>
        public bool FindSimplestVariable(int nEquation, ref CVariable variable)
        {
            // nEquation must be a valid index into Equations, or the list indexer throws.
            CEquation equation = Equations[nEquation];
            List<CVariable> variables = equation.GetVariables();
            if (variables.Count == 0)
                return false;

            List<CTerm> terms = new List<CTerm>();
            CollectTerms(equation.ExpressionLeft.RootNode, terms);
            CollectTerms(equation.ExpressionRight.RootNode, terms);
            // Terms are searched on the left side first, then depth first, and the first match
            // wins. In 2x+y=5, y qualifies with coefficient 1 and power 1, so it is chosen over x.
            // A symbolic constant such as π is never picked.
            CTerm simplest = terms.FirstOrDefault(t => t.Variables.Count == 1 && t.Variables[0].Power == 1 &&
                                                        t.Coefficient.Abs().FloatEquals(1) && !(t.Variables[0] is CSymbolicConstant));
            // The returned variable is built from the name alone.
            variable = simplest != null ? new CVariable(simplest.Variables[0].GetName()) : variables[0];
            return true;
        }

        private static void CollectTerms(CNode node, List<CTerm> terms)
        {
            if (node == null)
                return;
            // A term's children are walked as well.
            if (node is CTerm)
                terms.Add(node as CTerm);
            foreach (CNode child in node.Children)
                CollectTerms(child, terms);
        }

        public List<CVariable> GetVariables()
        {
            List<CVariable> variables = new List<CVariable>();
            foreach (CEquation equation in Equations)
                variables.AddRange(equation.GetVariables().Where(v => !variables.Contains(v)));
            return variables;
        }

        public List<List<CVariable>> GetVariablesByEquation()
        {
            // Unlike GetVariables, a variable shared by two equations appears in each of their
            // lists.
            return Equations.Select(e => e.GetVariables()).ToList();
        }
    }
}
