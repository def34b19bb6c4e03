// Stand-in for MiniJSON's Json class: hands parsing and writing on to System.Text.Json, giving back
// objects as Dictionary<string, object>, arrays as List<object>, whole numbers as long and others as double.
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
					return ToObject(doc.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object ToObject(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = ToObject(p.Value);
					return dict;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in e.EnumerateArray()) list.Add(ToObject(item));
					return list;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number:
					long l;
					if (e.TryGetInt64(out l)) return l;
					return e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		public static string Serialize(object obj)
		{
			return JsonSerializer.Serialize(ToPlain(obj));
		}

		// Non-generic dictionaries and lists become the shapes System.Text.Json writes as objects and arrays.
		static object ToPlain(object obj)
		{
			if (obj is IDictionary)
			{
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach (DictionaryEntry entry in (IDictionary)obj) dict[entry.Key.ToString()] = ToPlain(entry.Value);
				return dict;
			}
			if (obj is IList)
			{
				List<object> list = new List<object>();
				foreach (object item in (IList)obj) list.Add(ToPlain(item));
				return list;
			}
			if (obj is System.Enum) return obj.ToString();
			return obj;
		}
	}
}
