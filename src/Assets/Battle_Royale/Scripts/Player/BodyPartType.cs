namespace Assets.Battle_Royale.Scripts.Player
{
	/// <summary>The part of a character a hit lands on; game data gives each its damage factor.</summary>
	public enum BodyPartType
	{
		Body = 0,
		Head = 1,
		Arm = 2,
		Leg = 3
	}
}
