// Stand-in for the Unity engine: JsonUtility on Newtonsoft.Json, with the engine's rules. It
// writes and reads the public fields and the private [SerializeField] fields of [Serializable]
// types (and of engine objects), never properties or dictionaries.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class JsonUtility
	{
		/// <summary>
		/// This stub leaves null fields out of the written JSON, while Unity writes no nulls for
		/// serialized fields: it gives an empty string, an empty array or list, or an object with
		/// default values.
		/// </summary>
		internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
		{
			ContractResolver = new EngineFieldResolver(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			NullValueHandling = NullValueHandling.Ignore,
			ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
			MissingMemberHandling = MissingMemberHandling.Ignore
		};

		public static string ToJson(object obj)
		{
			return ToJson(obj, false);
		}

		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null)
			{
				return string.Empty;
			}
			return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, Settings);
		}

		public static T FromJson<T>(string json)
		{
			return (T)FromJson(json, typeof(T));
		}

		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json))
			{
				return null;
			}
			if (EngineFieldResolver.IsEngineObject(type))
			{
				throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + "'.");
			}
			object result = JsonConvert.DeserializeObject(json, type, Settings);
			if (result == null)
			{
				throw new ArgumentException("JSON parse error: the text holds no object.");
			}
			return result;
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			if (string.IsNullOrEmpty(json))
			{
				return;
			}
			JsonConvert.PopulateObject(json, objectToOverwrite, Settings);
		}
	}

	/// <summary>The engine's serialization rules as a Newtonsoft contract resolver.</summary>
	internal class EngineFieldResolver : DefaultContractResolver
	{
		internal static bool IsEngineObject(Type type)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				if (t.FullName == "UnityEngine.Object")
				{
					return true;
				}
			}
			return false;
		}

		internal static bool IsSerializedField(FieldInfo field)
		{
			if (field.IsStatic || field.IsInitOnly || field.IsLiteral || field.IsDefined(typeof(NonSerializedAttribute)))
			{
				return false;
			}
			return (field.IsPublic || field.IsDefined(typeof(SerializeField))) && IsSerializableType(field.FieldType);
		}

		internal static bool IsSerializableType(Type type)
		{
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal))
			{
				return true;
			}
			if (type.IsArray)
			{
				// Elements are checked by the same rule, so this stub accepts an array or List of
				// arrays or Lists, while Unity does not serialize nested container types.
				return type.GetArrayRank() == 1 && IsSerializableType(type.GetElementType());
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				return IsSerializableType(type.GetGenericArguments()[0]);
			}
			if (typeof(Delegate).IsAssignableFrom(type) || typeof(IDictionary).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface || type.IsGenericTypeDefinition)
			{
				return false;
			}
			if (IsEngineObject(type))
			{
				return false;
			}
			return type.IsDefined(typeof(SerializableAttribute), false);
		}

		protected override List<MemberInfo> GetSerializableMembers(Type objectType)
		{
			List<MemberInfo> members = new List<MemberInfo>();
			Stack<Type> chain = new Stack<Type>();
			for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
			{
				chain.Push(t);
			}
			foreach (Type t in chain)
			{
				members.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(IsSerializedField));
			}
			return members;
		}

		protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
		{
			JsonProperty property = base.CreateProperty(member, memberSerialization);
			property.Readable = true;
			property.Writable = true;
			property.Ignored = false;
			property.PropertyName = member.Name;
			property.Converter = null;
			return property;
		}

		protected override JsonObjectContract CreateObjectContract(Type objectType)
		{
			JsonObjectContract contract = base.CreateObjectContract(objectType);
			contract.MemberSerialization = MemberSerialization.Fields;
			return contract;
		}
	}
}
