/*
 * Plays a timed hack animation: a progress bar fills over the given time, and on failure a fail
 * marker shows for one second before the callback runs. StartHack starts ProcessHack and keeps its
 * handle in _current, so ResetHack can stop a run midway and reset the visuals.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Battle_Royale
{
	public class UIMenuHack : BaseUI
	{
		[SerializeField] private Image _progress;
		[SerializeField] private Transform _animatorFail;
        [SerializeField] private Animator _animatorProcess;

        Coroutine _current = null;

        public void StartHack(bool isSuccess, float time, Action animationDone)
		{
            _current = StartCoroutine(ProcessHack(isSuccess, time, animationDone));
        }

		protected override void OnSpawn()
		{
            Reset();
		}

        public void InitLocalization()
        {
        }

        /// <summary>
        /// dt is the elapsed time divided by _time, so with _time 2 the bar is half full after 1
        /// second. The loop ends on the first frame where dt reaches 1.
        /// </summary>
        private IEnumerator ProcessHack(bool isSuccess, float _time, Action animationDone)
        {
            if (_animatorFail != null)
            {
                _animatorFail.gameObject.SetActive(false);
            }

            if (_animatorProcess != null)
            {
                _animatorProcess.enabled = true;
            }

            float time = Time.time;
            float dt = 0;
            while (dt < 1)
            {
                dt = (Time.time - time) / _time;

                if(_progress != null)
                _progress.fillAmount = dt;
                yield return null;
            }

            if(!isSuccess)
            {
                if (_animatorFail != null)
                {
                    _animatorFail.gameObject.SetActive(true);
                }

                // The fail marker stays visible for one second, then is hidden.
                yield return new WaitForSeconds(1);
                if (_animatorFail != null)
                {
                    _animatorFail.gameObject.SetActive(false);
                }
            }

            // Visuals are reset before animationDone runs, so the callback sees the idle state.
            Reset();
            if (animationDone != null)
                animationDone();

            _current = null;
        }

        /// <summary>
        /// Uses all three fields without null checks, so they must be assigned even though
        /// ProcessHack tolerates missing ones.
        /// </summary>
        private void Reset()
        {
            _progress.fillAmount = 0f;
            _animatorFail.gameObject.SetActive(false);
            _animatorProcess.enabled = false;
        }

        public void ResetHack()
        {
            // Does nothing when no run has been recorded.
            if (_current != null)
            {
                StopCoroutine(_current);
                Reset();
            }
        }
    }
}
