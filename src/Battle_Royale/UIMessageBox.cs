/*
 * Generic modal that shows either a yes/no question or a message with one close button. Each Show
 * method sets the texts, stores the callbacks, chooses the visible buttons and activates the box.
 * Each button handler deactivates the box, takes its own callback, clears all three, then invokes
 * it. Because the callbacks are cleared before the invoke, a callback can open a new box without
 * its new callbacks being wiped. Escape hides the object through Close without invoking or
 * clearing any callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Battle_Royale
{
	public class UIMessageBox : BaseUI
	{
		[SerializeField] private Text title;
		[SerializeField] private Text message;

		[SerializeField] private ButtonAdvanced btnYes;
		[SerializeField] private ButtonAdvanced btnNo;
		[SerializeField] private ButtonAdvanced btnClose;

        [Header("Localization")]
		[SerializeField] private Text btnYesText;
        [SerializeField] private Text btnNoText;

		private Localization localization;

		private Action yesCB;
		private Action noCB;
		private Action closeCB;

		protected override void OnSpawn()
		{
			localization = Boot.Localization;
			localization.OnLanguageChanged += InitLocalization;

			btnYes.OnClick += BtnYes_OnClick;
			btnNo.OnClick += BtnNo_OnClick;
			btnClose.OnClick += BtnClose_OnClick;

            Deactivate();
		}

        public void InitLocalization()
		{
			btnYesText.text = localization.Get("yes");
            btnNoText.text = localization.Get("no");
        }

		public void ShowQuestion(string caption, string msg, Action yesCallback, Action noCallback = null)
		{
			title.text = caption;
			message.text = msg;
			yesCB = yesCallback;
			noCB = noCallback;
			// Cleared so a close callback left from an earlier ShowMessage cannot fire for this
			// question.
			closeCB = null;
			btnYes.gameObject.SetActive(true);
			btnNo.gameObject.SetActive(true);
			btnClose.gameObject.SetActive(false);
			Activate();
		}

		public void ShowMessage(string caption, string msg, Action closeCallback)
		{
			title.text = caption;
			message.text = msg;
			// Cleared so yes/no callbacks left from an earlier question cannot fire for this
			// message.
			yesCB = null;
			noCB = null;
			closeCB = closeCallback;
			btnYes.gameObject.SetActive(false);
			btnNo.gameObject.SetActive(false);
			btnClose.gameObject.SetActive(true);
			Activate();
		}

		private void BtnYes_OnClick(ButtonAdvanced button)
		{
			Deactivate();
			// Copied into a local before the fields are cleared.
			Action callback = this.yesCB;
			this.yesCB = null;
			this.noCB = null;
			this.closeCB = null;
			if (callback != null)
			{
				callback.Invoke();
			}
		}

		private void BtnNo_OnClick(ButtonAdvanced button)
		{
			Deactivate();
			Action callback = this.noCB;
			this.yesCB = null;
			this.noCB = null;
			this.closeCB = null;
			if (callback != null)
			{
				callback.Invoke();
			}
		}

		private void BtnClose_OnClick(ButtonAdvanced button)
		{
			Deactivate();
			Action callback = this.closeCB;
			this.yesCB = null;
			this.noCB = null;
			this.closeCB = null;
			if (callback != null)
			{
				callback.Invoke();
			}
		}

        public void Close ()
        {
            gameObject.SetActive (false);
        }
        /// <summary>
        /// Checked every frame while the box is active. Close uses SetActive(false) directly rather
        /// than Deactivate.
        /// </summary>
        private void Update ()
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                Close();
            }
        }
    }
}
