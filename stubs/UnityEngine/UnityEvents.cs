// Stand-in for the Unity engine: UnityEvent and UnityAction (listeners added by code; they are not serialized).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		[NonSerialized]
		private List<Delegate> calls;

		internal List<Delegate> Calls
		{
			get { return calls ?? (calls = new List<Delegate>()); }
		}

		internal void Add(Delegate call)
		{
			if (call != null)
			{
				Calls.Add(call);
			}
		}

		internal void Remove(Delegate call)
		{
			Calls.RemoveAll(c => c.Equals(call));
		}

		public void RemoveAllListeners()
		{
			Calls.Clear();
		}

		/// <summary>The listeners of this moment; a listener whose target is a destroyed engine object is left out.</summary>
		internal IEnumerable<T> Listeners<T>() where T : Delegate
		{
			foreach (Delegate call in Calls.ToArray())
			{
				Object target = call.Target as Object;
				if (!ReferenceEquals(target, null) && target == null)
				{
					continue;
				}
				yield return (T)call;
			}
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call)
		{
			Add(call);
		}

		public void RemoveListener(UnityAction call)
		{
			Remove(call);
		}

		public void Invoke()
		{
			foreach (UnityAction call in Listeners<UnityAction>())
			{
				call();
			}
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call)
		{
			Add(call);
		}

		public void RemoveListener(UnityAction<T0> call)
		{
			Remove(call);
		}

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in Listeners<UnityAction<T0>>())
			{
				call(arg0);
			}
		}
	}
}
