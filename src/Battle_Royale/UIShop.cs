/*
 * Main shop menu that exposes its section buttons for other code to wire up, shows the player's
 * radio count and keeps button labels in the current language. OnSpawn fills the labels and the
 * radio count right away. It also subscribes to language and radio-count changes so both stay
 * current.
 */
namespace Battle_Royale
{
    using UnityEngine;
    using UnityEngine.UI;

    public class UIShop : BaseUI
    {
        [SerializeField] private ButtonAdvanced btnSkins;
        [SerializeField] private ButtonAdvanced btnEmodjis;
        [SerializeField] private ButtonAdvanced btnSlots;
        [SerializeField] private ButtonAdvanced btnCashShop;
        [SerializeField] private ButtonAdvanced btnBuyRadio;
        [SerializeField] private ButtonAdvanced btnUpgrade;
        [SerializeField] private Text textRadios;
        [Header("Localization")]
        [SerializeField] private Text btnSkinsText;
        [SerializeField] private Text btnEmodjisText;
        [SerializeField] private Text btnSlotsText;
        [SerializeField] private Text btnCashShopText;
        [SerializeField] private Text btnBuyRadioText;
        [SerializeField] private Text btnUpgradeText;
        private Localization localization;

        /// <summary>
        /// Buttons are exposed read-only; click handling is attached by callers.
        /// </summary>
        public ButtonAdvanced BtnSkins => btnSkins;

        public ButtonAdvanced BtnEmodjis => btnEmodjis;

        public ButtonAdvanced BtnSlots => btnSlots;

        public ButtonAdvanced BtnCashShop => btnCashShop;

        public ButtonAdvanced BtnBuyRadio => btnBuyRadio;

        public ButtonAdvanced BtnUpgrade => btnUpgrade;
       
        protected override void OnSpawn()
        {
            base.OnSpawn();
            localization = Boot.Localization;
            // Labels are filled now and again whenever the language changes.
            InitLocalization();
            localization.OnLanguageChanged += InitLocalization;
            Boot.Data.OnRadiosChanged += UpdateRadios;
            UpdateRadios();
        }

        /// <summary>
        /// Each label is looked up again by its localization key on every call.
        /// </summary>
        public void InitLocalization() 
        {
            btnSkinsText.text = localization.Get("skin");
            btnEmodjisText.text = localization.Get("emodji");
            btnSlotsText.text = localization.Get("slot");
            btnCashShopText.text = localization.Get("cash");
            btnBuyRadioText.text = localization.Get("radio");
            btnUpgradeText.text = localization.Get("upgrade");
        }

        private void UpdateRadios()
        {
            // Reads the count from the profile each time, so it shows whatever Boot.Data holds
            // when the event fires.
            textRadios.text = Boot.Data.Profile.radios.ToString();
        }

        private void OnEnable()
        {
            // The ad banner is hidden each time the shop is enabled, if an ads manager exists.
            if (Boot.AdsManager != null)
            {
                Boot.AdsManager.HideBanner();
            }
        }
    }
}
