// Stand-in for the UnityScript runtime's Boo.Lang.Hash: the untyped hash table UnityScript code declares (a plain Hashtable).
namespace Boo.Lang
{
	[System.Serializable]
	public class Hash : System.Collections.Hashtable
	{
		public Hash() {}
	}
}
