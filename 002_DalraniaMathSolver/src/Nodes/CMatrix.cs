/*
 * Represents a rows-by-columns grid of expression nodes stored row-major in one flat array and
 * builds symbolic trees for matrix arithmetic. Element-wise operations (Add, DivideBy,
 * MultiplyWith, Negate) rewrite the cells of this matrix in place by wrapping each one in a new
 * operation node. MultiplyByMatrix, Clone and the inverse builders instead return new matrices.
 * Determinants and inverses are produced only for 2x2 and 3x3 sizes, as unevaluated add, multiply,
 * negate, divide and determinant nodes that later simplification passes evaluate. The 3x3 forms
 * nest CDeterminantOperation over 2x2 minors, and rendering a matrix whose parent is such an
 * operation draws it with vertical bars.
 */
using System;
using System.Linq;
using System.Text;
using HtmlAgilityPack;
using Dalrania.MathSolver.Interfaces;
using Dalrania.MathSolver.Operations;
using Dalrania.MathSolver.Utilities;

namespace Dalrania.MathSolver.Nodes
{
    public class CMatrix : CNode
    {
        /// <summary>
        /// Row-major cell storage; cell (r, c) lives at GetPos(r, c). Cells start as null and must
        /// all be filled through Set before Accept, rendering or arithmetic run, since those
        /// dereference every cell.
        /// </summary>
        private CNode[] m;

        public uint NumRows { get; private set; }

        public uint NumCols { get; private set; }

        public CMatrix(uint numRows, uint numCols)
        {
            NumRows = numRows;
            NumCols = numCols;
            // A 2x3 matrix gets 6 slots.
            m = new CNode[NumRows * NumCols];
        }

        /// <summary>
        /// Does not pass the matrix itself to the visitor; each cell is visited and replaced by
        /// whatever node the visitor returns, and the same matrix instance is returned.
        /// </summary>
        public override CNode Accept(INodeVisitor nodeVisitor)
        {
            for (uint r = 0; r < NumRows; r++)
            {
                for (uint c = 0; c < NumCols; c++)
                {
                    m[GetPos(r, c)] = m[GetPos(r, c)].Accept(nodeVisitor);
                }
            }

            return this;
        }

        /// <summary>
        /// Requires the other matrix to have at least this matrix's rows and columns; otherwise its
        /// GetNodeAt goes out of range. The other matrix's cells are added as they are, not cloned.
        /// </summary>
        public void Add(CMatrix matrix)
        {
            for (uint r = 0; r < NumRows; r++)
            {
                for (uint c = 0; c < NumCols; c++)
                {
                    CAddOperation addOperation = new CAddOperation();
                    addOperation.Children.Add(m[GetPos(r, c)]);
                    addOperation.Children.Add(matrix.GetNodeAt(r, c));
                    m[GetPos(r, c)] = addOperation;
                }
            }
        }

        /// <summary>
        /// Writes rows with no separator between them, e.g. a 2x2 of 1,2,3,4 gives [[1,2][3,4]],
        /// the same layout MatrixUtilities.GetMatrixString produces.
        /// </summary>
        public override void BuildDisplayString(ref StringBuilder builder)
        {
            builder.Append("[");

            for (uint r = 0; r < NumRows; r++)
            {
                builder.Append("[");
                for (uint c = 0; c < NumCols; c++)
                {
                    GetNodeAt(r, c).BuildDisplayString(ref builder);

                    if (c < NumCols - 1)
                    {
                        builder.Append(",");
                    }
                }

                builder.Append("]");
            }

            builder.Append("]");

            return;
        }

