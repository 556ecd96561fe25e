/*
 * Weapon skin screen. It fills a scroll list of UIWeaponSkinButton tiles for a weapon and tracks
 * the skin being viewed in currentWeaponSkinData. It shows a buy, IAP buy, select or in-use
 * control for that skin. Tiles call back into SetWeaponSkinData and UpdateBuyButtons and listen to
 * the four events raised here. Currency purchases go through Boot.Game.TryBuy, then record, equip
 * and save the skin; IAP purchases go through Boot.Purchaser. OnShow resets the screen to the
 * first weapon group with the list hidden.
 */
using Assets.Battle_Royale.Scripts.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Battle_Royale
{
    public class UIWeaponSkins : BaseUI
    {
        [SerializeField]
        private List<UIWeaponGroupTab> weaponGroups = new List<UIWeaponGroupTab>();
        [SerializeField]
        private RectTransform groupRoot;
        [SerializeField]
        private VerticalLayoutGroup weaponGroupVerticalLayout;

        [SerializeField]
        private UIWeaponButton onShowSelectedWeaponButton;

        /// <summary>
        /// Read by SetWeaponSkinData, UpdateBuyButtons and the buy and select handlers;
        /// UpdateWeaponSkinsPanel does not change it.
        /// </summary>
        public int currentWeaponID;
        private WeaponSkinData currentWeaponSkinData;

        [SerializeField]
        private UIWeaponSkinButton buttonTemplate;
        /// <summary>
        /// Pool of tiles under scrollAreaRoot, rebuilt from the hierarchy on each use instead of
        /// being kept across calls.
        /// </summary>
        private List<UIWeaponSkinButton> templates = new List<UIWeaponSkinButton>();

        [SerializeField]
        private GameObject scrollAreaRoot;
        [SerializeField]
        private ScrollRect scrollAreaRect;

        [SerializeField]
        private ButtonAdvanced btnBuy;
        [SerializeField]
        private ButtonAdvanced btnBuyDonate;
        [SerializeField]
        private ButtonAdvanced btnSelect;
        [SerializeField]
        private GameObject inUse;

        [SerializeField]
        private Text buyText;
        [SerializeField]
        private Text buyDonateText;
        [SerializeField]
        private Text buyLabelText;
        [SerializeField]
        private Text selectText;

        [SerializeField]
        public GameObject buttons;
        [SerializeField]
        public GameObject PopUpAd;

        [Header("Localization")]

        [SerializeField]
        private Text btnPistolLabel;
        [SerializeField]
        private Text btnAssaultLabel;
        [SerializeField]
        private Text btnShotgunLabel;
        [SerializeField]
        private Text btnRifleLabel;
        [SerializeField]
        private Text btnHeavyLabel;
        [SerializeField]
        private Text btnSelectLabel;
        [SerializeField]
        private Text btnBuyLabel;
        [SerializeField]
        private Text inUseLabel;

        [SerializeField]
        private Text adsAlert; 


        public event Action OnWeaponButtonTap;
        public event Action OnWeaponSkinButtonTap;
        /// <summary>
        /// Raised with the weapon ID after the tiles are initialised, so each listening tile can
        /// select itself if its skin is equipped.
        /// </summary>
        public event Action<int> OnWeaponChanged;
        public event Action<int> OnSkinBought;

        /// <summary>
        /// Looks the skin up under currentWeaponID, so that field must already name the weapon the
        /// tile belongs to.
        /// </summary>
        public void SetWeaponSkinData(int weaponSkinId)
        {
            currentWeaponSkinData = Boot.Data.Weapons.GetWeaponSkinData(currentWeaponID, weaponSkinId);
        }

        /// <summary>
        /// Reuses tiles found under scrollAreaRoot, inactive ones included, and creates only the
        /// shortfall. It then initialises the first tiles, one per skin, and hides the rest.
        /// Example: 3 tiles and 5 skins creates 2; 7 tiles and 5 skins hides the last 2.
        /// </summary>
        public void UpdateWeaponSkinsPanel(int weaponID)
        {
            List<WeaponSkinData> weaponSkins = Boot.Data.Weapons.GetWeaponSkins(weaponID);
            templates = new List<UIWeaponSkinButton>(scrollAreaRoot.transform.GetComponentsInChildren<UIWeaponSkinButton>(true).ToList());
            if (templates.Count < weaponSkins.Count)
            {
                int needCreateCount = weaponSkins.Count - templates.Count;
                for (int i = 0; i < needCreateCount; i++)
                {
                    UIWeaponSkinButton button = Instantiate(buttonTemplate.gameObject, scrollAreaRoot.transform, false).GetComponent<UIWeaponSkinButton>();
                    templates.Add(button);
                }
            }
            for (int i = 0; i < templates.Count; i++)
            {
                if (i < weaponSkins.Count)
                {
                    templates[i].gameObject.SetActive(true);
                    templates[i].Init(weaponSkins[i]);
                }
                else
                {
                    templates[i].gameObject.SetActive(false);
                }
            }
            if (OnWeaponChanged != null)
                OnWeaponChanged(weaponID);
            // Scrolls to the top one frame later, after the tiles activated above have been
            // through a frame.
            Boot.WaitFrames(1, () =>
            {
                scrollAreaRect.normalizedPosition = new Vector2(0f, 1f);
            });
            // Makes the skin currently equipped on this weapon the one the controls describe.
            // UpdateBuyButtons reads currentWeaponID, not this method's weaponID.
            currentWeaponSkinData = Boot.Data.Weapons.GetWeaponSkinData(weaponID, Boot.Data.Profile.GetWeaponSkin(weaponID));
            UpdateBuyButtons();
        }

        public void SetButtonsForSkin()
        {
          
        }

        /// <summary>
        /// Shows the controls group first, since OnShow hides it. Control by state: equipped shows
        /// only inUse; owned but not equipped shows select; not owned shows buy or IAP buy by
        /// PurchaseType. Example: an unowned currency skin shows btnBuy with its Price.
        /// </summary>
        public void UpdateBuyButtons()
        {
            buttons.SetActive(true);
            var isActive = Boot.Data.Profile.GetWeaponSkin(currentWeaponID) == currentWeaponSkinData.SkinID;
            var isBought = Boot.Data.Profile.HasWeaponSkin(currentWeaponID, currentWeaponSkinData.SkinID);

            btnBuy.gameObject.SetActive(currentWeaponSkinData.PurchaseType == PurchaseType.InGameCurrency && !isBought && !isActive);
            btnBuyDonate.gameObject.SetActive(currentWeaponSkinData.PurchaseType == PurchaseType.IAP && !isBought && !isActive);
            btnSelect.gameObject.SetActive(isBought && !isActive);
            inUse.SetActive(isActive);

            switch (currentWeaponSkinData.PurchaseType)
            {
                case PurchaseType.InGameCurrency:
                    buyText.text = currentWeaponSkinData.Price.ToString();
                    break;
                case PurchaseType.IAP:
                    buyDonateText.text = Boot.Purchaser.GetPrice(currentWeaponSkinData.PurchaserID, true);
                    break;
            }

            if (currentWeaponSkinData.PurchaseType == PurchaseType.IAP && string.IsNullOrEmpty(currentWeaponSkinData.PurchaserID))
            {
                Debug.LogError("Скин " + currentWeaponSkinData.Name + " помечен как IAP, но не имеет кода покупки");
            }

            // PopUpAd is shown only for an IAP skin that has a purchaser ID and hidden for every
            // other skin.
            if (currentWeaponSkinData.PurchaseType == PurchaseType.IAP && !string.IsNullOrEmpty(currentWeaponSkinData.PurchaserID))
            {
                PopUpAd.SetActive(true);
            }
            else
            {
                PopUpAd.SetActive(false);
            } 
        }

        public void WeaponSkinButtonTapEvent()
        {
            if (OnWeaponSkinButtonTap != null)
                OnWeaponSkinButtonTap();
        }

        public void WeaponButtonTapEvent()
        {
            if (OnWeaponButtonTap != null)
                OnWeaponButtonTap();
        }

        /// <summary>
        /// Turning the layout group off and on again makes it lay out its children anew, for
        /// example after their sizes change.
        /// </summary>
        public void ResizeWeaponGroup()
        {
            weaponGroupVerticalLayout.enabled = false;
            weaponGroupVerticalLayout.enabled = true;
        }

        /// <summary>
        /// Resets the screen: raises both tap events so listeners deselect, hides the skin controls
        /// and despawns the lobby weapon. The cast requires Boot.Map to be a MapLobby; any other
        /// map throws InvalidCastException. It then hides the visible tiles and selects only the
        /// first group tab, and one frame later clicks and selects onShowSelectedWeaponButton.
        /// </summary>
        public void SetDefaultState()
        {
            if (OnWeaponButtonTap != null)
                OnWeaponButtonTap();
            if (OnWeaponSkinButtonTap != null)
                OnWeaponSkinButtonTap();

            btnBuy.gameObject.SetActive(false);
            btnBuyDonate.gameObject.SetActive(false);
            btnSelect.gameObject.SetActive(false);
            inUse.SetActive(false);

            ((MapLobby)Boot.Map).DespawnCurrentWeapon();


            foreach (var item in scrollAreaRoot.transform.GetComponentsInChildren<UIWeaponSkinButton>())
            {
                item.gameObject.SetActive(false);
            }

            foreach (var item in weaponGroups)
            {
                item.SetSelected(false);
            }
            // Needs at least one entry in weaponGroups; an empty list throws here.
            weaponGroups[0].SetSelected(true);

            // The click waits a frame, after the hide and deselect steps above have taken effect.
            Boot.WaitFrames(1, () =>
            {
                onShowSelectedWeaponButton.TriggerOnClick();
                onShowSelectedWeaponButton.SetSelected(true);
            });
        }

        /// <summary>
        /// Any group tab click deselects every tab, and all tabs are also deselected one frame
        /// after spawn.
        /// </summary>
        protected override void OnSpawn()
        {
            foreach (var weaponButton in weaponGroups)
            {
                weaponButton.OnClick += (tab) =>
                {
                    SetAllGroupTabsIncactive();
                };
            }

            Boot.WaitFrames(1, () =>
            {
                SetAllGroupTabsIncactive();
            });

            // Labels are filled now and again on each language change.
            InitLocalization();

            Boot.Localization.OnLanguageChanged += InitLocalization;

            // After a successful TryBuy the skin is added, equipped and saved in that order. Tiles
            // are then told of the purchase and the controls redrawn, so the skin shows as in use.
            // currentWeaponSkinData is read when the callback runs, not when the button is
            // clicked.
            btnBuy.OnClick += (button) =>
            {
                Boot.Game.TryBuy(currentWeaponSkinData.Price, currentWeaponSkinData.Name + " weapon skin", () =>
                {
                    Boot.Data.Profile.AddWeaponSkin(currentWeaponID, currentWeaponSkinData.SkinID);
                    Boot.Data.Profile.SetWeaponSkin(currentWeaponID, currentWeaponSkinData.SkinID);
                    Boot.Data.SavePlayFab();
                    if (OnSkinBought != null)
                        OnSkinBought(currentWeaponSkinData.SkinID);
                    UpdateBuyButtons();
                });
            };
            btnSelect.OnClick += (button) =>
            {
                // Selecting a skin the profile does not own only logs an error and changes
                // nothing.
                if (Boot.Data.Profile.HasWeaponSkin(currentWeaponID, currentWeaponSkinData.SkinID) == false)
                {
                    Debug.LogError("Weapon skin or weapon not found");
                    return;
                }
                Boot.Data.Profile.SetWeaponSkin(currentWeaponID, currentWeaponSkinData.SkinID);
                Boot.Data.SavePlayFab();
                UpdateBuyButtons();
            };
            btnBuyDonate.OnClick += (button) =>
            {
                // Only starts the store purchase. PurchaseCallBack saves and refreshes but does
                // not add the skin to the profile itself.
                Boot.Purchaser.BuyProductID(currentWeaponSkinData.PurchaserID);
            };
        }

        /// <summary>
        /// SetDefaultState runs first. Every active tile is then hidden, and the controls group
        /// stays hidden until UpdateBuyButtons shows it again.
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();
            SetDefaultState();
            ClearTempates();
            buttons.SetActive(false);
        }

        /// <summary>
        /// Releases loaded resources in the WeaponSkinMaterial category each time the screen is
        /// disabled.
        /// </summary>
        private void OnDisable()
        {
            Boot.ResourcesManager.ClearCategory(ResourceCategory.WeaponSkinMaterial);
        }



        /// <summary>
        /// Hides only active tiles, since GetComponentsInChildren is called here without
        /// includeInactive.
        /// </summary>
        private void ClearTempates()
        {
            templates = new List<UIWeaponSkinButton>(scrollAreaRoot.transform.GetComponentsInChildren<UIWeaponSkinButton>().ToList());
            foreach (var item in templates)
            {
                item.gameObject.SetActive(false);
            }
        }


        /// <summary>
        /// Refresh after an IAP purchase of currentWeaponSkinData: saves, tells the tiles the skin
        /// was bought and redraws the controls.
        /// </summary>
        public void PurchaseCallBack()
        {
            Boot.Data.SavePlayFab();
            if (OnSkinBought != null)
                OnSkinBought(currentWeaponSkinData.SkinID);
            UpdateBuyButtons();
        }

        private void SetAllGroupTabsIncactive()
        {
            foreach (var groupTab in weaponGroups)
            {
                groupTab.SetSelected(false);
            }
        }

        public void InitLocalization()
        {
            btnPistolLabel.text = Boot.Localization.Get("shop_weapon_skins_pistols");
            btnAssaultLabel.text = Boot.Localization.Get("shop_weapon_skins_assault");
            btnShotgunLabel.text = Boot.Localization.Get("shop_weapon_skins_shotguns");
            btnRifleLabel.text = Boot.Localization.Get("shop_weapon_skins_rifles");
            btnHeavyLabel.text = Boot.Localization.Get("shop_weapon_skins_heavy");

            adsAlert.text = Boot.Localization.Get("adsOffAlert");

            btnBuyLabel.text = Boot.Localization.Get("buy");
            btnSelectLabel.text = Boot.Localization.Get("select");
            inUseLabel.text = Boot.Localization.Get("in_use_label");
        }
    }
}
