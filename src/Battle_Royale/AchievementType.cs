namespace Battle_Royale
{
	/// <summary>What an achievement counts; the order is that of Profile.achievements.</summary>
	public enum AchievementType
	{
		Wins,
		Kills,
		Rounds
	}
}
