// Stand-in for the Unity engine: the navigation agent, which walks straight to its destination
// at its speed each frame (the whole ground is its mesh), and the path object.
using System;

namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		[SerializeField]
		private float m_Speed = 3.5f;

		[SerializeField]
		private float m_AngularSpeed = 120f;

		[SerializeField]
		private float m_StoppingDistance;

		private Vector3 target;

		private bool hasPathValue;

		private bool stopped;

		private Vector3 velocityValue;

		public float speed
		{
			get { return m_Speed; }
			set { m_Speed = value; }
		}

		public float stoppingDistance
		{
			get { return m_StoppingDistance; }
			set { m_StoppingDistance = value; }
		}

		public bool isStopped
		{
			get { return stopped; }
			set
			{
				stopped = value;
				if (value)
				{
					velocityValue = Vector3.zero;
				}
			}
		}

		/// <summary>An enabled agent on a live object stands on the mesh: the ground is all mesh here.</summary>
		public bool isOnNavMesh
		{
			get { return isOn; }
		}

		public bool hasPath
		{
			get { return hasPathValue; }
		}

		/// <summary>Paths are straight lines, ready at once.</summary>
		public bool pathPending
		{
			get { return false; }
		}

		public float remainingDistance
		{
			get { return hasPathValue ? Vector3.Distance(transform.position, target) : 0f; }
		}

		public Vector3 velocity
		{
			get { return velocityValue; }
		}

		public bool SetDestination(Vector3 destination)
		{
			if (!isOn)
			{
				Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
				return false;
			}
			target = destination;
			hasPathValue = true;
			return true;
		}

		public void ResetPath()
		{
			hasPathValue = false;
			velocityValue = Vector3.zero;
		}

		public bool Warp(Vector3 newPosition)
		{
			transform.position = newPosition;
			ResetPath();
			return true;
		}

		internal override void OnEngineDisable()
		{
			ResetPath();
		}

		/// <summary>One frame's walk: straight on at its speed until it is within its stopping
		/// distance, turning to face the way it goes; on reaching the destination the path ends.</summary>
		internal override void EngineFrame()
		{
			velocityValue = Vector3.zero;
			if (!hasPathValue || stopped || Time.deltaTime <= 0f)
			{
				return;
			}
			Vector3 start = transform.position;
			Vector3 to = target - start;
			float distance = to.magnitude;
			if (distance <= 1e-4f)
			{
				hasPathValue = false;
				return;
			}
			if (distance <= m_StoppingDistance)
			{
				return;
			}
			float step = Math.Min(m_Speed * Time.deltaTime, distance - m_StoppingDistance);
			Vector3 direction = to / distance;
			transform.position = distance - step <= 1e-4f ? target : start + direction * step;
			velocityValue = (transform.position - start) / Time.deltaTime;
			Vector3 flat = new Vector3(direction.x, 0f, direction.z);
			if (flat.sqrMagnitude > 1e-8f)
			{
				transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), m_AngularSpeed * Time.deltaTime);
			}
			if ((transform.position - target).sqrMagnitude <= 1e-8f)
			{
				hasPathValue = false;
			}
		}
	}

	/// <summary>A path the scripts hold; agents here walk straight and fill no corners.</summary>
	public sealed class NavMeshPath
	{
	}
}
