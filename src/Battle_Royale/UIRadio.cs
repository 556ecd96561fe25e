/*
 * Radio reward panel with a watch-ad button. On spawn it localizes its labels and fills a
 * container with one item per entry in Boot.Data.Game.radioDrop, showing each drop's icon and
 * amount. Enabling the panel hides the ad banner when an ads manager exists.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Battle_Royale.Scripts.UI;

namespace Battle_Royale
{
    public class UIRadio : BaseUI
    {
        [SerializeField]
        private ButtonAdvanced _btnWatchAd;

        [Header("Localization")]

        [SerializeField]
        private Text headerText;

        [SerializeField]
        private Text btnGetText;

        [SerializeField]
        private Text watchVideoLabel;

        [SerializeField]
        private RectTransform _radioItemsContainer;

        [SerializeField]
        private UIItem _radioItemPrefab;

        private Localization localization;

        public ButtonAdvanced BtnWatchAd
        {
            get { return _btnWatchAd; }
        }

        protected override void OnSpawn()
        {
            base.OnSpawn();
            localization = Boot.Localization;
            localization.OnLanguageChanged += new Localization.LocalizationHandler(InitLocalization);

            // Items are created once per spawn and never cleared, so the list shows radioDrop as
            // it was at spawn.
            InitItems();
        }

        public void InitLocalization()
        {
            headerText.text = localization.Get("radioHeaderEnough");
            btnGetText.text = localization.Get("yes");
            watchVideoLabel.text = localization.Get("watch_video_radio_label");
        }

        private void InitItems()
        {
            foreach (RadioDropData dropData in Boot.Data.Game.radioDrop)
            {
                GameObject g = Instantiate(_radioItemPrefab, _radioItemsContainer).gameObject;
                UIItem uiItem = g.GetComponent<UIItem>();
                uiItem.Setup(dropData.icon, dropData.itemData.amount.ToString());
            }

        }

        /// <summary>
        /// The null check lets the panel open when no ads manager is set.
        /// </summary>
        private void OnEnable()
        {
            if (Boot.AdsManager != null)
            {
                Boot.AdsManager.HideBanner();
            }
        }
    }
}
