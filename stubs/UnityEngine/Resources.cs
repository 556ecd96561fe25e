// Stand-in for the Unity engine: Resources.Load. Every asset is a blank placeholder: a
// GameObject called after the asset holding the asked component (and what [RequireComponent]
// asks for), each serialized field of an engine or script object type filled with a blank child
// named after the field. A view file Resources/<name>.json next to the program gives the values,
// list entries, children and extra components that a job needs. Art is a blank object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		private const int MaxDepth = 4;

		private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		/// <summary>Where the view files are: Resources/ next to the program, or the folder this names.</summary>
		public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(GameObject));
		}

		public static Object Load(string path, Type type)
		{
			Object asset;
			cache.TryGetValue(path, out asset);
			GameObject go = asset as GameObject;
			bool wantsObject = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
			if (go != null && wantsObject)
			{
				if (type == typeof(GameObject))
				{
					return go;
				}
				Component found = go.GetComponent(type);
				if (found != null)
				{
					return found;
				}
			}
			else if (asset != null && type.IsInstanceOfType(asset))
			{
				return asset;
			}
			asset = Build(path, type, go);
			cache[path] = asset as Component != null ? ((Component)asset).gameObject : asset;
			return asset;
		}

		public static void UnloadUnusedAssets()
		{
			cache.Clear();
		}

		internal static void ClearCache()
		{
			cache.Clear();
		}

		private static Object Build(string path, Type type, GameObject existing)
		{
			string name = path.Split('/').Last();
			if (type == typeof(TextAsset))
			{
				TextAsset textAsset = new TextAsset();
				textAsset.name = name;
				string file = new[] { ".txt", ".json", ".bytes" }.Select(e => Path.Combine(Folder, path + e)).FirstOrDefault(File.Exists);
				textAsset.text = file != null ? File.ReadAllText(file) : string.Empty;
				return textAsset;
			}
			JObject view = ReadView(path);
			bool wasCreatingAsset = EnginePlayer.creatingAsset;
			EnginePlayer.creatingAsset = true;
			try
			{
				if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
				{
					GameObject go = existing ?? new GameObject(name);
					if (view != null && existing == null && view["components"] is JArray)
					{
						AddComponents(go, (JArray)view["components"]);
					}
					Component main = type == typeof(GameObject) ? null : go.GetComponent(type);
					if (main == null && type != typeof(GameObject))
					{
						main = go.AddComponent(type);
						Fill(main, go, 0, new List<Type> { type });
					}
					if (view != null && existing == null)
					{
						ApplyView(go, main, view, 0);
					}
					else if (view != null && view["fields"] is JObject)
					{
						Populate(main, (JObject)view["fields"], go, 0);
					}
					return main != null ? (Object)main : go;
				}
				Object blank = Blank(type, name, null, 0, new List<Type> { type });
				if (view != null && view["fields"] is JObject)
				{
					Populate(blank, (JObject)view["fields"], null, 0);
				}
				(blank as ScriptableObject)?.Wake();
				return blank;
			}
			finally
			{
				EnginePlayer.creatingAsset = wasCreatingAsset;
			}
		}

		private static JObject ReadView(string path)
		{
			string file = Path.Combine(Folder, path + ".json");
			return File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : null;
		}

		/// <summary>A blank object of an engine or script type, its own fields filled in turn.</summary>
		private static Object Blank(Type type, string name, GameObject parent, int depth, List<Type> chain)
		{
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject child = new GameObject(name);
				if (parent != null)
				{
					child.transform.SetParent(parent.transform, false);
				}
				if (type == typeof(GameObject))
				{
					return child;
				}
				Component component = typeof(Transform).IsAssignableFrom(type) ? child.AddComponent(type) : child.AddComponent(type);
				Fill(component, child, depth + 1, chain.Concat(new[] { type }).ToList());
				return component;
			}
			Object blank = (Object)Object.Create(type);
			blank.name = name;
			if (blank is ScriptableObject)
			{
				Fill(blank, parent, depth + 1, chain.Concat(new[] { type }).ToList());
			}
			return blank;
		}

		private static bool CanBlank(Type type, List<Type> chain)
		{
			return Object.IsObjectType(type) && !type.IsAbstract && type != typeof(Object) && type != typeof(Component)
				&& !chain.Any(t => type.IsAssignableFrom(t) || t.IsAssignableFrom(type));
		}

		/// <summary>Fills each serialized field that is still empty: objects with blank children,
		/// lists with empty lists, strings with "", serializable classes with new instances.</summary>
		private static void Fill(object target, GameObject owner, int depth, List<Type> chain)
		{
			foreach (FieldInfo field in Object.SerializedFields(target.GetType()))
			{
				object value = field.GetValue(target);
				Type type = field.FieldType;
				if (Object.IsObjectType(type))
				{
					if ((Object)value == null && depth < MaxDepth && CanBlank(type, chain))
					{
						field.SetValue(target, Blank(type, field.Name, owner, depth, chain));
					}
					continue;
				}
				if (value != null)
				{
					continue;
				}
				if (type == typeof(string))
				{
					field.SetValue(target, string.Empty);
				}
				else if (type.IsArray)
				{
					field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
				}
				else if (Object.ElementType(type) != null)
				{
					field.SetValue(target, Activator.CreateInstance(type));
				}
				else if (type.IsClass && depth < MaxDepth && !chain.Contains(type))
				{
					object created = Object.Create(type);
					Fill(created, owner, depth + 1, chain.Concat(new[] { type }).ToList());
					field.SetValue(target, created);
				}
			}
		}

		/// <summary>Applies a view: "active", "layer" (name or number), "position", "components",
		/// "fields" (of the main component), a component's type name with its field values, and
		/// "children" by name, each a view.</summary>
		private static void ApplyView(GameObject go, Component main, JObject view, int depth)
		{
			foreach (JProperty property in view.Properties())
			{
				switch (property.Name)
				{
					case "active":
						go.activeSelfValue = (bool)property.Value;
						break;
					case "components":
						AddComponents(go, (JArray)property.Value);
						break;
					case "fields":
						if (main != null)
						{
							Populate(main, (JObject)property.Value, go, depth);
						}
						break;
					case "children":
						foreach (JProperty child in ((JObject)property.Value).Properties())
						{
							Transform existing = go.transform.Find(child.Name);
							GameObject childObject = existing != null ? existing.gameObject : ChildOf(go, child.Name);
							ApplyView(childObject, childObject.components.FirstOrDefault(c => !(c is Transform)), (JObject)child.Value, depth + 1);
						}
						break;
					case "layer":
						go.layer = property.Value.Type == JTokenType.String ? LayerMask.NameToLayer((string)property.Value) : (int)property.Value;
						break;
					case "position":
						go.transform.localPosition = property.Value.ToObject<Vector3>(Newtonsoft.Json.JsonSerializer.Create(JsonUtility.Settings));
						break;
					default:
						Type componentType = FindType(property.Name);
						Component component = go.GetComponent(componentType) ?? AddFilled(go, componentType);
						Populate(component, (JObject)property.Value, go, depth);
						break;
				}
			}
		}

		private static void AddComponents(GameObject go, JArray typeNames)
		{
			foreach (JToken typeName in typeNames)
			{
				Type type = FindType((string)typeName);
				if (go.GetComponent(type) == null)
				{
					AddFilled(go, type);
				}
			}
		}

		private static Component AddFilled(GameObject go, Type type)
		{
			Component component = go.AddComponent(type);
			Fill(component, go, 1, new List<Type> { type });
			return component;
		}

		private static GameObject ChildOf(GameObject parent, string name)
		{
			GameObject child = new GameObject(name);
			child.transform.SetParent(parent.transform, false);
			return child;
		}

		/// <summary>The engine or script type of that name (full, or short when only one has it).</summary>
		internal static Type FindType(string name)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type found = assembly.GetType(name, false) ?? assembly.GetTypes().FirstOrDefault(t => t.Name == name && !t.IsNested && typeof(Object).IsAssignableFrom(t));
				if (found != null && typeof(Object).IsAssignableFrom(found))
				{
					return found;
				}
			}
			throw new ArgumentException("No type called " + name);
		}

		/// <summary>Sets the serialized fields a view names, as the engine reads its serialized data.</summary>
		private static void Populate(object target, JObject values, GameObject owner, int depth)
		{
			foreach (JProperty property in values.Properties())
			{
				FieldInfo field = Object.SerializedFields(target.GetType()).FirstOrDefault(f => f.Name == property.Name);
				if (field == null)
				{
					throw new ArgumentException(target.GetType().Name + " has no serialized field " + property.Name);
				}
				field.SetValue(target, Read(property.Value, field.FieldType, field.GetValue(target), field.Name, owner, depth));
			}
		}

		private static object Read(JToken token, Type type, object existing, string name, GameObject owner, int depth)
		{
			if (token.Type == JTokenType.Null)
			{
				RemoveBlank(existing as Object, name, owner);
				return null;
			}
			if (Object.IsObjectType(type))
			{
				return ReadObject(token, type, existing as Object, name, owner, depth);
			}
			Type element = Object.ElementType(type);
			if (element != null)
			{
				JArray array = (JArray)token;
				IList list = type.IsArray ? Array.CreateInstance(element, array.Count) : (IList)Activator.CreateInstance(type);
				for (int i = 0; i < array.Count; i++)
				{
					object item = Read(array[i], element, null, name + "_" + i, owner, depth);
					if (type.IsArray)
					{
						list[i] = item;
					}
					else
					{
						list.Add(item);
					}
				}
				return list;
			}
			if (token is JObject && !type.IsPrimitive && type.IsDefined(typeof(SerializableAttribute), false) && type.Namespace != "UnityEngine")
			{
				object value = existing ?? Object.Create(type);
				if (owner != null && !type.IsValueType)
				{
					Fill(value, owner, depth + 1, new List<Type> { type });
				}
				Populate(value, (JObject)token, owner, depth);
				return value;
			}
			return token.ToObject(type, Newtonsoft.Json.JsonSerializer.Create(JsonUtility.Settings));
		}

		/// <summary>A view's null empties a field: the blank child made for it goes too.</summary>
		private static void RemoveBlank(Object blank, string name, GameObject owner)
		{
			GameObject go = blank as GameObject ?? (blank as Component)?.gameObject;
			if (go != null && owner != null && go.transform.parent == owner.transform && go.name == name)
			{
				EnginePlayer.DestroyNow(go);
			}
		}

		/// <summary>An object reference: "@Name" loads that asset, another string is a child path
		/// under the owner (made if missing), a view object makes a child named after the field. A
		/// reference elsewhere replaces the blank child made for the field.</summary>
		private static Object ReadObject(JToken token, Type type, Object existing, string name, GameObject owner, int depth)
		{
			if (token.Type == JTokenType.String)
			{
				string reference = (string)token;
				if (reference != name)
				{
					RemoveBlank(existing, name, owner);
				}
				if (reference.StartsWith("@"))
				{
					return Load(reference.Substring(1), type);
				}
				if (owner == null)
				{
					return Blank(type, reference, null, depth, new List<Type> { type });
				}
				Transform found = owner.transform.Find(reference);
				if (found == null)
				{
					int slash = reference.LastIndexOf('/');
					Transform parent = slash < 0 ? owner.transform : owner.transform.Find(reference.Substring(0, slash));
					return Blank(type, reference.Substring(slash + 1), parent.gameObject, depth, new List<Type> { type });
				}
				return type == typeof(GameObject) ? found.gameObject : (Object)(found.gameObject.GetComponent(type) ?? AddFilled(found.gameObject, type));
			}
			Object target = existing ?? Blank(type, name, owner, depth, new List<Type> { type });
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
			{
				ApplyView(go, target as Component, (JObject)token, depth + 1);
			}
			else
			{
				Populate(target, (JObject)token, owner, depth);
			}
			return target;
		}
	}
}
