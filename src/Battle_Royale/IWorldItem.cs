using System.Collections.Generic;

namespace Battle_Royale
{
	/// <summary>
	/// Something lying in the world that a character can take items from: its entries, the view id
	/// they are sent under, and the raw entries the master sets after a character took some.
	/// </summary>
	public interface IWorldItem
	{
		List<ItemData> Data { get; }

		int ViewId { get; }

		void NetWorldItemData(int[] raw);
	}
}
