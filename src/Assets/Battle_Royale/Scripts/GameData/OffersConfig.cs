/*
 * Asset-menu config listing every offer, plus the sprites used for money, radio and emodji reward
 * tiles. GetOfferToShow keeps the offers that pass OfferData.CanShow and picks one of them at
 * random.
 */
using System.Linq;
using Assets.Battle_Royale.Scripts.Common.Item;
using Battle_Royale;
using UnityEngine;

namespace Assets.Battle_Royale.Scripts.GameData
{
    using InApp;

    [CreateAssetMenu(fileName = "OffersConfig", menuName = "Battle Royale Settings/Offers Config", order = 6)]
    public class OffersConfig : ScriptableObject
    {
        public Sprite moneyRewardImg;
        public Sprite radioRewardImg;
        public Sprite emodjiRewardImg;

        public OfferData[] offers;
           
        /// <summary>
        /// Filters first and then builds a list for RandomElement. When no offer passes, that
        /// extension receives an empty list.
        /// </summary>
        public OfferData GetOfferToShow(Profile profile, InAppsConfig inAppsConfigs)
        {
            return offers
                   .Where(a=>a.CanShow(profile, inAppsConfigs))
                   .ToList()
                   .RandomElement();
        }
    }
}