        public override void BuildMathML(ref HtmlDocument doc, ref HtmlNode htmlParentNode, CNode parent, bool bHandleSign)
        {
            HtmlNode mrow = doc.CreateElement("mrow");
            // Dirty nodes get the highlight colour only when the solver config asks for step
            // changes to be coloured; all other cases render black.
            if (IsDirty && CMathSolver.Config.ColorStepChanges)
            {
                mrow.Attributes.Add("color", "#83B2DB");
            }
            else
            {
                mrow.Attributes.Add("color", "black");
            }

            HtmlNode mo = doc.CreateElement("mo");
            mo.InnerHtml = "[";
            mrow.AppendChild(mo);

            // The same bracket element is reused: when the matrix sits inside a determinant
            // operation the opening bracket becomes a bar, so |...| is drawn instead of [...].
            if (parent is CDeterminantOperation)
            {
                mo.InnerHtml = "|";
            }

            HtmlNode mtable = doc.CreateElement("mtable");
            mrow.AppendChild(mtable);

            for (uint r = 0; r < NumRows; r++)
            {
                HtmlNode mtr = doc.CreateElement("mtr");
                mtable.AppendChild(mtr);

                for (uint c = 0; c < NumCols; c++)
                {
                    HtmlNode mtd = doc.CreateElement("mtd");
                    mtr.AppendChild(mtd);

                    // The matrix is passed as parent to each cell and sign handling is always
                    // requested.
                    m[GetPos(r, c)].BuildMathML(ref doc, ref mtd, this, true);
                }
            }

            mo = doc.CreateElement("mo");
            mo.InnerHtml = "]";
            mrow.AppendChild(mo);

            if (parent is CDeterminantOperation)
            {
                mo.InnerHtml = "|";
            }

            htmlParentNode.AppendChild(mrow);
        }

        /// <summary>
        /// Builds a11*a22 + -(a21*a12); for [[1,2],[3,4]] this is 1*4 + -(3*2), which evaluates to
        /// -2.
        /// </summary>
        private CNode CalculateDeterminant2x2()
        {
            CAddOperation addOperation = new CAddOperation();

            CMultiplyOperation multiplyOperationLeft = new CMultiplyOperation();
            multiplyOperationLeft.Append(GetNodeAt(0, 0));
            multiplyOperationLeft.Append(GetNodeAt(1, 1));
            addOperation.Append(multiplyOperationLeft);

            CMultiplyOperation multiplyOperationRight = new CMultiplyOperation();
            multiplyOperationRight.Append(GetNodeAt(1, 0));
            multiplyOperationRight.Append(GetNodeAt(0, 1));
            addOperation.Append(new CNegateOperation(multiplyOperationRight));

            return addOperation;
        }

        /// <summary>
        /// Cofactor expansion along the first row: a11*det(M11) + (-a12)*det(M12) + a13*det(M13),
        /// with each minor wrapped as a 2x2 determinant operation over cloned cells so it is
        /// evaluated later. For [[1,2,3],[4,5,6],[7,8,10]] the middle term is -2*|[[4,6],[7,10]]|.
        /// </summary>
        private CNode CalculateDeterminant3x3()
        {
            CNode a11 = GetNodeAt(0, 0);
            CNode a12 = GetNodeAt(0, 1);
            CNode a13 = GetNodeAt(0, 2);
            CNode a21 = GetNodeAt(1, 0);
            CNode a22 = GetNodeAt(1, 1);
            CNode a23 = GetNodeAt(1, 2);
            CNode a31 = GetNodeAt(2, 0);
            CNode a32 = GetNodeAt(2, 1);
            CNode a33 = GetNodeAt(2, 2);

            CAddOperation op = new CAddOperation();
            CMultiplyOperation multipliy;

            multipliy = new CMultiplyOperation();
            multipliy.Append(a11.Clone());
            multipliy.Append(new CDeterminantOperation(MatrixUtilities.GetMatrixNode(a22.Clone(), a23.Clone(), a32.Clone(), a33.Clone())));
            op.Append(multipliy);

            multipliy = new CMultiplyOperation();
            multipliy.Append(new CNegateOperation(a12.Clone()));
            multipliy.Append(new CDeterminantOperation(MatrixUtilities.GetMatrixNode(a21.Clone(), a23.Clone(), a31.Clone(), a33.Clone())));
            op.Append(multipliy);

            multipliy = new CMultiplyOperation();
            multipliy.Append(a13.Clone());
            multipliy.Append(new CDeterminantOperation(MatrixUtilities.GetMatrixNode(a21.Clone(), a22.Clone(), a31.Clone(), a32.Clone())));
            op.Append(multipliy);

            return op;
        }

