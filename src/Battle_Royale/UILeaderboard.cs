using System.Collections.Generic;
using UnityEngine;

namespace Battle_Royale
{
	/// <summary>
	/// The leaderboard screen: the best players by kills, one a row, rows past the board's end
	/// left blank, and the player's own row below them.
	/// </summary>
	public class UILeaderboard : BaseUI
	{
		private const string Statistic = "kills";

		[SerializeField]
		private List<LeaderboardItem> items;

		[SerializeField]
		private LeaderboardItem playerItem;

		/// <summary>Reads the board again and fills the rows.</summary>
		public void Initialize()
		{
			List<LeaderboardData> board = Boot.LeaderboardManager.GetLeaderboard(Statistic, items.Count);
			for (int i = 0; i < items.Count; i++)
			{
				if (i < board.Count)
				{
					items[i].SetData(board[i]);
				}
				else
				{
					items[i].Reset();
				}
			}
			playerItem.SetData(Boot.LeaderboardManager.GetPlayerEntry(Statistic));
		}
	}
}
