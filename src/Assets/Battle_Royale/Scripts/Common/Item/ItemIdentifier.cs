using System;

namespace Assets.Battle_Royale.Scripts.Common.Item
{
	/// <summary>
	/// What kind of thing an item is: the shop's goods, what an in-app pack rewards, and the
	/// in-apps and offers themselves.
	/// </summary>
	public enum ItemCategory
	{
		Money,
		Radio,
		Skin,
		Emodji,
		InApp,
		Offer
	}

	/// <summary>
	/// Names one item: its category and its id within that category.
	/// </summary>
	[Serializable]
	public class ItemIdentifier
	{
		public ItemCategory category;
		public int id;
	}
}
