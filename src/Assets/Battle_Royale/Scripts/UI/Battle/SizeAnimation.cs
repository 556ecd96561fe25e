/*
 * Plays a scale tween on a chosen transform, from a start scale to an end scale. The parameterless
 * overload uses the serialized defaults, and it can also run automatically on enable. Disabling
 * the component kills the running tween, which leaves the scale wherever it stopped.
 */
using DG.Tweening;
using UnityEngine;

namespace Assets.Battle_Royale.Scripts.UI.Battle
{
    public class SizeAnimation : MonoBehaviour
    {
        [SerializeField] private Transform _transformToScale;
        [SerializeField] private Vector3 _startSize = new Vector3(1,1,1);
        [SerializeField] private Vector3 _endSize = new Vector3(1,1,1);
        [SerializeField] private float _duration = 1;
        [SerializeField] private bool _animateOnEnable;
        
        private Tweener _tweener;

        public void StartAnimation(Vector3 startSize, Vector3 endSize, float duration)
        {
            // A missing target is logged and skipped rather than throwing.
            if (_transformToScale == null)
            {
                Debug.LogError("no transform to scale");
                return;
            }
            // Stops a running tween and snaps to the start size first so that every replay begins
            // from the same scale.
            Stop();
            _transformToScale.localScale = startSize;
            _tweener = _transformToScale.DOScale(endSize, duration);
        }

        public void StartAnimation()
        {
            // Both sizes default to (1,1,1), so until they are changed in the inspector this
            // overload tweens to the same scale and nothing visibly changes.
            StartAnimation(_startSize, _endSize, _duration);
        }

        public void Stop()
        {
            if (_tweener != null)
            {
                _tweener.Kill();
            }
        }

        private void OnEnable()
        {
            if (_animateOnEnable)
            {
                StartAnimation();
            }
        }

        private void OnDisable()
        {
            Stop();
        }
    }
}
