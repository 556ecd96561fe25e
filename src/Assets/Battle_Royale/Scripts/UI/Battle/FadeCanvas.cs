/*
 * A pooled canvas group that jumps to full opacity and fades to transparent, then invokes a
 * callback. The fade starts either at once or after a delay run as a coroutine. Reset kills the
 * tween and stops a pending delay, and despawning calls Reset, so a reused instance does not keep
 * fading or fire an old callback.
 */
using DG.Tweening;
using UnityEngine;

namespace Assets.Battle_Royale.Scripts.UI.Battle
{
    public class FadeCanvas : BaseObj
    {
        [SerializeField] private CanvasGroup _canvasGroup;
        [SerializeField] protected float _fadeTime = 2f;
        [SerializeField] protected float _fadeDelay;

        private Tweener _tweener;
        public System.DateTime appearTime;
        protected Coroutine _fadeDelayCoroutine;

        public void StartFade(TweenCallback onFade)
        {
            StartFade(_fadeTime, _fadeDelay, onFade);
        }

        public void StartFade(float fadeTime, float fadeDelay, TweenCallback onFade)
        {
            _canvasGroup.alpha = 1;
            // appearTime records when the latest fade began; KillsPanel sorts by it to find its
            // oldest message.
            appearTime = System.DateTime.Now;
            if (fadeDelay > 0)
            {
                _fadeDelayCoroutine = StartCoroutine(DelayFade(fadeTime, onFade, fadeDelay));
            }
            else
            {
                // A zero or negative delay starts the tween immediately without a coroutine.
                _tweener = _canvasGroup.DOFade(0, fadeTime).OnComplete(onFade);
            }
        }

        public virtual void Reset()
        {
            if (_tweener != null)
            {
                _tweener.Kill();
            }
            if (_fadeDelayCoroutine != null)
            {
                StopCoroutine(_fadeDelayCoroutine);
            }
        }

        protected override void OnDespawn()
        {
            base.OnDespawn();
            Reset();
        }

        private System.Collections.IEnumerator DelayFade(float fadeTime, TweenCallback onFade, float delay)
        {
            yield return new WaitForSeconds(delay);
            _tweener = _canvasGroup.DOFade(0, fadeTime).OnComplete(onFade);
        }
    }
}
