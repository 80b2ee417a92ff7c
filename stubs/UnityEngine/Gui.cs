// Stand-in for Unity's immediate-mode GUI, Graphics.DrawTexture, GL lines, textures and fonts: each frame's draws are recorded as text lines, and a finished touch clicks the buttons under it.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public enum TextClipping { Overflow, Clip }

	public enum EventType { MouseDown, MouseUp, MouseDrag, KeyDown, KeyUp, ScrollWheel, Repaint, Layout }

	/// <summary>A blank placeholder with a size.</summary>
	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		/// <summary>Takes the size from a PNG header; anything else fails.</summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != (byte)'P' || data[2] != (byte)'N' || data[3] != (byte)'G') return false;
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}
	}

	public class Font : Object
	{
		public int fontSize = 24;
	}

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = new Color(0, 0, 0, 1);
	}

	public class GUIContent
	{
		public string text;
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public Font font;
		public TextAnchor alignment;
		public TextClipping clipping;

		int Size() { return font != null ? font.fontSize : 16; }

		/// <summary>Every glyph is taken as 0.6 of the font size wide and the line as 1.2 high.</summary>
		public Vector2 CalcSize(GUIContent content)
		{
			string text = content.text ?? "";
			return new Vector2(text.Length * Size() * 0.6f, Size() * 1.2f);
		}
	}

	public class Event
	{
		public EventType type = EventType.Repaint;
		public static Event current = new Event();
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static Color color = Color.white;
		static float offset_x, offset_y;
		internal static List<string> drawing = new List<string>();
		/// <summary>What the last frame drew, one line a draw.</summary>
		public static List<string> drawn = new List<string>();
		/// <summary>Where a touch ended this frame, in GUI points (origin top left), or null.</summary>
		public static Vector2? click;
		/// <summary>Where that touch began: as in Unity, a button is clicked only when the press and the release are both on it.</summary>
		public static Vector2? press;

		internal static void BeginFrame() { drawing = new List<string>(); offset_x = offset_y = 0; Event.current.type = EventType.Repaint; }

		internal static void EndFrame() { drawn = drawing; }

		internal static string F(float v) { return System.Math.Round(v).ToString(CultureInfo.InvariantCulture); }

		static string Where(Rect r) { return F(r.x + offset_x) + "," + F(r.y + offset_y) + " " + F(r.width) + "x" + F(r.height); }

		static string Name(Texture t) { return t != null ? t.name : "none"; }

		static string Tint() { return color.a < 1 ? " alpha " + color.a.ToString("0.##", CultureInfo.InvariantCulture) : ""; }

		public static bool Button(Rect rect, string text, GUIStyle style)
		{
			drawing.Add("button " + Name(style.normal.background) + " at " + Where(rect) + (text != "" ? " \"" + text + "\"" : ""));
			return Clicked(rect);
		}

		public static bool Button(Rect rect, Texture image, GUIStyle style)
		{
			drawing.Add("button " + Name(image) + " at " + Where(rect));
			return Clicked(rect);
		}

		static bool Clicked(Rect rect)
		{
			if (click == null) return false;
			if (!Inside(rect, click.Value) || (press != null && !Inside(rect, press.Value))) return false;
			click = null;
			return true;
		}

		static bool Inside(Rect rect, Vector2 p)
		{
			float x = p.x - offset_x, y = p.y - offset_y;
			return x >= rect.x && y >= rect.y && x < rect.xMax && y < rect.yMax;
		}

		public static void Label(Rect rect, string text, GUIStyle style)
		{
			drawing.Add("label \"" + text + "\" at " + Where(rect) + Tint());
		}

		public static void DrawTexture(Rect rect, Texture image)
		{
			DrawTexture(rect, image, ScaleMode.StretchToFill, true, 0);
		}

		public static void DrawTexture(Rect rect, Texture image, ScaleMode mode, bool alpha_blend, float aspect)
		{
			drawing.Add("texture " + Name(image) + " at " + Where(rect) + Tint());
		}

		public static Rect Window(int id, Rect rect, WindowFunction func, string text, GUIStyle style)
		{
			drawing.Add("window " + Name(style.normal.background) + " at " + Where(rect));
			offset_x += rect.x;
			offset_y += rect.y;
			func(id);
			offset_x -= rect.x;
			offset_y -= rect.y;
			return rect;
		}
	}

	public static class Graphics
	{
		/// <summary>source_rect is the share of the texture drawn (UV space).</summary>
		public static void DrawTexture(Rect screen_rect, Texture texture, Rect source_rect, int left, int right, int top, int bottom, Material mat)
		{
			GUI.drawing.Add("texture " + (texture != null ? texture.name : "none") + " at " + GUI.F(screen_rect.x) + "," + GUI.F(screen_rect.y) + " " + GUI.F(screen_rect.width) + "x" + GUI.F(screen_rect.height)
				+ " part " + source_rect.height.ToString("0.###", CultureInfo.InvariantCulture));
		}
	}

	public static class GL
	{
		public const int LINES = 1;
		static List<Vector3> vertices = new List<Vector3>();

		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadPixelMatrix() { }
		public static void Begin(int mode) { vertices.Clear(); }
		public static void Color(Color c) { }
		public static void Vertex(Vector3 v) { vertices.Add(v); }

		/// <summary>Records each pair of vertices as a line in GUI points (y flipped back to top down).</summary>
		public static void End()
		{
			for (int i = 0; i + 1 < vertices.Count; i += 2)
				GUI.drawing.Add("line " + GUI.F(vertices[i].x) + "," + GUI.F(Screen.height - vertices[i].y) + " to " + GUI.F(vertices[i + 1].x) + "," + GUI.F(Screen.height - vertices[i + 1].y));
			vertices.Clear();
		}
	}

	/// <summary>Editor-only scene drawing: nothing is shown on a phone.</summary>
	public static class Gizmos
	{
		public static Color color;
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
