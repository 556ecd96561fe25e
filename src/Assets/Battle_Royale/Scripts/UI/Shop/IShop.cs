using Assets.Battle_Royale.Scripts.GameData;

namespace Assets.Battle_Royale.Scripts.UI.Shop
{
	/// <summary>
	/// A shop screen behind UISwitchShop: it says what the player owns and does what viewing,
	/// buying and equipping an item mean for its kind of goods.
	/// </summary>
	public interface IShop
	{
		/// <summary>The localization key of the shop's title.</summary>
		string GetShopName();

		bool HaveItem(IShopItem item);

		void OnView(IShopItem item);

		void Bought(IShopItem item);

		void OnEquip(IShopItem item);
	}
}
