namespace Battle_Royale
{
	/// <summary>Whether a bot should look for targets now.</summary>
	public interface IBotUpdateCondition
	{
		bool IsUpdate();
	}

	/// <summary>
	/// A bot looks for targets while it has a living character, holds a weapon and walks or
	/// fights: in the lobby, the helicopter, the fall or death it has nothing to look for.
	/// </summary>
	public class BotUpdateCondition : IBotUpdateCondition
	{
		private readonly BotPlayer bot;

		public BotUpdateCondition(BotPlayer bot)
		{
			this.bot = bot;
		}

		public bool IsUpdate()
		{
			if (!bot.HasCharacter || bot.Character.IsDead || !bot.HasWeapon)
			{
				return false;
			}
			return bot.BotState == BotState.GoToNode || bot.BotState == BotState.Attack;
		}
	}
}
