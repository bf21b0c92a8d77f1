// Stand-in for the SimpleJSON library (not served by any registry): the members the save classes call.
// JSON text is read with System.Text.Json; nodes are created on first write, as SimpleJSON's lazy nodes are,
// and a missing key or index reads as 0, false or null.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse (string aJSON)
		{
			using (JsonDocument doc = JsonDocument.Parse (aJSON))
				return JSONNode.From (doc.RootElement);
		}
	}

	public class JSONNode
	{
		enum Kind { Lazy, Object, Array, String, Number, Bool, Null }

		static readonly JsonSerializerOptions Options = new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		Kind kind;
		string value;
		readonly Dictionary<string, JSONNode> members = new Dictionary<string, JSONNode> ();
		readonly List<string> order = new List<string> ();
		readonly List<JSONNode> items = new List<JSONNode> ();
		JSONNode lazyParent;
		string lazyKey;

		protected JSONNode (bool array) { kind = array ? Kind.Array : Kind.Object; }

		JSONNode (Kind kind, string value) { this.kind = kind; this.value = value; }

		internal static JSONNode From (JsonElement e)
		{
			switch (e.ValueKind) {
			case JsonValueKind.Object:
				JSONNode o = new JSONNode (Kind.Object, null);
				foreach (JsonProperty p in e.EnumerateObject ()) o.Set (p.Name, From (p.Value));
				return o;
			case JsonValueKind.Array:
				JSONNode a = new JSONArray ();
				foreach (JsonElement item in e.EnumerateArray ()) a.items.Add (From (item));
				return a;
			case JsonValueKind.String: return new JSONNode (Kind.String, e.GetString ());
			case JsonValueKind.Number: return new JSONNode (Kind.Number, e.GetRawText ());
			case JsonValueKind.True: return new JSONNode (Kind.Bool, "true");
			case JsonValueKind.False: return new JSONNode (Kind.Bool, "false");
			default: return new JSONNode (Kind.Null, null);
			}
		}

		void Set (string key, JSONNode node)
		{
			if (!members.ContainsKey (key)) order.Add (key);
			members [key] = node;
		}

		/// <summary>A lazy node that is read but never written leaves its parent as it was.</summary>
		void Become (Kind k, string v)
		{
			kind = k;
			value = v;
			if (lazyParent == null) return;
			lazyParent.Materialize ();
			if (lazyKey != null) {
				lazyParent.kind = Kind.Object;
				lazyParent.Set (lazyKey, this);
			} else {
				lazyParent.kind = Kind.Array;
				lazyParent.items.Add (this);
			}
			lazyParent = null;
		}

		void Materialize ()
		{
			if (kind == Kind.Lazy) Become (Kind.Object, null);
		}

		public virtual JSONNode this [string aKey] {
			get {
				JSONNode n;
				if (members.TryGetValue (aKey, out n)) return n;
				return new JSONNode (Kind.Lazy, null) { lazyParent = this, lazyKey = aKey };
			}
			set {
				Materialize ();
				if (kind == Kind.Lazy || kind == Kind.Null) kind = Kind.Object;
				Set (aKey, value ?? new JSONNode (Kind.Null, null));
			}
		}

		public virtual JSONNode this [int aIndex] {
			get {
				if (aIndex >= 0 && aIndex < items.Count) return items [aIndex];
				return new JSONNode (Kind.Lazy, null) { lazyParent = this };
			}
			set {
				if (aIndex >= 0 && aIndex < items.Count) items [aIndex] = value;
				else items.Add (value);
			}
		}

		public int Count { get { return kind == Kind.Array ? items.Count : members.Count; } }

		public string Value {
			get { return value ?? ""; }
			set { Become (Kind.String, value); }
		}

		public int AsInt {
			get { return (int)AsDouble; }
			set { Become (Kind.Number, value.ToString (CultureInfo.InvariantCulture)); }
		}

		public float AsFloat {
			get { return (float)AsDouble; }
			set { Become (Kind.Number, value.ToString ("R", CultureInfo.InvariantCulture)); }
		}

		double AsDouble {
			get {
				double d;
				return value != null && double.TryParse (value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
			}
		}

		public bool AsBool {
			get {
				// Here only the exact text "true" counts as true, and a number counts when it is
				// not 0. SimpleJSON instead tries bool.TryParse on Value, which also accepts
				// "True", and otherwise gives true for any non-empty Value, so "yes" or a stored 0
				// reads true there but false here.
				if (kind == Kind.Bool || kind == Kind.String) return value == "true";
				return AsDouble != 0;
			}
			set { Become (Kind.Bool, value ? "true" : "false"); }
		}

		public JSONArray AsArray { get { return this as JSONArray; } }

		public static implicit operator string (JSONNode d)
		{
			if (d == null || d.kind == Kind.Lazy || d.kind == Kind.Null) return null;
			return d.kind == Kind.Object || d.kind == Kind.Array ? d.ToString () : d.value;
		}

		public static implicit operator JSONNode (string s)
		{
			return s == null ? new JSONNode (Kind.Null, null) : new JSONNode (Kind.String, s);
		}

		public override string ToString ()
		{
			StringBuilder sb = new StringBuilder ();
			Write (sb);
			return sb.ToString ();
		}

		void Write (StringBuilder sb)
		{
			switch (kind) {
			case Kind.Object:
				sb.Append ('{');
				for (int i = 0; i < order.Count; i++) {
					if (i > 0) sb.Append (',');
					sb.Append (JsonSerializer.Serialize (order [i], Options)).Append (':');
					members [order [i]].Write (sb);
				}
				sb.Append ('}');
				break;
			case Kind.Array:
				sb.Append ('[');
				for (int i = 0; i < items.Count; i++) {
					if (i > 0) sb.Append (',');
					items [i].Write (sb);
				}
				sb.Append (']');
				break;
			case Kind.String: sb.Append (JsonSerializer.Serialize (value, Options)); break;
			case Kind.Number:
			case Kind.Bool: sb.Append (value); break;
			default: sb.Append ("null"); break;
			}
		}
	}

	public class JSONArray : JSONNode
	{
		public JSONArray () : base (true) { }
	}
}
