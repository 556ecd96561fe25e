using UnityEngine;

namespace Battle_Royale
{
	/// <summary>
	/// How the common camera follows one kind of target (the character in third or first person,
	/// the helicopter, a car, a tank, a trooper car), read from its resource.
	/// </summary>
	public class CameraConfig : ScriptableObject, ICameraConfig
	{
		// Height of the point the camera turns about, over the target.
		[SerializeField] private float pivotHeight;
		// How far in front of an obstacle the camera stops.
		[SerializeField] private float slotOffset;
		// Horizontal angle taken with the target when the horizontal range is limited.
		[SerializeField] private float startHorizontal;
		// Vertical angle taken with the target when resetVertical is on.
		[SerializeField] private float startVertical;
		[SerializeField] private bool resetVertical;
		// Lowest and highest vertical angle; zero leaves it free.
		[SerializeField] private Vector2 rangeVertical;
		// Horizontal angles allowed; zero leaves it free.
		[SerializeField] private Vector2 rangeHorizontal;
		// How fast the rig turns to the angles; zero turns at once.
		[SerializeField] private float smoothTurning;
		// Seconds to pull in before an obstacle.
		[SerializeField] private float clipMoveTime;
		// Seconds to go back out.
		[SerializeField] private float returnTime;
		// Radius of the obstacle check.
		[SerializeField] private float sphereCast;
		// Nearest the camera comes to the pivot.
		[SerializeField] private float closestDistance;
		// Angles count from the target's heading, so the camera turns with it.
		[SerializeField] private bool attachToFollow;
		// Layers that do not stop the camera.
		[SerializeField] private LayerMask ignoreLayers;
		// Shift of the camera from its slot, in the pivot's space.
		[SerializeField] private Vector3 cameraOffset;
		// Where the camera sits from the pivot when nothing is in the way.
		[SerializeField] private Vector3 slotPosition;

		public float PivotHeight => pivotHeight;
		public float SlotOffset => slotOffset;
		public float StartHorizontal => startHorizontal;
		public float StartVertical => startVertical;
		public bool ResetVertical => resetVertical;
		public Vector2 RangeVertical => rangeVertical;
		public Vector2 RangeHorizontal => rangeHorizontal;
		public float SmoothTurning => smoothTurning;
		public float ClipMoveTime => clipMoveTime;
		public float ReturnTime => returnTime;
		public float SphereCast => sphereCast;
		public float ClosestDistance => closestDistance;
		public bool AttachToFollow => attachToFollow;
		public LayerMask IgnoreLayers => ignoreLayers;
		public Vector3 CameraOffset => cameraOffset;
		public Vector3 SlotPosition => slotPosition;
	}
}
