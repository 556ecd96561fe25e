namespace Battle_Royale.Weapon
{
	/// <summary>Something told of a character's death and the id of its killer (-1 for none).</summary>
	public interface ICharacterDeadHandler
	{
		void OnCharDeath(Character character, int killer);
	}
}
