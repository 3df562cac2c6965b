// Stand-in for the MiniJSON library (outside code that can't be had here): JSON through Newtonsoft.Json, objects as Hashtable, arrays as ArrayList, numbers as double.
using System.Collections;
using System.IO;
using Newtonsoft.Json;

public static class MiniJSON
{
	/// <summary>
	/// Hashtable for an object, ArrayList for an array, string, double, bool or null; null when the text is not JSON.
	/// </summary>
	public static object jsonDecode(string json)
	{
		if (json == null)
		{
			return null;
		}
		try
		{
			using (var reader = new JsonTextReader(new StringReader(json)))
			{
				reader.DateParseHandling = DateParseHandling.None;
				reader.FloatParseHandling = FloatParseHandling.Double;
				if (!reader.Read())
				{
					return null;
				}
				object value = ReadValue(reader);
				if (reader.Read())
				{
					return null;
				}
				return value;
			}
		}
		catch (JsonException)
		{
			return null;
		}
	}

	/// <summary>
	/// The JSON text of a Hashtable, dictionary, list or plain value; null when it can't be written.
	/// </summary>
	public static string jsonEncode(object json)
	{
		try
		{
			return JsonConvert.SerializeObject(json);
		}
		catch (JsonException)
		{
			return null;
		}
	}

	static object ReadValue(JsonTextReader reader)
	{
		switch (reader.TokenType)
		{
			case JsonToken.StartObject:
				var table = new Hashtable();
				while (reader.Read() && reader.TokenType != JsonToken.EndObject)
				{
					string key = (string)reader.Value;
					reader.Read();
					table[key] = ReadValue(reader);
				}
				return table;
			case JsonToken.StartArray:
				var list = new ArrayList();
				while (reader.Read() && reader.TokenType != JsonToken.EndArray)
				{
					list.Add(ReadValue(reader));
				}
				return list;
			case JsonToken.Integer:
			case JsonToken.Float:
				return System.Convert.ToDouble(reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			case JsonToken.String:
			case JsonToken.Boolean:
				return reader.Value;
			case JsonToken.Null:
			case JsonToken.Undefined:
				return null;
			default:
				throw new JsonReaderException("unexpected " + reader.TokenType);
		}
	}
}
