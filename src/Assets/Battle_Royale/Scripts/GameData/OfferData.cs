/*
 * Describes one shop offer: an item identifier, the in-app product it sells by numeric id, a
 * discount percentage and the UI prefab that displays it. CanShow looks up that product in the
 * given config and decides whether the offer is still worth showing to this profile.
 */
using Assets.Battle_Royale.Scripts.Common.Item;
using Assets.Battle_Royale.Scripts.InApp;
using Assets.Battle_Royale.Scripts.Offers;
using Battle_Royale;

namespace Assets.Battle_Royale.Scripts.GameData
{
    [System.Serializable]
    public class OfferData
    {
        public ItemIdentifier identifier;
        public int inappId;
        public float discountInPercent;
        public UIBaseOffer prefab;

        /// <summary>
        /// Returns false when the in-app id is unknown, or when any reward is a skin or emodji the
        /// profile already owns. Other reward categories never block the offer. For example,
        /// rewards of money plus skin 3 give false if the player owns skin 3.
        /// </summary>
        public bool CanShow(Profile profile, InAppsConfig inAppsConfigs)
        {
            var inapp = inAppsConfigs.GetInApp(inappId);

            if (inapp == null)
            {
                return false;
            }

            foreach (var item in inapp.rewards)
            {
                switch (item.itemId.category)
                {
                    case ItemCategory.Skin:
                        {
                            if (profile.HasSkin(item.itemId.id))
                            {
                                return false;
                            }
                        }
                        break;
                    case ItemCategory.Emodji:
                        {
                            if (profile.HasEmodji(item.itemId.id))
                            {
                                return false;
                            }
                        }
                        break;
                }
            }

            return true;
        }
     }
}
