using Battle_Royale;
using UnityEngine;

namespace Assets.Battle_Royale.Scripts.Weapon
{
	/// <summary>
	/// The weapon model the local player sees in first person; its animator plays the shot and the
	/// reload.
	/// </summary>
	public class FirstPersonWeapon : WeaponPrefab
	{
		private static readonly int ShootTrigger = Animator.StringToHash("Shoot");

		private static readonly int ReloadTrigger = Animator.StringToHash("Reload");

		[SerializeField] private Animator animator;

		public void Shoot()
		{
			animator.SetTrigger(ShootTrigger);
		}

		public void Reload()
		{
			animator.SetTrigger(ReloadTrigger);
		}
	}
}
