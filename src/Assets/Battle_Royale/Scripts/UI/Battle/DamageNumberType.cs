namespace Assets.Battle_Royale.Scripts.UI.Battle
{
	/// <summary>How a damage number is coloured: a plain hit (Normal is the same as Simple), a hit
	/// on a jacket, or a headshot.</summary>
	public enum DamageNumberType
	{
		Unknown = 0,
		Simple = 1,
		Normal = Simple,
		Armor = 2,
		Headshot = 3
	}
}
