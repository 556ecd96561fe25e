namespace Battle_Royale
{
	/// <summary>How a weapon deals damage: a melee swing, a firearm with clip and ammo, or a
	/// vehicle's gun. Unknown and MaxMode are not valid for a weapon.</summary>
	public enum WeaponMode
	{
		Unknown = 0,
		Melee = 1,
		Firearm = 2,
		Tank = 3,
		JeepMachineGun = 4,
		APC = 5,
		MaxMode = 6
	}
}
