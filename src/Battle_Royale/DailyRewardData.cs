using System;
using System.Globalization;

namespace Battle_Royale
{
	/// <summary>
	/// The prize of one day of the daily rewards: money. Get grants it, moves the profile's daily
	/// line to the next day (back to the first after the last) and allows the next claim from the
	/// start of tomorrow, on the clock UIDaily reads.
	/// </summary>
	[Serializable]
	public class DailyRewardData
	{
		public int value;

		public void Get()
		{
			DailyData daily = Boot.Data.Profile.daily;
			daily.day = (daily.day + 1) % Boot.Data.Game.dailyRewards.Count;
			// Local midnight, in UTC seconds from the epoch as UIDaily counts the time now.
			double tomorrow = (DateTime.Today.AddDays(1).ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
			daily.time = tomorrow.ToString(CultureInfo.InvariantCulture);
			Boot.Data.AddMoney(value);
		}
	}
}
