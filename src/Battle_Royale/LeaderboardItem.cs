/*
 * Fills one leaderboard row's text fields from a LeaderboardData entry, or clears them so the row
 * can be shown empty.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Battle_Royale
{
    public class LeaderboardItem : MonoBehaviour
    {
        [SerializeField]
        private Text playerName;

        [SerializeField]
        private Text delimeter;

        [SerializeField]
        private Text playerRate;

        [SerializeField]
        private Text playerPosition;

        /// <summary>
        /// A null entry leaves the current texts unchanged. An empty name is replaced with the
        /// placeholder "Name" on the data object itself, so the caller's entry is changed too.
        /// </summary>
        public void SetData (LeaderboardData data)
        {
            if (data != null)
            {
                if (string.IsNullOrEmpty(data.name))
                {
                    data.name = "Name";
                }

                playerName.text = data.name;
                playerRate.text = data.rate;
                playerPosition.text = data.position;
            }
        }

        public void Reset()
        {
            playerName.text = string.Empty;
            playerRate.text = string.Empty;
            playerPosition.text = string.Empty;
        }
    }
}