        /// <summary>
        /// Sizes other than 2x2 and 3x3 return the matrix itself rather than a determinant.
        /// </summary>
        public CNode CalculateDeterminant()
        {
            if (NumRows == 2 && NumCols == 2)
            {
                return CalculateDeterminant2x2();
            }
            else if (NumRows == 3 && NumCols == 3)
            {
                return CalculateDeterminant3x3();
            }

            return this;
        }

        /// <summary>
        /// Returns (1/det) * [[a22,-a12],[-a21,a11]] as an unevaluated product. For [[1,2],[3,4]]:
        /// 1/(1*4 + -(3*2)) times [[4,-2],[-3,1]]. No zero-determinant check happens here;
        /// IsInvertible is the separate test.
        /// </summary>
        public CNode CalculateInverse2x2()
        {
            CNode a11 = GetNodeAt(0, 0);
            CNode a12 = GetNodeAt(0, 1);
            CNode a21 = GetNodeAt(1, 0);
            CNode a22 = GetNodeAt(1, 1);

            CMultiplyOperation mult_op = new CMultiplyOperation();

            CDivideOperation div_op = new CDivideOperation();
            div_op.Numerator = new CNumber(1);
            div_op.Denominator = CalculateDeterminant2x2();
            mult_op.Append(div_op);

            CMatrix matrix = new CMatrix(NumRows, NumCols);
            matrix.Set(0, 0, a22.Clone());
            matrix.Set(0, 1, new CNegateOperation(a12.Clone()));
            matrix.Set(1, 0, new CNegateOperation(a21.Clone()));
            matrix.Set(1, 1, a11.Clone());

            mult_op.Append(matrix);
            return mult_op;
        }

        /// <summary>
        /// Returns (1/det) times the adjugate. Each adjugate cell is a 2x2 determinant whose column
        /// order is chosen so its sign already matches the cofactor sign. For example, cell (0,1)
        /// uses [[a13,a12],[a33,a32]], whose determinant a13*a32 - a12*a33 equals -(a12*a33 -
        /// a13*a32). The results are laid out transposed, e.g. cell (1,0) comes from the minor that
        /// drops row 0 and column 1.
        /// </summary>
        public CNode CalculateInverse3x3()
        {
            CNode a11 = GetNodeAt(0, 0);
            CNode a12 = GetNodeAt(0, 1);
            CNode a13 = GetNodeAt(0, 2);
            CNode a21 = GetNodeAt(1, 0);
            CNode a22 = GetNodeAt(1, 1);
            CNode a23 = GetNodeAt(1, 2);
            CNode a31 = GetNodeAt(2, 0);
            CNode a32 = GetNodeAt(2, 1);
            CNode a33 = GetNodeAt(2, 2);

            CMultiplyOperation mult_op = new CMultiplyOperation();

            CDivideOperation div_op = new CDivideOperation();
            div_op.Numerator = new CNumber(1);
            div_op.Denominator = CalculateDeterminant3x3();
            mult_op.Append(div_op);

            CMatrix matrix = new CMatrix(3,3);
            matrix.Set(0,0,new CDeterminantOperation(MatrixUtilities.GetMatrixNode(a22,a23,a32,a33)));
            matrix.Set(0,1, new CDeterminantOperation(MatrixUtilities.GetMatrixNode(a13,a12,a33,a32)));
            matrix.Set(0,2, new CDeterminantOperation(MatrixUtilities.GetMatrixNode(a12,a13,a22,a23)));
            matrix.Set(1,0, new CDeterminantOperation(MatrixUtilities.GetMatrixNode(a23,a21,a33,a31)));
            matrix.Set(1,1, new CDeterminantOperation(MatrixUtilities.GetMatrixNode(a11,a13,a31,a33)));
            matrix.Set(1,2, new CDeterminantOperation(MatrixUtilities.GetMatrixNode(a13,a11,a23,a21)));
            matrix.Set(2,0, new CDeterminantOperation(MatrixUtilities.GetMatrixNode(a21,a22,a31,a32)));
            matrix.Set(2,1, new CDeterminantOperation(MatrixUtilities.GetMatrixNode(a12,a11,a32,a31)));
            matrix.Set(2,2, new CDeterminantOperation(MatrixUtilities.GetMatrixNode(a11,a12,a21,a22)));

            mult_op.Append(matrix);

            return mult_op;
        }

