/*
 * Represents an absolute-value operation over one child node, shown as |child| in text and as an
 * mrow holding bar operators around the child's MathML. It always reports a positive sign and
 * result. It offers no negation: CanNegate is false, Negate returns null and CloneOpposite throws
 * NotSupportedException.
 */
using System;
using System.Linq;
using System.Text;

using HtmlAgilityPack;

namespace Dalrania.MathSolver.Operations
{
	public class CAbsValueOperation : COneNodeOperation
	{
		public CAbsValueOperation () {}
		public CAbsValueOperation (Nodes.CNode child)
		{
			Child = child;
		}

		#region CNode
		public override Dalrania.MathSolver.Nodes.CNode Accept (Interfaces.INodeVisitor nodeVisitor)
		{
			return nodeVisitor.Visit (this);
		}

		public override void BuildDisplayString(ref StringBuilder builder) {
			builder.Append ("|");
			Child.BuildDisplayString (ref builder);
			builder.Append ("|");
		}

		public override void BuildMathML (ref HtmlDocument doc, ref HtmlNode htmlParentNode, Nodes.CNode parent, bool bHandleSign)
		{
			HtmlNode htmlNodeRow = doc.CreateElement ("mrow");

				// render the open bar
			HtmlNode htmlNode = doc.CreateElement ("mo");
			htmlNode.InnerHtml = "|";
			// A bar is drawn in the highlight color only when this node is dirty and the solver
			// config turns on step coloring; otherwise it is black. The closing bar repeats the
			// same test.
			if (this.IsDirty && CMathSolver.Config.ColorStepChanges)
				htmlNode.Attributes.Add ("color", "#83B2DB");
			else
				htmlNode.Attributes.Add ("color", "black");
			htmlNodeRow.AppendChild (htmlNode);
				// render the child expression
			this.Child.BuildMathML (ref doc, ref htmlNodeRow, this, true);
				// render the close bar
			HtmlNode htmlNode1 = doc.CreateElement ("mo");
			htmlNode1.InnerHtml = "|";
			if (this.IsDirty && CMathSolver.Config.ColorStepChanges)
				htmlNode1.Attributes.Add ("color", "#83B2DB");
			else
				htmlNode1.Attributes.Add ("color", "black");
			htmlNodeRow.AppendChild (htmlNode1);

			// The row is attached to the parent only after both bars and the child's markup are in
			// it.
			htmlParentNode.AppendChild (htmlNodeRow);
		}
		#endregion
		#region ICloneable
		public override Nodes.CNode Clone ()
		{
			// Only the child is copied into the new node; any other state takes its default
			// values.
			return new CAbsValueOperation () { Child = Child.Clone () };
		}
		#endregion
		#region COperation
		public override COperation CloneOpposite()
		{
			throw new NotSupportedException();
		}

		public override bool IsSignPositive () { return true; }
		public override bool IsResultPositive () { return true; }
		#endregion
		#region CExpression
		public override bool IsValid ()
		{
			// A missing child makes the node invalid instead of throwing.
			if (Child == null) return false;
			return Child.IsValid ();
		}

		public override bool CanNegate () { return false; }

		//        PRE-CONDITION: CanNegate() returns true
		public override Nodes.CNode Negate () { return null; }
		#endregion
	}
}
