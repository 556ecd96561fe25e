/*
 * Drives a shop carousel over a fixed array of items. The previous and next buttons wrap around
 * the array, tell the shop the item was viewed, and refresh which action buttons are visible. An
 * owned item shows only the equip button, while an unowned one shows buy, ad, social or promo
 * buttons depending on its purchase type. Most of those paths report the item to the shop as
 * bought when they succeed. Init must run before any navigation, because the handlers use the shop
 * and items it stores, and it re-localizes the shop title on every language change.
 */
using Battle_Royale;
using Assets.Battle_Royale.Scripts.GameData;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Battle_Royale.Scripts.UI.Shop
{
    public class UISwitchShop : MonoBehaviour
    {
        [SerializeField] private Text _shopName;
        [SerializeField] private Text _itemName;
        [SerializeField] private ButtonAdvanced _previousBtn;
        [SerializeField] private ButtonAdvanced _nextBtn;
        [Header("Buy button")]
        [SerializeField] private ButtonAdvanced _buyBtn;
        [SerializeField] private Text _priceText;
        [Header("Equip button")]
        [SerializeField] private ButtonAdvanced _equipBtn;
        [Header("Ad button")]
        [SerializeField] private ButtonAdvanced _adBtn;
        [Header("Social buttons")]
        [SerializeField] private ButtonAdvanced _btnFB;
        [SerializeField] private ButtonAdvanced _btnVK;
        [Header("Promo button")]
        [SerializeField] private ButtonAdvanced _promoBtn;
        [SerializeField] private Image promoIcon;
        [SerializeField] private Text promoTextPrice;
        [SerializeField] private Text promoTextDesc;

        /// <summary>
        /// A reusable string builder with an initial capacity of 32, used to build the price text.
        /// </summary>
        private StringFast strFast = new StringFast(32);

        private IShop _shop;
        private IShopItem[] _items;
        /// <summary>
        /// The index into _items of the item on display; it starts at 0.
        /// </summary>
        private int _currentItemIndex;
        private Localization localization;

        public void Init(IShop shop, IShopItem[] items)
        {
            _shop = shop;
            _items = items;
            localization = Boot.Localization;
            // The subscription keeps the title in step with the language, and the handler reads
            // _shop, so _shop is assigned before it.
            localization.OnLanguageChanged += InitLocalization;
            InitLocalization();
        }

        public IShopItem GetCurrentItem()
        {
            // Returns null before Init, or when the index is past the end of the array.
            if (_items != null && _currentItemIndex < _items.Length)
            {
                return _items[_currentItemIndex];
            }
            return null;
        }

        public void SetCurrentItem(int index)
        {
            // Unlike the arrow buttons, this does not tell the shop that the item was viewed.
            if (_items == null || _items.Length < index) return;
            _currentItemIndex = index;
            UpdateButtons();
        }

        private void Awake()
        {
            // Button listeners are wired once in Awake, but the handlers read _shop and _items,
            // which only Init supplies.
            _nextBtn.onClick.AddListener(OnNextBtnClicked);
            _previousBtn.onClick.AddListener(OnPreviousBtnClicked);
            _equipBtn.onClick.AddListener(OnEquipBtnClicked);
            _adBtn.onClick.AddListener(OnAdBtnClicked);
            _buyBtn.onClick.AddListener(OnBuyBtnClicked);
            _promoBtn.onClick.AddListener(OnPromoBtnOnOnClick);

            // The social buttons grant the item at once by reporting it bought, then open the
            // matching social link from game data.
            _btnFB.OnClick += delegate
            {
                if (_shop == null || _items == null || _items.Length < _currentItemIndex)
                {
                    Debug.LogError("fatal cant buy by social fb " + _currentItemIndex);
                    return;
                }
                _shop.Bought(_items[_currentItemIndex]);
                Application.OpenURL(Boot.Data.Game.facebookUrl);
            };
            _btnVK.OnClick += delegate
            {
                if (_shop == null || _items == null || _items.Length < _currentItemIndex)
                {
                    Debug.LogError("fatal cant buy by social vk " + _currentItemIndex);
                    return;
                }
                _shop.Bought(_items[_currentItemIndex]);
                Application.OpenURL(Boot.Data.Game.vkUrl);
            };
        }

        private void OnBuyBtnClicked()
        {
            if (_shop == null || _items == null || _items.Length < _currentItemIndex)
            {
                Debug.LogError("fatal cant buy " + _currentItemIndex);
                return;
            }
            var itemToBuy = _items[_currentItemIndex];
            // IAP items go through the purchaser using the item's in-app id. Everything else is
            // paid in game currency at the item's price, with the item name and category passed as
            // a string.
            if (itemToBuy.GetPriceType() == PurchaseType.IAP)
            {
                Boot.Purchaser.BuyProduct(itemToBuy.GetInappId(), () =>
                {
                    // The success callbacks refresh the buttons so the equip button replaces the
                    // purchase button.
                    _shop.Bought(itemToBuy);
                    UpdateButtons();
                });
            }
            else
            {
                Boot.Game.TryBuy((int)itemToBuy.GetPrice(), itemToBuy.GetItemName() + " " + itemToBuy.GetIdentifier().category, delegate()
                {
                    {
                        _shop.Bought(itemToBuy);
                        UpdateButtons();
                    }
                });
            }
        }

        private void OnAdBtnClicked()
        {
            if (_shop == null || _items == null || _items.Length < _currentItemIndex)
            {
                Debug.LogError("fatal cant show ad for buy " + _currentItemIndex);
                return;
            }
            var itemToBuy = _items[_currentItemIndex];
            // When no rewarded ad is ready, the operation loader retries on a one-second try time
            // until one is ready, then shows it for the same item.
            if (Boot.AdsManager.IsReady())
            {
                ShowAds(itemToBuy);
            }
            else
            {
                var data = new UIOperationLoader.UIOperationLoaderSettings();
                data.nextTryActionCondition = () => { return Boot.AdsManager.IsReady(); };
                data.succesAction = () => { ShowAds(itemToBuy); };
                data.nextTryTime = 1.0f;
                Boot.UIRoot.OperationLoader.StartTrier(data);
            }
        }

        private void OnEquipBtnClicked()
        {
            if (_shop != null && _items != null && _items.Length > _currentItemIndex)
            {
                _shop.OnEquip(_items[_currentItemIndex]);
            }
            else
            {
                Debug.LogError("fatal cant equip item by index " + _currentItemIndex);
            }
        }

        private void OnNextBtnClicked()
        {
            // Wraps from the last item to the first; with 4 items, index 3 goes to 0.
            if (_currentItemIndex + 1 == _items.Length)
            {
                _currentItemIndex = 0;
            }
            else
            {
                _currentItemIndex++;
            }
            _shop.OnView(_items[_currentItemIndex]);
            UpdateButtons();
        }

        private void OnPreviousBtnClicked()
        {
            // Wraps from the first item to the last; with 4 items, index 0 goes to 3.
            if (_currentItemIndex == 0)
            {
                _currentItemIndex = _items.Length - 1;
            }
            else
            {
                _currentItemIndex--;
            }
            _shop.OnView(_items[_currentItemIndex]);
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            // Every action button is hidden first, so only the buttons chosen below stay visible.
            HideAllButtons();
            var item = _items[_currentItemIndex];
            if (_itemName != null)
            {
                _itemName.text = item.GetItemName();
            }
            // Ownership takes priority over purchase type: an owned item shows only the equip
            // button.
            if (_shop.HaveItem(item))
            {
                _equipBtn.gameObject.SetActive(true);
            }
            else
            {
                // Purchase types not listed here leave every button hidden.
                switch (item.GetPriceType())
                {
                    case PurchaseType.InGameCurrency:
                    case PurchaseType.IAP:
                        ShowBuyButton(item);
                        break;
                    case PurchaseType.ADS:
                        _adBtn.gameObject.SetActive(true);
                        break;
                    case PurchaseType.Social:
                        _btnFB.gameObject.SetActive(true);
                        _btnVK.gameObject.SetActive(true);
                        break;
                    case PurchaseType.Promo:
                        ShowPromoBtn(item);
                        break;
                }
            }
        }

        private void ShowPromoBtn(IShopItem currentItem)
        {
            // A promo item with no ads data, or with an empty url, falls back to the normal buy
            // button.
            bool hasUrl = currentItem.GetAdsData() != null && !string.IsNullOrEmpty(currentItem.GetAdsData().url);
            _promoBtn.gameObject.SetActive(hasUrl);
            if (!hasUrl)
            {
                ShowBuyButton(currentItem);
            }
            // The promo price text and icon are filled in either way, and the icon becomes null
            // when there is no ads data.
            promoTextPrice.text = strFast.S((int)currentItem.GetPrice()).ToString();
            promoIcon.sprite = currentItem.GetAdsData()?.buttonIcon;
        }

        private void HideAllButtons()
        {
            _buyBtn.gameObject.SetActive(false);
            _adBtn.gameObject.SetActive(false);
            _equipBtn.gameObject.SetActive(false);
            _btnFB.gameObject.SetActive(false);
            _btnVK.gameObject.SetActive(false);
            _promoBtn.gameObject.SetActive(false);
        }

        private void ShowBuyButton(IShopItem currentItem)
        {
            if (currentItem.GetPriceType() == PurchaseType.IAP)
            {
                var price = Boot.Purchaser.GetPrice(currentItem.GetInappId(), true);
                // An empty store price from the purchaser shows the localized unavailable text
                // instead.
                _priceText.text = string.IsNullOrEmpty(price) ? localization.Get("unavailable") : strFast.S(price).ToString();
            }
            else
            {
                // Non-IAP prices are shown as the raw number.
                _priceText.text = currentItem.GetPrice().ToString();
            }
            _buyBtn.gameObject.SetActive(true);
        }

        private void ShowAds(IShopItem item)
        {
            // Only the completion callback grants the item; the second callback does nothing.
            Boot.AdsManager.ShowRewarded(delegate ()
            {
                _shop.Bought(item);
                UpdateButtons();
            }, delegate ()
            {
            });
        }

        private void OnPromoBtnOnOnClick()
        {
            if (_shop == null || _items == null)
            {
                return;
            }
            var itemToBuy = _items[_currentItemIndex];
            if (itemToBuy == null || itemToBuy.GetAdsData() == null || string.IsNullOrEmpty(itemToBuy.GetAdsData().url))
            {
                Debug.LogError("error!!! null URL!");
                return;
            }
            // The promo button hides right after the link opens. Then the item's price is added to
            // the player's money, and a PlayerPrefs flag is set and saved.
            _promoBtn.gameObject.SetActive(false);
            Application.OpenURL(itemToBuy.GetAdsData().url);

            Boot.Data.AddMoney((int)itemToBuy.GetPrice());
            PlayerPrefs.SetInt("OPEN_RACE", 1);
            PlayerPrefs.Save();

            // An item the player already owns is equipped instead of being reported bought again.
            if (_shop.HaveItem(itemToBuy))
            {
                _shop.OnEquip(itemToBuy);
            }
            else
            {
                _shop.Bought(itemToBuy);
            }
        }

        private void InitLocalization()
        {
            if (_shopName != null)
            {
                // The shop name is a localization key, looked up in the current language.
                _shopName.text = localization.Get(_shop.GetShopName());
            }
        }
    }
}
