// Stands in for Mono's System.Json (no package of it is served here): JsonObject, JsonArray and primitive values with
// the implicit conversions the code uses; ToString() gives JSON text.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Encodings.Web;

namespace System.Json
{
	public abstract class JsonValue
	{
		internal static string Of (JsonValue v) => v?.ToString () ?? "null";

		public static implicit operator JsonValue (string value) => value == null ? null : new JsonPrimitive (value);
		public static implicit operator JsonValue (bool value) => new JsonPrimitive (value);
		public static implicit operator JsonValue (int value) => new JsonPrimitive (value);
		public static implicit operator JsonValue (float value) => new JsonPrimitive (value);
		public static implicit operator JsonValue (double value) => new JsonPrimitive (value);

		public static implicit operator string (JsonValue value) => value == null ? null : Convert.ToString (((JsonPrimitive) value).Value, CultureInfo.InvariantCulture);
	}

	public class JsonPrimitive : JsonValue
	{
		static readonly global::System.Text.Json.JsonSerializerOptions options = new global::System.Text.Json.JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		public JsonPrimitive (object value) { Value = value; }
		public object Value { get; }
		public override string ToString () => global::System.Text.Json.JsonSerializer.Serialize (Value, Value.GetType (), options);
	}

	public class JsonObject : JsonValue, IEnumerable<KeyValuePair<string, JsonValue>>
	{
		readonly Dictionary<string, JsonValue> map = new Dictionary<string, JsonValue> ();
		public JsonValue this [string key] { get => map [key]; set => map [key] = value; }
		public void Add (string key, JsonValue value) => map.Add (key, value);
		public IEnumerator<KeyValuePair<string, JsonValue>> GetEnumerator () => map.GetEnumerator ();
		IEnumerator IEnumerable.GetEnumerator () => GetEnumerator ();
		public override string ToString () => "{" + string.Join (",", map.Select (p => new JsonPrimitive (p.Key).ToString () + ":" + Of (p.Value))) + "}";
	}

	public class JsonArray : JsonValue, IEnumerable<JsonValue>
	{
		readonly List<JsonValue> list = new List<JsonValue> ();
		public void Add (JsonValue item) => list.Add (item);
		public IEnumerator<JsonValue> GetEnumerator () => list.GetEnumerator ();
		IEnumerator IEnumerable.GetEnumerator () => GetEnumerator ();
		public override string ToString () => "[" + string.Join (",", list.Select (Of)) + "]";
	}
}
