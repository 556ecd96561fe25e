namespace Battle_Royale
{
	/// <summary>The swing a melee weapon plays; Unknown is not valid for a melee weapon.</summary>
	public enum AnimMelee
	{
		Unknown = 0,
		Knife = 1,
		Bat = 2,
		Claws = 3
	}
}
