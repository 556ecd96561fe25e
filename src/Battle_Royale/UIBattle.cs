/*
 * Battle HUD that shows or hides controls from a set of flags and turns button presses into input
 * for the local character. Button handlers set one-shot flags (jump, reload) or raise the fire
 * events. UpdateInput copies those flags into the read-only properties and clears them, so each
 * press is reported to one read. The flag setters such as SetBattle, SetCar and SetModeSniper
 * store their value and call UpdateState. UpdateState recomputes most controls from those flags,
 * the profile's radio count, the controller setting and whether the current vehicle can shoot.
 * OnSpawn must run before UpdateState, because it caches the controller setting and the profile.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

namespace Battle_Royale
{
	public class UIBattle : BaseUI
    {
		[SerializeField] Image iconNoRadio;
        [SerializeField] ButtonAdvanced btnRadio;
        [SerializeField] GameObject radioConsumable;
        [SerializeField] Text textRadio;
		[SerializeField] ButtonAdvanced btnJump;
        [SerializeField] ButtonAdvanced btnParachute;
        [SerializeField] ButtonAdvanced btnJumpBig;
        [SerializeField] ButtonAdvanced btnFire;
        [SerializeField] ButtonAdvanced btnEmodji;
        [SerializeField] Toggle btnZoom;
        [SerializeField] ToggleHandler btnZoomHandler;
		[SerializeField] Image reticle;
		[SerializeField] RectTransform movingAnchor;
        [SerializeField] ButtonAdvanced btnGetOut;
        [SerializeField] GameObject noAmmo;
        [SerializeField] ButtonAdvanced btnUndead;

        [SerializeField]
        private ReticleScale _rectileScale;

        /// <summary>
        /// Vertical shift applied to movingAnchor in auto mode (controller setting non-zero). In
        /// classic mode the anchor stays at 0.
        /// </summary>
        [SerializeField] private float autoModeOffset = -70f;

        /// <summary>
        /// One-shot flags set by button handlers and cleared by UpdateInput once copied.
        /// </summary>
        bool jump;
        bool reload;

        bool showBattle;
        bool showParachute;
        bool showEmodji;

        bool showCar;

        SettingVar controllerVar;
        RectTransform rectTransform;
        Vector3 prevDrag;
        bool dragFire;

        Profile profile;

        bool _isSniperMode;
        bool _zombiMode;

        /// <summary>
        /// Raised from the fire button's down and up handlers.
        /// </summary>
        public event EventHandler OnFireDown;
        public event EventHandler OnFireUp;

        /// <summary>
        /// Clears zombie mode only, without a layout refresh, so the next UpdateState allows radio
        /// and zoom controls again.
        /// </summary>
        public override void Deactivate()
        {
            _zombiMode = false;
            base.Deactivate();
        }

        internal void SetReticleColor(bool isRed)
        {
            _rectileScale.SetColor(isRed);
        }

        public ReticleScale RectileScale
        {
            get
            {
                return _rectileScale;
            }
        }
        public ButtonAdvanced BtnRadio
        {
            get
            {
                return btnRadio;
            }
        }

        public ButtonAdvanced BtnParachute
        {
            get
            {
                return btnParachute;
            }
        }

        public ButtonAdvanced BtnEmodji
        {
            get
            {
                return btnEmodji;
            }
        }
        public Toggle BtnZoom
        {
            get
            {
                return btnZoom;
            }
        }
        public ToggleHandler BtnZoomHandler
        {
            get
            {
                return btnZoomHandler;
            }
        }

        public bool SprintDown { get; private set; }
        public bool JumpPressed { get; private set; }
        public bool ReloadPressed { get; private set; }
        public bool FireDown { get; private set; }



        /// <summary>
        /// Controller setting 0 is classic mode. Any other value is auto mode, which shows the big
        /// jump button, hides both fire buttons and shifts the moving anchor.
        /// </summary>
        public bool IsInAutoMode
        {
            get
            {
                return controllerVar.Int != 0;
            }
        }

        public bool IsInClassicMode
        {
            get
            {
                return controllerVar.Int == 0;
            }
        }

        public bool IsSniperMode
        {
            get { return _isSniperMode; }
        }

        protected override void OnSpawn()
        {
            rectTransform = transform as RectTransform;

            // Both jump buttons set the same flag. UpdateState shows only one of them, chosen by
            // controller mode.
            btnJump.OnDown += (ButtonAdvanced) =>
            {
                jump = true;
            };

            btnJumpBig.OnDown += (ButtonAdvanced) =>
            {
                jump = true;
            };

            // Leaving a vehicle calls the local character directly instead of going through
            // UpdateInput.
            btnGetOut.OnDown += (ButtonAdvanced) =>
            {
                Boot.NetGame.SelfPlayer.Character.InputGetOut();
            };

            btnFire.OnDown += (ButtonAdvanced) =>
            {
                OnFireDown.SafeRaise(this, EventArgs.Empty);
            };

            btnFire.OnUp += (ButtonAdvanced) =>
            {
                OnFireUp.SafeRaise(this, EventArgs.Empty);
            };

            btnEmodji.OnClick += (ButtonAdvanced) =>
            {
                Emodji();
            };

            controllerVar = Settings.Inst.Controller;
            // Any change of controller mode recomputes the layout.
            controllerVar.OnChanged += () => { UpdateState(); };

            showBattle = false;
            showParachute = false;
            showEmodji = true;
            profile = Boot.Data.Profile;

            // A change in radio count re-evaluates the radio button, the no-radio icon and the
            // count text.
            Boot.Data.OnRadiosChanged += UpdateState;

            Boot.UIRoot.Equipment.OnReloadClick(() =>
            {
                reload = true;
            });

            // Initial layout: battle and parachute controls hidden, emoji button shown.
            UpdateState();

            Boot.UIRoot.Rotate.targetStatusChanged += SetReticleColor;

            // UpdateState never touches the undead button, so it stays hidden unless something
            // enables it directly.
            btnUndead.gameObject.SetActive(false);
        }

        void Emodji()
        {
            Boot.NetGame.SelfPlayer.Character.StartEmodji.SafeRaise(this, EventArgs.Empty);
        }

        /// <summary>
        /// The reticle scale effect plays only outside sniper mode and while the reticle is active
        /// in the hierarchy.
        /// </summary>
        public void Fire()
        {
            if (!_isSniperMode && _rectileScale.gameObject.activeInHierarchy)
            {
                _rectileScale.Scale();
            }
        }

        public void SetBattle(bool val)
        {
            showBattle = val;
            UpdateState();
        }

        public void SetEmodji(bool val)
        {
            showEmodji = val;
            UpdateState();
        }

        public void SetParachute(bool val)
        {
            showParachute = val;
            UpdateState();
        }

        public void SetCar(bool val)
        {
            showCar = val;
            UpdateState();
        }

        public void NoAmmo(bool val)
        {
            noAmmo.SetActive(val);
        }

        public void ShowReticle(bool isShow)
        {
            if (isShow)
            {
                ShowReticle();
            }
            else
            {
                HideReticle();
            }
        }

        public void ShowReticle()
        {
            _rectileScale.gameObject.SetActive(true);
        }

        public void HideReticle()
        {
            _rectileScale.gameObject.SetActive(false);
        }

        public void SetZombiMode()
        {
            _zombiMode = true;
            UpdateState();
        }

        public void ResetZombiMode()
        {
            _zombiMode = false;
            UpdateState();
        }

		public void UpdateState()
		{
            // The plain reticle image is always hidden here. The visible crosshair is
            // _rectileScale, toggled through ShowReticle below.
            reticle.gameObject.SetActive(false);
            // In battle without radios, the no-radio icon replaces the radio button. Zombie mode
            // hides both.
            iconNoRadio.gameObject.SetActive(showBattle && profile.radios <= 0 && !_zombiMode);
            bool radio = showBattle && profile.radios > 0 && !_zombiMode;
            btnRadio.gameObject.SetActive(radio);
            radioConsumable.gameObject.SetActive(radio);
            textRadio.text = profile.radios.ToString();
			btnJump.gameObject.SetActive(showBattle && controllerVar.Int == 0);
            btnJumpBig.gameObject.SetActive(showBattle && controllerVar.Int != 0);

			// Fire is also offered outside battle when the local character's active vehicle can
			// shoot. Each link is null-checked, so the layout still computes with no game, player,
			// character or vehicle.
			bool showAttack = false;
            if (Boot.NetGame != null && Boot.NetGame.SelfPlayer != null
                && Boot.NetGame.SelfPlayer.Character != null && Boot.NetGame.SelfPlayer.Character.ActiveVehicle != null &&
                Boot.NetGame.SelfPlayer.Character.ActiveVehicle.CanShot)
            {
                showAttack = true;
            }
            // Example: classic mode, showBattle false, in a vehicle that can shoot. btnf is true,
            // so the sniper fire button is enabled, and the normal one shows unless sniper mode is
            // on. In auto mode both stay hidden.
            bool btnf = (showBattle || showAttack) && controllerVar.Int == 0;
            Boot.UIRoot.SniperAim.ButtonFire.gameObject.SetActive(btnf);
            ShowReticle(showBattle && !IsSniperMode);
            btnFire.gameObject.SetActive(btnf && !IsSniperMode);
            btnParachute.gameObject.SetActive(showParachute);
			btnZoom.gameObject.SetActive(showBattle && !_zombiMode);
            btnGetOut.gameObject.SetActive(showCar);
            btnEmodji.gameObject.SetActive(showEmodji);
            // Every layout refresh clears the no-ammo notice. It comes back only through NoAmmo.
            noAmmo.SetActive(false);
            movingAnchor.anchoredPosition = new Vector2(0, IsInAutoMode ? autoModeOffset : 0);
		}

		public void SetModeSniper(bool isSniperMode)
		{
			_isSniperMode = isSniperMode;
			UpdateState();
		}

        /// <summary>
        /// Fire reads the sniper-aim button while that overlay is active, and the normal fire
        /// button otherwise. SprintDown is always reset to false. Jump and reload are cleared after
        /// copying, so each tap is seen by one call only.
        /// </summary>
        public void UpdateInput()
        {
            JumpPressed = jump;
            ReloadPressed = reload;
            if (Boot.UIRoot.SniperAim.gameObject.activeSelf)
            {
                FireDown = Boot.UIRoot.SniperAim.ButtonFire.IsDown || dragFire;
            }
            else
            {
                FireDown = btnFire.IsDown || dragFire;
            }
            SprintDown = false;
            jump = false;
            reload = false;
        }
    }
}
