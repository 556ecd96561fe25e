// Stand-in for the Unity engine: GameObject, holding its components and running their
// lifecycle (Awake and OnEnable when it becomes active, OnDisable when it goes inactive).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		internal bool activeSelfValue = true;

		/// <summary>Set on the root of an asset (a loaded prefab), which is not in the scene and runs nothing.</summary>
		internal bool assetFlag;

		private Transform transformValue;

		/// <summary>
		/// This stub keeps any integer as the layer, while Unity rejects a layer outside 0 to 31
		/// and logs an error.
		/// </summary>
		public int layer;

		/// <summary>
		/// Any string is taken as a tag in this stub, while Unity's tag setter throws when the tag
		/// is not defined in the project.
		/// </summary>
		public string tag = "Untagged";

		/// <summary>Marks an object that never moves; kept as the editor's flag.</summary>
		public bool isStatic;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, (Type)null)
		{
		}

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Type transformType = components?.FirstOrDefault(t => t != null && typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
			transformValue = (Transform)Create(transformType);
			Attach(transformValue);
			if (components != null)
			{
				foreach (Type type in components.Where(t => t != null && !typeof(Transform).IsAssignableFrom(t)))
				{
					AddComponent(type);
				}
			}
			assetFlag = EnginePlayer.creatingAsset;
			EnginePlayer.AddToScene(this);
		}

		internal bool isAsset
		{
			get { return transformValue.root.gameObject.assetFlag; }
		}

		public Transform transform
		{
			get { return transformValue; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return activeSelfValue; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transformValue; t != null; t = t.parent)
				{
					if (!t.gameObject.activeSelfValue)
					{
						return false;
					}
				}
				return !destroyed;
			}
		}

		internal bool Live
		{
			get { return !isAsset && !destroyed && activeInHierarchy; }
		}

		public void SetActive(bool value)
		{
			if (value == activeSelfValue)
			{
				return;
			}
			bool wasLive = Live;
			activeSelfValue = value;
			if (isAsset)
			{
				return;
			}
			if (!wasLive && Live)
			{
				WakeTree();
			}
			else if (wasLive && !Live)
			{
				SleepTree();
			}
		}

		public bool CompareTag(string value)
		{
			return tag == value;
		}

		internal void Attach(Component component)
		{
			component.gameObjectValue = this;
			components.Add(component);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (!type.IsInstanceOfType(transformValue))
				{
					Transform replacement = (Transform)Create(type);
					transformValue.MoveTo(replacement);
					components[components.IndexOf(transformValue)] = replacement;
					replacement.gameObjectValue = this;
					transformValue = replacement;
				}
				return transformValue;
			}
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type needed in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
				{
					if (needed != null && GetComponent(needed) == null)
					{
						AddComponent(needed);
					}
				}
			}
			Component component = (Component)Create(type);
			Attach(component);
			if (Live)
			{
				component.Wake();
			}
			return component;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
		}

		public T[] GetComponents<T>()
		{
			return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.activeSelfValue)
			{
				return;
			}
			found.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform)
			{
				Collect(child.gameObject, includeInactive, found);
			}
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transformValue; t != null; t = t.parent)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null)
				{
					return found;
				}
			}
			return default(T);
		}

		/// <summary>Finds an active object of the scene by name, or by a path of names joined with '/'.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in EnginePlayer.SceneObjects())
			{
				if (go.activeInHierarchy && (go.name == name || (name.Contains("/") && go.Path().EndsWith("/" + name.TrimStart('/')))))
				{
					return go;
				}
			}
			return null;
		}

		internal string Path()
		{
			return transformValue.parent == null ? "/" + name : transformValue.parent.gameObject.Path() + "/" + name;
		}

		/// <summary>Awake and OnEnable for every component that has just become live.</summary>
		internal void WakeTree()
		{
			if (!Live)
			{
				return;
			}
			foreach (Component c in components.ToList())
			{
				if (Live)
				{
					c.Wake();
				}
			}
			foreach (Transform child in transformValue.Cast<Transform>().ToList())
			{
				child.gameObject.WakeTree();
			}
		}

		/// <summary>OnDisable for every component of a tree that has just gone inactive.</summary>
		internal void SleepTree()
		{
			foreach (Component c in components.ToList())
			{
				c.Sleep();
			}
			foreach (Transform child in transformValue.Cast<Transform>().ToList())
			{
				child.gameObject.SleepTree();
			}
		}
	}
}
