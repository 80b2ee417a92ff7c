// Stand-in for the outside JSONObject class (a small JSON tree the game parses server replies with and writes its equipped-items file with); parsing is handed on to System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type;
	// The text of a STRING; for a parsed NUMBER its JSON text (so logs of .str show the number); else null.
	public string str;
	public float n;
	// The items of an ARRAY, or the values of an OBJECT (in the order of their keys); empty otherwise.
	public ArrayList list = new ArrayList();
	readonly List<string> keys = new List<string>();
	bool b;

	static readonly JsonDocumentOptions ParseOptions = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

	public JSONObject(Type t) { type = t; }

	// Text that is empty or not JSON gives a NULL object, whose fields are all missing.
	public JSONObject(string text)
	{
		type = Type.NULL;
		if (string.IsNullOrWhiteSpace(text)) return;
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(text, ParseOptions)) Fill(doc.RootElement);
		}
		catch (JsonException)
		{
			type = Type.NULL; str = null; n = 0; list.Clear(); keys.Clear();
		}
	}

	JSONObject(JsonElement e) { Fill(e); }

	void Fill(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				type = Type.OBJECT;
				foreach (JsonProperty p in e.EnumerateObject()) { keys.Add(p.Name); list.Add(new JSONObject(p.Value)); }
				break;
			case JsonValueKind.Array:
				type = Type.ARRAY;
				foreach (JsonElement item in e.EnumerateArray()) list.Add(new JSONObject(item));
				break;
			case JsonValueKind.String: type = Type.STRING; str = e.GetString(); break;
			case JsonValueKind.Number: type = Type.NUMBER; n = (float)e.GetDouble(); str = e.GetRawText(); break;
			case JsonValueKind.True: type = Type.BOOL; b = true; break;
			case JsonValueKind.False: type = Type.BOOL; b = false; break;
			default: type = Type.NULL; break;
		}
	}

	// The value of the first field of that name, or null when this is not an object or has no such field.
	public JSONObject GetField(string name)
	{
		if (type != Type.OBJECT) return null;
		for (int i = 0; i < keys.Count && i < list.Count; i++)
			if (keys[i] == name) return (JSONObject)list[i];
		return null;
	}

	public JSONObject this[int index] { get { return (JSONObject)list[index]; } }

	// The JSON text of this value (compact; strings escaped, non-ASCII text kept as it is).
	public string print()
	{
		using (MemoryStream ms = new MemoryStream())
		{
			using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
				Write(w);
			return Encoding.UTF8.GetString(ms.ToArray());
		}
	}

	void Write(Utf8JsonWriter w)
	{
		switch (type)
		{
			case Type.STRING: if (str == null) w.WriteNullValue(); else w.WriteStringValue(str); break;
			case Type.NUMBER: if (float.IsNaN(n) || float.IsInfinity(n)) w.WriteNullValue(); else w.WriteNumberValue(n); break;
			case Type.BOOL: w.WriteBooleanValue(b); break;
			case Type.ARRAY:
				w.WriteStartArray();
				foreach (object o in list) WriteItem(w, o);
				w.WriteEndArray();
				break;
			case Type.OBJECT:
				w.WriteStartObject();
				for (int i = 0; i < keys.Count && i < list.Count; i++) { w.WritePropertyName(keys[i]); WriteItem(w, list[i]); }
				w.WriteEndObject();
				break;
			default: w.WriteNullValue(); break;
		}
	}

	static void WriteItem(Utf8JsonWriter w, object o)
	{
		if (o is JSONObject j) j.Write(w);
		else if (o == null) w.WriteNullValue();
		else w.WriteStringValue(System.Convert.ToString(o, CultureInfo.InvariantCulture));
	}
}
