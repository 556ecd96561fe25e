using UnityEngine;

[RequireComponent(typeof(Animator))]
public class IKControl : MonoBehaviour
{
    protected Animator animator;
    public bool ikActive = false;
    public Transform _leftHandTransform;
    float _leftHand = 1f;

    void Start()
    {
        animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Keeps the new target for the IK passes, where IK goals take effect; once Start has found
    /// the animator, a non-null target also eases the weight at once. A null target leaves the
    /// last IK weights and goal as they were.
    /// </summary>
    public void SetLeftHandTransform(Transform leftHand)
    {
        _leftHandTransform = leftHand;

        if (_leftHandTransform != null && animator)
            HandsIK();
    }

    /// <summary>
    /// Unity calls this only on layers with IK Pass enabled, and IK goals must be set again in
    /// every pass.
    /// </summary>
    void OnAnimatorIK()
    {
        if (animator)
        {
            //if the IK is active, set the position and rotation directly to the goal.
            if (ikActive )
            {
                if(_leftHandTransform != null)
                    HandsIK();
            }
            else
            {
                animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 0.0f);
                animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, 0.0f);
            }
        }
    }

     void HandsIK()
    {
        float target_L = 1;
        // Eases the left-hand weight toward full, moving a fraction scaled by frame time in each
        // pass.
        _leftHand = Mathf.Lerp(_leftHand, target_L, Time.deltaTime * 5);
        animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, _leftHand);

        // The wrist-to-index-base offset moves the goal so the base of the index finger, rather
        // than the wrist, lands on the target, then drops it 5 cm.
        Vector3 offset = animator.GetBoneTransform (HumanBodyBones.LeftHand).position - animator.GetBoneTransform (HumanBodyBones.LeftIndexProximal).position + Vector3.down *  0.05f;
        if(_leftHandTransform != null)
        {
            animator.SetIKPosition(AvatarIKGoal.LeftHand, _leftHandTransform.position + offset);
            animator.SetIKRotation(AvatarIKGoal.LeftHand, _leftHandTransform.rotation);
        }
    }    
}
