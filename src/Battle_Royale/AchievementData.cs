using System;

namespace Battle_Royale
{
	/// <summary>One step of an achievement: its id on the social service and the count that reaches it.</summary>
	[Serializable]
	public class AchievementData
	{
		public string id;
		public int value;
	}
}
