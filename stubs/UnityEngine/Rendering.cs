// Stand-in for the Unity engine: rendering pieces with no picture. Camera does plain pinhole
// maths from its transform, field of view and the screen; ParticleSystem keeps its play state;
// Renderer and Sprite are blank.
using System;

namespace UnityEngine
{
	/// <summary>Blank placeholder for a sprite asset.</summary>
	public class Sprite : Object
	{
	}

	public class Renderer : Component
	{
	}

	/// <summary>A perspective camera looking along its transform's forward, its vertical field of
	/// view in degrees, covering the whole screen.</summary>
	public class Camera : Behaviour
	{
		[SerializeField]
		private float m_FieldOfView = 60f;

		[SerializeField]
		private float m_NearClipPlane = 0.3f;

		[SerializeField]
		private float m_FarClipPlane = 1000f;

		public float farClipPlane
		{
			get { return m_FarClipPlane; }
			set { m_FarClipPlane = value; }
		}

		public float fieldOfView
		{
			get { return m_FieldOfView; }
			set { m_FieldOfView = value; }
		}

		private float TanHalf
		{
			get { return (float)Math.Tan(m_FieldOfView * 0.5f * Math.PI / 180.0); }
		}

		private static float Aspect
		{
			get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; }
		}

		/// <summary>The ray from the near plane through a viewport point (0..1 across, 0..1 up).</summary>
		public Ray ViewportPointToRay(Vector3 position)
		{
			float tanHalf = TanHalf;
			Vector3 local = new Vector3((2f * position.x - 1f) * tanHalf * Aspect, (2f * position.y - 1f) * tanHalf, 1f);
			Quaternion rotation = transform.rotation;
			return new Ray(transform.position + rotation * (local * m_NearClipPlane), rotation * local);
		}

		/// <summary>x and y in 0..1 across the view, z the depth in front of the camera.</summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float tanHalf = TanHalf;
			return new Vector3(
				(local.x / (local.z * tanHalf * Aspect) + 1f) * 0.5f,
				(local.y / (local.z * tanHalf) + 1f) * 0.5f,
				local.z);
		}

		/// <summary>x and y in pixels from the bottom left of the screen, z the depth in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 viewport = WorldToViewportPoint(position);
			return new Vector3(viewport.x * Screen.width, viewport.y * Screen.height, viewport.z);
		}
	}

	/// <summary>Keeps whether it plays; it plays when turned on if it plays on awake, as the engine does.</summary>
	public class ParticleSystem : Component
	{
		[SerializeField]
		private bool m_PlayOnAwake = true;

		private bool playing;

		public bool isPlaying
		{
			get { return playing; }
		}

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem p in Systems(withChildren))
			{
				if (p.isOn)
				{
					p.playing = true;
				}
			}
		}

		public void Stop(bool withChildren = true)
		{
			foreach (ParticleSystem p in Systems(withChildren))
			{
				p.playing = false;
			}
		}

		private ParticleSystem[] Systems(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
		}

		internal override void OnEngineEnable()
		{
			if (m_PlayOnAwake)
			{
				playing = true;
			}
		}

		internal override void OnEngineDisable()
		{
			playing = false;
		}
	}
}
