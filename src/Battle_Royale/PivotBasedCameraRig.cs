using UnityEngine;

namespace Battle_Royale
{
    public abstract class PivotBasedCameraRig : AbstractTargetFollower
    {
        // This is the base class for any type of camera rig that relies upon a pivot for its motion. For example,
        // a follow cam might be historic, where it rotates around to get behind its target, or it might
        // be physic-y, where it uses a rigidbody on a pivot which is attracted to the required position by
        // getting torqued or having forces applied. Either way, they all have a pivot as a transform, and thus
        // some shared functionality, which this class provides.

        protected Transform m_Cam; // the transform of the camera
        protected Transform m_Pivot; // the point at which the camera pivots around
        protected Vector3 m_LastTargetPosition; // the last position of the target, used to work out the delta floowing a frame where the target moves


        /// <summary>
        /// Expects a Camera in the children whose direct parent is the pivot transform. Without a
        /// child Camera, GetComponentInChildren returns null and this throws.
        /// </summary>
        protected virtual void Awake()
        {
            m_Cam = GetComponentInChildren<Camera>().transform;
            m_Pivot = m_Cam.parent;
        }
    }
}
