// Stand-in for SimpleJSON: JSONNode over Newtonsoft's JToken.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
	public static class JSON
	{
		// Strings stay strings (no date guessing); text after the value is an error.
		public static JSONNode Parse(string text)
		{
			using (JsonTextReader reader = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double })
			{
				JToken token = JToken.ReadFrom(reader);
				while (reader.Read())
				{
					if (reader.TokenType != JsonToken.Comment)
					{
						throw new JsonReaderException("Unexpected text after the JSON value.");
					}
				}
				return new JSONNode(token);
			}
		}
	}

	// Enumerating a node gives its entries: an object's by key, an array's by index.
	public class JSONNode : IEnumerable<KeyValuePair<string, JSONNode>>
	{
		private JToken token;

		internal JSONNode(JToken token)
		{
			this.token = token ?? JValue.CreateNull();
		}

		// A missing key gives a detached null node: Value "", AsInt 0, no keys, an empty AsArray.
		public JSONNode this[string key]
		{
			get
			{
				JObject obj = token as JObject;
				JToken child = obj == null ? null : obj[key];
				return new JSONNode(child);
			}
			set
			{
				JObject obj = AsContainer<JObject>();
				obj[key] = value == null ? JValue.CreateNull() : value.token;
				if (value != null)
				{
					// Newtonsoft copies a token that already has a parent; keep the caller's node on the stored one.
					value.token = obj[key];
				}
			}
		}

		// Adds to an object under key, or to the end of an array.
		public void Add(string key, JSONNode item)
		{
			if (token is JArray array)
			{
				array.Add(item == null ? JValue.CreateNull() : item.token);
				if (item != null)
				{
					item.token = array.Last;
				}
				return;
			}
			this[key] = item;
		}

		public IEnumerable<JSONNode> Keys
		{
			get
			{
				JObject obj = token as JObject;
				List<string> names = obj == null ? new List<string>() : obj.Properties().Select(p => p.Name).ToList();
				foreach (string name in names)
				{
					yield return name;
				}
			}
		}

		public JSONNode AsArray
		{
			get
			{
				return token is JArray ? this : new JSONNode(new JArray());
			}
		}

		public string Value
		{
			get
			{
				JValue value = token as JValue;
				if (value == null || value.Value == null)
				{
					return "";
				}
				if (value.Value is bool b)
				{
					return b ? "true" : "false";
				}
				return Convert.ToString(value.Value, CultureInfo.InvariantCulture);
			}
		}

		public double AsDouble
		{
			get
			{
				JValue value = token as JValue;
				if (value != null && (value.Type == JTokenType.Integer || value.Type == JTokenType.Float))
				{
					return Convert.ToDouble(value.Value, CultureInfo.InvariantCulture);
				}
				double result;
				return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : 0.0;
			}
		}

		public float AsFloat
		{
			get { return (float)AsDouble; }
		}

		public int AsInt
		{
			get { return (int)AsDouble; }
		}

		// "true"/"True" and "false"/"False" as text or JSON booleans; otherwise a non-zero number is true.
		public bool AsBool
		{
			get
			{
				bool result;
				if (bool.TryParse(Value, out result))
				{
					return result;
				}
				return AsDouble != 0.0;
			}
		}

		public override string ToString()
		{
			return token.ToString(Formatting.None);
		}

		public static implicit operator JSONNode(string value)
		{
			return new JSONNode(value == null ? JValue.CreateNull() : new JValue(value));
		}

		public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
		{
			List<KeyValuePair<string, JSONNode>> entries = new List<KeyValuePair<string, JSONNode>>();
			if (token is JObject obj)
			{
				foreach (JProperty property in obj.Properties())
				{
					entries.Add(new KeyValuePair<string, JSONNode>(property.Name, new JSONNode(property.Value)));
				}
			}
			else if (token is JArray array)
			{
				for (int i = 0; i < array.Count; i++)
				{
					entries.Add(new KeyValuePair<string, JSONNode>(i.ToString(CultureInfo.InvariantCulture), new JSONNode(array[i])));
				}
			}
			return entries.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		// A null node that is written into becomes an empty container of that kind.
		private T AsContainer<T>() where T : JContainer, new()
		{
			if (token.Type == JTokenType.Null && token.Parent == null)
			{
				token = new T();
			}
			T container = token as T;
			if (container == null)
			{
				throw new InvalidOperationException("The JSON node is a " + token.Type + ", not a " + typeof(T).Name + ".");
			}
			return container;
		}
	}
}
