using Battle_Royale;
using UnityEngine;

namespace Assets.Battle_Royale.Scripts.Weapon
{
	/// <summary>
	/// The weapon model a character holds in third person, put in its gun holder; the left hand
	/// grips it at leftHandPosition.
	/// </summary>
	public class ThirdPersonWeapon : WeaponPrefab
	{
		public Transform leftHandPosition;
	}
}
