// Stand-in for the script runtime's helper types (not the runtime itself), with only the members
// that the scripts in src/ call.
using System;
using System.Collections;

namespace UnityScript.Lang
{
	/// <summary>A growing list: setting an index past the end or a larger length adds null slots.</summary>
	[Serializable]
	public class Array : IEnumerable
	{
		private readonly ArrayList items = new ArrayList();

		public int length
		{
			get => items.Count;
			set
			{
				if (value < items.Count)
					items.RemoveRange(value, items.Count - value);
				while (items.Count < value)
					items.Add(null);
			}
		}

		public object this[int index]
		{
			get => items[index];
			set
			{
				if (index >= items.Count)
					length = index + 1;
				items[index] = value;
			}
		}

		public void Clear() => items.Clear();

		public IEnumerator GetEnumerator() => items.GetEnumerator();
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static bool EqualityOperator(object lhs, object rhs) => Equals(lhs, rhs);

		public static object Coerce(object value, Type toType) => value == null || toType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, toType);
	}
}
