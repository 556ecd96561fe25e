using Assets.Battle_Royale.Scripts.Common.Item;
using Battle_Royale;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Assets.Battle_Royale.Scripts.GameData
{
	/// <summary>
	/// One thing a shop screen sells: its name, identifier, price and how it is paid for.
	/// </summary>
	public interface IShopItem
	{
		string GetItemName();

		ItemIdentifier GetIdentifier();

		/// <summary>The in-app (InAppsConfig id) that sells it when its price type is IAP.</summary>
		int GetInappId();

		ObscuredInt GetPrice();

		PurchaseType GetPriceType();

		AdsData GetAdsData();
	}
}
