namespace Battle_Royale
{
	/// <summary>What a character's weapon is doing, sent to the others; the values are the
	/// animator's upper body states.</summary>
	public enum WeaponState : byte
	{
		None = 0,
		Firing = 1,
		Reload = 2
	}
}
