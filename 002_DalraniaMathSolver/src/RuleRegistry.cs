/*
 * Holds two process-wide tables of shared rule objects, keyed by the simple type name, and applies
 * them to equations and expressions. Register and RegisterVisitorRule fill the tables. The Apply
 * and ApplyVisitor overloads look a rule up, check it against the Course set on the single
 * instance, and run it. Plain rules are reset on every lookup and receive the caller's config, so
 * one rule object is reused across calls. Reset empties both tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dalrania.MathSolver.Rules;
using Dalrania.MathSolver.Visitors;

namespace Dalrania.MathSolver {
	/// <summary>
	/// A simple registry of available rules.
	/// This is a singleton object, 
	/// which keeps all rules in one organized box.
	/// </summary>
    public class RuleRegistry {

		/// <summary>
		/// The course to which this registry applies.
		/// </summary>
		public ECourseFlags Course { get; set; }

		/// <summary>
		/// Private so that callers can only reach the registry through Instance.
		/// </summary>
		private RuleRegistry() { }
		/// <summary>
		/// The only object allowed in the registry.
		/// </summary>
		public static RuleRegistry Instance {
			get {
				// Created lazily on the first read of Instance.
				if (_instance == null)
					_instance = new RuleRegistry();

				return _instance;
			}
		}
		private static RuleRegistry _instance = null;

		/// <summary>
		/// Static and keyed by Type.Name, so a second rule class with the same simple name makes
		/// Register throw, because Dictionary.Add rejects duplicate keys.
		/// </summary>
		private static Dictionary<string, CRule> Rules = new Dictionary<string, CRule>();
		private static Dictionary<string, CRule> VisitorRules = new Dictionary<string, CRule>();

		public bool Apply(string sRule, CEquation equation, CRuleConfig ruleConfig = null) {
			if (!HasRule(sRule))
				return false;
			CRule rule = GetRule(sRule);
			// The config, including null, replaces whatever an earlier call left on the shared
			// rule object, and it stays set even when the course check then returns false.
			rule.RuleConfig = ruleConfig;
			if (!rule.AppliesToCourse(Course))
				return false;
			return rule.Apply(equation);
		}
		public bool Apply<T>(CEquation equation, CRuleConfig ruleConfig = null) where T : CRule {
			if (!HasRule(typeof(T).Name))
				return false;
			CRule rule = GetRule<T>();
			rule.RuleConfig = ruleConfig;
			if (!rule.AppliesToCourse(Course))
				return false;
			return rule.Apply(equation);
		}
		public bool ApplyVisitor(string sVisitorRule, CEquation equation) {
			if (!HasVisitorRule(sVisitorRule))
				return false;
			CVisitorRule rule = GetVisitorRule(sVisitorRule);
			if (!rule.AppliesToCourse(Course))
				return false;
			return rule.Apply(equation);
		}
		public bool ApplyVisitor<T>(CEquation equation) where T : CNodeVisitor {
			if (!HasVisitorRule(typeof(T).Name))
				return false;
			CVisitorRule rule = GetVisitorRule<T>();
			if (!rule.AppliesToCourse(Course))
				return false;
			return rule.Apply(equation);
		}

		public bool Apply(string sRule, CExpression expression, CRuleConfig ruleConfig = null) {
			if (!HasRule(sRule))
				return false;
			CRule rule = GetRule(sRule);
			rule.RuleConfig = ruleConfig;
			if (!rule.AppliesToCourse(Course))
				return false;
			// On success the expression records the rule's translator key and is flagged as either
			// a visible change or an internal-only one, depending on DisplayRule; the equation
			// overloads do no such tagging.
			if (rule.Apply(expression)) {
				expression.Rule = rule.TranslatorKey;
				if (rule.DisplayRule)
					expression.Changed = true;
				else
					expression.InternalChangeOnly = true;
				return true;
			}
			return false;
		}
		public bool Apply<T>(CExpression expression, CRuleConfig ruleConfig = null) where T : CRule {
			if (!HasRule(typeof(T).Name))
				return false;
			CRule rule = GetRule<T>();
			rule.RuleConfig = ruleConfig;
			if (!rule.AppliesToCourse(Course))
				return false;
			if (rule.Apply(expression)) {
				expression.Rule = rule.TranslatorKey;
				if (rule.DisplayRule)
					expression.Changed = true;
				else
					expression.InternalChangeOnly = true;
				return true;
			}

			return false;
		}
		public bool ApplyVisitor(string sVisitorRule, CExpression expression) {
			if (!HasVisitorRule(sVisitorRule))
				return false;
			CVisitorRule rule = GetVisitorRule(sVisitorRule);
			if (!rule.AppliesToCourse(Course))
				return false;
			return rule.Apply(expression);
		}
		public bool ApplyVisitor<T>(CExpression expression) where T : CNodeVisitor {
			if (!HasVisitorRule(typeof(T).Name))
				return false;
			// Looks the rule up by the visitor's type name, just as GetVisitorRule<T> does.
			CVisitorRule rule = GetVisitorRule(typeof(T).Name);
			if (!rule.AppliesToCourse(Course))
				return false;
			return rule.Apply(expression);
		}
		public CRule GetRule(string sRule) {
			if (!HasRule(sRule))
				return null;
			CRule rule = Rules[sRule];
			// Resetting on every fetch keeps state from the rule's previous use from leaking into
			// this one.
			rule.Reset();
			return rule;
		}
		public T GetRule<T>() where T : CRule {
			// Unlike the string overload, there is no HasRule check here, so an unregistered type
			// makes the dictionary indexer throw KeyNotFoundException.
			CRule rule = Rules[typeof(T).Name];
			rule.Reset();
			return rule as T;
		}

		public CVisitorRule GetVisitorRule(string sVisitorRule) {
			if (!HasVisitorRule(sVisitorRule))
				return null;
			CVisitorRule rule = VisitorRules[sVisitorRule] as CVisitorRule;
			return rule;
		}
		public CVisitorRule GetVisitorRule<T>() where T : CNodeVisitor {
			// Visitor rules are returned as stored, without any reset.
			CVisitorRule rule = VisitorRules[typeof(T).Name] as CVisitorRule;
			return rule;
		}

		public bool HasRule(string sRule) {
			return Rules.Keys.Contains(sRule);
		}
		public bool HasVisitorRule(string sVisitorRule) {
			return VisitorRules.Keys.Contains(sVisitorRule);
		}

		public void Register(CRule rule) {
			Type type = rule.GetType();
			Rules.Add(type.Name, rule);
		}
		public void RegisterVisitorRule<T>(ETranslatorKey eTranslatorKey, ECourseFlags courseFlags = ECourseFlags.ALL) where T : CNodeVisitor {
			// The visitor rule is built from the visitor type's name and the translator key, with
			// course flags defaulting to ALL.
			CVisitorRule rule = new CVisitorRule(typeof(T).Name, eTranslatorKey);
			rule.CourseFlags = courseFlags;
			Type type = typeof(T);
			VisitorRules.Add(type.Name, rule);
		}

		public void Reset() {
			// Because the tables are static, this clears the rules for every caller, while Course
			// keeps its value.
			Rules.Clear();
			VisitorRules.Clear();
		}
	}
}
