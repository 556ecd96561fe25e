/*
 * Overlay holding hint labels and hint objects. OnSpawn only subscribes to language changes, so
 * the labels are filled from their localization keys when that event fires or when
 * InitLocalization is called directly. ShowHint activates one randomly chosen entry of hints
 * without hiding the others. HideHints deactivates every entry, so it is the way to clear hints
 * before showing a new one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Battle_Royale
{
	public class UIBlack : BaseUI
    {
        [Header("Localizaton")]
        [SerializeField] Text LOW_HEALTH;
        [SerializeField] Text TAP_FIRST_AID_KIT;
        [SerializeField] Text TAP_TO_HIJACK;
        [SerializeField] Text HOLD_MOVE;
        [SerializeField] Text WEAPONS_SELECT;
        [SerializeField] Text NEED_SUPPLIES;
        [SerializeField] Text TAP_RADIO;
        [SerializeField] Text TAP_RELOAD;
        [SerializeField] Text TAP_ZOOM;
        [SerializeField] Text TAP_JUMP;
        [SerializeField] Text HOLD_ATTACK;
        [SerializeField] Text YOU_CAN_DISABLE;
        [SerializeField] Text MAP;
        [SerializeField] Text TAP_THE_VEHICLE;
        [SerializeField] Text TRY_AGAIN_IF;
        [SerializeField] Text UPGRADE_TO_INCREASE;

        private Localization localization;

        /// <summary>
        /// Pool of hint objects that ShowHint picks from. The list is public and serialized, so it
        /// can be filled in the inspector.
        /// </summary>
        public List<GameObject> hints = new List<GameObject>();

        protected override void OnSpawn()
        {
            base.OnSpawn();
            localization = Boot.Localization;
            localization.OnLanguageChanged += InitLocalization;
        }

        public void InitLocalization()
        {
            LOW_HEALTH.text = localization.Get("lowHealth");
            TAP_FIRST_AID_KIT.text = localization.Get("hintFirstAidKit");
            TAP_TO_HIJACK.text = localization.Get("hintHijack");
            HOLD_MOVE.text = localization.Get("hintHoldMove");
            WEAPONS_SELECT.text = localization.Get("hintWeaponsSelect");
            NEED_SUPPLIES.text = localization.Get("hintNeedSupplies");
            TAP_RADIO.text = localization.Get("hintRadio");
            TAP_RELOAD.text = localization.Get("hintReload");
            TAP_ZOOM.text = localization.Get("hintZoom");
            TAP_JUMP.text = localization.Get("hintJump");
            HOLD_ATTACK.text = localization.Get("hintHoldAttack");
            YOU_CAN_DISABLE.text = localization.Get("hintYouCanDisable");
            MAP.text = localization.Get("hintMap");
            TAP_THE_VEHICLE.text = localization.Get("hintVechileToStart");
            TRY_AGAIN_IF.text = localization.Get("hintTryAgainToHijack");
            UPGRADE_TO_INCREASE.text = localization.Get("hintUpgradeToIncrease");
        }

        public void ShowHint()
        {
            // The int overload of Random.Range excludes the upper bound, so any index from 0 to
            // Count-1 can be picked. The list must not be empty.
            hints[Random.Range(0, hints.Count)].SetActive(true);
        }

        public void HideHints()
        {
            for (int i = 0; i < hints.Count; i++)
            {
                hints[i].SetActive(false);
            }
        }
    }
}
