/*
 * Skin shop screen that feeds the configured skins into a shared switch-shop control and answers
 * its callbacks through IShop. Viewing, buying or restoring a skin goes through UpdateSkin, which
 * raises OnSkinChanged with the skin id. UpdateSkin shows the ad pop-up only for in-app skins the
 * purchaser reports as owned, and shows the perk panel with a "+N%" label per perk. Buying adds
 * non-in-app skins to the profile and equips the skin. Buying and equipping both raise
 * OnSkinSelected. OnSpawn must run first, since it caches the data, the profile and the skin list
 * used elsewhere.
 */
using System;
using System.Collections.Generic;
using Assets.Battle_Royale.Scripts.UI.Shop;
using Newtonsoft.Json.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Battle_Royale
{
    public class UISkins : BaseUI, IShop
    {
        #region Events
        /// <summary>
        /// Set to empty delegates, so they can be invoked without a null check.
        /// </summary>
        public System.Action<int> OnSkinChanged = delegate { };
        public System.Action OnSkinSelected = delegate { };
        #endregion

        [Serializable]
        public class PerkData
        {
            public RectTransform perk;
            public Text per;
        }

        [SerializeField]
        UISwitchShop _shop;

        [SerializeField]
        List<PerkData> perkData = new List<PerkData>();

        [SerializeField] GameObject perkBG;
        [SerializeField] GameObject PopUpAd;

        Data data;
        Profile profile;
        SkinData[] skins;


        /// <summary>
        /// Moves the shop cursor to the skin whose name matches the configured skin with this id,
        /// so the match is by name and not by id.
        /// </summary>
        public void SetSkin(int skinId)
        {
            SkinData data = Boot.Data.Game.GetSkin(skinId);
            _shop.SetCurrentItem(skins.IndexOf(a => a.name.Equals(data.name)));
            UpdateSkin(data);
        }

        /// <summary>
        /// Each show resets the cursor to the first skin. This step is skipped when no shop control
        /// is assigned.
        /// </summary>
        protected override void OnShow()
        {
            if (_shop != null)
            {
                _shop.SetCurrentItem(0);
                UpdateSkin(_shop.GetCurrentItem() as SkinData);
            }
        }

        protected override void OnSpawn()
        {
            data = Boot.Data;
            profile = data.Profile;
            skins = data.Game.SkinsConfig.items;
            // Copies the skins into an IShopItem array for the shop's Init, keeping the same order
            // as the config, so cursor index i is skin i.
            Assets.Battle_Royale.Scripts.GameData.IShopItem[] items = new Assets.Battle_Royale.Scripts.GameData.IShopItem[skins.Length];
            for (int i = 0; i < skins.Length; i++)
            {
                items[i] = skins[i];
            }
            _shop.Init(this, items);
            UpdateSkin(skins[0]);
        }

        public void InitLocalization()
        {
        }

        public bool IsCurrentSkin(int skinId)
        {
            return _shop.GetCurrentItem().GetIdentifier().id == skinId; ;
        }

        private void UpdateSkin(SkinData skinData)
        {
            OnSkinChanged(skinData.identifier.id);
            // The ad pop-up needs both conditions: an in-app skin and an owned in-app product.
            if (skinData.purchaseType == PurchaseType.IAP && Boot.Purchaser.HaveInapp(skinData.inappId))
            {
                PopUpAd.SetActive(true);
            }
            else
            {
                PopUpAd.SetActive(false);
            }
            if (skinData.perks.Count > 0)
            {
                perkBG.SetActive(true);
                ShowPerk(skinData.perks);
            }
            else
            {
                perkBG.SetActive(false);
            }
        }

        /// <summary>
        /// A perk's index selects its slot in perkData, and slots not named by any perk stay
        /// hidden. Example: a perk with index 2 and per 15 shows slot 2 labelled "+15%".
        /// </summary>
        void ShowPerk(List<PerksStats> data)
        {
            HidePerks();
            for (int i = 0; i < data.Count; i++)
            {
                perkData[data[i].index].perk.gameObject.SetActive(true);
                perkData[data[i].index].per.text = "+" + data[i].per.ToString() + "%";
            }
        }

        void HidePerks()
        {
            for (int i = 0; i < perkData.Count; i++)
            {
                perkData[i].perk.gameObject.SetActive(false);
            }
        }

        public void PurchaseCallBack()
        {
            UpdateSkin(_shop.GetCurrentItem() as SkinData);
            OnSkinSelected();
        }

        #region Implements IShop
        public string GetShopName()
        {
            return "skin";
        }

        public bool HaveItem(Assets.Battle_Royale.Scripts.GameData.IShopItem item)
        {
            return profile.HasSkin(item.GetIdentifier().id);
        }

        public void OnView(Assets.Battle_Royale.Scripts.GameData.IShopItem item)
        {
            UpdateSkin(item as SkinData);
        }

        /// <summary>
        /// Only non-in-app skins are added to the profile here. Every bought skin is then equipped
        /// and the view refreshed.
        /// </summary>
        public void Bought(Assets.Battle_Royale.Scripts.GameData.IShopItem item)
        {
            if (item.GetPriceType() != PurchaseType.IAP)
                profile.AddSkin(item.GetIdentifier().id);
            data.SetSkin(item.GetIdentifier().id);
            UpdateSkin(item as SkinData);
            OnSkinSelected();
        }
        public void OnEquip(Assets.Battle_Royale.Scripts.GameData.IShopItem item)
        {
            data.SetSkin(item.GetIdentifier().id);
            OnSkinSelected();
        }
        #endregion
    }
}
