/*
 * Fetches textures and other responses over HTTP through Unity's WWW class, keeping a disk cache
 * of textures under the temporary cache path. Each coroutine takes a WebCallDelegate carrying a
 * relative url, sets its result to false, fills in www, tex and result, then invokes it once the
 * request or cache read ends. Texture loads read the cache file first and download only on a miss,
 * writing accepted downloads back. Other classes reach the component through the static instance,
 * which stays null until Start runs.
 */
using System;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using System.IO;

[Serializable]
public class WWWUtil : MonoBehaviour
{
	/// <summary>
	/// Holds the most recently started component, so GetInstance returns null before any Start.
	/// </summary>
	[NonSerialized] static WWWUtil instance;

	public static WWWUtil GetInstance() { return instance; }

	public virtual void Start()
	{ 
		instance = this; 
	}

	public virtual string MakeCacheFilePathFromURL(object file_url)
	{
		// The whole URL, escaped into one file name, so two URLs ending in the same file name keep
		// their own cache files.
		string file_name = Uri.EscapeDataString((string) RuntimeServices.Coerce(file_url, typeof(string)));
		// For example, "/img/a.png" becomes "%2Fimg%2Fa.png" inside the cache folder.
		return Application.temporaryCachePath + "/" + file_name;
	}

	public virtual object MakeFullURL(object local_url)
	{
		// local_url is appended as is, so it must start with "/", such as "/icons/a.png".
		return "http://games.webhost.example" + local_url;
	}

	public virtual Texture2D LoadTextureFromFile(object icon_url)
	{
		string file_path = MakeCacheFilePathFromURL(icon_url);
		if (!File.Exists(file_path))
		{
			Debug.LogWarning("file does not exists : " + icon_url);
			return null;
		}

		byte[] file_data = File.ReadAllBytes(file_path);
		// The 32x32 size is only a starting size; LoadImage resizes the texture to the decoded
		// image.
		Texture2D texture = new Texture2D(32, 32);
		if (!texture.LoadImage(file_data))
		{
			Debug.LogWarning("file is corrupt : " + icon_url);
			Destroy(texture);
			return null;
		}
		
		// Images under 16 pixels on either side are rejected, the same limit the download path
		// applies.
		if (texture.width < 16 || texture.height < 16)
		{
			Debug.LogWarning("file is corrupt : " + icon_url);
			Destroy(texture);
			return null;
		}
		
		Debug.Log(file_path);
		Debug.Log("read texture from file");
		return texture;
	}

	public virtual void SaveTextureToFile(object icon_url, byte[] file_data)
	{
		string file_path = MakeCacheFilePathFromURL(icon_url);
		File.WriteAllBytes(file_path, file_data);
		Debug.Log("save texture to file");
	}

	public virtual IEnumerator LoadTextureFromWWWorCache(WebCallDelegate @delegate)
	{
		@delegate.result = false;
		
		// A cache hit skips the network, leaving the delegate's www unset.
		Texture2D loaded_texture = LoadTextureFromFile(@delegate.url);
		if (!loaded_texture)
		{
			object full_url = MakeFullURL(@delegate.url);
			WWW www = new WWW((string) RuntimeServices.Coerce(full_url, typeof(string)));
			yield return www;
			@delegate.www = www;
			
			if (!String.IsNullOrEmpty(www.error)) 
			{
				@delegate.result = false;
				Debug.Log(www.error);
			}
			else
			{
				loaded_texture = www.texture;
				// An empty body with no error still counts as failure.
				if (www.bytes.Length == 0)
				{
					@delegate.result = false;
				}
				else if (loaded_texture.width < 16 || loaded_texture.height < 16)
				{
					@delegate.result = false;
				}
				else
				{
					@delegate.tex = loaded_texture;
					@delegate.result = true;
					if (loaded_texture)
					{
						// The raw downloaded bytes are cached, so a later LoadImage decodes
						// exactly what was downloaded.
						SaveTextureToFile(@delegate.url, www.bytes);
					}
				}

			}
		}
		else
		{
			@delegate.tex = loaded_texture;
			@delegate.result = true;
		}
		
		@delegate.Invoke();

	} 	

	public virtual IEnumerator WebCall(WebCallDelegate @delegate)
	{
		@delegate.result = false;
		
		object full_url = MakeFullURL(@delegate.url);
		WWW www = new WWW((string)RuntimeServices.Coerce(full_url, typeof(string)));
		yield return www;
		@delegate.www = www;
		// Only a non-null error means failure; the body is not checked.
		if (www.error != null)
		{
			Debug.Log("webcall error : " + www.error);
			@delegate.result = false;
		}
		else
		{
			@delegate.result = true;
		}
		
		@delegate.Invoke();

	} 	

	public virtual IEnumerator WebCallPost(WebCallDelegate @delegate, WWWForm form)
	{
		@delegate.result = false;
		
		object full_url = MakeFullURL(@delegate.url);
		// Passing form makes WWW send a POST with the form's fields.
		WWW www = new WWW((string) RuntimeServices.Coerce(full_url, typeof(string)), form);
		yield return www;
		@delegate.www = www;
		if (www.error != null)
		{
			Debug.Log("webcall error : " + www.error);
			@delegate.result = false;
		}
		else
		{
			@delegate.result = true;
		}
		
		@delegate.Invoke();

	}

}
