using UnityEngine;

namespace Battle_Royale
{
	/// <summary>An object holding the engine's camera, reached through Cam.</summary>
	[RequireComponent(typeof(Camera))]
	public class UnityCamera : MonoBehaviour
	{
		private Camera cam;

		public Camera Cam
		{
			get
			{
				if (cam == null)
				{
					cam = GetComponent<Camera>();
				}
				return cam;
			}
		}
	}
}
