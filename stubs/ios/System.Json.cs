// Stands in for Mono's System.Json (no package of it is served here): JsonObject, JsonArray and primitive values with
// the implicit conversions the code uses; ToString() gives JSON text.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Encodings.Web;

namespace System.Json
{
	public enum JsonType { String, Number, Object, Array, Boolean }

	public abstract class JsonValue
	{
		public abstract JsonType JsonType { get; }

		internal static string Of (JsonValue v) => v?.ToString () ?? "null";

		public static implicit operator JsonValue (string value) => value == null ? null : new JsonPrimitive (value);
		public static implicit operator JsonValue (bool value) => new JsonPrimitive (value);
		public static implicit operator JsonValue (int value) => new JsonPrimitive (value);
		public static implicit operator JsonValue (long value) => new JsonPrimitive (value);
		public static implicit operator JsonValue (float value) => new JsonPrimitive (value);
		public static implicit operator JsonValue (double value) => new JsonPrimitive (value);

		public static implicit operator string (JsonValue value) => value == null ? null : Convert.ToString (((JsonPrimitive) value).Value, CultureInfo.InvariantCulture);
		public static implicit operator bool (JsonValue value) => Convert.ToBoolean (((JsonPrimitive) value).Value, CultureInfo.InvariantCulture);
		public static implicit operator int (JsonValue value) => Convert.ToInt32 (((JsonPrimitive) value).Value, CultureInfo.InvariantCulture);
		public static implicit operator long (JsonValue value) => Convert.ToInt64 (((JsonPrimitive) value).Value, CultureInfo.InvariantCulture);
		public static implicit operator double (JsonValue value) => Convert.ToDouble (((JsonPrimitive) value).Value, CultureInfo.InvariantCulture);
	}

	public class JsonPrimitive : JsonValue
	{
		static readonly global::System.Text.Json.JsonSerializerOptions options = new global::System.Text.Json.JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		public JsonPrimitive (object value) { Value = value; }
		public object Value { get; }
		public override JsonType JsonType => Value is string ? JsonType.String : Value is bool ? JsonType.Boolean : JsonType.Number;
		public override string ToString () => global::System.Text.Json.JsonSerializer.Serialize (Value, Value.GetType (), options);
	}

	public class JsonObject : JsonValue, IEnumerable<KeyValuePair<string, JsonValue>>
	{
		readonly Dictionary<string, JsonValue> map = new Dictionary<string, JsonValue> ();
		public override JsonType JsonType => JsonType.Object;
		public JsonValue this [string key] { get => map [key]; set => map [key] = value; }
		public int Count => map.Count;
		public bool ContainsKey (string key) => map.ContainsKey (key);
		public void Add (string key, JsonValue value) => map.Add (key, value);
		public bool Remove (string key) => map.Remove (key);
		public IEnumerator<KeyValuePair<string, JsonValue>> GetEnumerator () => map.GetEnumerator ();
		IEnumerator IEnumerable.GetEnumerator () => GetEnumerator ();
		public override string ToString () => "{" + string.Join (",", map.Select (p => new JsonPrimitive (p.Key).ToString () + ":" + Of (p.Value))) + "}";
	}

	public class JsonArray : JsonValue, IEnumerable<JsonValue>
	{
		readonly List<JsonValue> list = new List<JsonValue> ();
		public JsonArray (params JsonValue [] items) { list.AddRange (items); }
		public override JsonType JsonType => JsonType.Array;
		public JsonValue this [int index] { get => list [index]; set => list [index] = value; }
		public int Count => list.Count;
		public void Add (JsonValue item) => list.Add (item);
		public IEnumerator<JsonValue> GetEnumerator () => list.GetEnumerator ();
		IEnumerator IEnumerable.GetEnumerator () => GetEnumerator ();
		public override string ToString () => "[" + string.Join (",", list.Select (Of)) + "]";
	}
}
