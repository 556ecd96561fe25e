namespace Battle_Royale
{
	/// <summary>A character's event, with the id of the player who caused it (-1 for none).</summary>
	public delegate void CharHandler(Character character, int killer);
}
