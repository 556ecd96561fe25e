/*
 * Turns drag input on this UI area into a per-frame rotation value and adds a screen-space pull
 * toward a damageable target under the crosshair. StartAiming runs a coroutine that raycasts from
 * the camera every frame and stores the target. It raises targetStatusChanged when a target is
 * gained or lost, and that lowers or restores sensitivity. LateUpdate combines the frame's drag
 * with any AddDrag input and scales it. It adds the pull when the last raycast found a target
 * while a drag was active.
 */
namespace Battle_Royale
{
    using Assets.Battle_Royale.Scripts.Weapon;
    using System;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.EventSystems;

    public class UIRotate : BaseUI, IBeginDragHandler, IEventSystemHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Only colliders on these layers are tested by the crosshair raycast in FindTarget.
        /// </summary>
        [SerializeField] private LayerMask _layersToAim;
        /// <summary>
        /// Upper scale for rotation; the sensitivity value is clamped to 0..1 and multiplied by
        /// this.
        /// </summary>
        [SerializeField] private float maxSens = 1f;
        /// <summary>
        /// Factor applied to the sensitivity setting while a target is held, e.g. a setting of 0.8
        /// becomes 0.56 with the default 0.7.
        /// </summary>
        [SerializeField] private float _sensMultiplierWhenHaveAimTarget = 0.7f;
        /// <summary>
        /// Pull strength per second toward the target's screen position when auto-aiming.
        /// </summary>
        [SerializeField] private float _autoAimAttraction = 6f;
        private readonly RaycastHit[] _hits = new RaycastHit[8];
        private RectTransform rectTransform;
        private Vector3 prev;
        private Vector2 drag;
        private Vector2 rotate;
        private Vector2 addDrag;
        private Vector3 targetPrev = Vector3.zero;
        private Vector3 characterPosition = Vector3.zero;
        private SettingVar sensVar;
        private IDamageable _target;
        private Vector3 lastTargetHitPointDirection;
        private bool canAutoAim;
        private Coroutine _aimCoroutine;
        private RaycastHit _hit;
        private IAttacker _attacker;
        private bool _isAutoAiming;
        private float _currentSens;
        private UnityCamera _mainCamera;
        private Vector3 _screenCenter;
        /// <summary>
        /// Raised with true when a target is first acquired and false when it is lost; OnSpawn
        /// subscribes UpdateSens, and FindTarget and ResetTargets invoke it without a null check,
        /// so they rely on OnSpawn having run.
        /// </summary>
        public Action<bool> targetStatusChanged;
        private bool _isInABattle;
        private Vector3 _pos = Vector3.zero;
        private Vector3 _screenPointTarget;
        private Vector3 _dir;

        public Vector2 Rotate => rotate;

        public void AddDrag(Vector2 val)
        {
            // Extra input accumulates until the next LateUpdate consumes and clears it.
            addDrag += val;
        }

        public bool HaveATarget => _target != null;

        protected override void OnSpawn()
        {
            rectTransform = transform as RectTransform;
            sensVar = Settings.Inst.Sensitivity;
            // A change to the sensitivity setting recomputes _currentSens for the current target
            // state.
            sensVar.OnChanged += () => UpdateSens(HaveATarget);
            targetStatusChanged += UpdateSens;
            UpdateSens(false);
        }

        private void OnEnable()
        {
            // Re-enabling resumes the aim loop for the attacker kept from the last StartAiming.
            if (_attacker != null)
            {
                StartAiming(_attacker);
            }
        }

        public void StartAiming(IAttacker attacker)
        {
            if (_aimCoroutine != null)
            {
                StopCoroutine(_aimCoroutine);
            }

            _attacker = attacker;
            _mainCamera = Boot.CamMain;
            // The screen centre is cached here and compared with the target's screen point in
            // LateUpdate.
            _screenCenter = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            _aimCoroutine = StartCoroutine(AimCoroutine());
        }

        public void StopAiming()
        {
            if (_aimCoroutine != null)
            {
                StopCoroutine(_aimCoroutine);
                _attacker = null;
            }

            // Clears the target even when no coroutine was running, raising
            // targetStatusChanged(false) if one was held.
            ResetTargets();
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            canAutoAim = true;
            drag = Vector2.zero;
        }

        public void OnDrag(PointerEventData eventData)
        {
            canAutoAim = true;
            // Only the latest delta is kept; LateUpdate reads and clears it each frame.
            drag = eventData.delta;
        }

        public bool CanAim()
        {
            return Boot.NetGame.SelfPlayer != null && Boot.NetGame.SelfPlayer.Character != null && Boot.NetGame.SelfPlayer.Character.Landed && Boot.NetGame.SelfPlayer.Character.Weapon != null && Boot.NetGame.SelfPlayer.Character.Weapon.CurrentWeapon != null;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            // With this false, the next FindTarget turns auto-aim off while keeping the target.
            canAutoAim = false;
            drag = Vector2.zero;
        }

        public void LateUpdate()
        {
            // Example: drag (10, 0), maxSens 1 and _currentSens 0.56 give rotate (5.6, 0).
            rotate = (drag + addDrag) * maxSens * Mathf.Clamp01(_currentSens);
            addDrag = Vector2.zero;
            drag = Vector2.zero;
            _dir = Vector3.zero;
            // _isAutoAiming is only set true in FindTarget right after _target is assigned, and
            // ResetTargets clears both together.
            if (_isAutoAiming)
            {
                _screenPointTarget = _mainCamera.Cam.WorldToScreenPoint(_target.AimPoint);
                _dir = (_screenPointTarget - _screenCenter).normalized;
                // The normalized offset is scaled by frame time, e.g. a target straight to the
                // right with deltaTime 0.02 and attraction 6 adds 0.12 to rotate.x.
                rotate = new Vector2(rotate.x + _dir.x * Time.deltaTime * _autoAimAttraction, rotate.y + _dir.y * Time.deltaTime * _autoAimAttraction);

            }
        }

        public void ResetTargets()
        {
            if (_target != null)
            {
                targetStatusChanged(false);
            }
            _target = null;
            _isAutoAiming = false;
        }

        private IEnumerator AimCoroutine()
        {
            while (true)
            {
                FindTarget();
                yield return null;
            }
        }

        private void FindTarget()
        {
            // The ray starts one unit ahead of the camera along its forward axis, reaches up to
            // 10000 units and ignores triggers.
            if (Physics.Raycast(_mainCamera.transform.position + _mainCamera.transform.forward, _mainCamera.transform.forward, out _hit, 10000f, _layersToAim, QueryTriggerInteraction.Ignore))
            {
                if (_hit.collider == null)
                {
                    ResetTargets();
                    return;
                }
                IDamageable damageable = _hit.collider.GetComponent<IDamageable>();

                // A hit that is not damageable, or that this attacker may not damage, counts as no
                // target.
                if (damageable == null || !damageable.CanBeDamaged(_attacker))
                {
                    ResetTargets();
                    return;
                }

                // The true event fires only on the change from no target to a target, not when
                // switching between targets.
                if (_target == null)
                {
                    targetStatusChanged(true);
                }
                _target = damageable;

                if (!canAutoAim)
                {
                    _isAutoAiming = false;
                    return;
                }

                _isAutoAiming = true;
            }
            else
            {
                ResetTargets();
            }
        }

        private void UpdateSens(bool haveTarget)
        {
            if (haveTarget)
            {
                _currentSens = sensVar.Float * _sensMultiplierWhenHaveAimTarget;
            }
            else
            {
                _currentSens = sensVar.Float;
            }
        }
    }
}
