/*
 * Daily-reward popup. ShowOnStart opens it when the current Unix time in seconds exceeds the time
 * stored in the profile's daily record, which is parsed as an invariant-culture number. Each show
 * redraws the day tiles: days before the profile's current day are marked collected, and the
 * current day becomes collectable once the stored time has passed. Later days are locked, and the
 * collect button follows the same time check. Collecting grants the game data's reward for the
 * current day and closes the popup. A click on the background also closes it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace Battle_Royale
{
    public class UIDaily : BaseUI
    {
        [SerializeField]
        Text _title;
        [SerializeField]
        Text _description;
        [SerializeField]
        List<UIDailyDay> _days;
        [SerializeField]
        ButtonAdvanced _btnCollect;
        [SerializeField]
        Text _btnCollectTxt;
        [SerializeField]
        ButtonAdvanced _bgClose;

        Localization _localization;

        protected override void OnSpawn()
        {
            base.OnSpawn();
            _localization = Boot.Localization;
            _localization.OnLanguageChanged += OnUpdateLocalization;

            _btnCollect.OnClick += (ButtonAdvanced) =>
            {
                GetDailyBonus(Boot.Data.Profile.daily.day);
            };

            _bgClose.OnClick += (ButtonAdvanced) =>
            {
                SetEnabled(false);
            };
        }

        protected override void OnShow()
        {
            base.OnShow();
            Init();
        }

        public bool ShowOnStart()
        {
            // Seconds since the Unix epoch in UTC, the same scale as the stored time.
            double newTime = (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
            double time = Convert.ToDouble(Boot.Data.Profile.daily.time, System.Globalization.CultureInfo.InvariantCulture);
            if (newTime > time)
            {
                SetEnabled(true);
                return true;
            }
            return false;
        }

        void Init()
        {
            SetDay(Boot.Data.Profile.daily.day, Convert.ToDouble(Boot.Data.Profile.daily.time, System.Globalization.CultureInfo.InvariantCulture));
        }

        void SetDay(int day, double time)
        {
            double newTime = (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
            if (newTime < time)
            {
                _btnCollect.gameObject.SetActive(false);
            }
            else
            {
                _btnCollect.gameObject.SetActive(true);
            }
            var days = Boot.Data.Game.dailyRewards;
            // _days must not outnumber the dailyRewards entries, because tile i reads reward i.
            for (int i = 0; i < _days.Count; i++)
            {
                _days[i].SetDescription(days[i].value);
                // Example: day 2 with the stored time not yet reached. Tiles 0 and 1 show
                // collected with a check, tile 2 shows the collected look without a check, tiles 3
                // and later are locked, and the collect button is hidden.
                if (i < day)
                {
                    _days[i].SetBefore();
                }
                else if (i == day)
                {
                    if (newTime < time)
                    { 
                        _days[i].SetBefore(false);
                    }
                    else
                    {
                        _days[i].SetNow();
                    }
                }
                else if (i > day)
                {
                    _days[i].SetAfter();
                }
            }
        }

        private void GetDailyBonus(int day)
        {
            // Uses the day read at click time, the same day that was highlighted as collectable.
            Boot.Data.Game.dailyRewards[day].Get();
            SetEnabled(false);
        }

        void OnUpdateLocalization()
        {
            _title.text = _localization.Get("daily_title");
            _description.text = _localization.Get("daile_description");
            _btnCollectTxt.text = _localization.Get("collect");
        }
    }
}
