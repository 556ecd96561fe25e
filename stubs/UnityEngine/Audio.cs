// Stand-in for the Unity engine: AudioSource keeps its clip, volume and play state and makes no
// sound; clips are blank placeholders.
namespace UnityEngine
{
	/// <summary>Blank placeholder for a sound asset.</summary>
	public class AudioClip : Object
	{
	}

	/// <summary>Plays on enable when it has a clip and plays on awake, as the engine does; stops when turned off.</summary>
	public class AudioSource : Behaviour
	{
		[SerializeField]
		private AudioClip m_Clip;

		[SerializeField]
		private float m_Volume = 1f;

		[SerializeField]
		private bool m_PlayOnAwake = true;

		private bool playing;

		public AudioClip clip
		{
			get { return m_Clip; }
			set { m_Clip = value; }
		}

		public float volume
		{
			get { return m_Volume; }
			set { m_Volume = Mathf.Clamp01(value); }
		}

		public bool isPlaying
		{
			get { return playing; }
		}

		public void Play()
		{
			if (!isOn)
			{
				Debug.LogWarning("Can not play a disabled audio source");
				return;
			}
			playing = m_Clip != null;
		}

		/// <summary>A one-shot plays over the source's own clip and leaves its state as it was.</summary>
		public void PlayOneShot(AudioClip clip)
		{
			if (clip == null)
			{
				Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
			}
		}

		public void Stop()
		{
			playing = false;
		}

		internal override void OnEngineEnable()
		{
			if (m_PlayOnAwake && m_Clip != null)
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

namespace UnityEngine.Audio
{
	/// <summary>The mixer asset; the scripts name its namespace only.</summary>
	public class AudioMixer : Object
	{
	}
}
