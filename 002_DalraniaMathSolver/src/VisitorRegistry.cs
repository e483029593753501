/*
 * Keeps one shared visitor per class name: Register stores it under its runtime type name, and
 * GetVisitor looks it up and resets it before returning it, so each caller receives the same
 * object with its state cleared.
 */
using System;
using System.Collections.Generic;
using Dalrania.MathSolver.Visitors;
namespace Dalrania.MathSolver
{
    public class VisitorRegistry
    {
        private VisitorRegistry()
        {
        }
        private static VisitorRegistry _instance = null;

        static Dictionary<string, CNodeVisitor> Visitors = new Dictionary<string, CNodeVisitor>();
        #region Singleton Regime
        public static VisitorRegistry Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new VisitorRegistry();
                }
                return _instance;
            }
        }
        #endregion
        public CNodeVisitor GetVisitor(string sVisitor)
        {
            // An unregistered name throws KeyNotFoundException.
            CNodeVisitor cnv = Visitors[sVisitor];
            cnv.Reset();
            return cnv;
        }

        public T GetVisitor<T>() where T : CNodeVisitor
        {
            CNodeVisitor cnv = Visitors[typeof(T).Name];
            cnv.Reset();
            // The lookup uses only the simple name, so a visitor with that name from another
            // namespace yields null here.
            return cnv as T;
        }

        public void Register(CNodeVisitor visitor)
        {
            Type t = visitor.GetType();
            // Registering a second visitor with the same class name throws.
            Visitors.Add(t.Name, visitor);
        }

        public void Reset()
        {
            Visitors.Clear();
        }
    }
}
