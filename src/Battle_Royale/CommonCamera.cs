using UnityEngine;

namespace Battle_Royale
{
	/// <summary>
	/// The camera rig that follows the player's character, the helicopter or a vehicle. It
	/// carries the main camera under its pivot: the rig stands on the target and turns to the
	/// horizontal angle, the pivot rises by the config's height and tilts to the vertical angle,
	/// and the camera sits at the config's slot, pulled in before anything in the way. UpdateCam
	/// turns the angles by the player's drag once a frame.
	/// </summary>
	public class CommonCamera : PivotBasedCameraRig
	{
		[SerializeField] private Transform pivot;

		[SerializeField] private GameObject pseudoFog;

		private ICameraConfig config = NullCameraConfig.NullCamConfig;

		private float horizontal;

		private float vertical;

		private float distance;

		/// <summary>The direction the camera looks in.</summary>
		public Vector3 Forward
		{
			get { return m_Cam != null ? m_Cam.forward : transform.forward; }
		}

		/// <summary>The camera's heading, in degrees about the vertical axis.</summary>
		public float Horizontal
		{
			get { return TargetYaw() + horizontal; }
		}

		/// <summary>How far the camera looks up (negative: down), in degrees.</summary>
		public float Vertical
		{
			get { return vertical; }
		}

		/// <summary>The main camera moves under the pivot before the rig looks for its camera.</summary>
		protected override void Awake()
		{
			if (Boot.CamMain != null)
			{
				Boot.CamMain.transform.SetParent(pivot, false);
			}
			base.Awake();
			pseudoFog.SetActive(false);
		}

		public override void SetTarget(Transform newTransform)
		{
			SetTarget(newTransform, null);
		}

		/// <summary>Follows the target with the config's settings; no config follows it plainly.
		/// The fog around the camera shows while it follows something.</summary>
		public void SetTarget(Transform target, ICameraConfig cameraConfig)
		{
			config = cameraConfig ?? NullCameraConfig.NullCamConfig;
			base.SetTarget(target);
			if (config.ResetVertical)
			{
				vertical = config.StartVertical;
			}
			if (config.RangeHorizontal != Vector2.zero)
			{
				horizontal = config.StartHorizontal;
			}
			distance = config.SlotPosition.magnitude;
			pseudoFog.SetActive(target != null && target != NullTransform.Transform);
			if (target != null)
			{
				Turn(1f);
				FollowTarget(0f);
			}
		}

		public void DeactivatePseudoFog()
		{
			pseudoFog.SetActive(false);
		}

		/// <summary>Turns by the player's drag this frame, within the config's ranges.</summary>
		public void UpdateCam()
		{
			if (Boot.UIRoot != null && Boot.UIRoot.Rotate != null && Boot.UIRoot.Rotate.IsEnabled)
			{
				Vector2 drag = Boot.UIRoot.Rotate.Rotate;
				horizontal += drag.x;
				vertical += drag.y;
			}
			horizontal = Limit(horizontal, config.RangeHorizontal);
			vertical = Limit(vertical, config.RangeVertical);
			if (horizontal > 360f || horizontal < -360f)
			{
				horizontal %= 360f;
			}
			Turn(config.SmoothTurning > 0f ? Mathf.Clamp01(config.SmoothTurning * Time.deltaTime) : 1f);
		}

		protected override void FollowTarget(float deltaTime)
		{
			transform.position = m_Target.position;
			m_Pivot.localPosition = new Vector3(0f, config.PivotHeight, 0f);
			Vector3 slot = config.SlotPosition;
			float wanted = slot.magnitude;
			Vector3 direction = wanted > 0f ? slot / wanted : Vector3.zero;
			if (wanted > 0f)
			{
				RaycastHit hit;
				Vector3 worldDirection = m_Pivot.TransformDirection(direction);
				if (Physics.SphereCast(m_Pivot.position, config.SphereCast, worldDirection, out hit, wanted, ~config.IgnoreLayers, QueryTriggerInteraction.Ignore)
					&& !IsOnTarget(hit.transform))
				{
					wanted = Mathf.Max(config.ClosestDistance, hit.distance - config.SlotOffset);
				}
			}
			float time = wanted < distance ? config.ClipMoveTime : config.ReturnTime;
			distance = time > 0f && deltaTime > 0f ? Mathf.Lerp(distance, wanted, Mathf.Clamp01(deltaTime / time)) : wanted;
			m_Cam.localPosition = direction * distance + config.CameraOffset;
			m_Cam.localRotation = Quaternion.identity;
		}

		/// <summary>Moves the rig part of the way (all of it with 1) to the angles.</summary>
		private void Turn(float part)
		{
			Quaternion yaw = Quaternion.Euler(0f, Horizontal, 0f);
			Quaternion pitch = Quaternion.Euler(-vertical, 0f, 0f);
			transform.rotation = part >= 1f ? yaw : Quaternion.Slerp(transform.rotation, yaw, part);
			m_Pivot.localRotation = part >= 1f ? pitch : Quaternion.Slerp(m_Pivot.localRotation, pitch, part);
		}

		private bool IsOnTarget(Transform part)
		{
			for (; part != null; part = part.parent)
			{
				if (part == m_Target)
				{
					return true;
				}
			}
			return false;
		}

		private float TargetYaw()
		{
			return config.AttachToFollow && m_Target != null ? m_Target.eulerAngles.y : 0f;
		}

		private static float Limit(float angle, Vector2 range)
		{
			return range == Vector2.zero ? angle : Mathf.Clamp(angle, range.x, range.y);
		}
	}
}
