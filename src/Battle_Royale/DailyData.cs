using System;

namespace Battle_Royale
{
	/// <summary>
	/// Progress of a daily reward line: the day to claim next, and the time (seconds since the
	/// Unix epoch, as an invariant-culture string) from which it can be claimed.
	/// </summary>
	[Serializable]
	public class DailyData
	{
		public int day;
		public string time = "0";
	}
}
