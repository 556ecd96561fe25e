namespace Battle_Royale
{
	/// <summary>What a world item entry holds; the values are sent in the items' raw data.</summary>
	public enum ItemType
	{
		Weapon = 0,
		Medkit = 1,
		Jacket = 2,
		WeaponModule = 3
	}
}
