using UnityEngine;

namespace Battle_Royale
{
	/// <summary>
	/// A shot of a vehicle's gun, fired by the character driving it: a Bullet that also passes
	/// through the vehicle the shooter is in.
	/// </summary>
	public class VehicleBullet : Bullet
	{
		public VehicleBullet(Character shooter, WeaponData weapon) : base(shooter, weapon)
		{
		}

		protected override bool Ignores(Collider collider)
		{
			IVehicle vehicle = shooter.ActiveVehicle;
			return base.Ignores(collider) || (vehicle != null && IsUnder(collider.transform, vehicle.Transform));
		}
	}
}
