using System;
using System.Collections.Generic;
using System.Linq;
using Dalrania.MathSolver.Nodes;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver
{
    /// <summary>
    /// Parses problem text into an expression tree. Precedence from low to high: sum, product
    /// (with implicit multiplication), unary sign, power, primary. Text that does not parse gives
    /// an expression whose RootNode is null.
    /// </summary>
    public class CExpressionBuilder
    {
        private const string PLUS_MINUS = "&241";

        private string _sText;
        private int _nPos;
        private int _nOpenBars;

        public List<string> MultiCharVariables { get; set; }

        public CExpression BuildExpression(string sExpression)
        {
            CExpression expression = new CExpression();
            _sText = sExpression ?? "";
            _nPos = 0;
            _nOpenBars = 0;
            try
            {
                CNode node = ParseSum();
                if (_nPos == _sText.Length)
                    expression.RootNode = node;
            }
            catch (FormatException) { }
            catch (OverflowException) { }
            return expression;
        }

        private char Peek(int nOffset = 0)
        {
            return _nPos + nOffset < _sText.Length ? _sText[_nPos + nOffset] : '\0';
        }

        private void Expect(char c)
        {
            if (Peek() != c)
                throw new FormatException("Expected '" + c + "' at " + _nPos);
            _nPos++;
        }

        /// <summary>
        /// a+b-c is one sum, Add[a, b, Negate(c)].
        /// </summary>
        private CNode ParseSum()
        {
            CNode node = ParseProduct();
            CAddOperation addOperation = null;
            while (Peek() == '+' || Peek() == '-')
            {
                char c = Peek();
                _nPos++;
                CNode operand = c == '+' ? ParseProduct() : new CNegateOperation(ParseProduct());
                if (addOperation == null)
                {
                    addOperation = CNodeFactory.CreateNode("+") as CAddOperation;
                    addOperation.Append(node);
                    node = addOperation;
                }
                addOperation.Append(operand);
            }
            return node;
        }

        /// <summary>
        /// a*b*c and 2(x+1)(x+2) are one flat product; a*b/c is Divide[Mult[a,b], c].
        /// </summary>
        private CNode ParseProduct()
        {
            CNode node = ParseUnary();
            CMultiplyOperation multiplyOperation = null;
            while (true)
            {
                char c = Peek();
                if (c == '/')
                {
                    _nPos++;
                    CDivideOperation divideOperation = CNodeFactory.CreateNode("/") as CDivideOperation;
                    divideOperation.Numerator = node;
                    divideOperation.Denominator = ParseUnary();
                    node = divideOperation;
                    multiplyOperation = null;
                    continue;
                }
                if (c == '*')
                    _nPos++;
                else if (!StartsImplicitFactor(c))
                    return node;

                CNode factor = ParseUnary();
                if (multiplyOperation == null)
                {
                    multiplyOperation = CNodeFactory.CreateNode("*") as CMultiplyOperation;
                    multiplyOperation.Append(node);
                    node = multiplyOperation;
                }
                multiplyOperation.Append(factor);
            }
        }

        /// <summary>
        /// A bar after an operand closes an open absolute value; outside one it starts a new factor.
        /// </summary>
        private bool StartsImplicitFactor(char c)
        {
            return c == '(' || c == '[' || char.IsLetter(c) || (c == '|' && _nOpenBars == 0);
        }

        /// <summary>
        /// A minus right before a number or letter makes that operand negative (-5, -2x, -0.5);
        /// before anything else, and before a power such as -2^2, it is a negation.
        /// </summary>
        private CNode ParseUnary()
        {
            if (Peek() != '-')
                return ParsePower();
            _nPos++;
            bool bSigned = char.IsLetterOrDigit(Peek());
            CNode node = ParseUnary();
            if (bSigned && (node is CTerm || node is CDecimal))
                return node.Negate();
            return new CNegateOperation(node);
        }

        private CNode ParsePower()
        {
            CNode node = ParsePrimary();
            if (Peek() != '^')
                return node;
            _nPos++;
            CRadicalOperation radicalOperation = CNodeFactory.CreateNode("^") as CRadicalOperation;
            radicalOperation.Base = node;
            radicalOperation.Exponent = ParseExponent();
            return radicalOperation;
        }

        /// <summary>
        /// 2^3x is 2^3*x: a number in the exponent takes no letters.
        /// </summary>
        private CNode ParseExponent()
        {
            if (Peek() == '-')
            {
                _nPos++;
                bool bSigned = char.IsDigit(Peek());
                CNode node = ParseExponent();
                return bSigned ? node.Negate() : new CNegateOperation(node);
            }
            if (char.IsDigit(Peek()))
                return ParseNumber(false);
            return ParsePower();
        }

        private CNode ParsePrimary()
        {
            char c = Peek();
            if (c == '(' || (c == '[' && Peek(1) != '['))
            {
                _nPos++;
                CNode node = ParseGroup();
                Expect(c == '(' ? ')' : ']');
                return node;
            }
            if (c == '[')
                return ParseMatrix();
            if (c == '|')
            {
                _nPos++;
                _nOpenBars++;
                CNode node = ParseSum();
                Expect('|');
                _nOpenBars--;
                if (node is CMatrix)
                    return new CDeterminantOperation(node);
                return new CAbsValueOperation(node);
            }
            if (string.CompareOrdinal(_sText, _nPos, PLUS_MINUS, 0, PLUS_MINUS.Length) == 0)
            {
                _nPos += PLUS_MINUS.Length;
                CPlusMinusOperation plusMinusOperation = new CPlusMinusOperation();
                plusMinusOperation.Child = ParseUnary();
                return plusMinusOperation;
            }
            if (char.IsDigit(c))
                return ParseNumber(true);
            if (char.IsLetter(c))
                return ParseTerm(new CTerm(), true);
            throw new FormatException("Unexpected '" + c + "' at " + _nPos);
        }

        /// <summary>
        /// A group in parentheses or a matrix cell: a bar inside it opens a new absolute value.
        /// </summary>
        private CNode ParseGroup()
        {
            int nOpenBars = _nOpenBars;
            _nOpenBars = 0;
            CNode node = ParseSum();
            _nOpenBars = nOpenBars;
            return node;
        }

        /// <summary>
        /// An integer with the letters after it is one term (12, 2x, 3xy^2); a decimal stands
        /// alone; 1_1/2 and 1_(1/2) are mixed numbers.
        /// </summary>
        private CNode ParseNumber(bool bWithLetters)
        {
            string sNumber = ReadDigits();
            if (Peek() == '.' && char.IsDigit(Peek(1)))
            {
                _nPos++;
                return CNodeFactory.CreateNode(sNumber + "." + ReadDigits());
            }
            if (Peek() == '_')
            {
                _nPos++;
                bool bParentheses = Peek() == '(';
                if (bParentheses)
                    _nPos++;
                CDivideOperation fraction = CNodeFactory.CreateNode("/") as CDivideOperation;
                fraction.Numerator = CNodeFactory.CreateNode(ReadDigits());
                Expect('/');
                fraction.Denominator = CNodeFactory.CreateNode(ReadDigits());
                if (bParentheses)
                    Expect(')');
                CProperFractionOperation properFraction = CNodeFactory.CreateNode("_") as CProperFractionOperation;
                properFraction.Coefficient = new CNumber(sNumber);
                properFraction.Fraction = fraction;
                return properFraction;
            }
            CTerm term = CNodeFactory.CreateNode(sNumber) as CTerm;
            return bWithLetters ? ParseTerm(term, false) : term;
        }

        private string ReadDigits()
        {
            int nStart = _nPos;
            while (char.IsDigit(Peek()))
                _nPos++;
            if (_nPos == nStart)
                throw new FormatException("Expected a number at " + _nPos);
            return _sText.Substring(nStart, _nPos - nStart);
        }

        /// <summary>
        /// Adds the letters that follow to the term, each with its subscript and integer power. A
        /// letter raised to anything else ends the term before it, so 2x^(1/2) is 2*x^(1/2).
        /// </summary>
        private CTerm ParseTerm(CTerm term, bool bEmpty)
        {
            while (char.IsLetter(Peek()))
            {
                int nStart = _nPos;
                string sName = ReadVariableName();
                long nPower = 1;
                if (Peek() == '^')
                {
                    int nDigits = 0;
                    while (char.IsDigit(Peek(1 + nDigits)))
                        nDigits++;
                    if (nDigits == 0 || Peek(1 + nDigits) == '.')
                    {
                        if (!bEmpty)
                        {
                            _nPos = nStart;
                            return term;
                        }
                        return MultiplyTerm(term, sName, 1);
                    }
                    nPower = long.Parse(_sText.Substring(_nPos + 1, nDigits));
                    _nPos += 1 + nDigits;
                }
                term = MultiplyTerm(term, sName, nPower);
                bEmpty = false;
            }
            return term;
        }

        private CTerm MultiplyTerm(CTerm term, string sName, long nPower)
        {
            CTerm variableTerm = CNodeFactory.CreateNode(sName) as CTerm;
            variableTerm.Variables[0].Power = nPower;
            return term.Multiply(variableTerm);
        }

        /// <summary>
        /// One letter with the digits after it as subscript (x12), or the longest matching name from
        /// MultiCharVariables when the config asks for them.
        /// </summary>
        private string ReadVariableName()
        {
            int nLength = 1;
            if (CMathSolver.Config.HandleMultipleCharVariables && MultiCharVariables != null)
            {
                string sLongest = MultiCharVariables.Where(s => s.Length > 0 && string.CompareOrdinal(_sText, _nPos, s, 0, s.Length) == 0)
                                                    .OrderByDescending(s => s.Length).FirstOrDefault();
                if (sLongest != null)
                    nLength = sLongest.Length;
            }
            while (char.IsDigit(Peek(nLength)))
                nLength++;
            string sName = _sText.Substring(_nPos, nLength);
            _nPos += nLength;
            return sName;
        }

        /// <summary>
        /// [[1,2][3,4]] fills a 2x2 matrix row by row; rows of different lengths are invalid.
        /// </summary>
        private CNode ParseMatrix()
        {
            Expect('[');
            List<List<CNode>> rows = new List<List<CNode>>();
            while (Peek() == '[')
            {
                _nPos++;
                List<CNode> row = new List<CNode> { ParseGroup() };
                while (Peek() == ',')
                {
                    _nPos++;
                    row.Add(ParseGroup());
                }
                Expect(']');
                rows.Add(row);
            }
            Expect(']');
            if (rows.Count == 0 || rows.Any(r => r.Count != rows[0].Count))
                throw new FormatException("Ragged matrix");
            CMatrix matrix = new CMatrix((uint)rows.Count, (uint)rows[0].Count);
            for (int r = 0; r < rows.Count; r++)
                for (int c = 0; c < rows[r].Count; c++)
                    matrix.Set((uint)r, (uint)c, rows[r][c]);
            return matrix;
        }
    }
}
