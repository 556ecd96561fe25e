/*
 * Pause panel holding a sensitivity slider and three option pickers, for music, control scheme and
 * graphics quality, all bound to Settings.Inst values. Awake runs OnInit, which builds the option
 * arrays, binds the slider, subscribes to language changes and initialises each picker from the
 * stored settings. Awake then runs UpdateState, which also runs on enable and on show so the
 * controls match settings changed elsewhere. Picking an option runs its onSelected, which writes
 * the setting; a quality change also calls Boot.QualityManager. SetPaused only toggles the pause
 * object.
 */
using Assets.Battle_Royale.Scripts.UI.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Battle_Royale
{
    public class UIPause : BaseUI
    {
        [SerializeField]
        protected ButtonAdvanced btnPause;

        [SerializeField]
        protected GameObject pauseObj;

        [SerializeField]
        protected ButtonAdvanced btnUnpause;

        [SerializeField]
        protected Slider sliderSens;

        [SerializeField]
        protected SelectOptionView _musicSettings;

        [SerializeField]
        protected SelectOptionView _controlsSettings;

        [SerializeField]
        protected SelectOptionView _qualitySettings;

        /// <summary>
        /// Built by InitOptions. Each array is indexed by the stored setting value, so an option's
        /// position must equal the value it writes.
        /// </summary>
        private Option[] _qualityOptions;
        private Option[] _controlsOptions;
        private Option[] _musicOptions;

        [SerializeField]
        protected ButtonAdvanced btnQuit;

        [Header("Localization")]

        [SerializeField]
        protected Text labelSensitivity;

        [SerializeField]
        protected Text labelController;

        [SerializeField]
        protected Text labelSettings;

        [SerializeField]
        protected Text labelQuality;

        [SerializeField]
        protected Text labelMusic;

        protected Localization localization;

        [SerializeField]
        protected Text btnQuitText;

        protected SettingVar sensitivityVar;

        public ButtonAdvanced BtnPause
        {
            get { return btnPause; }
        }

        public ButtonAdvanced BtnUnpause
        {
            get { return btnUnpause; }
        }

        public ButtonAdvanced BtnQuit
        {
            get { return btnQuit; }
        }

        /// <summary>
        /// OnInit must run before UpdateState, because UpdateState reads sensitivityVar and the
        /// option arrays that OnInit creates.
        /// </summary>
        private void Awake()
        {
            OnInit();
            UpdateState();
        }

        protected virtual void OnEnable()
        {
            UpdateState();
        }

        public virtual void InitLocalization()
        {
            labelSensitivity.text = localization.Get("labelSensitivity");
            labelController.text = localization.Get("labelController");
            if (btnQuitText != null)
            {
                btnQuitText.text = localization.Get("btnQuitText");
            }
            labelQuality.text = localization.Get("quality");
            labelSettings.text = localization.Get("labelSettings");
            labelMusic.text = localization.Get("labelSettingsMusic");
        }

        /// <summary>
        /// Virtual so a subclass can extend setup; an override that skips this base call leaves the
        /// arrays and sensitivityVar unset for UpdateState.
        /// </summary>
        public virtual void OnInit()
        {
            InitOptions();
            sensitivityVar = Settings.Inst.Sensitivity;
            sliderSens.value = sensitivityVar.Float;
            // Slider values are clamped to 0 to 1 before storing, so 1.3 is saved as 1.
            sliderSens.onValueChanged.AddListener(
                delegate (float val)
                {
                    sensitivityVar.SetFloat(Mathf.Clamp01(val));
                });

            localization = Boot.Localization;
            localization.OnLanguageChanged += new Localization.LocalizationHandler(InitLocalization);

            // Music is stored as a bool: true maps to the first option and false to the second.
            _musicSettings.Init(localization, _musicOptions, Settings.Inst.MusicActive.Bool ? _musicOptions[0] : _musicOptions[1]);
            // The stored controller and quality ints are used directly as array indexes, so they
            // must stay within 0 to 1 and 0 to 2.
            _controlsSettings.Init(localization, _controlsOptions, _controlsOptions[Settings.Inst.Controller.Int]);
            _qualitySettings.Init(localization, _qualityOptions, _qualityOptions[Settings.Inst.Quality.Int]);
        }

        /// <summary>
        /// Ids start at 0 and match array positions. Each onSelected writes its own constant, so
        /// the stored value does not come from the id field.
        /// </summary>
        private void InitOptions()
        {
            _qualityOptions = new Option[]{
                new Option()
                {
                    id = 0,
                    localizationKey = "low",
                    onSelected = () =>
                        {
                            UpdateQuality(0);
                        }
                },
                new Option()
                {
                    id = 1,
                    localizationKey = "medium",
                    onSelected = () =>
                    {
                        UpdateQuality(1);
                    }
                },
                new Option()
                {
                    id = 2,
                    localizationKey = "high",
                    onSelected = () =>
                    {
                        UpdateQuality(2);
                    }
                },
            };

            _controlsOptions = new Option[]{
                new Option()
                {
                    id = 0,
                    localizationKey = "labelClassic",
                    onSelected = () =>
                        {
                            Settings.Inst.Controller.SetInt(0);
                        }
                },
                new Option()
                {
                    id = 1,
                    localizationKey = "labelNew",
                    onSelected = () =>
                    {
                        Settings.Inst.Controller.SetInt(1);
                    }
                }
            };

            _musicOptions = new Option[]{
                new Option()
                {
                    id = 0,
                    localizationKey = "on",
                    onSelected = () =>
                    {
                        Debug.Log("turn on music");
                        Settings.Inst.MusicActive.SetBool(true);
                    }
                },
                new Option()
                {
                    id = 1,
                    localizationKey = "off",
                    onSelected = () =>
                    {
                        Debug.Log("turn off music");
                        Settings.Inst.MusicActive.SetBool(false);
                    }
                },
            };
        }

        /// <summary>
        /// Shared by the three quality options, each passing its own level from 0 to 2; the setting
        /// is stored before the quality manager updates.
        /// </summary>
        protected static void UpdateQuality(int value)
        {
            Settings.Inst.Quality.SetInt(value);
            Boot.QualityManager.UpdateQuality();
        }

        protected override void OnShow()
        {
            UpdateState();
        }

        /// <summary>
        /// Re-reads every stored setting into the controls. A null slider or sensitivityVar is
        /// logged first, but the reads below still run.
        /// </summary>
        public void UpdateState()
        {
            if (sliderSens == null)
            {
                Debug.LogError("sliderSens==null");
            }
            if (sensitivityVar == null)
            {
                Debug.LogError("sensitivityVar==null");
            }
            sliderSens.value = sensitivityVar.Float;
            _musicSettings.Setup(Settings.Inst.MusicActive.Bool ? _musicOptions[0] : _musicOptions[1]);
            _controlsSettings.Setup(_controlsOptions[Settings.Inst.Controller.Int]);
            _qualitySettings.Setup(_qualityOptions[Settings.Inst.Quality.Int]);
        }

        public void SetPaused(bool _paused)
        {
            pauseObj.SetActive(_paused);
        }
    }
}
