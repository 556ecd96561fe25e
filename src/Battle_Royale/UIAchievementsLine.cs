/*
 * One achievement row. It reads its type's threshold list from game data and labels each level
 * marker with its threshold. On progress it colours reached levels white and the rest black. The
 * level is the index of the first threshold not yet reached. The bar and the "points/threshold"
 * text measure against that threshold, or against the last one once all are passed. The title is
 * rebuilt from the level's localized format on every progress update and on language change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Battle_Royale
{
    public class UIAchievementsLine : MonoBehaviour
    {
        public AchievementType type;
        [SerializeField]
        List<UIAchievementsLvl> _lvls;
        [SerializeField]
        Image _progress;
        [SerializeField]
        Text _progressText;
        [SerializeField]
        Text _achievementTitle;
        List<AchievementData> _data;
        private Localization localization;

        int _lvl;

        public void Init()
        {
            localization = Boot.Localization;
            localization.OnLanguageChanged += InitLoclalization;

            // _lvls needs at least as many entries as the type has thresholds, since marker i gets
            // the label for threshold i.
            _data = Boot.Data.Game.AchievementsData[type];
            for (int i = 0; i < _data.Count; i++)
            {
                _lvls[i].points.text = _data[i].value.ToString();
            }
        }

        private void InitLoclalization()
        {
            SetAchievementUiData(_lvl);
        }

        public void SetProgress(int points)
        {
            int lvl = GetLvl(points);
            Debug.Log(type + " // " + lvl);
            for (int i = 0; i < _lvls.Count; i++)
            {
                if (lvl > i)
                {
                    _lvls[i].image.color = Color.white;
                }
                else
                {
                    _lvls[i].image.color = Color.black;
                }
            }

            // GetLvl returns _data.Count when every threshold is passed, so this clamps to the
            // last index. With thresholds 10, 50 and 100 and 120 points, lvl 3 lights all three
            // markers and then becomes 2, so the text reads 120/100.
            if (lvl == _data.Count)
            {
                lvl--;
            }
            _lvl = lvl;
            _progress.fillAmount = (float)points / (float)_data[lvl].value;
            _progressText.text = string.Format("{0}/{1}",points, _data[lvl].value);
        }

        /// <summary>
        /// Also refreshes the title for the level it finds, which is why SetProgress always updates
        /// the title text.
        /// </summary>
        private int GetLvl(int points)
        {
            for (int i = 0; i < _data.Count; i++)
            {
                if (points < _data[i].value)
                {
                    SetAchievementUiData(i);
                    return i;
                }
            }
            SetAchievementUiData(_data.Count);
            return _data.Count;
        }

        /// <summary>
        /// The same clamp as in SetProgress, so the "all passed" level reuses the last level's
        /// title format and threshold.
        /// </summary>
        private void SetAchievementUiData(int lvl)
        {
            if (lvl == _data.Count)
            {
                lvl--;
            }
            _achievementTitle.text = string.Format(localization.Get(_lvls[lvl].achievementTitleLocId),
                _data[lvl].value.ToString());
        }


        [System.Serializable]
        class UIAchievementsLvl
        {
            public Image image;
            public Text points;
            public string achievementTitleLocId;
        }
    }
}
