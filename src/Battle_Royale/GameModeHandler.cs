using System;

namespace Battle_Royale
{
	/// <summary>The kinds of match the mode picker starts.</summary>
	public enum GameMode
	{
		PlayAlone,
		Group,
		Zombies
	}

	/// <summary>
	/// What differs between the game modes: how a character's death is handled (in Zombies a
	/// character killed by someone comes back as a zombie, any other death is final), the skin a
	/// zombie wears, and the money a win pays (the field's part is shared by the winner's living
	/// allies in Group and Zombies).
	/// </summary>
	public class GameModeHandler
	{
		/// <summary>The skin a zombie wears: the skins config's item of this id, kept out of the
		/// shop; without one GameData.GetSkin gives the default skin.</summary>
		public const int ZombieSkin = 100;

		/// <summary>Money for each opponent the match began with.</summary>
		public const int RewardPerTarget = 10;

		/// <summary>Money for each kill.</summary>
		public const int RewardPerKill = 25;

		private Action<IAttacker, PlayerData, bool> deadHandler;

		private Action<IAttacker, PlayerData, bool> reincarnationHandler;

		public GameMode GameMode { get; private set; }

		public void Set(GameMode mode)
		{
			GameMode = mode;
		}

		/// <summary>Sets what HandleDeath calls: the handler of a final death, and the one of a
		/// death the character comes back from.</summary>
		public void Set(Action<IAttacker, PlayerData, bool> dead, Action<IAttacker, PlayerData, bool> reincarnation)
		{
			deadHandler = dead;
			reincarnationHandler = reincarnation;
		}

		public void HandleDeath(IAttacker attacker, PlayerData data, bool isHeadshot)
		{
			if (GameMode == GameMode.Zombies && attacker != null)
			{
				reincarnationHandler(attacker, data, isHeadshot);
			}
			else
			{
				deadHandler(attacker, data, isHeadshot);
			}
		}

		/// <summary>The winner's money: each opponent the match began with pays RewardPerTarget,
		/// split between the living members of the winning side outside PlayAlone, and each kill
		/// pays RewardPerKill.</summary>
		public int GetReward(int targets, int alliesCount, int kills)
		{
			int field = targets * RewardPerTarget;
			if (GameMode != GameMode.PlayAlone)
			{
				field /= Math.Max(1, alliesCount + 1);
			}
			return field + kills * RewardPerKill;
		}

		/// <summary>Dresses a zombie in the zombie skin; the other characters keep their own.</summary>
		public void UpdateSkin(Character character)
		{
			if (GameMode == GameMode.Zombies && character.IsZombi)
			{
				character.UpdateSkin(ZombieSkin);
			}
		}
	}
}
