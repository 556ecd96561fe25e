/*
 * Offer popup. Init receives an OfferData and resolves its in-app product. It then fills the
 * price, the old price, the discount and the localized header, and instantiates one reward tile
 * per displayable reward. Button listeners are attached in Awake. Both the buy and close paths end
 * in Close, which unsubscribes from language changes, clears the UI root's current offer and
 * destroys the popup.
 */
using Battle_Royale;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Battle_Royale.Scripts.Offers
{
    using GameData;
    using Common.Item;

    public class UIBaseOffer : MonoBehaviour
    {
        [SerializeField] 
        private ButtonAdvanced closeButton;

        [SerializeField]
        private Text _discounText;
        [SerializeField]
        private Text _header;

        [SerializeField]
        private OfferItem _itemPrefab;
        [SerializeField]
        private Transform _itemsContainer;
        [SerializeField]
        private ButtonAdvanced _buyButton;
        [SerializeField]
        private Text _price;
        [SerializeField]
        private Text _oldPrice;

        /// <summary>
        /// Set by Init and read by BuyOffer and the reward error logs; it stays null until Init
        /// runs.
        /// </summary>
        private OfferData _offerData;
        
        /// <summary>
        /// An unknown in-app id closes the popup at once, before any text is filled or any event
        /// subscription is made.
        /// </summary>
        public void Init(OfferData data)
        {
            _offerData = data;
            var inapp = Boot.InappConfig.GetInApp(_offerData.inappId);

            if(inapp == null)
            {
                Close();
                return;
            }

            _price.text = Boot.Purchaser.GetPrice(_offerData.inappId, true);
            _oldPrice.text = Boot.Purchaser.GetFakePrice(_offerData.inappId, _offerData.discountInPercent);
            // The float discount is shown as-is with a percent sign, so 25 displays as "25%" and
            // 12.5 as "12.5%".
            _discounText.text = _offerData.discountInPercent + "%";
            InitLocalization();
            // Keeps the header in step with later language switches. Close removes this handler;
            // without that, the event would keep a reference to the destroyed component.
            Boot.Localization.OnLanguageChanged += InitLocalization;

            SetupRewardItems(inapp.rewards);           
        }

        /// <summary>
        /// Runs once per instance. The close button goes straight to Close, while the buy button
        /// reaches Close only through the purchaser's callback.
        /// </summary>
        private void Awake()
        {
            _buyButton.onClick.AddListener(BuyOffer);
            closeButton.onClick.AddListener(Close);
        }

        private void BuyOffer()
        {
            // Close is passed as the callback, so the popup stays open until the purchaser invokes
            // it.
            Boot.Purchaser.BuyProduct(_offerData.inappId, Close);
        }
        
        /// <summary>
        /// Money and radio rewards use shared sprites with no name and show the configured amount.
        /// Skin and emodji rewards always show 1; a skin uses its own icon, and an emodji uses the
        /// shared emodji sprite. Ids missing from the config are logged and skipped, and any other
        /// category produces no tile.
        /// </summary>
        private void SetupRewardItems(Reward[] rewards)
        {
            foreach (var reward in rewards)
            {
                switch(reward.itemId.category)
                {
                    case ItemCategory.Money:
                        AddReward(Boot.Data.Game.OffersConfig.moneyRewardImg, string.Empty, reward.amount);
                        break;
                    case ItemCategory.Radio:
                        AddReward(Boot.Data.Game.OffersConfig.radioRewardImg, string.Empty, reward.amount);
                        break;
                    case ItemCategory.Skin:
                        var skin = Boot.Data.Game.SkinsConfig.GetItem(reward.itemId.id);
                        if(skin == null)
                        {
                            Debug.LogError($"dont have skin {reward.itemId.id} for offer {_offerData.identifier.id}");
                        }
                        else
                        {
                            AddReward(skin.icon, skin.name, 1);
                        }
                        break;
                    case ItemCategory.Emodji:
                        var emodji = Boot.Data.Game.EmodjiConfig.GetItem(reward.itemId.id);
                        if (emodji == null)
                        {
                            Debug.LogError($"dont have emodji {reward.itemId.id} for offer {_offerData.identifier.id}");
                        }
                        else
                        {
                            AddReward(Boot.Data.Game.OffersConfig.emodjiRewardImg, emodji.name, 1);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Each tile is a fresh instance of the item prefab, parented under the container.
        /// </summary>
        private void AddReward(Sprite img, string name, int amount)
        {
            var item = Instantiate(_itemPrefab, _itemsContainer);

            item.Setup(img, name, amount);
        }

        /// <summary>
        /// Unsubscribes and clears the root reference before Destroy, which takes effect at the end
        /// of the frame. The forced garbage collection and UnloadUnusedAssets then release assets
        /// that are no longer referenced.
        /// </summary>
        private void Close()
        {
            Boot.Localization.OnLanguageChanged -= InitLocalization;
            Boot.UIRoot.currentOffer = null;
            Destroy(gameObject);

            GC.Collect();
            Resources.UnloadUnusedAssets();
        }

        private void InitLocalization()
        {
            _header.text = Boot.Localization.Get("stock");
        }
    }
}
