// Stands in for the SimpleJSON plug-in (JSON.Parse, JSONNode), parsing with System.Text.Json.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
	public static class JSON
	{
		static readonly JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

		public static JSONNode Parse(string aJSON)
		{
			if (string.IsNullOrWhiteSpace(aJSON))
				return null;
			try
			{
				return new JSONNode(JsonNode.Parse(aJSON, null, options));
			}
			catch (JsonException)
			{
				return null;
			}
		}
	}

	// A key or index that is not there gives a node equal to null whose values are empty, 0 and false.
	public class JSONNode
	{
		readonly JsonNode node;

		internal JSONNode(JsonNode node)
		{
			this.node = node;
		}

		public JSONNode this[string aKey]
		{
			get { return new JSONNode(node is JsonObject obj && obj.TryGetPropertyValue(aKey, out JsonNode value) ? value : null); }
		}

		public JSONNode this[int aIndex]
		{
			get { return new JSONNode(node is JsonArray arr && aIndex >= 0 && aIndex < arr.Count ? arr[aIndex] : null); }
		}

		public int Count
		{
			get { return node is JsonArray arr ? arr.Count : node is JsonObject obj ? obj.Count : 0; }
		}

		public string Value
		{
			get
			{
				// A JSON null arrives here as an absent node, so its Value is "" and AsBool is
				// false. SimpleJSON's own JSONNull gives "null" as its Value.
				if (node is not JsonValue value)
					return "";
				return value.TryGetValue(out string text) ? text : value.ToJsonString();
			}
		}

		public int AsInt
		{
			get { return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? (int)v : 0; }
		}

		public bool AsBool
		{
			get { return bool.TryParse(Value, out bool v) ? v : !string.IsNullOrEmpty(Value); }
		}

		public static implicit operator string(JSONNode d)
		{
			return d == null ? null : d.Value;
		}

		public static bool operator ==(JSONNode a, object b)
		{
			bool aNull = a is null || a.node == null;
			bool bNull = b is null || (b is JSONNode n && n.node == null);
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b) || (b is JSONNode other && ReferenceEquals(a.node, other.node));
		}

		public static bool operator !=(JSONNode a, object b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return this == obj;
		}

		public override int GetHashCode()
		{
			return node == null ? 0 : node.GetHashCode();
		}

		public override string ToString()
		{
			return node == null ? "" : node.ToJsonString();
		}
	}
}
