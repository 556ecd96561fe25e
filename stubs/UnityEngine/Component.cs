// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour (lifecycle messages,
// coroutines, Invoke) and ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject gameObjectValue;

		internal bool awoken;

		internal bool isOn;

		public GameObject gameObject
		{
			get { return gameObjectValue; }
		}

		public Transform transform
		{
			get { return gameObjectValue.transform; }
		}

		public override string name
		{
			get { return gameObjectValue != null ? gameObjectValue.name : base.name; }
			set
			{
				if (gameObjectValue != null)
				{
					gameObjectValue.name = value;
				}
				else
				{
					base.name = value;
				}
			}
		}

		public string tag
		{
			get { return gameObjectValue.tag; }
			set { gameObjectValue.tag = value; }
		}

		public bool CompareTag(string value)
		{
			return gameObjectValue.CompareTag(value);
		}

		public T GetComponent<T>()
		{
			return gameObjectValue.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return gameObjectValue.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return gameObjectValue.GetComponents<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return gameObjectValue.GetComponentInChildren<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return gameObjectValue.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return gameObjectValue.GetComponentsInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return gameObjectValue.GetComponentsInChildren<T>(includeInactive);
		}

		public void GetComponentsInChildren<T>(List<T> results)
		{
			results.Clear();
			results.AddRange(gameObjectValue.GetComponentsInChildren<T>());
		}

		public T GetComponentInParent<T>()
		{
			return gameObjectValue.GetComponentInParent<T>();
		}

		internal virtual bool IsEnabled
		{
			get { return true; }
		}

		/// <summary>Awake once, then OnEnable when enabled; called when the object becomes live.</summary>
		internal void Wake()
		{
			if (destroyed)
			{
				return;
			}
			if (!awoken)
			{
				awoken = true;
				SendLifecycle("Awake");
			}
			if (IsEnabled && !isOn && gameObjectValue.Live)
			{
				isOn = true;
				OnEngineEnable();
				SendLifecycle("OnEnable");
			}
		}

		/// <summary>OnDisable when it was on; called when the object or the component goes off.</summary>
		internal void Sleep()
		{
			if (isOn)
			{
				isOn = false;
				OnEngineDisable();
				SendLifecycle("OnDisable");
			}
		}

		/// <summary>Work an engine component does itself when it turns on or off.</summary>
		internal virtual void OnEngineEnable()
		{
		}

		internal virtual void OnEngineDisable()
		{
		}

		/// <summary>Work an engine component does itself once a frame while it is on, after Update.</summary>
		internal virtual void EngineFrame()
		{
		}

		internal virtual void SendLifecycle(string message)
		{
		}
	}

	public class Behaviour : Component
	{
		[SerializeField]
		internal bool enabledValue = true;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value)
				{
					return;
				}
				enabledValue = value;
				if (gameObjectValue == null || !gameObjectValue.Live)
				{
					return;
				}
				if (value)
				{
					Wake();
				}
				else
				{
					Sleep();
				}
			}
		}

		public bool isActiveAndEnabled
		{
			get { return enabledValue && gameObjectValue != null && gameObjectValue.activeInHierarchy; }
		}

		internal override bool IsEnabled
		{
			get { return enabledValue; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		internal bool started;

		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		internal readonly List<Invocation> invocations = new List<Invocation>();

		internal static MethodInfo FindMessage(Type type, string message)
		{
			MethodInfo method;
			if (!messages.TryGetValue((type, message), out method))
			{
				for (Type t = type; t != null && method == null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
				}
				messages[(type, message)] = method;
			}
			return method;
		}

		/// <summary>Calls the script's method of that name, as the engine sends its messages; an exception is logged.</summary>
		internal bool Send(string message, object argument = null)
		{
			MethodInfo method = FindMessage(GetType(), message);
			if (method == null)
			{
				return false;
			}
			try
			{
				object result = method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { argument });
				if (result is IEnumerator && (message == "Start"))
				{
					StartCoroutine((IEnumerator)result);
				}
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		internal override void SendLifecycle(string message)
		{
			Send(message);
			if (message == "OnDisable" && !gameObjectValue.activeInHierarchy)
			{
				StopAllCoroutines();
			}
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
			{
				throw new ArgumentNullException(nameof(routine));
			}
			if (!gameObjectValue.Live)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine(this, routine);
			coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo method = FindMessage(GetType(), methodName);
			return StartCoroutine((IEnumerator)method.Invoke(this, null));
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null)
			{
				routine.Stop();
			}
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in coroutines.Where(c => c.routine == routine).ToList())
			{
				c.Stop();
			}
		}

		/// <summary>
		/// Stops coroutines whose iterator was made by the method of that name, however they were
		/// started. Unity's StopCoroutine with a string stops only coroutines started by name.
		/// </summary>
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in coroutines.Where(c => c.methodName == methodName).ToList())
			{
				c.Stop();
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in coroutines.ToList())
			{
				c.Stop();
			}
		}

		public void Invoke(string methodName, float time)
		{
			invocations.Add(new Invocation { method = methodName, at = Time.time + time, repeat = -1f });
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			invocations.Add(new Invocation { method = methodName, at = Time.time + time, repeat = repeatRate });
		}

		public void CancelInvoke()
		{
			invocations.Clear();
		}

		public void CancelInvoke(string methodName)
		{
			invocations.RemoveAll(i => i.method == methodName);
		}

		public bool IsInvoking(string methodName)
		{
			return invocations.Any(i => i.method == methodName);
		}

		/// <summary>Runs the invocations that are due; they run only while the object is active and the script enabled.</summary>
		internal void RunInvocations()
		{
			foreach (Invocation due in invocations.Where(i => i.at <= Time.time).ToList())
			{
				if (due.repeat > 0f)
				{
					due.at += due.repeat;
				}
				else
				{
					invocations.Remove(due);
				}
				Send(due.method);
			}
		}

		internal class Invocation
		{
			public string method;
			public float at;
			public float repeat;
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject created = (ScriptableObject)Create(type);
			created.Wake();
			return created;
		}

		/// <summary>Awake and OnEnable, as the engine sends them when the asset is created or loaded.</summary>
		internal void Wake()
		{
			foreach (string message in new[] { "Awake", "OnEnable" })
			{
				MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				method?.Invoke(this, null);
			}
		}
	}
}
