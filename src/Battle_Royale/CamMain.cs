using System.Collections;
using UnityEngine;

namespace Battle_Royale
{
	/// <summary>
	/// The camera the game is seen through. The common camera's rig carries it; the sniper sight
	/// narrows its field of view and widens it back, smoothly over the given time.
	/// </summary>
	public class CamMain : UnityCamera
	{
		private float defaultFov;

		private Coroutine fovRoutine;

		private void Awake()
		{
			defaultFov = Cam.fieldOfView;
		}

		public void SetFovSmoothly(float fov, float time)
		{
			if (fovRoutine != null)
			{
				StopCoroutine(fovRoutine);
			}
			fovRoutine = StartCoroutine(ChangeFov(fov, time));
		}

		public void ResetFovSmoothly(float time)
		{
			SetFovSmoothly(defaultFov, time);
		}

		private IEnumerator ChangeFov(float fov, float time)
		{
			float from = Cam.fieldOfView;
			for (float passed = 0f; passed < time; passed += Time.deltaTime)
			{
				Cam.fieldOfView = Mathf.Lerp(from, fov, passed / time);
				yield return null;
			}
			Cam.fieldOfView = fov;
			fovRoutine = null;
		}
	}
}
