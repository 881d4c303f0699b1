// Stand-in for SimpleJSON: a read-only JSON tree over System.Text.Json; a missing key reads as an empty node.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			return JSONNode.Wrap(JsonDocument.Parse(aJSON).RootElement);
		}
	}

	public class JSONNode
	{
		protected readonly JsonElement element; // default (Undefined) for a missing key

		internal JSONNode(JsonElement element) { this.element = element; }

		internal static JSONNode Wrap(JsonElement element)
		{
			return element.ValueKind == JsonValueKind.Array ? new JSONArray(element) : new JSONNode(element);
		}

		public JSONNode this[string aKey]
		{
			get
			{
				JsonElement child;
				if (element.ValueKind == JsonValueKind.Object && element.TryGetProperty(aKey, out child))
					return Wrap(child);
				return new JSONNode(default(JsonElement));
			}
		}

		public JSONNode this[int aIndex]
		{
			get
			{
				if (element.ValueKind == JsonValueKind.Array && aIndex >= 0 && aIndex < element.GetArrayLength())
					return Wrap(element[aIndex]);
				return new JSONNode(default(JsonElement));
			}
		}

		public string Value
		{
			get
			{
				switch (element.ValueKind)
				{
					case JsonValueKind.Undefined:
					case JsonValueKind.Null: return null;
					case JsonValueKind.String: return element.GetString();
					default: return element.GetRawText();
				}
			}
		}

		public int Count
		{
			// An object counts 0 here, while SimpleJSON's Count of an object is its number of
			// keys.
			get { return element.ValueKind == JsonValueKind.Array ? element.GetArrayLength() : 0; }
		}

		public int AsInt
		{
			get { int v; return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0; }
		}

		public float AsFloat
		{
			get { float v; return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f; }
		}

		public bool AsBool
		{
			// Only a true/false text parses here; SimpleJSON reads any other non-empty value as
			// true.
			get { bool v; return bool.TryParse(Value, out v) && v; }
		}

		public JSONArray AsArray
		{
			// A node that isn't an array gives an empty array here, where SimpleJSON gives null.
			get { return this as JSONArray ?? new JSONArray(default(JsonElement)); }
		}

		public static explicit operator string(JSONNode d)
		{
			return ReferenceEquals(d, null) ? null : d.Value;
		}
	}

	public class JSONArray : JSONNode, IEnumerable<JSONNode>
	{
		internal JSONArray(JsonElement element) : base(element) { }

		public IEnumerator<JSONNode> GetEnumerator()
		{
			if (element.ValueKind != JsonValueKind.Array) yield break;
			foreach (JsonElement item in element.EnumerateArray())
				yield return Wrap(item);
		}

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}
}
