namespace Battle_Royale
{
	/// <summary>Aim assist of a character, updated as it aims.</summary>
	public interface ICharacterAutoAim
	{
		void UpdateAim();
	}
}
