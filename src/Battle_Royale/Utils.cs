using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Battle_Royale
{
	/// <summary>
	/// Small helpers the scripts share: distances on the ground plane, formatting, resource paths,
	/// touch positions and finding the target a collider belongs to.
	/// </summary>
	public static class Utils
	{
		/// <summary>Squared distance between two points on the XZ plane, height left out.</summary>
		public static float PlaneDistSquared(Vector3 a, Vector3 b)
		{
			float dx = a.x - b.x;
			float dz = a.z - b.z;
			return dx * dx + dz * dz;
		}

		/// <summary>Whether two points are closer than dist on the XZ plane.</summary>
		public static bool PlaneDistCloser(Vector3 a, Vector3 b, float dist)
		{
			return PlaneDistSquared(a, b) < dist * dist;
		}

		/// <summary>Seconds as m:ss, e.g. 75 gives 1:15.</summary>
		public static string FormatSeconds(int seconds)
		{
			return (seconds / 60) + ":" + (seconds % 60).ToString("00");
		}

		/// <summary>The part of an asset path after the given folder, without the extension, as Resources.Load takes it.</summary>
		public static string FullPathToResourcePath(string fullPath, string folder)
		{
			if (string.IsNullOrEmpty(fullPath))
			{
				return string.Empty;
			}
			string path = fullPath.Replace('\\', '/');
			string marker = folder + "/";
			int start = path.LastIndexOf(marker, StringComparison.Ordinal);
			if (start >= 0)
			{
				path = path.Substring(start + marker.Length);
			}
			int dot = path.LastIndexOf('.');
			return dot > path.LastIndexOf('/') ? path.Substring(0, dot) : path;
		}

		/// <summary>The touch position of a drag, in the world space of the given rect.</summary>
		public static Vector3 GetDragWorldPos(RectTransform rect, PointerEventData eventData)
		{
			Vector3 local = new Vector3(eventData.position.x, eventData.position.y, 0f);
			return rect.parent != null ? rect.parent.TransformPoint(local) : local;
		}

		/// <summary>The target a collider belongs to, unless it is the one with the given view id.</summary>
		public static ITarget FindTarget(int ignoreViewId, Collider collider)
		{
			if (collider == null)
			{
				return null;
			}
			ITarget target = collider.GetComponentInParent<ITarget>();
			if (target == null || target.ViewId == ignoreViewId)
			{
				return null;
			}
			return target;
		}
	}

	public static class Extensions
	{
		/// <summary>A random element; default when there is none.</summary>
		public static T RandomElement<T>(this IEnumerable<T> source)
		{
			IList<T> list = source as IList<T> ?? source.ToList();
			return list.Count == 0 ? default(T) : list[UnityEngine.Random.Range(0, list.Count)];
		}

		public static Vector2 GetXZ(this Vector3 v)
		{
			return new Vector2(v.x, v.z);
		}

		public static void ForEachI<T>(this IList<T> list, Action<T, int> action)
		{
			for (int i = 0; i < list.Count; i++)
			{
				action(list[i], i);
			}
		}

		public static void SafeRaise(this EventHandler handler, object sender, EventArgs args)
		{
			if (handler != null)
			{
				handler(sender, args);
			}
		}

		public static int IndexOf<T>(this T[] array, Func<T, bool> match)
		{
			for (int i = 0; i < array.Length; i++)
			{
				if (match(array[i]))
				{
					return i;
				}
			}
			return -1;
		}
	}
}
