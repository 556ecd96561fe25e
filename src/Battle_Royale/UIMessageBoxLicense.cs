/*
 * First-run license consent dialog. Awake binds the labels to language changes and wires the
 * accept and terms buttons. Accepting shows the checkmark and, one second later, stores
 * LicenseAccept = 1, which is the value UIMain.StartAction checks. It then hides the dialog and
 * calls StartAction again, which now passes the license check.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Battle_Royale
{
	public class UIMessageBoxLicense : BaseUI
	{
		[SerializeField] private Button accept;
        [SerializeField] private Button link;
        [SerializeField] private Button termsOfUseButton;
        [SerializeField] private GameObject checkboxAccept;

        [SerializeField] private Text mainText;
        [SerializeField] private Text secondaryText;
        [SerializeField] private Text acceptBtnText;
        [SerializeField] private Text termsOfUseLabelText;
        private Localization localization;

        private void Awake()
        {
            localization = Boot.Localization;
            localization.OnLanguageChanged += OnUpdateLocalization;

            // Fills the labels at once instead of waiting for a language change.
            OnUpdateLocalization();

            accept.onClick.AddListener(CloseWindow);
            termsOfUseButton.onClick.AddListener(() => 
            {
                Application.OpenURL("http://legal.example/upload/files/general_terms.pdf");
            });

        }

        private void CloseWindow() 
		{
            checkboxAccept.gameObject.SetActive(true);

            // The checkmark stays visible for one second before the preference is written and the
            // dialog closes.
            Boot.WaitTime(1f, () =>
            {
                PlayerPrefs.SetInt("LicenseAccept", 1);
                gameObject.SetActive(false);
                Boot.Get<UIMain>().StartAction();
            });
            
        }

        private void OnUpdateLocalization() 
        {
            mainText.text = localization.Get("license_consent");
            secondaryText.text = localization.Get("license_consent_secondary");
            acceptBtnText.text = localization.Get("license_consent_accept");
            termsOfUseLabelText.text = localization.Get("terms_of_use_link_label");
        }
    }
}
