// Stand-in for the Boomlagoon JSON object type (Boomlagoon.JSON.JSONObject): string keys in
// insertion order mapped to JSON values, read and written through System.Text.Json.
// Missing key (or a value of another kind): GetString "", GetBoolean false, GetNumber NaN,
// GetObject/GetArray null, indexer null. Parse of bad input returns null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Boomlagoon.JSON
{
	public class JSONObject
	{
		private readonly List<string> _keys = new List<string>();
		private readonly Dictionary<string, JSONValue> _values = new Dictionary<string, JSONValue>();

		public JSONObject()
		{
		}

		/// <summary>Gets the value for key (null when missing); setting replaces or adds the key.</summary>
		public JSONValue this[string key]
		{
			get
			{
				JSONValue value;
				return _values.TryGetValue(key, out value) ? value : null;
			}
			set
			{
				if (!_values.ContainsKey(key))
				{
					_keys.Add(key);
				}
				_values[key] = value;
			}
		}

		/// <summary>Adds the key, or replaces its value if it is already there (its place is kept).</summary>
		public void Add(string key, JSONValue value)
		{
			this[key] = value;
		}

		public void Clear()
		{
			_keys.Clear();
			_values.Clear();
		}

		public bool ContainsKey(string key)
		{
			return _values.ContainsKey(key);
		}

		public string GetString(string key)
		{
			JSONValue value = this[key];
			return value != null && value.Type == JSONValueType.String ? value.Str : string.Empty;
		}

		public bool GetBoolean(string key)
		{
			JSONValue value = this[key];
			return value != null && value.Type == JSONValueType.Boolean && value.Boolean;
		}

		public double GetNumber(string key)
		{
			JSONValue value = this[key];
			return value != null && value.Type == JSONValueType.Number ? value.Number : double.NaN;
		}

		public JSONObject GetObject(string key)
		{
			JSONValue value = this[key];
			return value != null && value.Type == JSONValueType.Object ? value.Obj : null;
		}

		public JSONArray GetArray(string key)
		{
			JSONValue value = this[key];
			return value != null && value.Type == JSONValueType.Array ? value.Array : null;
		}

		/// <summary>Parses a JSON object; returns null when the text is not one.</summary>
		public static JSONObject Parse(string text)
		{
			if (text == null)
			{
				return null;
			}
			if (text.Length > 0 && text[0] == '\uFEFF')
			{
				text = text.Substring(1);
			}
			JsonDocumentOptions options = new JsonDocumentOptions
			{
				AllowTrailingCommas = true,
				CommentHandling = JsonCommentHandling.Skip
			};
			try
			{
				using (JsonDocument document = JsonDocument.Parse(text, options))
				{
					if (document.RootElement.ValueKind != JsonValueKind.Object)
					{
						return null;
					}
					return ReadObject(document.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		/// <summary>The object as compact JSON text, keys in insertion order; Parse reads it back.</summary>
		public override string ToString()
		{
			using (MemoryStream stream = new MemoryStream())
			{
				JsonWriterOptions options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
				{
					Write(writer, this);
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		private static JSONObject ReadObject(JsonElement element)
		{
			JSONObject obj = new JSONObject();
			foreach (JsonProperty property in element.EnumerateObject())
			{
				obj[property.Name] = ReadValue(property.Value);
			}
			return obj;
		}

		private static JSONValue ReadValue(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					return ReadObject(element);
				case JsonValueKind.Array:
					JSONArray array = new JSONArray();
					foreach (JsonElement item in element.EnumerateArray())
					{
						array.Values.Add(ReadValue(item));
					}
					return array;
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					return element.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return JSONValue.Null;
			}
		}

		private static void Write(Utf8JsonWriter writer, JSONObject obj)
		{
			writer.WriteStartObject();
			foreach (string key in obj._keys)
			{
				writer.WritePropertyName(key);
				Write(writer, obj._values[key]);
			}
			writer.WriteEndObject();
		}

		private static void Write(Utf8JsonWriter writer, JSONValue value)
		{
			if (value == null)
			{
				writer.WriteNullValue();
				return;
			}
			switch (value.Type)
			{
				case JSONValueType.String:
					writer.WriteStringValue(value.Str);
					break;
				case JSONValueType.Number:
					// JSON has no NaN or infinity; those are written as null.
					if (double.IsFinite(value.Number))
					{
						writer.WriteNumberValue(value.Number);
					}
					else
					{
						writer.WriteNullValue();
					}
					break;
				case JSONValueType.Boolean:
					writer.WriteBooleanValue(value.Boolean);
					break;
				case JSONValueType.Object:
					Write(writer, value.Obj);
					break;
				case JSONValueType.Array:
					writer.WriteStartArray();
					foreach (JSONValue item in value.Array.Values)
					{
						Write(writer, item);
					}
					writer.WriteEndArray();
					break;
				default:
					writer.WriteNullValue();
					break;
			}
		}
	}
}
