/*
 * Shop view for inventory slots in which list position i stands for slot i. Each view is set up
 * with price 0 for an owned slot or the configured price otherwise, and buying goes through
 * Boot.Game.TryBuy.
 */
namespace Battle_Royale
{
    using System.Collections.Generic;
    using UnityEngine;

    public class UISlots : BaseUI
    {
        [SerializeField] private List<UISlotShopButton> Slots;
        private Profile _profile;
        private Data _data;
        private Localization localization;

        protected override void OnSpawn()
        {
            _data = Boot.Data;
            _profile = _data.Profile;
            localization = Boot.Localization;
            localization.OnLanguageChanged += InitLocalization;
            Slots.ForEachI((sl, i) =>
            {
                // slotPrices needs an entry for each listed slot index.
                sl.Init(_profile.HasSlot(i) ? 0 : _data.Game.slotPrices[i], i, OnBuySlotClick);
                i++;
            });
        }

        public void InitLocalization() { }

        protected void OnBuySlotClick(int i)
        {
            // Owned slots are ignored, so a repeated click cannot charge twice.
            if (_profile.HasSlot(i))
            {
                return;
            }
            // The slot is only added and unlocked in the success callback.
            Boot.Game.TryBuy(_data.Game.slotPrices[i], base.name, () => 
            {
                _profile.AddSlot(i);
                // View i is the one OnSpawn set up for slot i.
                Slots[i].Unlock();
            });
        }
    }
}
