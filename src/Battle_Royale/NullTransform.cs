using UnityEngine;

namespace Battle_Royale
{
	/// <summary>A still point at the world's origin, for the camera to hold on when it follows nothing.</summary>
	public static class NullTransform
	{
		private static Transform transform;

		public static Transform Transform
		{
			get
			{
				if (transform == null)
				{
					GameObject point = new GameObject("NullTransform");
					Object.DontDestroyOnLoad(point);
					transform = point.transform;
				}
				return transform;
			}
		}
	}
}
