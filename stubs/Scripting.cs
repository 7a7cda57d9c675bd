// Stand-in for the UnityScript and Boo runtimes (UnityScript.Lang Array, Extensions,
// UnityRuntimeServices; Boo.Lang.Runtime RuntimeServices): the helpers that converted scripts call.
using System;
using System.Collections;
using System.Linq;

namespace UnityScript.Lang
{
	public class Array : IEnumerable
	{
		readonly ArrayList items = new ArrayList();
		public void Add(object value) => items.Add(value);
		public void Clear() => items.Clear();
		public void Sort() => items.Sort();
		public IEnumerator GetEnumerator() => items.GetEnumerator();
		public override string ToString() => string.Join(",", items.Cast<object>());
	}

	public static class Extensions
	{
		public static int get_length(System.Array a) => a.Length;
	}

	public static class UnityRuntimeServices
	{
		public static IEnumerator GetEnumerator(object obj) => ((IEnumerable)obj).GetEnumerator();
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string lhs, object rhs) => lhs + rhs;

		public static bool op_Member(object item, object collection) => ((IEnumerable)collection).Cast<object>().Any(x => EqualityOperator(item, x));

		// Numbers are equal by value across types.
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs is IConvertible a && rhs is IConvertible b && IsNumber(lhs) && IsNumber(rhs)) return a.ToDouble(null) == b.ToDouble(null);
			return Equals(lhs, rhs);
		}

		static bool IsNumber(object o) => o is int || o is long || o is float || o is double || o is short || o is byte || o is decimal;
	}
}
