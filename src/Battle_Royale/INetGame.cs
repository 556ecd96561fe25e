using System.Collections.Generic;

namespace Battle_Royale
{
	/// <summary>The match as the characters see it: its players, and what it is told of their
	/// characters' coming, going and dying.</summary>
	public interface INetGame
	{
		PlayerSelf SelfPlayer { get; }

		List<Player> Players { get; }

		Player Get(int id);

		void OnCharSpawned(Character character);

		void OnCharDespawned(Character character);

		void OnCharDeath(Character character, int killer, bool isHeadshot);

		void RemoveBody(Character character);
	}
}
