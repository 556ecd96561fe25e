/*
 * Moves a transform along a single DOTween jump arc to a target point. The point is either given
 * explicitly or picked at random within the serialized distance, duration and power ranges.
 * Disabling the component kills the running jump, and enabling it can start a random one.
 */
using DG.Tweening;
using UnityEngine;

namespace Assets.Battle_Royale.Scripts.UI.Battle
{
    public class UIJumpMove : MonoBehaviour
    {
        [SerializeField] private Transform _transformToMove;
        [SerializeField] private float _minDistance = 1f;
        [SerializeField] private float _maxDistance = 3f;
        [SerializeField] private float _powerOfJumpRange = 2f;
        [SerializeField] private float _minDuration = 1f;
        [SerializeField] private float _maxDuration = 3f;
        [SerializeField] private bool _moveOnEnable;
        
        private Sequence _moveTween;

        public void StartMove(Vector2 endPosition, float power, float duration)
        {
            _moveTween = _transformToMove.DOJump(endPosition, power, 1, duration);
        }

        public void StartRandomJump()
        {
            // Each axis is drawn separately from -1 to 1 and the vector is not normalized. Along a
            // diagonal, the offset can therefore reach about 1.41 times the drawn distance.
            var randomDirection = new Vector2(Random.Range(-1f, 1f),Random.Range(-1f, 1f));
            var randomDistance = Random.Range(_minDistance, _maxDistance);
            var randomDuration = Random.Range(_minDuration, _maxDuration);
            // Power is drawn between half the range and the full range; with the default of 2,
            // that is between 1 and 2.
            var randomJumpPower = Random.Range(_powerOfJumpRange / 2f, _powerOfJumpRange);
            var targetPosition = new Vector2(_transformToMove.position.x, _transformToMove.position.y) + randomDirection * randomDistance;
            StartMove(targetPosition, randomJumpPower, randomDuration);
        }

        public void Stop()
        {
            if (_moveTween != null)
            {
                _moveTween.Kill();
            }
        }

        private void OnEnable()
        {
            if (_moveOnEnable)
            {
                StartRandomJump();
            }
        }

        private void OnDisable()
        {
            Stop();
        }
    }
}
