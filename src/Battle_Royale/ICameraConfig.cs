/*
 * Boot loads one CameraConfig asset per view (character, first person, helicopter, car, tank and
 * trooper car), and CameraSetTarget passes the chosen one to CommonCamera.
 */
using UnityEngine;

namespace Battle_Royale
{
	/// <summary>How the common camera follows a target: see CameraConfig for each value.</summary>
	public interface ICameraConfig
	{
		float PivotHeight { get; }

		float SlotOffset { get; }

		float StartHorizontal { get; }

		float StartVertical { get; }

		bool ResetVertical { get; }

		Vector2 RangeVertical { get; }

		Vector2 RangeHorizontal { get; }

		float SmoothTurning { get; }

		float ClipMoveTime { get; }

		float ReturnTime { get; }

		float SphereCast { get; }

		float ClosestDistance { get; }

		bool AttachToFollow { get; }

		LayerMask IgnoreLayers { get; }

		Vector3 CameraOffset { get; }

		Vector3 SlotPosition { get; }
	}
}
