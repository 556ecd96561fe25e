using System.Collections.Generic;
using System.Linq;
using PlayFab;

namespace Battle_Royale
{
	/// <summary>
	/// The leaderboards on the cloud service: adds to the player's statistics and reads a board
	/// back as rows for UILeaderboard.
	/// </summary>
	public class LeaderboardManager
	{
		public void UpdatePlayerStatistics(int value, string statisticName)
		{
			PlayFabService.UpdatePlayerStatistic(Boot.PlayFabClient.PlayFabId, statisticName, value);
		}

		/// <summary>The first count rows of the statistic's board, best first.</summary>
		public List<LeaderboardData> GetLeaderboard(string statisticName, int count)
		{
			return PlayFabService.GetLeaderboard(statisticName, count).Select(ToData).ToList();
		}

		public LeaderboardData GetPlayerEntry(string statisticName)
		{
			return ToData(PlayFabService.GetLeaderboardEntry(Boot.PlayFabClient.PlayFabId, statisticName));
		}

		private static LeaderboardData ToData(PlayerLeaderboardEntry entry)
		{
			return new LeaderboardData
			{
				name = entry.DisplayName,
				rate = entry.StatValue.ToString(),
				position = (entry.Position + 1).ToString()
			};
		}
	}
}
