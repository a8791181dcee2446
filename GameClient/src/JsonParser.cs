using System;
using System.Collections;
using System.Text.Encodings.Web;
using System.Text.Json;

/// <summary>
/// JSON to and from the plain collections the game keeps its pay records in: an object is a
/// Hashtable, an array an ArrayList, a number a double.
/// </summary>
public static class JsonParser
{
	private static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
	
	public static string jsonEncode(Hashtable table)
	{
		return JsonSerializer.Serialize(table, options);
	}
	
	/// <summary>
	/// Returns null for text that is not JSON, the empty string included.
	/// </summary>
	public static object jsonDecode(string json)
	{
		try
		{
			using (JsonDocument document = JsonDocument.Parse(json))
			{
				return ToObject(document.RootElement);
			}
		}
		catch (Exception)
		{
			return null;
		}
	}
	
	private static object ToObject(JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty property in element.EnumerateObject())
					table[property.Name] = ToObject(property.Value);
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in element.EnumerateArray())
					list.Add(ToObject(item));
				return list;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				return element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}
}
