// Stand-in for Unity Standard Assets: the camera rigs' target follower (in the global namespace,
// where the project's rig finds it).
using UnityEngine;

/// <summary>
/// Base of the camera rigs: holds the transform to follow and, each frame in LateUpdate (after
/// everything has moved), lets the rig follow it.
/// </summary>
public abstract class AbstractTargetFollower : MonoBehaviour
{
	[SerializeField] protected Transform m_Target;

	public Transform Target
	{
		get { return m_Target; }
	}

	public virtual void SetTarget(Transform newTransform)
	{
		m_Target = newTransform;
	}

	protected abstract void FollowTarget(float deltaTime);

	private void LateUpdate()
	{
		if (m_Target != null)
		{
			FollowTarget(Time.deltaTime);
		}
	}
}
