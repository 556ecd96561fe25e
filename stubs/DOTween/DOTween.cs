// Stand-in for DOTween (DG.Tweening): tweens that move their value with the engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	/// <summary>
	/// A running tween: from its first frame it moves its value by Time.deltaTime each frame over its
	/// duration, then runs OnComplete and stops. A tween whose target is destroyed stops silently.
	/// </summary>
	public abstract class Tween
	{
		private readonly UnityEngine.Object target;

		private readonly float duration;

		private readonly Func<Action<float>> begin;

		private Action<float> apply;

		private float elapsed;

		internal bool alive = true;

		internal TweenCallback onComplete;

		/// <param name="begin">Reads the start value when the tween first runs, and gives the setter
		/// for a share of the duration from 0 to 1.</param>
		internal Tween(UnityEngine.Object target, float duration, Func<Action<float>> begin)
		{
			this.target = target;
			this.duration = Math.Max(duration, 0f);
			this.begin = begin;
			TweenRunner.Add(this);
		}

		/// <summary>Stops the tween where it is; with complete, it jumps to the end and runs OnComplete.</summary>
		public void Kill(bool complete = false)
		{
			if (!alive)
			{
				return;
			}
			if (complete)
			{
				Finish();
			}
			alive = false;
		}

		internal void Advance(float deltaTime)
		{
			if (!alive)
			{
				return;
			}
			if (target == null)
			{
				alive = false;
				return;
			}
			if (apply == null)
			{
				apply = begin();
			}
			elapsed += deltaTime;
			if (elapsed >= duration)
			{
				Finish();
				return;
			}
			apply(elapsed / duration);
		}

		private void Finish()
		{
			alive = false;
			if (target != null)
			{
				if (apply == null)
				{
					apply = begin();
				}
				apply(1f);
			}
			if (onComplete != null)
			{
				try
				{
					onComplete();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		/// <summary>The default easing: fast at the start, slowing toward the end (out quad).</summary>
		internal static float OutQuad(float t)
		{
			return 1f - (1f - t) * (1f - t);
		}
	}

	/// <summary>A tween of one value.</summary>
	public sealed class Tweener : Tween
	{
		internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> begin)
			: base(target, duration, begin)
		{
		}
	}

	/// <summary>A tween made of several moves run together (a jump: along the way and up and down).</summary>
	public sealed class Sequence : Tween
	{
		internal Sequence(UnityEngine.Object target, float duration, Func<Action<float>> begin)
			: base(target, duration, begin)
		{
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
		{
			tween.onComplete = action;
			return tween;
		}
	}

	public static class ShortcutExtensions
	{
		/// <summary>Scales the transform's localScale to endValue.</summary>
		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return new Tweener(target, duration, () =>
			{
				Vector3 from = target.localScale;
				return t => target.localScale = from + (endValue - from) * Tween.OutQuad(t);
			});
		}

		/// <summary>
		/// Moves the transform's world position to endValue in numJumps arcs that rise jumpPower
		/// above the straight line: steady along the way, up and down like a thrown object.
		/// </summary>
		public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
		{
			int jumps = Math.Max(numJumps, 1);
			return new Sequence(target, duration, () =>
			{
				Vector3 from = target.position;
				return t =>
				{
					float phase = t >= 1f ? 0f : t * jumps - (float)Math.Floor(t * jumps);
					float height = jumpPower * 4f * phase * (1f - phase);
					target.position = from + (endValue - from) * t + new Vector3(0f, height, 0f);
				};
			});
		}

		/// <summary>Fades the group's alpha to endValue.</summary>
		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return new Tweener(target, duration, () =>
			{
				float from = target.alpha;
				return t => target.alpha = from + (endValue - from) * Tween.OutQuad(t);
			});
		}
	}

	/// <summary>Advances every running tween once a frame, after Update.</summary>
	internal static class TweenRunner
	{
		private static readonly List<Tween> running = new List<Tween>();

		private static int lastFrame = -1;

		internal static void Add(Tween tween)
		{
			// A frame passed without the runner: the player was reset (which drops its hooks), so the
			// tweens still listed belong to the old scene.
			if (lastFrame < Time.frameCount - 1 || lastFrame > Time.frameCount)
			{
				running.Clear();
				lastFrame = Time.frameCount - 1;
			}
			EnginePlayer.AfterUpdate -= Step;
			EnginePlayer.AfterUpdate += Step;
			running.Add(tween);
		}

		private static void Step()
		{
			lastFrame = Time.frameCount;
			foreach (Tween tween in running.ToArray())
			{
				tween.Advance(Time.deltaTime);
			}
			running.RemoveAll(t => !t.alive);
		}
	}
}
