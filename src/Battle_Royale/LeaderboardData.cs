namespace Battle_Royale
{
	/// <summary>One leaderboard row as LeaderboardItem shows it: the player's name, score and place.</summary>
	public class LeaderboardData
	{
		public string name;
		public string rate;
		public string position;
	}
}
