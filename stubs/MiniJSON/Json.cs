// Stand-in for MiniJSON's Json class: Serialize/Deserialize handed on to System.Text.Json, with MiniJSON's object model.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		/// <summary>Objects become Dictionary&lt;string,object&gt;, arrays List&lt;object&gt;, whole numbers long, other numbers double; null when the text is not JSON.</summary>
		public static object Deserialize(string json)
		{
			if (json == null)
				return null;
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
					var dict = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject())
						dict[p.Name] = ToObject(p.Value);
					return dict;
				case JsonValueKind.Array:
					var list = new List<object>();
					foreach (JsonElement item in e.EnumerateArray())
						list.Add(ToObject(item));
					return list;
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					long l;
					if (e.TryGetInt64(out l))
						return l;
					return e.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}

		static readonly JsonWriterOptions writerOptions = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		/// <summary>Dictionaries, lists, strings, bools, numbers and null; anything else is written as its ToString() text.</summary>
		public static string Serialize(object obj)
		{
			using (var stream = new MemoryStream())
			{
				using (var writer = new Utf8JsonWriter(stream, writerOptions))
					Write(writer, obj);
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		static void Write(Utf8JsonWriter w, object value)
		{
			switch (value)
			{
				case null: w.WriteNullValue(); break;
				case string s: w.WriteStringValue(s); break;
				case bool b: w.WriteBooleanValue(b); break;
				case IDictionary dict:
					w.WriteStartObject();
					foreach (DictionaryEntry entry in dict)
					{
						w.WritePropertyName(entry.Key.ToString());
						Write(w, entry.Value);
					}
					w.WriteEndObject();
					break;
				case IList list:
					w.WriteStartArray();
					foreach (object item in list)
						Write(w, item);
					w.WriteEndArray();
					break;
				case sbyte or byte or short or ushort or int or uint or long:
					w.WriteNumberValue(Convert.ToInt64(value)); break;
				case ulong ul: w.WriteNumberValue(ul); break;
				case decimal m: w.WriteNumberValue(m); break;
				// A NaN or infinite float or double falls to the default case and is written as a
				// quoted string; MiniJSON writes it unquoted.
				case float f when float.IsFinite(f): w.WriteNumberValue(f); break;
				case double d when double.IsFinite(d): w.WriteNumberValue(d); break;
				default: w.WriteStringValue(value.ToString()); break;
			}
		}
	}
}
