// Stand-in for the Unity engine: the base of every engine object, with Instantiate (a clone of
// the serialized state, references inside the cloned hierarchy pointed at the clones), Destroy
// (at the end of the frame) and the searches over the live scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private static int nextInstanceId = 1;

		private readonly int instanceId = nextInstanceId++;

		[SerializeField]
		private string m_Name = string.Empty;

		internal bool destroyed;

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		public int GetInstanceID()
		{
			return instanceId;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public override bool Equals(object other)
		{
			return this == other as Object;
		}

		public override int GetHashCode()
		{
			return instanceId;
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNull(exists);
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x);
			bool yNull = IsNull(y);
			if (xNull || yNull)
			{
				return xNull && yNull;
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		private static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Clone(original, null, false, null);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Clone(original, parent, false, null);
		}

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			return (T)Clone(original, parent, worldPositionStays, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Clone(original, null, false, t => t.SetPositionAndRotation(position, rotation));
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T)Clone(original, parent, false, t => t.SetPositionAndRotation(position, rotation));
		}

		public static Object Instantiate(Object original)
		{
			return Clone(original, null, false, null);
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj))
			{
				return;
			}
			EnginePlayer.ScheduleDestroy(obj, Time.time + t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (!IsNull(obj))
			{
				EnginePlayer.DestroyNow(obj);
			}
		}

		/// <summary>The player loads no other scene, so every object already lasts: nothing to mark.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(Type type)
		{
			return FindObjectsOfType(type).FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in EnginePlayer.SceneObjects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					found.Add(go);
				}
				foreach (Component c in go.components)
				{
					if (type.IsInstanceOfType(c) && (!(c is Behaviour) || ((Behaviour)c).enabled))
					{
						found.Add(c);
					}
				}
			}
			return found.ToArray();
		}

		// ---- cloning ----

		private static Object Clone(Object original, Transform parent, bool worldPositionStays, Action<Transform> place)
		{
			if (IsNull(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = (Object)Create(original.GetType());
				Dictionary<object, object> none = new Dictionary<object, object>();
				CopySerialized(original, copy, none);
				copy.name = original.name + "(Clone)";
				(copy as ScriptableObject)?.Wake();
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>();
			bool wasCreatingAsset = EnginePlayer.creatingAsset;
			EnginePlayer.creatingAsset = true;
			GameObject root;
			try
			{
				root = CloneHierarchy(source, map);
			}
			finally
			{
				EnginePlayer.creatingAsset = wasCreatingAsset;
			}
			foreach (KeyValuePair<object, object> pair in map.ToList())
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopySerialized(pair.Key, pair.Value, map);
				}
			}
			root.name = source.name + "(Clone)";
			if (parent != null)
			{
				root.transform.SetParent(parent, worldPositionStays);
			}
			place?.Invoke(root.transform);
			root.assetFlag = wasCreatingAsset;
			EnginePlayer.AddToScene(root);
			root.WakeTree();
			return (Object)map[original];
		}

		private static GameObject CloneHierarchy(GameObject source, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name, source.transform.GetType() == typeof(Transform) ? null : source.transform.GetType());
			copy.activeSelfValue = source.activeSelf;
			copy.layer = source.layer;
			copy.tag = source.tag;
			map[source] = copy;
			map[source.transform] = copy.transform;
			source.transform.CopyLocalTo(copy.transform);
			CopySerialized(source.transform, copy.transform, map);
			foreach (Component c in source.components)
			{
				if (c is Transform)
				{
					continue;
				}
				Component cc = (Component)Create(c.GetType());
				copy.Attach(cc);
				if (c is Behaviour)
				{
					((Behaviour)cc).enabledValue = ((Behaviour)c).enabled;
				}
				map[c] = cc;
			}
			foreach (Transform child in source.transform)
			{
				GameObject childCopy = CloneHierarchy(child.gameObject, map);
				childCopy.transform.SetParent(copy.transform, false);
			}
			return copy;
		}

		internal static object Create(Type type)
		{
			ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return ctor != null ? ctor.Invoke(null) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
		}

		/// <summary>Copies the serialized fields of one object to another of the same type.</summary>
		internal static void CopySerialized(object from, object to, Dictionary<object, object> map)
		{
			foreach (FieldInfo field in SerializedFields(from.GetType()))
			{
				field.SetValue(to, CopyValue(field.GetValue(from), field.FieldType, map));
			}
		}

		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute)) || !(field.IsPublic || field.IsDefined(typeof(SerializeField))))
					{
						continue;
					}
					if (IsObjectType(field.FieldType) || IsObjectList(field.FieldType) || EngineFieldResolver.IsSerializableType(field.FieldType))
					{
						yield return field;
					}
				}
			}
		}

		internal static bool IsObjectType(Type type)
		{
			return typeof(Object).IsAssignableFrom(type);
		}

		internal static Type ElementType(Type type)
		{
			if (type.IsArray)
			{
				return type.GetElementType();
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				return type.GetGenericArguments()[0];
			}
			return null;
		}

		private static bool IsObjectList(Type type)
		{
			Type element = ElementType(type);
			return element != null && IsObjectType(element);
		}

		private static object CopyValue(object value, Type type, Dictionary<object, object> map)
		{
			// In this stub a null field stays null in the clone, while Unity's serializer holds no
			// null for a [Serializable] class field, so in a Unity clone that field is a new
			// instance with default values.
			if (value == null || value is string || type.IsPrimitive || type.IsEnum)
			{
				return value;
			}
			if (value is Object)
			{
				object mapped;
				return map.TryGetValue(value, out mapped) ? mapped : value;
			}
			Type element = ElementType(value.GetType());
			if (element != null)
			{
				IList list = (IList)value;
				if (value is Array)
				{
					Array array = Array.CreateInstance(element, list.Count);
					for (int i = 0; i < list.Count; i++)
					{
						array.SetValue(CopyValue(list[i], element, map), i);
					}
					return array;
				}
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
				{
					copy.Add(CopyValue(item, element, map));
				}
				return copy;
			}
			if (value.GetType().IsDefined(typeof(SerializableAttribute), false))
			{
				object copy = Create(value.GetType());
				CopySerialized(value, copy, map);
				return copy;
			}
			return value;
		}
	}
}
