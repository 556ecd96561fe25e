/*
 * Upgrade screen with a weapon tab and a vehicle tab. OnSpawn wires the tab buttons, seeds each
 * row's progress bar from the profile and hooks each row's button to Boot.Game.TryBuy with the
 * next level's price. The purchase callback raises the level in Boot.Data and redraws that row.
 * UpgardeSlotsChanged redraws every row from the profile; it runs on the data event and once at
 * the end of OnSpawn. Weapon prices come from the game price list, and vehicle prices and stats
 * from the brake manager.
 */
using Assets.Battle_Royale.Scripts.UI.Upgrade;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Battle_Royale
{
    public class UIUpgradeWeapons : BaseUI
    {
        /// <summary>
        /// View references for one weapon upgrade row, filled in the inspector; this class uses
        /// perText, price, stats, upgradeButtonSector and upgradeProgressController.
        /// </summary>
        [Serializable]
        public class SlotUpgradeData
        {
            public Text headerText;
            public ButtonAdvanced btn;
            public Text price;
            public Text stats;
            public Text perText;
            public Image Icon;
            public UpgradeProgressController upgradeProgressController;
            public GameObject upgradeButtonSector;
        }

        /// <summary>
        /// View references for one vehicle upgrade row; type picks which brake data the row reads.
        /// </summary>
        [Serializable]
        public class SlotUpgradeVehiclesData
        {
            public ButtonAdvanced btn;
            public Text price;
            public Text perText;
            public Text currentChance;
            public Text timeText;
            public VehicleType type;
            public UpgradeProgressController upgradeProgressController;
            public GameObject buttonSector;
        }

        /// <summary>
        /// Tab header look. Only scale and alpha change: active is full scale and opaque, inactive
        /// is inactiveScale at inactiveAlpha, and the tint stays white in both states.
        /// </summary>
        [Serializable]
        public class UpgradeTabButtonView
        {
            [SerializeField]
            private Image icon;
            [SerializeField]
            private Text text;
            [SerializeField]
            private RectTransform rectTransform;

            [SerializeField]
            private Vector3 inactiveScale;
            [SerializeField]
            private float inactiveAlpha;

            public void SetActive(bool val)
            {
                if (val)
                {
                    rectTransform.localScale = Vector3.one;
                    icon.color = new Color(1, 1, 1, 1);
                    text.color = new Color(1, 1, 1, 1);
                }
                else
                {
                    rectTransform.localScale = inactiveScale;
                    icon.color = new Color(1, 1, 1, inactiveAlpha);
                    text.color = new Color(1, 1, 1, inactiveAlpha);
                }
            }
        }

        [SerializeField]
        private List<UIUpgradeSector> dataWeapons;
        [SerializeField]
        private List<UIUpgradeSector> dataVehicles;

        [SerializeField]
        private ButtonAdvanced weaponsTabBtn;
        [SerializeField]
        private ButtonAdvanced vehiclesTabBtn;
        [SerializeField]
        private GameObject weaponsTab;
        [SerializeField]
        private UpgradeTabButtonView weaponTabButtonView;
        [SerializeField]
        private GameObject vehiclesTab;
        [SerializeField]
        private UpgradeTabButtonView vehiclesTabButtonView;

        [Header("Localization")]

        [SerializeField]
        private Text weapontTabTitle;
        [SerializeField]
        private Text vehiclesTabTitle;
        [SerializeField]
        private Text psedoWeapontTabTitle;
        [SerializeField]
        private Text psedoVehiclesTabTitle;
        private Localization localization;
        /// <summary>
        /// The price of reaching level n sits at index n, so a list with Count entries covers
        /// levels 0 to Count - 1.
        /// </summary>
        private List<CodeStage.AntiCheat.ObscuredTypes.ObscuredInt> slotUpgradeWeaponsPrices;
        private List<CodeStage.AntiCheat.ObscuredTypes.ObscuredInt> slotUpgradeVehiclesPrices;

        private IBrakerManager brakeManager;

        protected override void OnSpawn()
        {
            brakeManager = Boot.BrakeManager;

            Boot.Data.OnUpgardeSlotsChanged += UpgardeSlotsChanged;
            slotUpgradeWeaponsPrices = Boot.Data.Game.slotUpgradeWeaponsPrices;
            slotUpgradeVehiclesPrices = Boot.Data.Game.slotUpgradeVehiclesPrices;
            localization = Boot.Localization;
            localization.OnLanguageChanged += InitLocalization;
            // The two tab handlers mirror each other; each shows its own tab and header and hides
            // the other's, so exactly one tab is shown after any click.
            weaponsTabBtn.OnClick += (ButtonAdvanced) =>
            {
                weaponsTab.gameObject.SetActive(true);
                weaponTabButtonView.SetActive(true);
                vehiclesTab.gameObject.SetActive(false);
                vehiclesTabButtonView.SetActive(false);
            };
            vehiclesTabBtn.OnClick += (ButtonAdvanced) =>
            {
                weaponsTab.gameObject.SetActive(false);
                weaponTabButtonView.SetActive(false);
                vehiclesTab.gameObject.SetActive(true);
                vehiclesTabButtonView.SetActive(true);
            };

            foreach (var data in dataWeapons)
            {
                // Progress length comes from the weapon price list count, as do the row's prices.
                data.SlotWeaponData.upgradeProgressController.Init(slotUpgradeWeaponsPrices.Count - 1, Boot.Data.Profile.slotsUpgrade[dataWeapons.IndexOf(data)]);
                // The level is read from the profile at click time, so the price asked is always
                // for the level after the stored one. Example: at level 2 it asks
                // slotUpgradeWeaponsPrices[3].
                data.SlotWeaponData.btn.OnClick += (b) =>
                {
                    var index = dataWeapons.IndexOf(data);
                    // The upgrade itself happens only inside the callback handed to TryBuy.
                    Boot.Game.TryBuy(slotUpgradeWeaponsPrices[Boot.Data.Profile.slotsUpgrade[index] + 1], Boot.Localization.Get("upgrade_2"),() =>
                    {
                        UpgradeWeaponsSlot(index, data.SlotWeaponData, slotUpgradeWeaponsPrices);
                    });
                };
            }
            foreach (var data in dataVehicles)
            {
                // Vehicle rows are seeded from slotsVehiclesUpgrade and have a fixed maximum of 5
                // levels.
                data.SlotVehiclesData.upgradeProgressController.Init(5, Boot.Data.Profile.slotsVehiclesUpgrade[dataVehicles.IndexOf(data)]);
                data.SlotVehiclesData.btn.OnClick += (b) =>
                {
                    var index = dataVehicles.IndexOf(data);
                    // The price of the next vehicle level comes from the brake data of level + 1
                    // for this row's vehicle type.
                    Boot.Game.TryBuy(brakeManager.GetBrakeData(data.SlotVehiclesData.type,
                        Boot.Data.Profile.slotsVehiclesUpgrade[index] + 1).price, Boot.Localization.Get("upgrade_2"), () =>
                    {
                        UpgradeVehiclesSlot(index, data.SlotVehiclesData);
                    });
                };
            }
            // Draws every row once at spawn, so texts and buttons match the profile before any
            // data event fires.
            UpgardeSlotsChanged();
        }

        public void InitLocalization()
        {
            weapontTabTitle.text = localization.Get("upgradeWeapons");
            vehiclesTabTitle.text = localization.Get("vehicles");
            psedoWeapontTabTitle.text = localization.Get("upgradeWeapons");
            psedoVehiclesTabTitle.text = localization.Get("vehicles");
        }

        /// <summary>
        /// Worked case: with 6 prices and lvl 2, the price shows prices[3], stats shows "+2%" and
        /// the buy sector is visible. At lvl 5 the price text is empty and the sector is hidden. At
        /// lvl 0 the stats label is hidden instead of showing "+0%".
        /// </summary>
        public void SetSlotUpgradeData(int lvl, SlotUpgradeData data, List<CodeStage.AntiCheat.ObscuredTypes.ObscuredInt> slotUpgradePrices)
        {
            // The per-level gain label is fixed text, not taken from the price list.
            data.perText.text = "+1%";
            if (lvl < (slotUpgradePrices.Count - 1))
            {
                data.price.text = slotUpgradePrices[lvl + 1].ToString();
            }
            else
            {
                data.price.text = "";
            }
            if (lvl == 0)
            {
                data.stats.gameObject.SetActive(false);
            }
            else
            {
                data.stats.text = "+" + lvl + "%";
                data.stats.gameObject.SetActive(true);
            }
            // True while a further level can be bought; it controls the buy button.
            bool canUpgrade = lvl < (slotUpgradePrices.Count - 1);
            data.upgradeButtonSector.SetActive(canUpgrade);
            data.upgradeProgressController.UpdateLevels(lvl);
        }

        /// <summary>
        /// Reads chance, time and upgradeChance for the current level and the price for the next
        /// one. Example: at lvl 3 the price is that of level 4; at lvl 5 the price is empty and
        /// both the gain label and the button sector are hidden.
        /// </summary>
        public void SetSlotUpgradeVehiclesData(int lvl, SlotUpgradeVehiclesData data)
        {
            data.currentChance.text = brakeManager.GetBrakeData(data.type, lvl).chance + "%";
            data.timeText.text = brakeManager.GetBrakeData(data.type, lvl).time + "s";
            data.perText.text = "+" + brakeManager.GetBrakeData(data.type, lvl).upgradeChance + "%";
            // Same cap as the progress bar Init in OnSpawn; the two values must stay equal.
            int max = 5;
            if (lvl < max)
            {
                data.price.text = brakeManager.GetBrakeData(data.type, lvl + 1).price.ToString();
            }
            else
            {
                data.price.text = "";
            }
            bool canUpgrade = lvl < max;
            data.perText.gameObject.SetActive(canUpgrade);
            data.buttonSector.SetActive(canUpgrade);
            data.upgradeProgressController.UpdateLevels(lvl);
        }

        /// <summary>
        /// Raises the level in Boot.Data first and then redraws from the profile, so the row shows
        /// the stored level rather than a locally counted one.
        /// </summary>
        private void UpgradeWeaponsSlot(int index, SlotUpgradeData data, List<CodeStage.AntiCheat.ObscuredTypes.ObscuredInt> slotUpgradePrices)
        {
            Boot.Data.UpgradeSlot(index);
            SetSlotUpgradeData(Boot.Data.Profile.slotsUpgrade[index], data, slotUpgradePrices);
        }

        private void UpgradeVehiclesSlot(int index, SlotUpgradeVehiclesData data)
        {
            Boot.Data.UpgradeVehiclesSlot(index);
            SetSlotUpgradeVehiclesData(Boot.Data.Profile.slotsVehiclesUpgrade[index], data);
        }

        /// <summary>
        /// Rebuilds every row from the profile lists, matching row i to entry i. Weapon rows are
        /// skipped while slotsUpgrade is empty. Vehicle rows have no such check and need
        /// slotsVehiclesUpgrade to hold at least as many entries as dataVehicles.
        /// </summary>
        public void UpgardeSlotsChanged()
        {
            List<int> list = Boot.Data.Profile.slotsUpgrade;

            foreach(UIUpgradeSector data in dataWeapons)
            {
                int index = dataWeapons.IndexOf(data);
                if(index >= 0 && list.Count > 0)
                    SetSlotUpgradeData(list[index], data.SlotWeaponData, slotUpgradeWeaponsPrices);
            }

            List<int> listVehicles = Boot.Data.Profile.slotsVehiclesUpgrade;
            foreach (UIUpgradeSector data in dataVehicles)
            {
                int index = dataVehicles.IndexOf(data);
                SetSlotUpgradeVehiclesData(listVehicles[index], data.SlotVehiclesData);
            }
        }
    }
}
