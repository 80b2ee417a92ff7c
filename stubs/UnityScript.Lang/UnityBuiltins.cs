// Stand-in for the UnityScript runtime's UnityScript.Lang.UnityBuiltins: the JavaScript-style global functions the game calls.
using System.Globalization;

namespace UnityScript.Lang
{
	public static class UnityBuiltins
	{
		// The talk meter the Java side sends ("12.5"): parsed with the invariant culture; text
		// that is not a number gives NaN, as JavaScript's parseFloat does.
		public static float parseFloat(string value)
		{
			float f;
			if (value != null && float.TryParse(value.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
			return float.NaN;
		}
	}
}
