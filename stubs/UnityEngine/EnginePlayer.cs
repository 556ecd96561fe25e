// Stand-in for the Unity engine: the frame loop of the player (Start, Update, coroutines,
// Invoke, LateUpdate, end of frame, destroys), Time with its fixed step, coroutines and their
// yield instructions. Nothing reads the wall clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class EnginePlayer
	{
		internal static bool creatingAsset;

		private static readonly List<GameObject> roots = new List<GameObject>();

		private static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();

		/// <summary>Engine work done once a frame after Update (tweens, network, physics queries need none).</summary>
		internal static event Action AfterUpdate;

		internal static void AddToScene(GameObject go)
		{
			if (!go.assetFlag && !go.destroyed && go.transform.parent == null && !roots.Contains(go))
			{
				roots.Add(go);
			}
		}

		internal static void RemoveRoot(GameObject go)
		{
			roots.Remove(go);
		}

		/// <summary>Every live object of the scene, parents before children.</summary>
		public static IEnumerable<GameObject> SceneObjects()
		{
			List<GameObject> all = new List<GameObject>();
			foreach (GameObject root in roots.ToList())
			{
				Collect(root.transform, all);
			}
			return all;
		}

		private static void Collect(Transform t, List<GameObject> all)
		{
			all.Add(t.gameObject);
			foreach (Transform child in t)
			{
				Collect(child, all);
			}
		}

		private static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> found = new List<MonoBehaviour>();
			foreach (GameObject go in SceneObjects())
			{
				if (go.Live)
				{
					found.AddRange(go.components.OfType<MonoBehaviour>().Where(b => b.isOn));
				}
			}
			return found;
		}

		/// <summary>Runs one frame: time moves on by one fixed step.</summary>
		public static void RunFrame()
		{
			// Every frame adds the fixed Step of 1/30 s, and no FixedUpdate is ever sent. Unity
			// measures real frame time and calls FixedUpdate on its own fixed steps.
			Time.Advance();
			foreach (MonoBehaviour b in LiveBehaviours())
			{
				if (!b.started && b.isOn)
				{
					b.started = true;
					b.Send("Start");
				}
			}
			foreach (MonoBehaviour b in LiveBehaviours())
			{
				if (b.started && b.isOn)
				{
					b.Send("Update");
				}
			}
			foreach (MonoBehaviour b in LiveBehaviours())
			{
				b.RunInvocations();
				foreach (Coroutine c in b.coroutines.ToList())
				{
					c.Resume(false);
				}
			}
			foreach (GameObject go in SceneObjects())
			{
				if (go.Live)
				{
					foreach (Component c in go.components.Where(c => c.isOn && !(c is MonoBehaviour)).ToList())
					{
						c.EngineFrame();
					}
				}
			}
			AfterUpdate?.Invoke();
			foreach (MonoBehaviour b in LiveBehaviours())
			{
				if (b.started && b.isOn)
				{
					b.Send("LateUpdate");
				}
			}
			foreach (MonoBehaviour b in LiveBehaviours())
			{
				foreach (Coroutine c in b.coroutines.ToList())
				{
					c.Resume(true);
				}
			}
			foreach (KeyValuePair<Object, float> due in pendingDestroys.Where(d => d.Value <= Time.time).ToList())
			{
				pendingDestroys.Remove(due);
				DestroyNow(due.Key);
			}
			Input.EndFrame();
		}

		/// <summary>Runs frames until the given seconds of game time have passed.</summary>
		public static void RunSeconds(float seconds)
		{
			float end = Time.time + seconds;
			while (Time.time < end - 0.0001f)
			{
				RunFrame();
			}
		}

		/// <summary>Clears the scene, the clock and the random sequence, as a new start of the player does.</summary>
		public static void Reset()
		{
			foreach (GameObject root in roots.ToList())
			{
				DestroyNow(root);
			}
			roots.Clear();
			pendingDestroys.Clear();
			AfterUpdate = null;
			Time.Reset();
			// Every reset restarts random numbers from one fixed seed, so runs repeat. Unity's
			// player starts each run with a varying seed.
			Random.InitState(Random.DefaultSeed);
			Resources.ClearCache();
		}

		internal static void ScheduleDestroy(Object obj, float at)
		{
			pendingDestroys.Add(new KeyValuePair<Object, float>(obj, at));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform)
				{
					DestroyNow(child.gameObject);
				}
				foreach (Component c in go.components.ToList())
				{
					DestroyComponent(c);
				}
				go.destroyed = true;
				if (go.transform.parent != null)
				{
					go.transform.SetParent(null, false);
				}
				roots.Remove(go);
				return;
			}
			Component component = obj as Component;
			if (component != null)
			{
				if (component is Transform)
				{
					return;
				}
				DestroyComponent(component);
				component.gameObject.components.Remove(component);
				return;
			}
			obj.destroyed = true;
		}

		private static void DestroyComponent(Component c)
		{
			c.Sleep();
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				b.StopAllCoroutines();
				b.CancelInvoke();
				if (b.awoken)
				{
					b.Send("OnDestroy");
				}
			}
			c.destroyed = true;
		}
	}

	public static class Time
	{
		public const float Step = 1f / 30f;

		public static float time { get; private set; }

		public static float deltaTime { get; private set; }

		public static float unscaledDeltaTime { get; private set; }

		public static float unscaledTime { get; private set; }

		public static float realtimeSinceStartup { get; private set; }

		/// <summary>
		/// Starts at 1/30 s here, whereas Unity's default fixed step is 0.02 s.
		/// </summary>
		public static float fixedDeltaTime = Step;

		public static float timeScale = 1f;

		public static int frameCount { get; private set; }

		internal static void Advance()
		{
			frameCount++;
			unscaledDeltaTime = Step;
			unscaledTime += Step;
			realtimeSinceStartup += Step;
			deltaTime = Step * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			time = deltaTime = unscaledDeltaTime = unscaledTime = realtimeSinceStartup = 0f;
			frameCount = 0;
			timeScale = 1f;
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>A running coroutine: steps its routine as the frame loop resumes it.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		private readonly MonoBehaviour owner;

		internal readonly IEnumerator routine;

		internal readonly string methodName;

		private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();

		private float resumeAt;

		private bool atEndOfFrame;

		private Coroutine waitingFor;

		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
			methodName = routine.GetType().Name.Split('>')[0].TrimStart('<');
			stack.Push(routine);
		}

		internal void Stop()
		{
			done = true;
			owner.coroutines.Remove(this);
		}

		internal void Resume(bool endOfFrame)
		{
			if (done || endOfFrame != atEndOfFrame || Time.time < resumeAt || (waitingFor != null && !waitingFor.done))
			{
				return;
			}
			Step();
		}

		internal void Step()
		{
			waitingFor = null;
			atEndOfFrame = false;
			resumeAt = 0f;
			while (!done)
			{
				IEnumerator top = stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Stop();
					return;
				}
				if (done)
				{
					return;
				}
				if (!moved)
				{
					stack.Pop();
					if (stack.Count == 0)
					{
						Stop();
						return;
					}
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator)
				{
					stack.Push((IEnumerator)yielded);
					continue;
				}
				if (yielded is WaitForSeconds)
				{
					resumeAt = Time.time + Math.Max(((WaitForSeconds)yielded).seconds, 0.00001f);
				}
				else if (yielded is WaitForEndOfFrame)
				{
					atEndOfFrame = true;
				}
				else if (yielded is Coroutine)
				{
					waitingFor = (Coroutine)yielded;
				}
				else
				{
					resumeAt = Time.time + 0.00001f;
				}
				return;
			}
		}
	}
}
