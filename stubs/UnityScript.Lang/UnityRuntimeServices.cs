// Stand-in for the UnityScript runtime's UnityScript.Lang.UnityRuntimeServices: the enumerator behind UnityScript's for-in loops and the write-back of the loop variable.
using System.Collections;

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		// A list is walked by index so that Update can write the loop variable back without
		// invalidating the walk; a hash table yields DictionaryEntry items; null yields nothing.
		public static IEnumerator GetEnumerator(object obj)
		{
			if (obj == null) return new object[0].GetEnumerator();
			if (obj is IList list) return new ListEnumerator(list);
			if (obj is IEnumerable e) return e.GetEnumerator();
			throw new System.InvalidCastException("Cannot iterate over " + obj.GetType().FullName);
		}

		// Stores the (possibly changed) loop variable back into the list slot being visited;
		// other enumerators (hash tables) are left as they are.
		public static void Update(IEnumerator e, object newValue)
		{
			if (e is ListEnumerator le) le.Set(newValue);
		}

		class ListEnumerator : IEnumerator
		{
			readonly IList list;
			int index = -1;
			public ListEnumerator(IList list) { this.list = list; }
			public object Current { get { return list[index]; } }
			public bool MoveNext() { return ++index < list.Count; }
			public void Reset() { index = -1; }
			public void Set(object value)
			{
				if (index >= 0 && index < list.Count && !ReferenceEquals(list[index], value) && !Equals(list[index], value))
				{
					if (list is Array a) a[index] = value; else list[index] = value;
				}
			}
		}
	}
}
