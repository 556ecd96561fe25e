/*
 * Runs the main menu screen: it shows the profile nickname and radio count, checks nickname edits,
 * and switches button groups for the skip, offline and loading states. OnSpawn reads the profile
 * from Boot.Data, subscribes to radio and language-change events, and wires the nickname field's
 * value-changed and end-edit listeners. SetLoad(false) calls StartAction. StartAction either opens
 * the license dialog or schedules the daily popup and wires the special-offer popup buttons, and
 * the license dialog calls StartAction again once it is accepted. beforeNick holds the last
 * nickname that passed the check while typing, so a rejected edit can fall back to it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Battle_Royale
{
	public class UIMain : BaseUI
    {
        [Header("Music Control")]
        [SerializeField] private GameObject Music;

        [Space(2)]
		[Header("Variables")]
        [SerializeField] private InputField inputNick;
        /// <summary>
        /// Shown while the typed nickname fails the length check or after NameNotAvalible reports
        /// it as taken.
        /// </summary>
        [SerializeField] private GameObject  errorNick;
		[SerializeField] private ButtonAdvanced btnShop;
		[SerializeField] private ButtonAdvanced btnSettings;
		[SerializeField] private ButtonAdvanced btnPlay;
		[SerializeField] private ButtonAdvanced btnSkip;
		[SerializeField] private ButtonAdvanced btnUpgrade;
        [SerializeField] private ButtonAdvanced btnLeaderBoard;
		[SerializeField] private ButtonAdvanced btnAchievements;
        [SerializeField] private ButtonAdvanced btnDaily;
        [SerializeField] private GameObject offline;
        [SerializeField] private GameObject load;
        [SerializeField] private ButtonAdvanced btnBuyRadio;
        [SerializeField] public ButtonAdvanced btnRestorePurchasing;
        public Text radioCount;

        [Header("Localization")]
        [SerializeField] private Text btnPurchasingText;
        [SerializeField] private Text errorNickText;
        [SerializeField] private Text placeholder;
        [SerializeField] private Text btnPlayText;
        [SerializeField] private Text btnSkipText;
        [SerializeField] private Text offlineText;
        [SerializeField] private Text _version;

        [SerializeField] private Text specialOfferBuyMiniAds;
        [SerializeField] private Text specialOfferBuyAds;

        [Header("SpecialOfferADS")]
        [SerializeField] private GameObject popupAds;
        [SerializeField] private ButtonAdvanced buySpecialOfferAds;
        [SerializeField] private ButtonAdvanced buyMiniSpecialOfferAds;
        [SerializeField] private ButtonAdvanced bgSkipSpecialOfferAds;
        [SerializeField] private ButtonAdvanced closeSpecialOfferAds;
        [SerializeField] private GameObject licenseAccept;

        private Profile profile;
        private Localization localization;
        /// <summary>
        /// Last nickname that passed the 3–12 character check during typing; onEndEdit falls back
        /// to it when the final text is invalid.
        /// </summary>
        private string beforeNick;

        public ButtonAdvanced BtnPlay => btnPlay;
        public ButtonAdvanced BtnSkip => btnSkip;
		public ButtonAdvanced BtnShop => btnShop;
		public ButtonAdvanced BtnSettings => btnSettings;
		public ButtonAdvanced BtnUpgrade => btnUpgrade;
        public ButtonAdvanced BtnBuyRadio => btnBuyRadio;
        public ButtonAdvanced BtnRestorePurchasing => btnRestorePurchasing;
		public ButtonAdvanced BtnLeaderBoard => btnLeaderBoard;
		public ButtonAdvanced BtnAchievements => btnAchievements;
        public ButtonAdvanced BtnDaily => btnDaily;

        private AudioSource soundTrack;

       

        /// <summary>
        /// Localization key of the error now in errorNickText, kept so InitLocalization can
        /// translate the same error again after a language change.
        /// </summary>
        string _currentErrorLocCode = "nickLimit";

		protected override void OnSpawn()
		{            
            SetRestorePurchasingButton();
            _version.text = "v" + Application.version;
            // Keeps the radio label in step with the data whenever Boot.Data raises
            // OnRadiosChanged.
            Boot.Data.OnRadiosChanged += UpdateRadios;

            profile = Boot.Data.Profile;
            inputNick.text = profile.nick;            
            beforeNick = profile.nick;

            UpdateRadios();
            // Length is counted after spaces are removed, and 3 to 12 characters inclusive passes:
            // "a b" becomes "ab", which has length 2 and shows the error, while "abc" hides it and
            // becomes the new beforeNick.
            inputNick.onValueChanged.AddListener((val) => {
                val = val.Replace(" ", string.Empty);
                if (val.Length < 3 || val.Length > 12)
                {
                    errorNick.gameObject.SetActive(true);
                    _currentErrorLocCode = "nickLimit";
                    // The localization field is assigned at the end of OnSpawn, so this line
                    // depends on that assignment happening before the first edit.
                    errorNickText.text = localization.Get(_currentErrorLocCode);
                    return;
                }
                errorNick.gameObject.SetActive(false);
                beforeNick = val;
            });
            // When editing ends, an invalid value is replaced by beforeNick with its spaces
            // removed, or by "UNNAMED" if that is empty. For example, typing "ab" after a valid
            // "Player1" restores "Player1". The field and the profile always end up holding the
            // same nick.
            inputNick.onEndEdit.AddListener((val) =>
            {
                val = val.Replace(" ", string.Empty);
                // Captured before profile.nick is overwritten so SetNick receives both the new and
                // the previous name.
                string oldNick = profile.nick;
                if (val.Length < 3 || val.Length > 12)
                {
                    string backup = beforeNick.Replace(" ", string.Empty);
                    if(backup == "")
                    {
                        backup = "UNNAMED";
                    }
                    profile.nick = backup;
                    inputNick.text = backup;                   
                }
                else
                {
                    inputNick.text = val;
                    profile.nick = val;
                }
                // Runs on every end of edit, including when the resulting nick equals the old one.
                Boot.PlayFabClient.SetNick(profile.nick, oldNick);                
            });

          
            localization = Boot.Localization;
            localization.OnLanguageChanged += InitLocalization;
        }

        void SetRestorePurchasingButton()
        {
            btnRestorePurchasing.gameObject.SetActive(false);
        }
     
        /// <summary>
        /// Requires PlayerPrefs "LicenseAccept" to equal 1. Otherwise only the license dialog is
        /// shown, and UIMessageBoxLicense calls this method again after acceptance. Once accepted,
        /// the daily UI's ShowOnStart runs 3 seconds later through Boot.WaitTime.
        /// </summary>
        public void StartAction()
        {
            if (PlayerPrefs.GetInt("LicenseAccept") != 1)
            {
                licenseAccept.gameObject.SetActive(true);
            }
            else
            {
                Debug.Log("Start Action");
                Boot.WaitTime(3f, ()=> {
                    Boot.Get<UIDaily>().ShowOnStart();
                });

                // Both the background and the close button only hide the offer, while both buy
                // buttons run AdsAction.
                bgSkipSpecialOfferAds.OnClick += (butt) => {
                    ShowSpecialOfferAds(false);
                };
                closeSpecialOfferAds.OnClick += (butt) => {
                    ShowSpecialOfferAds(false);
                };
                buySpecialOfferAds.OnClick += (butt) => {
                    AdsAction();
                };
                buyMiniSpecialOfferAds.OnClick += (butt) => {
                    AdsAction();
                };
            }
        }

        /// <summary>
        /// Stores the "nickname_not_available" key so a later language change translates this error
        /// rather than the length error.
        /// </summary>
        public void NameNotAvalible()
        {
            errorNick.gameObject.SetActive(true);
            _currentErrorLocCode = "nickname_not_available";
            errorNickText.text = localization.Get(_currentErrorLocCode);
        }

        /// <summary>
        /// Texts are refreshed only when showing. The mini button reads the localized label plus "
        /// 500", which is the amount AdsAction adds to money.
        /// </summary>
        public void ShowSpecialOfferAds(bool val)
        {
            if (val)
            {
                specialOfferBuyAds.text = localization.Get("new_game_ads");
                specialOfferBuyMiniAds.text = localization.Get("btn_race_get_reward") + " 500";
            }
            popupAds.SetActive(val);

            
        }
        public void SetNick(string nick)
        {
            inputNick.text = nick;
        }

        public void InitLocalization()
        {
            errorNickText.text = localization.Get(_currentErrorLocCode);
            placeholder.text = localization.Get("nickPlaceholder");
            btnPlayText.text = localization.Get("play");
            btnPurchasingText.text = localization.Get("restorePurchasing");
            btnSkipText.text = localization.Get("skip");
            offlineText.text = localization.Get("checkInternet");
        }

		/// <summary>
		/// true hides the regular menu controls and the nickname field and shows only the skip
		/// button, and false does the reverse.
		/// </summary>
		public void SetSkip(bool val)
		{
            btnAchievements.gameObject.SetActive(!val);
            btnLeaderBoard.gameObject.SetActive(!val);
            btnBuyRadio.gameObject.SetActive(!val);
            if(PlayerPrefs.GetInt("Restored", 0) == 0)
			{
                btnRestorePurchasing.gameObject.SetActive(!val);
			}
			else
			{
                btnRestorePurchasing.gameObject.SetActive(false);
            }
            btnRestorePurchasing.gameObject.SetActive(false);
            inputNick.gameObject.SetActive(!val);
            btnPlay.gameObject.SetActive(!val);
            btnShop.gameObject.SetActive(!val);
            btnUpgrade.gameObject.SetActive(!val);
            btnSettings.gameObject.SetActive(!val);
            btnSkip.gameObject.SetActive(val);
            btnDaily.gameObject.SetActive(!val);
        }

        /// <summary>
        /// Disables the ButtonAdvanced components rather than hiding their objects, so the buttons
        /// stay visible but are turned off while the offline banner shows.
        /// </summary>
        public void SetOffline(bool val)
        {
            offline.SetActive(val);
            btnShop.enabled = !val;
            btnUpgrade.enabled = !val;
            btnPlay.enabled = !val;
            btnSkip.enabled = !val;
            btnSettings.enabled = !val;
            btnDaily.enabled = !val;
        }
        /// <summary>
        /// Toggles the same six buttons as SetOffline. Finishing the load with false is what starts
        /// the license/daily flow through StartAction.
        /// </summary>
        public void SetLoad(bool val)
        {
            btnShop.enabled = !val;
            btnUpgrade.enabled = !val;
            btnPlay.enabled = !val;
            btnSkip.enabled = !val;
            btnSettings.enabled = !val;
            btnDaily.enabled = !val;
            load.SetActive(val);
            if (!val)
            {
                StartAction();
            }
        }

        private void AdsAction()
        {
            Application.OpenURL("https://app.appsflyer.com/com.example.promoapp?pid=Cross_promo&c=cross_pixel");
            // Money is cast to int before 500 is added, then written back through
            // Boot.Data.SetMoney.
            Boot.Data.SetMoney((int)profile.money + 500);
            Boot.Get<UIMain>().ShowSpecialOfferAds(false);
            // The "OfferAds" PlayerPrefs flag is set to 1 after the reward.
            PlayerPrefs.SetInt("OfferAds", 1);
        }
        
        void UpdateRadios()
        {
            radioCount.text = profile.radios.ToString();
        }

        public void OnEnable()
        {
            
        }

    }
}
