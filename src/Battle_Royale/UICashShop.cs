/*
 * Cash shop screen with a sale button unlocked by a rewarded ad. A click disables the button,
 * starts a coroutine that re-enables it after three seconds, and asks the ads manager for a
 * rewarded ad. The first callback swaps the main panel for the after-sale panel. The second
 * callback does nothing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Battle_Royale
{
    public class UICashShop : BaseUI
    {
        [Header("Localization")]
        [SerializeField] Text adsAlert;
        [SerializeField] Text saleLabelText;

        [SerializeField] GameObject _adsPanel;
        [SerializeField]
        ButtonAdvanced _saleBtn;
        [SerializeField]
        Text _saleBtnText;
        [SerializeField]
        GameObject _panel;
        [SerializeField]
        GameObject _panelAfterSale;

        Localization localization;

        /// <summary>
        /// Unity stops coroutines when the object is disabled. If the screen is hidden within the
        /// three seconds, the button would stay disabled, so showing the screen re-enables it.
        /// </summary>
        private void OnEnable()
        {
            _saleBtn.interactable = true;
        }

        protected override void OnSpawn()
        {
            base.OnSpawn();
            localization = Boot.Localization;
            localization.OnLanguageChanged += InitLocalization;

            _saleBtn.OnClick += (ButtonAdvanced) =>
            {
                // Blocks repeated clicks while the ad request is in flight.
                _saleBtn.interactable = false;
                StartCoroutine(waitAndEnableButton());
                Boot.AdsManager.ShowRewarded(() =>
                {
                    _panel.SetActive(false);
                    _panelAfterSale.SetActive(true);
                }, () =>
                {
                });
            };
        }

        IEnumerator waitAndEnableButton()
        {
            yield return new WaitForSeconds(3f);
            _saleBtn.interactable = true;
        }

        public void InitLocalization()
        {
            adsAlert.text = localization.Get("adsOffAlert");
            _saleBtnText.text = localization.Get("shop_sale_get");
        }
    }
}
