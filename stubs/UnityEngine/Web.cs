// Stand-in for Unity's WWW and WWWForm: a real HTTP GET or form POST through HttpClient via the http_proxy setting, finished before the first yield returns.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string field_name, string value) { fields.Add(new KeyValuePair<string, string>(field_name, value)); }
	}

	public class WWW
	{
		/// <summary>The proxy every request goes through: http_proxy, which points the game's host at the server stand-in.</summary>
		public static string proxy = Environment.GetEnvironmentVariable("http_proxy");

		public string error;
		public byte[] bytes = new byte[0];
		public bool isDone = true;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			string request = "web: " + (form == null ? "GET " : "POST ") + url;
			// Without the setting the phone is offline: nothing leaves this machine.
			if (proxy == null) error = "no network";
			else try
			{
				using HttpClient client = new HttpClient(new HttpClientHandler { Proxy = new WebProxy(proxy) }) { Timeout = TimeSpan.FromSeconds(10) };
				HttpResponseMessage response = form == null ? client.GetAsync(url).Result : client.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result;
				bytes = response.Content.ReadAsByteArrayAsync().Result;
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				request += " " + (int)response.StatusCode;
			}
			catch (Exception e)
			{
				error = e.GetBaseException().Message;
			}
			Engine.Print(request + (error != null && bytes.Length == 0 ? " failed: " + error : ""));
		}

		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

		/// <summary>The image's size from its PNG header; an 8x8 blank when the bytes are no image.</summary>
		public Texture2D texture
		{
			get
			{
				Texture2D tex = new Texture2D(8, 8);
				tex.LoadImage(bytes);
				return tex;
			}
		}
	}
}
