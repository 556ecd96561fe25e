/*
 * Shows a reward popup with an amount and one close button. ShowMessage writes the amount, stores
 * an optional callback and activates the panel; the close click deactivates it and runs that
 * callback once. OnSpawn hooks the button and hides the panel, and InitLocalization refills the
 * title texts on each language change.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Battle_Royale
{
    public class UIFreeCashMessage : BaseUI
    {
        [SerializeField]
        private Text title;
        [SerializeField]
        private Text moneyText;
        [SerializeField]
        private ButtonAdvanced btnClose;

        [Header("Localization")]
        [SerializeField]
        private Text TextTitle;
        [SerializeField]
        private Text TextTakeIt;

        private Localization localization;

        Action closeCB;

        protected override void OnSpawn()
        {
            localization = Boot.Localization;
            localization.OnLanguageChanged += InitLocalization;

            btnClose.OnClick += BtnClose_OnClick;
            Deactivate();
        }

        public void InitLocalization()
        {
            TextTitle.text = localization.Get("gotFreeCahs");
            TextTakeIt.text = localization.Get("takeIt");
        }

        public void ShowMessage(int money, Action closeCallback = null)
        {
            moneyText.text = money.ToString();
            closeCB = closeCallback;
            Activate();
        }

        private void BtnClose_OnClick(ButtonAdvanced button)
        {
            Deactivate();
            // The callback is cleared before it runs, so a callback that opens the popup again
            // keeps the new callback it passes.
            Action cb = closeCB;
            closeCB = null;
            if (cb != null)
                cb();
        }

    }
}
