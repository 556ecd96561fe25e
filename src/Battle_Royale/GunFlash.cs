using UnityEngine;

namespace Battle_Royale
{
	/// <summary>
	/// The muzzle flash of a character's weapon: the flash of the model in view, set as the
	/// weapon or the view changes, played on each shot.
	/// </summary>
	public class GunFlash
	{
		private ParticleSystem flash;

		/// <summary>Starts with no flash, until a weapon model sets one.</summary>
		public void Init()
		{
			flash = null;
		}

		public void SetFlash(ParticleSystem value)
		{
			flash = value;
		}

		/// <summary>Plays the flash from its start, if the weapon in view has one.</summary>
		public void Show()
		{
			if (flash == null)
			{
				return;
			}
			flash.Stop();
			flash.Play();
		}
	}
}
