/*
 * Screen that lists achievement lines and fills each with the player's saved progress. On spawn it
 * caches the localization service, hooks the title refresh to language changes, initialises every
 * line, and then pushes the profile's progress into the lines. Progress from the profile is
 * matched to lines by index. SetProgress by type instead updates every line whose type matches.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Battle_Royale
{
    public class UIAchievementMenu : BaseUI
    {
        [SerializeField]
        List<UIAchievementsLine> _lines;
        [SerializeField]
        Text _title;

        Localization localization;

        protected override void OnSpawn()
        {
            base.OnSpawn();
            localization = Boot.Localization;
            localization.OnLanguageChanged += InitLocalization;
            for (int i = 0; i < _lines.Count; i++)
            {
                _lines[i].Init();
            }
            UpdateAchievments();
        }

        private void InitLocalization()
        {
            _title.text = localization.Get("achievements");
        }

        public void SetProgress(AchievementType type, int points)
        {
            for (int i = 0; i < _lines.Count; i++)
            {
                if (_lines[i].type == type)
                {
                    _lines[i].SetProgress(points);
                }
            }
        }

        public void SetProgress(int index, int points)
        {
            _lines[index].SetProgress(points);
        }

        public void UpdateAchievments()
        {
            // Profile entry i drives line i, so the profile's achievement list must not be longer
            // than _lines.
            for (int i = 0; i < Boot.Data.Profile.achievements.Count; i++)
            {
                SetProgress(i, Boot.Data.Profile.achievements[i]);
            }
        }
        private void OnEnable()
        {
            if (Boot.AdsManager != null)
                Boot.AdsManager.HideBanner();
        }
    }
}
