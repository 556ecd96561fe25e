using Battle_Royale;
using UnityEngine;

namespace Assets.Battle_Royale.Scripts.Weapon
{
	/// <summary>
	/// Something a shot or a swing can hurt: a character's body part or a vehicle. An attacker may
	/// hurt it only while it is alive and not on the attacker's side; AimPoint is where aim assist
	/// pulls the sight.
	/// </summary>
	public interface IDamageable
	{
		bool CanBeDamaged(IAttacker attacker);

		void TakeDamage(IAttacker attacker, int damage);

		Vector3 AimPoint { get; }
	}
}
