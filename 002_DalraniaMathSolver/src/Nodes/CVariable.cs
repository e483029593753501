/*
 * Represents a single named variable with an integer power and an optional numeric subscript, and
 * renders it as plain text or MathML. Identity goes by the full name, letters plus subscript, so
 * comparison, equality, hashing and cloning all use that string while the power is carried
 * separately. Negation wraps it in a negate operation because a variable has no coefficient of its
 * own to flip.
 */
using System;
using System.Text;
using HtmlAgilityPack;
using Dalrania.MathSolver.Interfaces;
using Dalrania.MathSolver.Operations;

namespace Dalrania.MathSolver.Nodes
{
	public class CVariable : CNode, IComparable<CVariable>
	{
		public string Name { get; protected set; }
		public long Power { get; set; }
		public long Subscript { get; set; }

		public CVariable(string sName)
		{
			Name = sName;
			Power = 1;
			Subscript = 0;
			//parse out the name and subscript
            var nameLength = sName.Length;
            // The name ends at the first digit and everything from there on is read as the
            // subscript, so "x12" gives Name "x" and Subscript 12.
            for (int index = 0; index < sName.Length; index++ )
            {
                if (Char.IsDigit(sName[index]))
                {
                    nameLength = index;
                    break;
                }
            }
		    Name = sName.Substring(0, nameLength);
            if (nameLength < sName.Length)
            {
                int value = 0;
                // If the tail does not parse as an Int32, Subscript stays 0 and the tail is still
                // cut off Name.
                if (Int32.TryParse(sName.Substring(nameLength, sName.Length - nameLength), out value))
                {
                    Subscript = value;
                }
            }
            else
            {
                Subscript = 0;
            }
		}

		public override CNode Accept(INodeVisitor nodeVisitor)
		{
			return nodeVisitor.Visit(this);
		}

		public override void BuildDisplayString(ref StringBuilder builder)
		{
			if(Subscript != 0)
			{
				builder.Append(Name);
				builder.Append(Subscript);
			}
			else
				builder.Append(Name);
			if(Power != 1)
			{
				builder.Append("^");
				builder.Append(Power);
			}
		}

		public override void BuildMathML(ref HtmlDocument doc, ref HtmlNode htmlParentNode, CNode parent, bool bHandleSign)
		{
			var outerNode = (HtmlNode)null;
			// Power is a long, so this is true for any power other than 1; with the subscript test
			// it picks msubsup, msup, msub or, for neither, no wrapper element.
			var powerExists = !(Math.Abs(Power - 1) < 0.001);
			var subscriptExists = Subscript > 0;
			if(subscriptExists && powerExists)
			{
				outerNode = doc.CreateElement("msubsup");
			}
			else if(powerExists)
			{
				outerNode = doc.CreateElement("msup");
			}
			else if(subscriptExists)
			{
				outerNode = doc.CreateElement("msub");
			}

			if (outerNode != null)
				htmlParentNode.AppendChild(outerNode);
			var rootNode = outerNode ?? htmlParentNode;
                
			var node = doc.CreateElement("mi");
			node.InnerHtml = GetMathMLName();
			// With step colouring on, a changed variable gets the change colour, and otherwise the
			// variable being solved for gets its own colour.
			if (CMathSolver.Config.ColorStepChanges)
			{
				if (IsDirty)
					node.Attributes.Add("color", "#83B2DB");
				else if (CMathSolver.VariableToSolveFor != null && CMathSolver.VariableToSolveFor.GetName() == GetName())
					node.Attributes.Add("color", "#FF7A77");
			}
			rootNode.AppendChild(node);
			if(powerExists)
			{
				var powerNode = doc.CreateElement("mn");
				powerNode.InnerHtml = Power.ToString();
				rootNode.AppendChild(powerNode);
			}
            //append the subscript if there is one
			if(subscriptExists)
			{
				var subscriptNode = doc.CreateElement("mn");
				subscriptNode.InnerHtml = Subscript.ToString();
				// msubsup takes the subscript before the power, so it goes right after the name.
				rootNode.InsertAfter(subscriptNode, node);
			}
			// A plain variable has no element of its own; the parent's colour is not touched.
			if (outerNode == null)
				return;
			if (CMathSolver.Config.ColorStepChanges)
			{
				if (IsDirty)
					rootNode.Attributes.Add("color", "#83B2DB");
				else
					rootNode.Attributes.Add("color", "black");
			}
			else
				rootNode.Attributes.Add("color", "black");
		}

		public override CNode Clone()
		{
			// Passing GetName lets the constructor parse the subscript again; Power is set
			// afterwards because the constructor resets it to 1.
			return new CVariable(GetName()) { Power = Power };
		}

		public int CompareTo(CVariable v)
		{
			if(v == null)
				return 1;
			// Only the full name is compared, so x^2 and x^3 compare equal; CTerm uses this to
			// find matching variables and compares powers separately.
			return GetName().CompareTo(v.GetName());
		}

		public override bool Equals(Object obj)
		{
			var varObj = obj as CVariable;
			if(varObj == null)
				return false;
			return GetName() == varObj.GetName();
		}

		public override int GetHashCode()
		{
			return GetName().GetHashCode();
		}

		public long GetVariableOrder()
		{
			// Power dominates, and within one power earlier letters score higher: x^2 gives 2000 +
			// 2 = 2002, a^2 gives 2000 + 25 = 2025.
			var val = Power*1000;
			val += Convert.ToInt32('z') - Name[0];
			return val;
		}

		protected virtual string GetMathMLName()
		{
			return Name;
		}

		public string GetName()
		{
			if (Subscript != 0)
				return Name + Subscript;
			return Name;
		}

		public override bool HasVariable(CVariable variable)
		{
			// Compares Name without the subscript, so x1 and x2 match here even though GetName
			// tells them apart.
			if (Name == variable.Name)
				return true;
			return false;
		}

		public override bool HasVariables()
		{
			return true;
		}

		public override bool IsResultNumber()
		{
			return false;
		}

		public override bool IsResultRationalNumber()
		{
			return false;
		}

		public override bool IsSignPositive()
		{
			return true;
		}

		public override bool IsValid()
		{
			return (Name != null);
		}

		public override bool IsVariable()
		{
			if (Power == 1)
				return true;
			return false;
		}



		public override bool CanNegate()
		{
			return true;
		}

		public override CNode Negate()
		{
			var negate = new CNegateOperation();
			negate.Child = this;
			return negate;
		}
	}
}
