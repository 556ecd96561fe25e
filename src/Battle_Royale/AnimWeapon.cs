namespace Battle_Royale
{
	/// <summary>The way a character holds its weapon: the animator's WeaponType value.</summary>
	public enum AnimWeapon
	{
		None = 0,
		Pistol = 1,
		Rifle = 2,
		Shotgun = 3,
		Sniper = 4,
		Heavy = 5,
		Melee = 6
	}
}
