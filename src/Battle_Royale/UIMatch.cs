/*
 * Drives the in-match HUD: the target and victim counters, match text, clock, storm ring timer,
 * kill feed, and two minimaps. OnSpawn creates both minimaps as first children, hidden, and routes
 * their unpause buttons and btnMap to OnMapBtnClick. A click sets the map flag, and UpdateInput
 * moves it into MapPressed and clears it, so a caller polling once per frame sees each press once.
 * OnEnable and OnDisable reset the per-match state so each match starts with an empty ring time
 * and kill feed.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Battle_Royale.Scripts.UI.Battle;

namespace Battle_Royale
{
	public class UIMatch : BaseUI
	{
		[SerializeField] private ButtonAdvanced btnMap;
		[SerializeField] private Text textTargets;
		[SerializeField] private Text textVictims;
        [SerializeField] private Text textMatch;
		[SerializeField] private Text textTimer;

        [SerializeField] private GameObject _ringTimerHolder;
        [SerializeField] private Text _ringTimerText;
        [SerializeField] private Text _ringTime;
        [SerializeField] private KillsPanel _killsPanel;

        private Localization localization;
		/// <summary>
		/// Reused formatter with capacity 32, used for the integer counters.
		/// </summary>
		StringFast str = new StringFast(32);

		/// <summary>
		/// Set by the map button handler and consumed by UpdateInput.
		/// </summary>
		bool map;
        public bool MapPressed { get; private set; }

        UIMiniMap miniMap;
        UIMiniMap miniMapPripyat;


        bool _stormStarted = false;

        public void ShowRingTimer(bool show)
        {
            _ringTimerHolder.gameObject.SetActive(show);
        }

        /// <summary>
        /// Clears the ring time, turns off the map button, hides both minimaps and the ring timer,
        /// and resets and hides the kill panel.
        /// </summary>
        void OnDisable()
        {
            _ringTime.text = "";
            ActiveBtnMap(false);
            miniMap.SetEnabled(false);
            miniMapPripyat.SetEnabled(false);
            ShowRingTimer(false);
            _killsPanel.Reset();
            _killsPanel.gameObject.SetActive(false);
        }

        void OnEnable()
        {
            _ringTime.text = "";
            // Reset so the ring label reads "storm_shrinks_in" until SetStateTimer(true).
            _stormStarted = false;
            _killsPanel.gameObject.SetActive(true);
        }

        protected override void OnShow()
        {
            // In Group and Zombies modes the ring label is not refreshed on show.
            if(Boot.GameModeHandler.GameMode != GameMode.Group && Boot.GameModeHandler.GameMode != GameMode.Zombies)
            {
                InitLocalization();
            }
           
        }

        protected override void OnSpawn()
		{
            miniMap = Boot.Create<UIMiniMap>(transform);
            miniMap.transform.SetSiblingIndex(0);
            miniMap.SetEnabled(false);
            miniMap.BtnUnpause.OnDown += OnMapBtnClick;

            miniMapPripyat = Boot.Create<UIMiniMapPripyat>(transform);
            miniMapPripyat.transform.SetSiblingIndex(0);
            miniMapPripyat.SetEnabled(false);
            miniMapPripyat.BtnUnpause.OnDown += OnMapBtnClick;
            btnMap.OnDown += OnMapBtnClick;
            // The map button stays inactive until ActiveBtnMap(true).
            this.btnMap.enabled = false;
            SetTargets(0);
            SetVictims(0);
            SetMatch(string.Empty);
            this.localization = Boot.Localization;
            this.localization.OnLanguageChanged += InitLocalization;

            _ringTime.text = "";
        }

       

        void OnMapBtnClick(ButtonAdvanced btn)
        {
            map = true;
            // Only the exact name "Map_Battle" uses miniMap, and every other map uses
            // miniMapPripyat. The chosen minimap's visibility is toggled from its current
            // activeSelf before ActiveMap is called.
            if(Boot.Starter.mapBattleName == "Map_Battle")
            {
                miniMap.SetEnabled(!miniMap.gameObject.activeSelf);
                miniMap.ActiveMap();
            }
            else
            {
                miniMapPripyat.SetEnabled(!miniMapPripyat.gameObject.activeSelf);
                miniMapPripyat.ActiveMap();
            }

           
        }

        public void InitLocalization()
		{
            // Picks the label from the stored storm state so a language change keeps the same
            // phase.
            if(_stormStarted)
            {
                _ringTimerText.text = localization.Get("storm_shrinking");
            }
			else
			{
                _ringTimerText.text = localization.Get("storm_shrinks_in");
            }
            
        }

		/// <summary>
		/// In group modes the target counter shows allies and the victim counter shows enemies.
		/// </summary>
		public void SetGroup(int enemies, int allies)
		{
            textTargets.text = allies.ToString();
			textVictims.text = enemies.ToString();
		}

		public void SetTargets(int val)
		{
			textTargets.text = str.S(val).ToString();
		}

		public void SetVictims(int val)
		{
			textVictims.text = str.S(val).ToString();
		}

        public void SetMatch(string val)
        {
            textMatch.text = val;
        }

        public void SetTime(string val)
		{
			textTimer.text = val;
		}

		public void ActiveBtnMap(bool val)
		{
			btnMap.enabled = val;
		}

		/// <summary>
		/// Meant to be called once per frame. A press made since the last call becomes true here
		/// for exactly one call.
		/// </summary>
		public void UpdateInput()
		{
			MapPressed = map;
			map = false;
		}

        public void SetStateTimer(bool stste)
        {
            // Stored so InitLocalization picks the same key after a language change.
            _stormStarted = stste;
            if (_stormStarted)
            {
                _ringTimerText.text = localization.Get("storm_shrinking");
            }
            else
            {
                _ringTimerText.text = localization.Get("storm_shrinks_in");
            }
        }

        public void SetTimeTimer(int time)
        {
            _ringTime.text = Utils.FormatSeconds(time);
        }

        public void AddKillMessage(Player killer, Player victim, bool isHeadShot)
        {
            _killsPanel.AddKillMessage(killer, victim, isHeadShot);
        }
	}
}
