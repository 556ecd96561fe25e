/*
 * Supplies an ICameraConfig whose members return zero, empty vectors or false, so code needing a
 * camera config always has one to read.
 */
using UnityEngine;

namespace Battle_Royale
{
    /// <summary> пустышка на случай notnull false </summary>
    public class NullCameraConfig : ICameraConfig
    {
        public float PivotHeight => 0f;
        public float SlotOffset => 0f;
        public float StartHorizontal => 0f;
        public float StartVertical => 0f;
        /// <summary>
        /// The only member here that returns true; all others return zero, empty or false.
        /// </summary>
        public bool ResetVertical => true;
        public Vector2 RangeVertical => Vector2.zero;
        public Vector2 RangeHorizontal => Vector2.zero;
        public float SmoothTurning => 0f;
        public float ClipMoveTime =>  0f;
        public float ReturnTime =>  0f;
        public float SphereCast =>  0f;
        public float ClosestDistance =>  0f;
        public bool AttachToFollow =>  false;
        public LayerMask IgnoreLayers => 0;
        public Vector3 CameraOffset => Vector3.zero;
        public Vector3 SlotPosition => Vector3.zero;

        /// <summary>
        /// The class holds no state, so this one shared instance serves every caller.
        /// </summary>
        public static ICameraConfig NullCamConfig = new NullCameraConfig();
    }
}
