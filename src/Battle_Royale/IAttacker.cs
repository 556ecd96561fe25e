using UnityEngine;

namespace Battle_Royale
{
	/// <summary>Who deals damage: its group (allies do not hurt each other), where it stands and
	/// the ids a kill is credited by (the view id for a bot, the owner id for a player).</summary>
	public interface IAttacker
	{
		int GroupID { get; }

		Vector3 Pos { get; }

		int ViewId { get; }

		int OwnerId { get; }

		bool IsBot { get; }

		Transform transform { get; }
	}
}
