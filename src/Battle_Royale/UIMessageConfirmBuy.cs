/*
 * Yes/no purchase prompt. ShowQuestion writes the caption and price, stores both callbacks and
 * activates the panel. Either button hides the panel, drops both callbacks and then runs the
 * chosen one, so each prompt is answered at most once. Escape disables the GameObject without
 * running either callback.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using UnityEngine.UI;

namespace Battle_Royale
{
    public class UIMessageConfirmBuy : BaseUI
    {
        [SerializeField]
        private Text title;
        [SerializeField]
        private Text priceText;
        [SerializeField]
        private ButtonAdvanced btnYes;
        [SerializeField]
        private ButtonAdvanced btnNo;
        Action yesCB;
        Action noCB;

        [Header("Localization")]

        [SerializeField]
        private Text yes;
        [SerializeField]
        private Text no;

        private Localization localization;

        public void InitLocalization()
        {
            yes.text = localization.Get("yes");
            no.text = localization.Get("no");
        }


        protected override void OnSpawn()
        {
            btnYes.OnClick += BtnYes_OnClick;
            btnNo.OnClick += BtnNo_OnClick;
            Deactivate();

            localization = Boot.Localization;
            localization.OnLanguageChanged += InitLocalization;
        }

        public void ShowQuestion(string caption, int price, Action yesCallback, Action noCallback)
        {
            title.text = caption;
            priceText.text = price.ToString();
            yesCB = yesCallback;
            noCB = noCallback;
            // Both buttons are made visible on every call, so a prompt shown after anything hid
            // them offers both choices again.
            btnYes.gameObject.SetActive(true);
            btnNo.gameObject.SetActive(true);
            Activate();
        }

        private void BtnYes_OnClick(ButtonAdvanced button)
        {
            Deactivate();
            Action cb = yesCB;
            yesCB = null;
            noCB = null;
            if (cb != null)
                cb();
        }

        private void BtnNo_OnClick(ButtonAdvanced button)
        {
            Deactivate();
            // The no-callback is taken first and both fields are cleared before it runs, so a
            // callback that calls ShowQuestion again keeps the new pair.
            Action cb = noCB;
            yesCB = null;
            noCB = null;
            if (cb != null)
                cb();
        }

        /// <summary>
        /// Hides by disabling the GameObject instead of calling Deactivate, and leaves the stored
        /// callbacks as they are until the next ShowQuestion overwrites them.
        /// </summary>
        public void Close()
        {
            gameObject.SetActive(false);
        }

        private void Update()
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                Close();
            }
        }
    }
}
