using UnityEngine;

namespace Battle_Royale
{
	/// <summary>What a target is: bots pick targets by it, a car's hit checks it.</summary>
	public enum TargetType
	{
		Character,
		Car,
		/// <summary>The bots' name for a character.</summary>
		PLAYER = Character
	}

	/// <summary>Something a bot can aim at and a vehicle can run over: a character or a vehicle.</summary>
	public interface ITarget
	{
		int ViewId { get; }

		TargetType Type { get; }

		bool IsDead { get; }

		int MaxHealth { get; }

		Transform transform { get; }
	}
}
