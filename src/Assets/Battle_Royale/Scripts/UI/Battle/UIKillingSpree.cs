/*
 * Shows the local player's kill-streak marker. Each kill raises a counter, hides both icons, and
 * shows a 1, 2 or 3-plus kill icon, plus a headshot icon when the kill is flagged as one. The
 * first kill of a streak starts an 8 second countdown that zeroes the counter when it ends; later
 * kills do not extend it. Each icon deactivates and resets itself when its own fade completes, and
 * Reset hides both icons, zeroes the count and stops the countdown.
 */
using System.Collections;
using Battle_Royale;
using UnityEngine;

namespace Assets.Battle_Royale.Scripts.UI.Battle
{
    public class UIKillingSpree : MonoBehaviour
    {
        private float killingCountdownTime = 8f;

        [SerializeField] private FadeKillIcon _killNumber;
        [SerializeField] private FadeKillIcon _specialKill;
        [SerializeField] private Sprite _1kill;
        [SerializeField] private Sprite _2kill;
        [SerializeField] private Sprite _3kill;
        [SerializeField] private Sprite _headshot;

        private int _kills;

        private Coroutine _killingCountdownCoroutine;

        public void OnKill(bool isHeadshot)
        {
            AddKill();
            // Hiding first kills both icons' running fades, so an earlier icon's completion
            // callback cannot fire later and hide the new one.
            HideAll();
            if (_kills == 1)
            {
                SetupKillNumber("kill_marker_1kill", _1kill);
            }
            else if (_kills == 2)
            {
                SetupKillNumber("kill_marker_2kill", _2kill);
            }
            else if (_kills >= 3)
            {
                // Four or more kills inside the window keep showing the three-kill marker.
                SetupKillNumber("kill_marker_3kill", _3kill);
            }
            if (isHeadshot)
            {
                _specialKill.Setup(Boot.Localization.Get("kill_marker_headshot"), _headshot, delegate ()
                {
                    _specialKill.gameObject.SetActive(false);
                    _specialKill.Reset();
                });
            }
        }

        private void SetupKillNumber(string killTextLocalizationKey, Sprite icon)
        {
            _killNumber.Setup(Boot.Localization.Get(killTextLocalizationKey), icon, delegate ()
            {
                _killNumber.gameObject.SetActive(false);
                _killNumber.Reset();
            });
        }

        public void Reset()
        {
            HideAll();
            _kills = 0;
            if (_killingCountdownCoroutine != null)
            {
                StopCoroutine(_killingCountdownCoroutine);
                // Clearing the handle lets the next kill start a new countdown.
                _killingCountdownCoroutine = null;
            }
        }

        private void HideAll()
        {
            _killNumber.gameObject.SetActive(false);
            _killNumber.Reset();
            _specialKill.gameObject.SetActive(false);
            _specialKill.Reset();
        }

        private void AddKill()
        {
            if (_killingCountdownCoroutine == null)
            {
                _killingCountdownCoroutine = StartCoroutine(KillingCountdownCoroutine(killingCountdownTime));
            }
            _kills++;
        }

        private IEnumerator KillingCountdownCoroutine(float time)
        {
            var wait = new WaitForSeconds(time);
            yield return wait;
            _kills = 0;
            _killingCountdownCoroutine = null;
        }
    }
}
