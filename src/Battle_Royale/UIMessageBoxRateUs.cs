/*
 * Two-button rating prompt whose labels come from localization. Unlike UIMessageBox, pressing
 * either button invokes the callback and then destroys the object, unsubscribing from
 * OnLanguageChanged first so the event no longer refers to it. Escape only hides the prompt but
 * also unsubscribes, so its labels no longer follow language changes afterward.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Battle_Royale
{
	public class UIMessageBoxRateUs : BaseUI
	{
		[SerializeField] private Text title;
		[SerializeField] private Text message;

		[SerializeField] private ButtonAdvanced btnYes;
		[SerializeField] private ButtonAdvanced btnNo;

        [Header("Localization")]
        [SerializeField] private Text btnYesText;
        [SerializeField] private Text btnNoText;

		private Localization localization;

		private Action yesCB;
		private Action noCB;

        protected override void OnSpawn()
		{
			localization = Boot.Localization;
			localization.OnLanguageChanged += InitLocalization;

            // Labels are filled at spawn rather than waiting for the first language change.
            InitLocalization();

            btnYes.OnClick += BtnYes_OnClick;
			btnNo.OnClick += BtnNo_OnClick;

            Deactivate();
		}

        public void InitLocalization()
        {
            btnYesText.text = localization.Get("rate_us_msg_5_star");
            btnNoText.text = localization.Get("rate_us_msg_1_4_star");
        }

        public void ShowQuestion(string caption, string msg, Action yesCallback, Action noCallback)
        {
            title.text = caption;
            message.text = msg;
            yesCB = yesCallback;
            noCB = noCallback;
            btnYes.gameObject.SetActive(true);
            btnNo.gameObject.SetActive(true);
            Activate();
        }     



        private void BtnYes_OnClick(ButtonAdvanced button)
		{
            HandleClick(yesCB);
		}

		private void BtnNo_OnClick(ButtonAdvanced button)
		{
            HandleClick(noCB);
        }

        /// <summary>
        /// Both callbacks are cleared before the chosen one runs. The object is destroyed after the
        /// callback returns, so the prompt is single use.
        /// </summary>
        private void HandleClick(Action callback)
        {
            Deactivate();
            this.yesCB = null;
            this.noCB = null;
            if (callback != null)
            {
                callback.Invoke();
            }
            localization.OnLanguageChanged -= InitLocalization;
            UnityEngine.Object.Destroy(gameObject);
        }

        public void Close()
        {
            localization.OnLanguageChanged -= InitLocalization;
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
