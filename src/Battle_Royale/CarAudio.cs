using UnityEngine;

namespace Battle_Royale
{
	/// <summary>
	/// A car's engine sound: it runs while the engine has revs (a driver sits in) and grows louder
	/// as the revs rise; it stops when the engine is off.
	/// </summary>
	public class CarAudio : MonoBehaviour
	{
		[SerializeField] private AudioSource engineSource;
		[SerializeField] private AudioClip engineClip;
		[Range(0f, 1f)]
		[SerializeField] private float minVolume = 0.3f;
		[Range(0f, 1f)]
		[SerializeField] private float maxVolume = 1f;

		private BaseVehicleController controller;

		private void Awake()
		{
			controller = GetComponent<BaseVehicleController>();
		}

		private void Update()
		{
			if (controller.Revs <= 0f)
			{
				if (engineSource.isPlaying)
				{
					engineSource.Stop();
				}
				return;
			}
			if (!engineSource.isPlaying)
			{
				engineSource.clip = engineClip;
				engineSource.Play();
			}
			engineSource.volume = Mathf.Lerp(minVolume, maxVolume, controller.Revs);
		}
	}
}
