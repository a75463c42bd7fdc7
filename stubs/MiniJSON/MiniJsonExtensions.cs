// Stand-in for the third-party MiniJSON helper: hands the parsing on to System.Text.Json.
using System.Collections;
using System.Text.Json;

public static class MiniJsonExtensions
{
	// Objects -> Hashtable, arrays -> ArrayList, numbers -> double, strings, booleans -> bool, null -> null
	public static Hashtable hashtableFromJson(this string json)
	{
		// Malformed JSON throws JsonException here, whereas MiniJSON returns null.
		using (JsonDocument document = JsonDocument.Parse(json))
		{
			return ToObject(document.RootElement) as Hashtable;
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
		case JsonValueKind.Number:	return element.GetDouble();
		case JsonValueKind.String:	return element.GetString();
		case JsonValueKind.True:	return true;
		case JsonValueKind.False:	return false;
		default:					return null;
		}
	}
}
