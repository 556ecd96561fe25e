/*
 * Shows a busy message and polls a caller-supplied condition on a timer until the condition
 * passes. StartTrier shows the panel and sets the message, falling back to the localized default
 * when the settings message is empty. It then schedules the first check through Boot.WaitTime.
 * Each check either runs the success action and hides the panel, or schedules another wait. The
 * cancel button stops the pending wait and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Battle_Royale
{
    public class UIOperationLoader : BaseUI
    {
        private UIOperationLoaderSettings _settings;
        /// <summary>
        /// Holds the pending wait so cancel can stop it; it is cleared when the condition passes or
        /// on cancel.
        /// </summary>
        private Coroutine nextTryCoroutine;

        [SerializeField]
        private ButtonAdvanced cancelButton;

        [SerializeField]
        private Text messageText;

        /// <summary>
        /// Filled only by InitLocalization, which runs on language changes; OnSpawn subscribes it
        /// but does not call it.
        /// </summary>
        private string defaultMessage;

        [SerializeField]
        private Text cancelButtonText;

        private Localization localization;

        protected override void OnSpawn()
        {
            Deactivate();
            localization = Boot.Localization;
            localization.OnLanguageChanged += new Localization.LocalizationHandler(InitLocalization);
            cancelButton.OnClick += new ButtonHandler((ButtonAdvanced b) =>
            {
                Boot.Instance.StopCoroutine(nextTryCoroutine);
                nextTryCoroutine = null;
                Deactivate();
            });
        }

        private void InitLocalization()
        {
            cancelButtonText.text = localization.Get("cancel_button");
            defaultMessage = localization.Get("operation_loader_default_message");
        }

        public void StartTrier(UIOperationLoaderSettings settings)
        {
            Activate();

            _settings = settings;
            if (string.IsNullOrEmpty(_settings.message))
            {
                messageText.text = defaultMessage;
            }
            else
            {
                messageText.text = _settings.message;
            }
            SetNextTry(_settings.nextTryTime);
        }

        /// <summary>
        /// The wait length is read from _settings.nextTryTime on each round, so checks repeat at
        /// that interval until nextTryActionCondition returns true.
        /// </summary>
        private void SetNextTry(float time)
        {
            nextTryCoroutine = Boot.WaitTime(_settings.nextTryTime, () =>
            {
                if(_settings.nextTryActionCondition())   
                {
                    //try is complete
                    nextTryCoroutine = null;
                    _settings.succesAction();
                    Deactivate();
                }
                else
                {
                    //need next try
                    SetNextTry(time);
                }
            });
        }

        [System.Serializable]
        public class UIOperationLoaderSettings
        {
            public float nextTryTime;
            public NextTryCondition nextTryActionCondition;
            public System.Action succesAction;
            public string message;
        }

        public delegate bool NextTryCondition();
    }
}
