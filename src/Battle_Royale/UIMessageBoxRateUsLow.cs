/*
 * Shows a low-rating prompt with a row of star buttons and a send button. On spawn it takes the
 * shared localization, subscribes to language changes, wires the send and star click handlers, and
 * fills the texts once. A star click lights the stars from the first up to the clicked one.
 * Sending unsubscribes from language changes and destroys the prompt object, while Close only
 * hides it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Battle_Royale
{
    public class UIMessageBoxRateUsLow : BaseUI
    {
        [SerializeField]
        private Text title;
        [SerializeField]
        private ButtonAdvanced btnSend;
        [SerializeField]
        private ButtonAdvanced[] _buttons;

        [Header("Localization")]

        [SerializeField]
        private Text btnSendText;

        /// <summary>
        /// Set from Boot.Localization in OnSpawn; InitLocalization and HandleClick both read it, so
        /// neither can run before OnSpawn.
        /// </summary>
        private Localization localization;

        protected override void OnSpawn()
        {
            localization = Boot.Localization;
            localization.OnLanguageChanged += new Localization.LocalizationHandler(InitLocalization);
            btnSend.OnClick += new ButtonHandler(BtnYes_OnClick);
            for (int i = 0; i < _buttons.Length; i++)
            {
                _buttons[i].OnClick += new ButtonHandler(BtnStar_OnClick);
            }
            InitLocalization();
        }

        /// <summary>
        /// Every star is switched off first, so a lower pick after a higher one leaves no stale
        /// stars lit. The clicked star's StartComponent ID sets how many to light: ID 2 lights
        /// stars 0, 1 and 2. An ID outside 0 to 3 leaves all stars off.
        /// </summary>
        private void BtnStar_OnClick(ButtonAdvanced btn)
        {
            for (int i = 0; i < _buttons.Length; i++)
            {
                _buttons[i].GetComponent<StartComponent>().SwitchOff();
            }

            int ID = (btn.gameObject.GetComponent<StartComponent>()).ID;
            switch (ID)
            {
                case 0:
                    _buttons[0].gameObject.GetComponent<StartComponent>().SwitchOn();
                    break;
                case 1:
                    _buttons[0].gameObject.GetComponent<StartComponent>().SwitchOn();
                    _buttons[1].gameObject.GetComponent<StartComponent>().SwitchOn();
                    break;
                case 2:
                    _buttons[0].gameObject.GetComponent<StartComponent>().SwitchOn();
                    _buttons[1].gameObject.GetComponent<StartComponent>().SwitchOn();
                    _buttons[2].gameObject.GetComponent<StartComponent>().SwitchOn();
                    break;
                case 3:
                    _buttons[0].gameObject.GetComponent<StartComponent>().SwitchOn();
                    _buttons[1].gameObject.GetComponent<StartComponent>().SwitchOn();
                    _buttons[2].gameObject.GetComponent<StartComponent>().SwitchOn();
                    _buttons[3].gameObject.GetComponent<StartComponent>().SwitchOn();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Each text is null-checked, so a prefab without a title or send label still localizes the
        /// other one.
        /// </summary>
        public void InitLocalization()
        {
            if (btnSendText != null)
            {
                btnSendText.text = localization.Get("rate_us_btn_send");
            }
            if (title != null)
            {
                title.text = localization.Get("rate_us_msg_title");
            }
        }

        public void ShowQuestion()
        {
            btnSend.gameObject.SetActive(true);
            Activate();
        }

        /// <summary>
        /// Sending destroys the prompt. The chosen rating is not read here.
        /// </summary>
        private void BtnYes_OnClick(ButtonAdvanced button)
        {
            HandleClick();
        }

        /// <summary>
        /// Unsubscribing before Destroy keeps the language-change event from calling
        /// InitLocalization on a destroyed object.
        /// </summary>
        private void HandleClick()
        {
            localization.OnLanguageChanged -= InitLocalization;
            Destroy(gameObject);
        }

        /// <summary>
        /// Only deactivates the object, so the event subscription and click handlers stay in place.
        /// </summary>
        public void Close()
        {
            gameObject.SetActive(false);
        }
    }
}
