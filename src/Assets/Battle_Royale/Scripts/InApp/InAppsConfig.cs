/*
 * Asset-menu config listing purchasable in-app products. Each product has a store product type,
 * per-store ids and the rewards it grants. Rewards are found by Google Play store id, and products
 * by the numeric id inside their item identifier.
 */
using System;
using System.Linq;
using Assets.Battle_Royale.Scripts.Common.Item;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Assets.Battle_Royale.Scripts.InApp
{
    [CreateAssetMenu(fileName = "InAppsConfig", menuName = "Battle Royale Settings/InApps Config", order = 2)]
    public class InAppsConfig : ScriptableObject
    {
        public InApp[] inApps;

        /// <summary>
        /// Matches only storeInfo.googleplayId, so passing an iTunes id finds nothing. An unmatched
        /// id returns an empty array rather than null.
        /// </summary>
        public Reward[] GetRewards(string itemStoreId){
            var item = this.inApps.FirstOrDefault(a=>a.storeInfo.googleplayId.Equals(itemStoreId));

            if(item == null)
            {
                return new Reward[0];
            }

            return item.rewards;
        }

        /// <summary>
        /// Returns the first product whose identifier id equals the argument, or null. The
        /// identifier's category is not compared.
        /// </summary>
        public InApp GetInApp(int id)
        {
            return inApps.FirstOrDefault(a => a.id.id == id);
        }
    }

    [Serializable]
    public class InApp
    {
        public string description;
        public ItemIdentifier id;
        public ProductType productType;
        public InAppStoreInfo storeInfo;
        public Reward[] rewards;
    }

    [Serializable]
    public class InAppStoreInfo
    {
        public string googleplayId;
        public string itunesId;
    }
}
