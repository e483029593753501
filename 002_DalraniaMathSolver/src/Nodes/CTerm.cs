using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using HtmlAgilityPack;

using Dalrania.MathSolver.Interfaces;
using Dalrania.MathSolver.Operations;
using Dalrania.MathSolver.Utilities;

namespace Dalrania.MathSolver.Nodes
{
	/// <summary>
	/// A coefficient times a product of variables. Multiply keeps Variables sorted by name, and
	/// CompareTo and IsLikeTerm compare the two lists position by position, so both terms must use
	/// that same order.
	/// </summary>
	public class CTerm : CNode, IComparable<CTerm>
	{
		public CTerm()
		{
			// Defaults to 1 so that a term built only from variables means x and not 0x.
			Coefficient = new CNumber(1);
			Variables = new List<CVariable>();
		}

	    public CNumber Coefficient { get; set; }
	    public List<CVariable> Variables { get; private set; }
	    
	    public override CNode Accept(INodeVisitor nodeVisitor)
		{
			return nodeVisitor.Visit(this);
		}

		public void AddSymbolicConstant(CSymbolicConstant symbolicConsant)
		{
			Variables.Add(symbolicConsant);
		}

		public void AddVariable(CVariable variable)
		{
			Variables.Add(variable);
		}

		public override void BuildDisplayString(ref StringBuilder builder)
		{
			//handle the special case when we have no variables or we have a coefficient that is N/D where |N/D| > 1
			if((!HasVariables()) || (!Coefficient.IsOne()))
			{
				//dirty hack, bleh
				if(Coefficient.FloatEquals(-1) && HasVariables())
					builder.Append("-");
				else
					Coefficient.BuildDisplayString(ref builder);
			}
			foreach(var variable in Variables)
				variable.BuildDisplayString(ref builder);
		}

		public override void BuildMathML(ref HtmlDocument doc, ref HtmlNode htmlParentNode, CNode parent, bool bHandleSign)
		{
			var mrowNode = doc.CreateElement("mrow");
			if(IsDirty && CMathSolver.Config.ColorStepChanges)
				mrowNode.Attributes.Add("color", "#83B2DB");
			else
				mrowNode.Attributes.Add("color", "black");

			//handle the special case when we have no variables or we have a coefficient that is N/D where |N/D| > 1
			if((!HasVariables()) || (!Coefficient.FloatEquals(1.0)))
			{
				if(parent is CAddOperation && parent.Children.Count >= 2 && ReferenceEquals(this, parent.Children[1]) && Coefficient.IsNegative())
				{
					Coefficient.BuildMathML(ref doc, ref mrowNode, this, bHandleSign);
				}
				else
				{
					Coefficient.BuildMathML(ref doc, ref mrowNode, this, bHandleSign);
				}
			}

			foreach (var variable in Variables)
				variable.BuildMathML(ref doc, ref mrowNode, this, bHandleSign);

			htmlParentNode.AppendChild(mrowNode);
		}
	    public override void SetDirty(bool bDirty = true)
	    {
	        IsDirty = bDirty;
            if (Coefficient != null)
                Coefficient.SetDirty(bDirty);
            foreach (var variable in Variables)
                variable.SetDirty(bDirty);
        }
		public override CNode Clone()
		{
			var term = new CTerm();
			if (Coefficient != null)
			{
				// Deep copy, so changing powers on the clone never touches this term's variables.
				term.Coefficient = Coefficient.Clone() as CNumber;
			}
			foreach (var v in Variables)
			{
				term.AddVariable(v.Clone() as CVariable);
			}
			return term;
		}

		/// <summary>
		/// Orders by coefficient first, then by variable count, then by name and power at each
		/// position.
		/// </summary>
		public virtual int CompareTo(CTerm term)
		{
			if(Coefficient.CompareTo(term.Coefficient) != 0)
				return Coefficient.CompareTo(term.Coefficient);
			if(Variables.Count != term.Variables.Count)
			{
				if(Variables.Count < term.Variables.Count)
					return -1;
				else
					return 1;
			}
			for(var i = 0; i < Variables.Count; i++)
			{
				if(Variables[i].CompareTo(term.Variables[i]) != 0)
					return Variables[i].CompareTo(term.Variables[i]);
				var pow = Variables[i].Power.CompareTo(term.Variables[i].Power);
				if(pow != 0)
					return pow;
			}
			return 0;
		}

