/*
 * Tracks win, kill and round counts as achievements. Init builds three parallel lists (step lists,
 * each list's last threshold, and the matching types) and creates one platform achievement object
 * per step. SetAchievements increments the profile counter for a type and updates the achievement
 * menu. SaveAchievements persists the profile only when a counter changed since the last save. All
 * three lists share indexes: a type's position in _types selects its steps, its limit and its slot
 * in the profile's achievements array.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Battle_Royale
{
    public class AchievementsController : SocialController
    {
        /// <summary>
        /// Keyed by step id; Dictionary.Add throws if two steps share an id.
        /// </summary>
        IDictionary<string, IAchievement> achievement = new Dictionary<string, IAchievement>();
        
        private List<List<AchievementData>> _steps;
        /// <summary>
        /// Each limit is the value of the last step in its list, so an empty step list makes Init
        /// throw.
        /// </summary>
        private List<int> _limits;
        private List<AchievementType> _types;
        private bool _achievementsChanged;

        /// <summary>
        /// Entries in the three lists must stay in the same order (0 wins, 1 kills, 2 rounds),
        /// because that index also selects the profile's achievements slot.
        /// </summary>
        public override void Init()
        {
            base.Init();

            List<AchievementData> killAchievementSteps = Boot.Data.Game.killAchievementSteps;
            List<AchievementData> winsAchievementSteps = Boot.Data.Game.winsAchievementSteps;
            List<AchievementData> roundsAchievementSteps = Boot.Data.Game.roundsAchievementSteps;
            _limits = new List<int>
            {
                winsAchievementSteps[winsAchievementSteps.Count-1].value,
                killAchievementSteps[killAchievementSteps.Count-1].value,
                roundsAchievementSteps[roundsAchievementSteps.Count-1].value,
            };

            _steps = new List<List<AchievementData>>
            {
                winsAchievementSteps,
                killAchievementSteps,
                roundsAchievementSteps
            };

            _types = new List<AchievementType>
            {
                AchievementType.Wins,
                AchievementType.Kills,
                AchievementType.Rounds
            };

            for (int i = 0; i < _steps.Count; i++)
            {
                for (int j = 0; j < _steps[i].Count; j++)
                {
                    IAchievement ach = Social.CreateAchievement();
                    ach.id = _steps[i][j].id;
                    this.achievement.Add(ach.id, ach);
                }
            }
        }

        /// <summary>
        /// Requests a save only if SetAchievements ran since the last call, and then resets the
        /// flag.
        /// </summary>
        public void SaveAchievements()
        {
            if (_achievementsChanged)
            {
                Boot.Data.Profile.SaveRequest();
            }

            _achievementsChanged = false;
        }   

        /// <summary>
        /// Returns the first step whose value is at least val, or null when val exceeds every step.
        /// With step values 10, 50 and 100, a val of 30 returns the 50 step.
        /// </summary>
        private AchievementData AchievementLevel(AchievementType type, int val)
        {
            var index = _types.IndexOf(type);
            for (int i = 0; i < _steps[index].Count; i++)
            {
                if (val <= _steps[index][i].value)
                    return _steps[index][i];
            }

            return null;
        }

        /// <summary>
        /// The pre-increment both stores and forwards the new count: a stored 4 becomes 5, and 5 is
        /// sent to the menu.
        /// </summary>
        public void SetAchievements(AchievementType type)
        {
            var index = _types.IndexOf(type);
            var val = Boot.Data.Profile.achievements[index];
            Boot.Data.Profile.achievements[index] = ++val;
            _achievementsChanged = true;

            Boot.Get<UIAchievementMenu>().SetProgress(type, val);
        }
        
        /// <summary>
        /// The indexer throws KeyNotFoundException for any id that Init did not create.
        /// </summary>
        IAchievement getAchievement(string id)
        {
            return achievement[id];
        }

        private void onReportProgressComplete(bool success)
        {
            Debug.Log("onProcessAuthentication: " + success);
        } 
    }
}
