using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Text files kept under Application.persistentDataPath; paths such as "/shop_data.txt" are
/// relative to it.
/// </summary>
[Serializable]
public class FileUtils
{
	/// <summary>
	/// A missing file reads as null.
	/// </summary>
	public static string ReadAllText(string path)
	{
		string full_path = Application.persistentDataPath + path;
		if (!File.Exists(full_path))
		{
			return null;
		}
		return File.ReadAllText(full_path);
	}

	public static void WriteAllText(string path, string text)
	{
		File.WriteAllText(Application.persistentDataPath + path, text);
	}

	/// <summary>
	/// The HD copy of a file carries "@2x" before its extension, as the splash textures do:
	/// "/static/a/hat.png" becomes "/static/a/hat@2x.png".
	/// </summary>
	public static string MakeHDFilePath(string path)
	{
		int dot = path.LastIndexOf('.');
		if (dot < path.LastIndexOf('/') + 1)
		{
			return path + "@2x";
		}
		return path.Substring(0, dot) + "@2x" + path.Substring(dot);
	}
}
