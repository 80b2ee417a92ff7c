/*
 * Carries one web request's URL and reply, plus a message target that receives the finished call.
 */
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class WebCallDelegate
{
	public bool result;

	public string url;

	public string method;

	public UnityEngine.Texture2D tex;

	public UnityEngine.GameObject target;

	public UnityEngine.WWW www;

	public object user_data;

	public object user_data2;

	public WebCallDelegate(string url, UnityEngine.GameObject target, string method)
	{
		this.url = url;
		this.target = target;
		this.method = method;
		result = false;
	}

	public virtual void Invoke()
	{
		// Sends itself, so the receiver can read result, www and user_data.
		target.SendMessage(method, this);
	}
}
