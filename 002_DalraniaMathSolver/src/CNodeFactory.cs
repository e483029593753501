/*
 * Turns one token of a parsed problem into a tree node. Operator symbols map to operation nodes,
 * numeric text to a decimal or to a term with that coefficient, and other text to a term holding a
 * variable, or π when symbolic constants are enabled. Config is static, and
 * CMathSolver.AcceptInput sets it before parsing.
 */
using System;
using System.Linq;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver {
    public class CNodeFactory {
        /// <summary>
        /// Only HandleSymbolicConstants is read here.
        /// </summary>
        public static CMathSolver.SMathConfig Config;

        private CNodeFactory() {}

        public static CNode CreateNode(string sType, bool bHasLeft = true, bool bHasRight = true) {

            switch(sType) {
                case "+":
                    return new CAddOperation();

                case "-":
                    // A binary minus becomes an addition whose first slot is null and whose second
                    // is a negation, so a - b is represented as a + (-b).
                    if(bHasLeft) {
                        var operation = new CAddOperation();
                        operation.Append(null);
                        operation.Append(new CNegateOperation());
                        return operation;
                    }

                    return new CNegateOperation();

                case "/":
                    return new CDivideOperation();

                case "*":
                    return new CMultiplyOperation();

                case "_":
                    return new CProperFractionOperation();

                case "^":
                    return new CRadicalOperation();
            }

            // Node is of type CDecimal
            double d = 0.0;
            // Numeric text containing a '.' becomes a CDecimal, so "2.5" is a decimal while "3"
            // and "-3" become terms with that coefficient.
            if(double.TryParse(sType, out d) && sType.Contains(".")) {
                return new CDecimal(sType);
            }

            if(double.TryParse(sType, out d)) {
                return new CTerm { Coefficient = new CNumber(sType) };
            }

            
            var term = new CTerm();
            
            // Node is of type CVariable

            // Node is of type CSymbolicConstant
            // A negated name is built like the name itself, so -π is a constant too.
            if(sType[0] == '-') {
                // Only non-numeric text reaches this branch, because numbers such as "-3" returned
                // above. For example, "-x" recurses on "x" and negates the resulting term's
                // coefficient.
                sType = sType.Substring(1);
                term = CreateNode(sType) as CTerm;
                term.Coefficient.Negate();
            } else {
                if(Config.HandleSymbolicConstants) {
                    if(sType == 'π'.ToString()) {
                        term.AddSymbolicConstant(CSymbolicConstant.PI_SYMBOL.Clone() as CSymbolicConstant);
                        return term;
                    }
                }

                // The whole token becomes one variable, so "xy" is a single variable named xy. π
                // also falls through to here when symbolic constants are off.
                term.AddVariable(new CVariable(sType));
            }

            return term;
        }
    }
}
