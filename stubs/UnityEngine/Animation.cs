// Stand-in for the Unity engine: Animator (parameters and IK goals kept as state, no controller
// runs), the legacy Animation (play state kept), clips as blank placeholders, and the base of
// state machine behaviours. Nothing is drawn or moved.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Animations;

namespace UnityEngine
{
	public enum AvatarIKGoal
	{
		LeftHand
	}

	public enum HumanBodyBones
	{
		LeftHand,
		LeftIndexProximal
	}

	/// <summary>Keeps its parameters by hash (a name is hashed to the same key); triggers stay set
	/// until reset, since no controller consumes them.</summary>
	public class Animator : Behaviour
	{
		[SerializeField]
		private bool m_ApplyRootMotion;

		private readonly Dictionary<int, object> parameters = new Dictionary<int, object>();

		private readonly Dictionary<AvatarIKGoal, Vector3> ikPositions = new Dictionary<AvatarIKGoal, Vector3>();

		private readonly Dictionary<AvatarIKGoal, Quaternion> ikRotations = new Dictionary<AvatarIKGoal, Quaternion>();

		private readonly Dictionary<AvatarIKGoal, float> ikPositionWeights = new Dictionary<AvatarIKGoal, float>();

		private readonly Dictionary<AvatarIKGoal, float> ikRotationWeights = new Dictionary<AvatarIKGoal, float>();

		/// <summary>A stable 32-bit FNV-1a hash of the name's UTF-8 bytes.</summary>
		public static int StringToHash(string name)
		{
			uint hash = 2166136261;
			foreach (byte b in Encoding.UTF8.GetBytes(name ?? string.Empty))
			{
				hash = unchecked((hash ^ b) * 16777619);
			}
			return unchecked((int)hash);
		}

		public bool applyRootMotion
		{
			get { return m_ApplyRootMotion; }
			set { m_ApplyRootMotion = value; }
		}

		private T Get<T>(int id)
		{
			object value;
			return parameters.TryGetValue(id, out value) && value is T ? (T)value : default(T);
		}

		public void SetTrigger(string name) { parameters[StringToHash(name)] = true; }
		public void SetTrigger(int id) { parameters[id] = true; }
		public void ResetTrigger(string name) { parameters[StringToHash(name)] = false; }
		public void ResetTrigger(int id) { parameters[id] = false; }

		public void SetBool(string name, bool value) { parameters[StringToHash(name)] = value; }
		public void SetBool(int id, bool value) { parameters[id] = value; }
		public bool GetBool(string name) { return Get<bool>(StringToHash(name)); }
		public bool GetBool(int id) { return Get<bool>(id); }

		public void SetInteger(string name, int value) { parameters[StringToHash(name)] = value; }
		public void SetInteger(int id, int value) { parameters[id] = value; }
		public int GetInteger(string name) { return Get<int>(StringToHash(name)); }
		public int GetInteger(int id) { return Get<int>(id); }

		public void SetFloat(string name, float value) { parameters[StringToHash(name)] = value; }
		public void SetFloat(int id, float value) { parameters[id] = value; }
		public float GetFloat(string name) { return Get<float>(StringToHash(name)); }
		public float GetFloat(int id) { return Get<float>(id); }

		public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { ikPositions[goal] = goalPosition; }
		public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { ikRotations[goal] = goalRotation; }
		public void SetIKPositionWeight(AvatarIKGoal goal, float value) { ikPositionWeights[goal] = value; }
		public void SetIKRotationWeight(AvatarIKGoal goal, float value) { ikRotationWeights[goal] = value; }

		/// <summary>The descendant named after the bone (a rig's "prefix:LeftHand" too); a blank
		/// model has all its bones at its root, so without one it is the animator's own transform.</summary>
		public Transform GetBoneTransform(HumanBodyBones humanBoneId)
		{
			return FindBone(transform, humanBoneId.ToString()) ?? transform;
		}

		private static Transform FindBone(Transform parent, string bone)
		{
			foreach (Transform child in parent)
			{
				if (child.name == bone || child.name.EndsWith(":" + bone, StringComparison.Ordinal))
				{
					return child;
				}
				Transform found = FindBone(child, bone);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}
	}

	/// <summary>Blank placeholder for an animation clip asset.</summary>
	public class AnimationClip : Object
	{
	}

	/// <summary>The legacy animation component: which clip plays is kept as state.</summary>
	public class Animation : Behaviour
	{
		[SerializeField]
		private AnimationClip m_Clip;

		private readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();

		private bool playing;

		public AnimationClip clip
		{
			get { return m_Clip; }
			set { m_Clip = value; }
		}

		public bool isPlaying
		{
			get { return playing; }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			clips[newName] = clip;
		}

		/// <summary>Plays the default clip; without one, or while the object is off, nothing plays.</summary>
		public bool Play()
		{
			if (m_Clip == null || !isOn)
			{
				return false;
			}
			playing = true;
			return true;
		}

		public void Stop()
		{
			playing = false;
		}

		internal override void OnEngineDisable()
		{
			playing = false;
		}
	}

	/// <summary>Base of the scripts on animator states; no controller runs here, so nothing calls them.</summary>
	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash, AnimatorControllerPlayable controller)
		{
		}
	}
}

namespace UnityEngine.Animations
{
	public struct AnimatorControllerPlayable
	{
	}
}
