/*
 * Drives a character's animation from game state. SetSkin spawns the skin model under this object,
 * caches the model's Animator, IK and hand transforms and clears the cached state; DisposeSkin,
 * also run on despawn, despawns the model and clears everything again. Most parameters go to the
 * model's Animator, while Speed_f and FP go to the Animator on this object. Weapon flags are set
 * through SetWeaponState, and UpdateSkin pushes direction, grounding, fire and reload to the
 * animator only when they differ from the last values sent. After SetDeath most setters return
 * early until SetSkin runs again.
 */
using UnityEngine;
using Assets.Battle_Royale.Scripts.Player;
using DG.Tweening;

namespace Battle_Royale
{
    public class CharSkin : BaseObj
    {
        public IKControl ikControl;
        public CharAudio charAudio;

        public override int PreSpawn { get { return 8; } }

        private SkinData skin;

        private ModelController _modelController;
        public ModelController ModelController { get { return _modelController; } }
        
        private Animator animatorView;
        public Animator Animator { get { return animatorView; } }
        private Animator animator;

        private Transform leftHand;
        public Transform LeftHand {get { return leftHand; }}
        private Transform gunHolder;
        public Transform GunHolder {get { return gunHolder; }}
        
        private bool shoot;
        public bool Shoot { get { return shoot; } }
        /// <summary>
        /// Only the flags change here; UpdateSkin forwards them to the animator on its next call.
        /// Any state other than Firing or Reload clears both.
        /// </summary>
        public void SetWeaponState(WeaponState state)
        {
            switch (state)
            {
                case WeaponState.Firing:
                    shoot = true;
                    reload = false;
                    break;
                case WeaponState.Reload:
                    shoot = false;
                    reload = true;
                    break;
                default:
                    shoot = false;
                    reload = false;
                    break;
            }
        }
        private bool avtoShoot;
        public bool AvtoShoot { get { return avtoShoot; } }
        public void SetAvtoShoot(bool val) { avtoShoot = val; }
        private bool reload;
        public bool Reload { get { return reload; } }
        /// <summary>
        /// Defaults to 1 when no skin is set.
        /// </summary>
        public float SpeedCoeff { get { return skin != null ? skin.speedBonus : 1f; } }
        protected override void OnDespawn()
        {
            DisposeSkin();
        }
        private void DisposeSkin()
        {
            // Without a skin there is no model to despawn, so repeated calls do nothing.
            if (skin == null)
            {
                return;
            }
            gunHolder = null;
            animator = null;
            Boot.Despawn(_modelController.gameObject);
            _modelController = null;

            skin = null;

            shoot = false;
            avtoShoot = false;
            reload = false;

            ResetStates();
        }

        /// <summary>
        /// Resetting the last-sent values to false and zero makes UpdateSkin resend any value that
        /// differs from them on its next call.
        /// </summary>
        private void ResetStates()
        {
            _lastGrounded = false;
            _lastJump = false;
            _lastX = 0f;
            _lastY = 0f;
            _lastReload = false;
            _lastAvtoShoot = false;
            _lastShoot = false;
        }

        public void SetParachuteFalling(bool val)
        {
            if (_dead)
            {
                return;
            }
            animatorView.SetBool(AnimHash.ParachuteFalling, val);
        }

        public ModelController SetSkin(SkinData _skin)
        {
            // Any previous model is despawned before the new prefab is spawned as a child of this
            // transform.
            DisposeSkin();
            skin = _skin;
            _modelController = Boot.Spawn(transform, skin.prefab, false).GetComponent<ModelController>();
            
            // Both this object and the model are reset to their parent's origin and rotation.
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;

            _modelController.transform.localPosition = Vector3.zero;
            _modelController.transform.localRotation = Quaternion.identity;

            var switchPerson = _modelController.GetComponent<SwitchPersonView>();
            if (switchPerson != null)
            {
                switchPerson.ThirdPerson();
            }

            animatorView = _modelController.GetComponent<Animator>();
            // This Animator on the skin object itself is separate from animatorView on the model.
            animator = GetComponent<Animator>();
            
            ikControl = animatorView.GetComponent<IKControl>();

            animatorView.applyRootMotion = false;
            
            leftHand = switchPerson.LeftHand;
            gunHolder = switchPerson.GunHolder;

            ResetStates();
            _dead = false;
            return _modelController;
        }

        public void SetEmodji(EmodjiData _emodji)
        {
            // The id is written between the cancel and play triggers; this method has no death
            // check.
            animatorView.SetTrigger("Cancel_Emodji");
            animatorView.SetInteger("Emodji_Id", _emodji.identifier.id);
            animatorView.SetTrigger("Emodji");
        }

