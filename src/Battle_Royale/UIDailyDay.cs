/*
 * One tile of the daily-reward strip, set to exactly one of three states. Each setter activates
 * only its own marker object. The icon is black for future days and white otherwise. The check
 * mark shows only in the past state with withCheck true.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Battle_Royale
{
    public class UIDailyDay : MonoBehaviour
    {
        [SerializeField]
        Image _icon;
        [SerializeField]
        GameObject _now;
        [SerializeField]
        GameObject _before;
        [SerializeField]
        GameObject _after;
        [SerializeField]
        GameObject _beforeCheck;

        [SerializeField]
        Text _description;

        public void SetDescription(int val)
        {
            _description.text = val.ToString();
        }

        public void SetAfter()
        {
            _now.SetActive(false);
            _after.SetActive(true);
            _before.gameObject.SetActive(false);
            _icon.color = new Color(0, 0, 0, 1);
            _beforeCheck.SetActive(false);
        }
        public void SetNow()
        {
            _now.SetActive(true);
            _after.SetActive(false);
            _before.gameObject.SetActive(false);
            _icon.color = new Color(1, 1, 1, 1);
            _beforeCheck.SetActive(false);
        }
        /// <summary>
        /// UIDaily passes false for the current day while its time has not yet come, which gives
        /// the past look without the check.
        /// </summary>
        public void SetBefore(bool withCheck = true)
        {
            _now.SetActive(false);
            _after.SetActive(false);
            _before.gameObject.SetActive(true);
            _icon.color = new Color(1, 1, 1, 1);
            _beforeCheck.SetActive(withCheck);
        }
    }
}