		/// <summary>
		/// Divides both coefficients by their GCD and strips each of the other term's variables
		/// from this term. For example, 6x and 4x become 3 and 2. Both terms are changed in place.
		/// </summary>
		public bool FactorTerm(ref CTerm term)
		{
			bool bRetVal = false;

			//compute GDC of the two coefficients
			var gdc = new CNumber(MathUtilities.GreatestCommonDivisor(term.Coefficient, Coefficient));
			//if the coefficients are not relatively prime....
			if(!gdc.IsOne())
			{
				//reduce the coefficient of both terms by this number
				term.Coefficient.DivideBy(gdc);
				Coefficient.DivideBy(gdc);
				bRetVal = true;
			}
			for(var x = 0; x < term.Variables.Count; x++)
			{
				if(FactorVariable(term.Variables[x]))
				{
					// x steps back, so the variable that shifts into slot x is still factored.
					term.Variables.RemoveAt(x--);
					bRetVal = true;
				}
			}
			return bRetVal;
		}

		/// <summary>
		/// Lowers the power of the matching variable, or removes it when the powers are equal, so
		/// x^3 factored by x^2 leaves x. A smaller power than the one factored out is left
		/// untouched.
		/// </summary>
		public bool FactorVariable(CVariable variable)
		{
			var bRetVal = false;
			// The index only advances when nothing was removed, so the element that shifts into
			// slot i is still checked.
			for(var i = 0; i < Variables.Count;)
			{
				var current = Variables[i];
				//these are the same variable, so decrement powers appropriately
				if(current.CompareTo(variable) == 0)
				{
					if(current.Power == variable.Power)
					{
						bRetVal = true;
						Variables.RemoveAt(i);
						continue;
					}
					if(current.Power > variable.Power)
					{
						bRetVal = true;
						current.Power -= variable.Power;
						//don't remove this from the list as it still has power left over
					}
				}
				i++;
			}
			return bRetVal;
		}

		public override double GetAsNumber()
		{
			return Coefficient.GetAsNumber();
		}

		// Get the highest order of this term for use in the ordering of terms
		public long GetOrder()
		{
			// A term without variables is order 0. This also keeps Max away from an empty
			// sequence, which would throw.
			if (IsResultNumber())
			{
				return 0;
			}
			return Variables.Select(v => v.Power).Max();
		}

		// Get the highest degree of a variable raised to a power so that we can order a term containing several variables
		public long GetVariableOrder()
		{
			if (IsResultNumber())
			{
				return 0;
			}
			return Variables.Select(v => v.GetVariableOrder()).Max();
		}

		public CVariable ExtractVariable(CVariable variable)
		{
			foreach (var v in Variables)
			{
				if (v.GetName() == variable.GetName())
				{
					// Returns straight after Remove, so the foreach enumerator is never advanced
					// over a changed list.
					Variables.Remove(v);
					return v;
				}
			}
			return null;
		}

		public override bool HasVariable(CVariable variable)
		{
			if ((!HasVariables()) || variable == null)
				return false;
			foreach (var v in Variables)
			{
				if(v.GetName() == variable.GetName())
					return true;
			}
			return false;
		}

		public override bool HasVariables()
		{
			return (Variables.Count > 0);
		}

		/// <summary>
		/// Matches by name and position only: powers and coefficients are ignored, so 2x^2 and 5x
		/// count as like terms.
		/// </summary>
		public bool IsLikeTerm(CTerm term)
		{
			if(Variables.Count != term.Variables.Count)
				return false;
			for(var i = 0; i < Variables.Count; i++)
			{
				if(Variables[i].CompareTo(term.Variables[i]) != 0)
					return false;
			}
			return true;
		}

		public override bool IsNumber()
		{
			// Any term without variables counts as a number, whatever its coefficient.
			return IsWholeNumber();
		}

		public override bool IsZero()
		{
			return Coefficient.IsZero();
		}

		public override bool IsOne()
		{
			if ((!HasVariables()) && (Coefficient.FloatEquals(1.0)))
				return true;
			return false;
		}

		public override bool IsOneOrNegativeOne()
		{
			if((!HasVariables()) && (Coefficient.Abs().FloatEquals(1.0)))
				return true;
			return false;
		}

		public override bool IsNegativeOne()
		{
			if ((!HasVariables()) && (Coefficient.FloatEquals(-1.0)))
				return true;
			return false;
		}

		public override bool IsWholeNumber()
		{
			if((!HasVariables()))
				return true;
			return false;
		}

		public override bool IsResultNumber()
		{
			return IsWholeNumber();
		}

		public override bool IsResultRationalNumber()
		{
			return IsResultNumber();
		}

