/*
 * Lists an enum type's values as an int array by reading each public static field through
 * reflection; CTranslator uses it to walk ETranslatorKey.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;


namespace Dalrania.MathSolver {
	public static class MobileExtensions {
		public static Array GetEnumValues(this Type enumType) {
			List<int> resultList = new List<int>();
			FieldInfo[] publicFields = enumType.GetFields (BindingFlags.Static| BindingFlags.Public);
			var obj = enumType.GetType ();
			foreach (var fi in publicFields) {
				resultList.Add ((int)fi.GetValue (obj));
			}
			return resultList.ToArray ();
		}
	}
}
