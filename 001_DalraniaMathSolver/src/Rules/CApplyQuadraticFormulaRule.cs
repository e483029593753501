using System.Linq;
using Dalrania.MathSolver.Operations;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Utilities;

namespace Dalrania.MathSolver.Rules
{
    /// <summary>
    /// Rewrites a*x^2 + b*x = k as x = (-b ± sqrt(b^2 - 4*a*c)) / (2*a), then forks one equation
    /// for each sign.
    /// </summary>
    public class CApplyQuadraticFormulaRule : CRule
    {
        public CApplyQuadraticFormulaRule()
        {
            TranslatorKey = ETranslatorKey.APPLY_QUADRATIC_FORMULA;
            CourseFlags = ECourseFlags.ALGEBRA1 | ECourseFlags.GEOMETRY | ECourseFlags.PRE_ALGEBRA;
        }

        public override bool Apply(CEquation equation)
        {
            // we only allow this rule when the left side is a quadratic expression
            // and the right side is a constant. So let's check those conditions

            CExpression expLeft = equation.ExpressionLeft;
            CExpression expRight = equation.ExpressionRight;

            // lets see if the right is a term or number
            CNode rNode = null;
            // The right side must reduce to a nonzero constant: a number, a term without
            // variables, or a fraction of whole numbers.
            if (expRight.RootNode is CNumber)
            {
                rNode = expRight.RootNode as CNumber;
            }

            if (expRight.RootNode is CTerm)
            {
                CTerm term = expRight.RootNode as CTerm;

                // see if there are variables, if there are then our
                // left side should be factor-able
                // x^2 + 4 = x^2 + 4x
                // x^2 - x^2 + 4 = x^2 - x^2 + 4x
                if (term.HasVariables())
                {
                    // term has variables, return
                    return false;
                }
                else
                {
                    // no variables, then it's a constant, so it will take
                    // care about itself
                    rNode = term.Coefficient;
                }

            }

            if (expRight.RootNode is CDivideOperation)
            {
                CDivideOperation divide = expRight.RootNode as CDivideOperation;

                // only evaluate wholenumberers and fractions
                if (divide.Numerator.IsWholeNumber() && divide.Denominator.IsWholeNumber())
                {
                    rNode = divide;
                }
            }

            //x^2+ 2*x + 3 = 0
            //x^2+ 2*x = 3
            //x^2+ 2*-5*x + 3 = 0
            //x^2+ 6*x + 9 = 0

            // we shouldn't have  more than 2 children
            if (expLeft.RootNode.Children.Count != 2 || rNode == null || rNode.IsZero())
            {
                return false;
            }

            // we really want x to be on the left
            // -3*x = 2*x^2 - 5.

            CNumber a = null, b = null, c = null;
            long exponent = 1;
            if (!MathUtilities.GetQuadraticFormulaCoefficients(expLeft.RootNode,
                equation.VariableToSolveFor, ref a,
                ref b, ref c, ref exponent))
                return false;

            // If the left side has no constant term, c becomes the negated right side, so that x^2
            // + 2x = 3 gives c = -3.
            CNode rVal = c;
            if (rVal == null)
            {
                CNode clone = expRight.RootNode.Clone();
                rVal = clone.Negate();
            }

            CTerm term1 = new CTerm();
            term1.Coefficient = a;

            CTerm term2 = new CTerm();
            term2.Coefficient = b;

            // The tree built below is (-b + (b^2 + -4*a*c)^(1/2)) / (2*a).
            CDivideOperation divide2 = new CDivideOperation();

            // first add the negative b value
            CAddOperation addOp = new CAddOperation();

            // negate the b term
            addOp.Append(new CNegateOperation(term2.Clone()));

            // append the radical
            // square_root(b^2-4ac)
            CRadicalOperation radical1 = new CRadicalOperation();
            CAddOperation addBase = new CAddOperation();
            radical1.Base = addBase;

            // The square root is written as a power of 1/2.
            CDivideOperation divideExponent = new CDivideOperation();
            divideExponent.Numerator = new CNumber(1);
            divideExponent.Denominator = new CNumber(2);
            radical1.Exponent = divideExponent;
            addOp.Append(radical1);

            // let's add the stuff under the radical
            // this will be       b^2 - 4*a*c
            CRadicalOperation radical2 = new CRadicalOperation();
            radical2.Base = term2.Clone();
            radical2.Exponent = new CNumber(2);
            addBase.Append(radical2);

            CMultiplyOperation constantMultipy = new CMultiplyOperation();
            constantMultipy.Append(new CNumber(-4));
            constantMultipy.Append(term1.Clone());
            constantMultipy.Append(rVal.Clone());
            addBase.Append(constantMultipy);

            // denominator
            CMultiplyOperation multipyDenominator = new CMultiplyOperation();
            multipyDenominator.Append(new CNumber(2));
            multipyDenominator.Append(term1.Clone());

            // finish the fraction line
            divide2.Numerator = addOp;
            divide2.Denominator = multipyDenominator;

            // change the left side of the equation
            expLeft.RootNode = equation.VariableToSolveFor.Clone();
            expRight.RootNode = divide2;

            divide2 = expRight.RootNode as CDivideOperation;
            addOp = divide2.Numerator as CAddOperation;
            // The ± node is put in only for the displayed step and is replaced by the plain
            // radical after the event is raised.
            CPlusMinusOperation plusMinus = new CPlusMinusOperation();
            var child = addOp.Children[1];
            plusMinus.Child = child;
            addOp.Children[1] = plusMinus;

            // notify
            ChangedEventArgs arg = new ChangedEventArgs();
            arg.RuleName = TranslatorKey;
            
            equation.RaiseChangedEvent(arg);

            addOp.Children[1] = child;


            // Fork 1 keeps the + branch; fork 2 multiplies the radical by -1 to give the - branch.
            CEquation copy = equation.DeepCopy();
            ForkEquationArgs fork = new ForkEquationArgs();
            fork.equation = copy;
            fork.equationNum = 1;
            equation.RaiseForkEvent(fork);

            CEquation copy2 = equation.DeepCopy();
            divide2 = copy2.ExpressionRight.RootNode as CDivideOperation;
            addOp = (divide2.Numerator) as CAddOperation;

            CMultiplyOperation mulOp = new CMultiplyOperation();
            mulOp.Append(new CNumber(-1));
            mulOp.Append(addOp.Children[1]);
            addOp.Children[1] = mulOp;
            fork.equation = copy2;
            fork.equationNum = 2;
            equation.RaiseForkEvent(fork);

            // The original equation stops solving here; the two forks carry on.
            equation.IsSolvingEquation = false;
            return true;
        }
    }
}
