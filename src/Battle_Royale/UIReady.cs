/*
 * Ready prompt that holds a one-shot callback: Show stores the callback and reveals the container,
 * and pressing ready hides the container and runs it.
 */
using Assets.Battle_Royale.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Battle_Royale
{
    public class UIReady : BaseUI
    {
        [SerializeField]
        private Transform container;

        [SerializeField]
        private ButtonAdvanced btnReady;

        [Header("Localization")]

        [SerializeField]
        private Text readyText;

        private Localization localization;

        private System.Action callback;

        protected override void OnSpawn()
        {
            localization = Boot.Localization;
            localization.OnLanguageChanged += new Localization.LocalizationHandler(InitLocalization);
            btnReady.OnClick += new ButtonHandler(BtnReady_OnClick);
            // The container starts hidden even though the UI itself is activated; Show reveals it.
            container.gameObject.SetActive(false);
            Activate();
        }

        public void InitLocalization()
        {
            readyText.text = localization.Get("readyText");
        }

        public void Show(System.Action ready)
        {
            callback = ready;
            container.gameObject.SetActive(true);
        }

        private void BtnReady_OnClick(ButtonAdvanced button)
        {
            container.gameObject.SetActive(false);
            // The callback is cleared before it runs, so a repeat press cannot run the same
            // callback twice, and a Show made inside it keeps its new callback.
            var clb = callback;
            callback = null;
            if (clb != null)
            {
                clb();
            }
        }
    }
}