        public void SetDirection(float x, float y)
        {
            if (_dead)
            {
                return;
            }
            // The horizontal input is sent negated: x = 0.5 becomes -0.5.
            animatorView.SetFloat(AnimHash.Horizontal, -x);
            animatorView.SetFloat(AnimHash.Vertical, y);
        }

        public void SetSpeed(float speed)
        {
            animator.SetFloat("Speed_f", speed);
        }

        public void SetFP(bool val)
        {
            if (_dead)
            {
                return;
            }
            animator.SetBool("FP", val);
        }
        public void SetLobby(bool val)
        {
            if (_dead || animatorView == null)
            {
                return;
            }
            animatorView.SetBool(AnimHash.LobbyIdle, val);
        }
        public void SetGrounded(bool val)
        {
            if (_dead)
            {
                return;
            }
            animatorView.SetBool(AnimHash.Grounded, val);
        }

        public void SetWeapon(AnimWeapon val)
        {
            if (_dead)
            {
                return;
            }
            animatorView.SetInteger(AnimHash.WeaponType, (int) val);
        }

        public void SetTurnSpeed(Vector3 angles)
        {
            if (_dead)
            {
                return;
            }

            float target = 0f;
            // The difference is wrapped into -180..180, whatever whole turns lie between the yaws.
            float delta = ((angles.y - _lastAnchor) % 360f + 540f) % 360f - 180f;
            // Turns of 4 degrees or less leave the anchor in place and give a target of zero.
            if (Mathf.Abs(delta) > 4f)
            {
                float anchor = _lastAnchor;
                // The anchor is pulled to within maxHorAngle of the yaw: with anchor 0 and yaw 10,
                // delta is 10, the anchor moves by 7 and target is +2; yaw 350 gives delta -10,
                // anchor -7, target -2.
                _lastAnchor += Mathf.Sign(delta) * (Mathf.Abs(delta) - maxHorAngle);
                target = Mathf.Sign(_lastAnchor - anchor) * 2f;
            }

            // Turn speed rises toward a larger target at rate 5 and falls back at 1.5, scaled by
            // frame time.
            float speed = Mathf.Abs(target) > Mathf.Abs(_turnSpeed) ? 5f : 1.5f;
            _turnSpeed = Mathf.Lerp(_turnSpeed, target, Time.deltaTime * speed);
            animatorView.SetFloat(AnimHash.TurnSpeed, _turnSpeed);
        }

        public void SetReload(bool val)
        {
            if (_dead)
            {
                return;
            }

            // Starting a reload writes WeaponState 2; ending it writes back the firing state, as
            // SetFire would, since the shoot flags may not change when the reload ends.
            if (val)
            {
                animatorView.SetInteger(AnimHash.WeaponState, 2);
            }
            else
            {
                animatorView.SetInteger(AnimHash.WeaponState, shoot ? 1 : 0);
            }
            reload = val;
        }
        public void SetFire(bool val, bool auto = false)
        {
            // No death check here, so SetDeath can use it to write state 0 after setting _dead.
            animatorView.SetInteger(AnimHash.WeaponState, val ? 1 : 0);
            shoot = val;
            avtoShoot = auto;
        }

        public void SetDeath()
        {
            // _dead is set first, so later setters that check it return early.
            _dead = true;
            animatorView.SetBool(AnimHash.IsDeath, true);
            shoot = false;
            avtoShoot = false;
            reload = false;
            SetFire(shoot, avtoShoot);
            ResetStates();
        }
        private bool _dead;
        private bool _lastGrounded;
        private bool _lastJump;
        private float _lastX;
        private float _lastY;
        private bool _lastReload;
        private bool _lastAvtoShoot;
        private bool _lastShoot;
        public void UpdateSkin(float x, float y, bool grounded)
        {
            if (_dead)
            {
                return;
            }
            
            // Each block sends only values that changed since the last call, then records them.
            if (_lastX != x || _lastY != y)
            {
                SetDirection(x, y);
                _lastX = x;
                _lastY = y;
            }

            if (_lastGrounded != grounded)
            {
                _lastGrounded = grounded;
                SetGrounded(grounded);
            }

            if (Shoot != _lastShoot || _lastAvtoShoot != AvtoShoot)
            {
                _lastShoot = Shoot;
                _lastAvtoShoot = AvtoShoot;
                SetFire(Shoot, AvtoShoot);
            }
            
            if (_lastReload != Reload)
            {
                _lastReload = Reload;
                SetReload(Reload);
            }
        }

        public bool IsGrounded()
        {
            // Reads back the Grounded animator parameter last written by SetGrounded.
            return animatorView.GetBool(AnimHash.Grounded);
        }

        private float _turnSpeed;
        private float _lastAnchor;
        /// <summary>
        /// Degrees the anchor may trail the yaw in SetTurnSpeed.
        /// </summary>
        private const int maxHorAngle = 3;
    }
}
