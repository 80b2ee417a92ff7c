// Stand-in for the UnityScript runtime's UnityScript.Lang.Array: the untyped growable list UnityScript code declares (a CollectionBase, as the game casts it to one).
using System.Collections;

namespace UnityScript.Lang
{
	[System.Serializable]
	public class Array : CollectionBase
	{
		public Array() {}

		// Like JavaScript's new Array(n): n empty (null) slots.
		public Array(int length) { for (int i = 0; i < length; i++) InnerList.Add(null); }

		public int length { get { return InnerList.Count; } }

		// Setting past the end grows the list, padding with nulls (EltatorControl fills [7]..[10] of an Array(7)).
		public object this[int index]
		{
			get { return InnerList[index]; }
			set
			{
				while (InnerList.Count <= index) InnerList.Add(null);
				InnerList[index] = value;
			}
		}

		public void Add(object value) { InnerList.Add(value); }

		// Removes and returns the last element (null when empty).
		public object Pop()
		{
			if (InnerList.Count == 0) return null;
			object last = InnerList[InnerList.Count - 1];
			InnerList.RemoveAt(InnerList.Count - 1);
			return last;
		}
	}
}
