namespace Battle_Royale
{
	/// <summary>
	/// The condition of a bot that is not spawned yet: there is no bot behind it, so it never asks
	/// for an update.
	/// </summary>
	public class NullBotUpdateCondition : IBotUpdateCondition
	{
		public static readonly NullBotUpdateCondition Instance = new NullBotUpdateCondition();

		private NullBotUpdateCondition()
		{
		}

		public bool IsUpdate()
		{
			return false;
		}
	}
}
