// Stand-in for the Boomlagoon JSON library (JSONObject, JSONArray, JSONValue): the parsing is handed on to System.Text.Json.
using System.Text.Json;

public class JSONValue
{
	private JsonElement json;

	public JSONValue(JsonElement _json)
	{
		json = _json;
	}

	public JSONObject Obj
	{
		get { return json.ValueKind == JsonValueKind.Object ? new JSONObject(json) : null; }
	}

	public static explicit operator int(JSONValue _value) { return (int)_value.json.GetDouble(); }
	public static explicit operator float(JSONValue _value) { return (float)_value.json.GetDouble(); }
	public static explicit operator bool(JSONValue _value) { return _value.json.GetBoolean(); }
	public static explicit operator string(JSONValue _value) { return _value.json.GetString(); }
}

public class JSONArray
{
	private JsonElement json;

	public JSONArray(JsonElement _json)
	{
		json = _json;
	}

	public int Length
	{
		get { return json.GetArrayLength(); }
	}

	public JSONValue this[int _index]
	{
		get { return new JSONValue(json[_index]); }
	}
}

// a missing key gives null (GetObject, GetArray, the indexer), string.Empty, 0 or false
public class JSONObject
{
	private JsonElement json;

	public JSONObject(JsonElement _json)
	{
		json = _json;
	}

	// null when the text is not a JSON object
	public static JSONObject Parse(string _text)
	{
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(_text))
			{
				return doc.RootElement.ValueKind == JsonValueKind.Object ? new JSONObject(doc.RootElement.Clone()) : null;
			}
		}
		catch (System.Exception)
		{
			return null;
		}
	}

	public bool ContainsKey(string _key)
	{
		return json.TryGetProperty(_key, out _);
	}

	public JSONValue this[string _key]
	{
		get { return json.TryGetProperty(_key, out JsonElement value) ? new JSONValue(value) : null; }
	}

	public string GetString(string _key)
	{
		return json.TryGetProperty(_key, out JsonElement value) && value.ValueKind == JsonValueKind.String ? value.GetString() : string.Empty;
	}

	public double GetNumber(string _key)
	{
		return json.TryGetProperty(_key, out JsonElement value) && value.ValueKind == JsonValueKind.Number ? value.GetDouble() : 0;
	}

	public bool GetBoolean(string _key)
	{
		return json.TryGetProperty(_key, out JsonElement value) && value.ValueKind == JsonValueKind.True;
	}

	public JSONObject GetObject(string _key)
	{
		return json.TryGetProperty(_key, out JsonElement value) && value.ValueKind == JsonValueKind.Object ? new JSONObject(value) : null;
	}

	public JSONArray GetArray(string _key)
	{
		return json.TryGetProperty(_key, out JsonElement value) && value.ValueKind == JsonValueKind.Array ? new JSONArray(value) : null;
	}
}
