/*
 * Extends the pause screen with a language picker and an app version label. OnSpawn builds one
 * option per supported language. Each option carries an id and a callback that switches the
 * localization language. It then preselects the option whose id equals the current language's
 * numeric value. The language label is refreshed through InitLocalization, which is subscribed to
 * the language-changed event.
 */
namespace Battle_Royale
{
    using Assets.Battle_Royale.Scripts.UI.Tools;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.UI;

    public class UISettings : UIPause
    {
        [SerializeField] protected SelectOptionView _languageSettings;
        private Option[] _languagesOptions;
        [SerializeField] private Text version;
        [Header("Localization")]
        [SerializeField] private Text LanguageText;

        protected override void OnSpawn()
        {
            base.OnSpawn();
            // Ids are not in list order (4 comes before 3, 12 before 11); the lookup below matches
            // by id, so each id, not its position, must equal the numeric value of its
            // PseudoLanguage.
            _languagesOptions = new Option[]
            {
                new Option
                {
                    id = 1,
                    localizationKey = "English",
                    onSelected = () =>  SwitchLanguage(Localization.PseudoLanguage.English)
                },
                new Option
                {
                    id = 2,
                    localizationKey = "Russian",
                    onSelected = () =>  SwitchLanguage(Localization.PseudoLanguage.Russian)
                },
                new Option
                {
                    id = 4,
                    localizationKey = "SpanishUA",
                    onSelected = () =>  SwitchLanguage(Localization.PseudoLanguage.SpanishUA)
                },
                new Option
                {
                    id = 3,
                    localizationKey = "SpanishLAT",
                    onSelected = () =>  SwitchLanguage(Localization.PseudoLanguage.SpanishLAT)
                },
                new Option
                {
                    id = 5,
                    localizationKey = "PortugueseEU",
                    onSelected = () =>  SwitchLanguage(Localization.PseudoLanguage.PortugueseEU)
                },
                new Option
                {
                    id = 6,
                    localizationKey = "PortugueseBR",
                    onSelected = () =>  SwitchLanguage(Localization.PseudoLanguage.PortugueseBR)
                },
                new Option
                {
                    id = 7,
                    localizationKey = "French",
                    onSelected = () =>  SwitchLanguage(Localization.PseudoLanguage.French)
                },
                new Option
                {
                    id = 8,
                    localizationKey = "German",
                    onSelected = () =>  SwitchLanguage(Localization.PseudoLanguage.German)
                },
                new Option
                {
                    id = 9,
                    localizationKey = "Japanese",
                    onSelected = () =>  SwitchLanguage(Localization.PseudoLanguage.Japanese)
                },
                new Option
                {
                    id = 10,
                    localizationKey = "Korean",
                    onSelected = () =>  SwitchLanguage(Localization.PseudoLanguage.Korean)
                },
                new Option
                {
                    id = 12,
                    localizationKey = "ChineseCN",
                    onSelected = () =>  SwitchLanguage(Localization.PseudoLanguage.ChineseCN)
                },
                new Option
                {
                    id = 11,
                    localizationKey = "ChineseTW",
                    onSelected = () =>  SwitchLanguage(Localization.PseudoLanguage.ChineseTW)
                }
            };
            localization.OnLanguageChanged += InitLocalization;
            // For example, if the current language casts to 4, the SpanishUA option is
            // preselected.
            Option curOption = _languagesOptions.FirstOrDefault(a => a.id == (int)localization.CurrentLang);
            // With no matching id, the first option, English, is shown as selected.
            if (curOption == null)
            {
                curOption = _languagesOptions[0];
            }
            // The picker receives Boot.Localization directly, along with all options and the
            // preselected one.
            _languageSettings.Init(Boot.Localization, _languagesOptions, curOption);
            // Application.version is the version string set in the Unity player settings.
            version.text = Application.version;
        }

        public override void InitLocalization()
        {
            // Base labels are refreshed before this screen's own language label.
            base.InitLocalization();
            LanguageText.text = localization.Get("language");
        }

        public void SwitchLanguage(Localization.PseudoLanguage langCode)
        {
            // The new language is applied through InitLang; this screen's label follows through
            // its OnLanguageChanged subscription.
            localization.InitLang(langCode);
        }

        private void OnEnable()
        {
            base.OnEnable();
            // The ads manager can be absent, so the banner is hidden only when one exists.
            if (Boot.AdsManager != null)
            {
                Boot.AdsManager.HideBanner();
            }
        }
    }
}
