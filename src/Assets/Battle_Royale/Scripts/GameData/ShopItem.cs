/*
 * Serializable shop entry that exposes its name, identifier, in-app id, purchase type, price and
 * ad data through the IShopItem getters. Each getter returns its public field directly, so values
 * edited in the inspector are exactly what callers receive.
 */
using Assets.Battle_Royale.Scripts.Common.Item;
using Battle_Royale;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Assets.Battle_Royale.Scripts.GameData
{
    [System.Serializable]
    public class ShopItem : IShopItem
    {
        public string name;
        public ItemIdentifier identifier;
        public int inappId;
        public PurchaseType purchaseType;
        /// <summary>
        /// ObscuredInt is the CodeStage Anti-Cheat type that keeps the value encoded in memory.
        /// </summary>
        public ObscuredInt price;
        public AdsData adsData;

        public string GetItemName()
        {
            return name;
        }

        public ItemIdentifier GetIdentifier()
        {
            return identifier;
        }

        public int GetInappId()
        {
            return inappId;
        }

        public ObscuredInt GetPrice()
        {
            return price;
        }

        public PurchaseType GetPriceType()
        {
            return purchaseType;
        }

        public AdsData GetAdsData()
        {
            return adsData;
        }
    }
}