        /// <summary>
        /// Sizes other than 2x2 and 3x3 return the matrix itself.
        /// </summary>
        public CNode CalculateInverse()
        {
            if (NumRows == 2 && NumCols == 2)
            {
                return CalculateInverse2x2();
            }
            else if (NumRows == 3 && NumCols == 3)
            {
                return CalculateInverse3x3();
            }

            return this;
        }

        /// <summary>
        /// Inside this method the parameter m hides the cell array; the check is the usual
        /// column-count-equals-row-count rule, so 2x3 times 3x1 passes and 2x3 times 2x3 does not.
        /// </summary>
        public bool CanMultiplyWith(CMatrix m)
        {
            if (NumCols != m.NumRows)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Marks every cell subtree, then sets the children of each cell to one level deeper than
        /// the matrix, and finally flags the matrix itself.
        /// </summary>
        public override void SetDirtyRecursive(bool bDirty = true)
        {
            for (uint r = 0; r < NumRows; r++)
            {
                for (uint c = 0; c < NumCols; c++)
                {
                    CNode node = GetNodeAt(r, c);
                    node.SetDirtyRecursive(bDirty);

                    foreach (CNode childNode in node.Children)
                    {
                        if (childNode != null)
                        {
                            childNode.UpdateDepth(this.Depth + 1);
                        }
                    }
                }
            }

            this.IsDirty = bDirty;
        }

        /// <summary>
        /// Deep copy: each cell is cloned into a new matrix of the same size.
        /// </summary>
        public override CNode Clone()
        {
            CMatrix matrix = new CMatrix(NumRows, NumCols);

            for (uint r = 0; r < NumRows; r++)
            {
                for (uint c = 0; c < NumCols; c++)
                {
                    matrix.Set(r, c, GetNodeAt(r, c).Clone());
                }
            }

            return matrix;
        }

        public CNode GetNodeAt(uint r, uint c)
        {
            return m[GetPos(r, c)];
        }

        public override bool IsNumber()
        {
            return false;
        }

        public override bool IsWholeNumber()
        {
            return false;
        }

        public override bool IsSignPositive()
        {
            return true;
        }

        public override bool IsValid()
        {
            return true;
        }

        public override bool CanNegate()
        {
            return true;
        }

        /// <summary>
        /// Row-major index: in a matrix with 3 columns, (1, 2) maps to 1*3 + 2 = 5. Neither index
        /// is range-checked here.
        /// </summary>
        private uint GetPos(uint r, uint c)
        {
            return (r * NumCols) + c;
        }

        /// <summary>
        /// Only fully numeric 2x2 matrices can return true, when |a11*a22 - a12*a21| exceeds
        /// 0.0001. [[1,2],[2,4]] has det 0 and gives false; [[1,2],[3,4]] has det -2 and gives
        /// true. Any non-numeric cell, and every size other than 2x2, gives false.
        /// </summary>
        public bool IsInvertible()
        {
            for (uint r = 0; r < NumRows; r++)
            {
                for (uint c = 0; c < NumCols; c++)
                {
                    if (!GetNodeAt(r, c).IsNumber())
                    {
                        return false;
                    }
                }
            }

            if (NumRows == 2 && NumCols == 2)
            {
                double val11 = GetNodeAt(0, 0).GetAsNumber();
                double val12 = GetNodeAt(0, 1).GetAsNumber();
                double val21 = GetNodeAt(1, 0).GetAsNumber();
                double val22 = GetNodeAt(1, 1).GetAsNumber();

                double det = (val11 * val22) - (val12 * val21);

                if (Math.Abs(det) > 0.0001)
                {
                    return true;
                }
            }

            return false;
        }

        public override bool IsResultNumber()
        {
            return false;
        }

        /// <summary>
        /// Each cell becomes cell / divisor, with a fresh clone of the divisor per cell so cells
        /// never share one divisor node.
        /// </summary>
        public void DivideBy(CNode node)
        {
            for (uint r = 0; r < NumRows; r++)
            {
                for (uint c = 0; c < NumCols; c++)
                {
                    CDivideOperation divideOperation = new CDivideOperation();
                    divideOperation.Numerator = m[GetPos(r, c)];
                    divideOperation.Denominator = node.Clone();

                    m[GetPos(r, c)] = divideOperation;
                }
            }
        }

        /// <summary>
        /// Each cell becomes cell * clone(node). The new product and the cloned factor are marked
        /// dirty, which makes BuildMathML highlight them when step colouring is on.
        /// </summary>
        public void MultiplyWith(CNode node)
        {
            for (uint r = 0; r < NumRows; r++)
            {
                for (uint c = 0; c < NumCols; c++)
                {
                    CMultiplyOperation multiplyOperation = new CMultiplyOperation();
                    multiplyOperation.Children.Add(m[GetPos(r, c)]);
                    multiplyOperation.Children.Add(node.Clone());

                    multiplyOperation.SetDirty(true);
                    multiplyOperation.Children[1].SetDirtyRecursive(true);

                    m[GetPos(r, c)] = multiplyOperation;
                }
            }
        }

        /// <summary>
        /// The parameter m hides the cell array here, so this matrix's cells are read through
        /// GetNodeAt. Cell (r, c) is the sum over i of clone(this[r,i]) * clone(m[i,c]), e.g. (0,0)
        /// of a 2x2 product is a11*b11 + a12*b21. Callers are expected to check CanMultiplyWith
        /// first, because the inner loop runs over this matrix's columns and indexes m's rows.
        /// </summary>
        public CMatrix MultiplyByMatrix(CMatrix m)
        {
            CMatrix newMatrix = new CMatrix(NumRows, m.NumCols);

            for (uint r = 0; r < NumRows; r++)
            {
                for (uint c = 0; c < m.NumCols; c++)
                {
                    CAddOperation addOperation = new CAddOperation();

                    for (uint i = 0; i < NumCols; i++)
                    {
                        CMultiplyOperation multiplyOperation = new CMultiplyOperation();
                        multiplyOperation.Append(GetNodeAt(r, i).Clone());
                        multiplyOperation.Append(m.GetNodeAt(i, c).Clone());

                        addOperation.Append(multiplyOperation);
                    }

                    newMatrix.Set(r, c, addOperation);
                }
            }

            return newMatrix;
        }

        /// <summary>
        /// Mutates in place: each cell is wrapped in a negation and the same instance is returned.
        /// </summary>
        public override CNode Negate()
        {
            for (uint r = 0; r < NumRows; r++)
            {
                for (uint c = 0; c < NumCols; c++)
                {
                    CNegateOperation negateOperation = new CNegateOperation();
                    negateOperation.Child = m[GetPos(r, c)];

                    m[GetPos(r, c)] = negateOperation;
                }
            }

            return this;
        }

        /// <summary>
        /// An index past the end of the backing array throws inside the try and the exception is
        /// discarded, so such a write is silently dropped.
        /// </summary>
        public void Set(uint r, uint c, CNode node)
        {
            try
            {
                m[GetPos(r, c)] = node;
            }
            catch (Exception)
            {
            }
        }
    }
}