		public override bool IsSignPositive()
		{
			if (Coefficient == null)
				return true;
			return Coefficient.IsSignPositive();
		}

		public override bool IsValid()
		{
			return (Coefficient != null) || (HasVariables());
		}

		public override bool IsVariable()
		{
			if (Coefficient.IsOne() && Variables.Count == 1 && Variables[0].Power == 1)
				return true;
			return false;
		}


		public bool CanMultiply(CTerm term)
		{
			return true;
		}

		public void MultiplyBy(CNumber number)
		{
			Coefficient.Multiply(number);
		}

		public void MultiplyBy(CTerm term)
		{
			var t = Multiply(term);
			Coefficient = t.Coefficient;
			Variables = t.Variables;
			SetDirtyRecursive(true);
		}

		/// <summary>
		/// Drains term.Variables and moves those same objects into the result, so the argument is
		/// left with no variables.
		/// </summary>
		public CTerm Multiply(CTerm term)
		{
			var t = new CTerm();

			//multiply the coefficients together
			t.Coefficient = Coefficient.MultiplyBy(term.Coefficient);
			//add my variables to the new term, order is irrelevant here
			if (HasVariables())
			{
				foreach (var v in Variables)
				{
					t.AddVariable(v.Clone() as CVariable);
				}
			}
			//ok, at this point we have multiplied the coefficients of both terms together
			//we also know that at a lexicographic order, in both terms order remains
			if (term.HasVariables())
			{
				while (term.Variables.Count > 0)
				{
					var v = term.Variables[0];
					term.Variables.RemoveAt(0);
					var added = true;

					//relative ordering should be same in both terms, so just loop thorugh, looking for a match, 
					//or a "greater" term to find an insert location
					//insert or add into the list in the proper location
					for (var i = 0; i < t.Variables.Count; i++)
					{
						//same varaibles, so increment power and continue
						if (v.CompareTo(t.Variables[i]) == 0)
						{
							// Same name, so the powers add: x^2 · x^3 gives x^5.
							t.Variables[i].Power += v.Power;
							added = false;
							break;
						}
						//term to add alphabetically comes first, so insert into list
						if (t.Variables[i].CompareTo(v) > 0)
						{
							t.Variables.Insert(i, v);
							added = false;
							break;
						}
						//otherwise, continue looking for an insert location
					}
					//we never found a location, so must be greater order, and so simply add it to the term list
					if (added)
						t.AddVariable(v);
				}
			}
			return t;
		}

		public override bool CanNegate()
		{
			return true;
		}

		public override CNode Negate()
		{
			// Flips the sign in place and returns the same node. Only a term with no coefficient
			// gets wrapped in a negate node.
			if (Coefficient != null)
			{
				Coefficient.Negate();
				return this;
			}
			else
			{
				var negate = new CNegateOperation();
				negate.Child = this;
				return negate;
			}
		}

		/// <summary>
		/// Reduces both powers. For term x^5 and divisor x^2, the term keeps x^3 and the divisor's
		/// power becomes -3. For x^2 divided by x^5, x is removed and the divisor is left with x^3.
		/// </summary>
		public bool DivideByVariable(ref CVariable variable)
		{
			foreach (var v in Variables)
			{
				if (v.GetName() == variable.GetName())
				{
					var originalPower = v.Power;
					v.Power -= variable.Power;
					variable.Power -= originalPower;
					//remove the variable if it has no power left
					if (v.Power <= 0)
					{
						Variables.Remove(v);
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Succeeds only when the term holds at least that power. Otherwise the term is left
		/// unchanged and false is returned.
		/// </summary>
		public bool RemoveVariable(CVariable variable)
		{
			foreach (var v in Variables)
			{
				if (v.GetName() == variable.GetName())
				{
					if (v.Power > variable.Power)
					{
						v.Power -= variable.Power;
						return true;
					}
					if (v.Power == variable.Power)
					{
						Variables.Remove(v);
						return true;
					}
					//term order is lesser than power of variable we are dividing by, do nothing
					return false;
				}
			}
			return false;
		}

		public void RemoveVariables()
		{
			Variables.Clear();
		}

		public override bool RequiresParentheses()
		{
			// Any negative coefficient is parenthesised, even for a plain number.
			if (Coefficient.IsNegative())
				return true;
			//handle the specil case of whole numbers without variables
			if (IsWholeNumber())
			{
				return false;
			}
			//and the other special case of simply "x" as a variabe with no coefficients or variables...
			if ((Variables.Count == 1) && (Variables[0].Power == 1) && (Coefficient.IsOne()))
				return false;
			return true;
		}
	}
}
