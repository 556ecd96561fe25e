/*
 * Networked vehicle that can be driven and damaged. Awake wires up its get-in prompt, enemy health
 * bar and stick input. Seating goes through ownership: a client that does not own the view
 * requests it, and once it owns the view it broadcasts RpcCarSetChar so every client records the
 * driver. Health, damage and death are decided on the master client and pushed to everyone by RPC,
 * while the owner also streams health and wheel rotation on each serialization tick. Collisions
 * with characters above a speed threshold become damage RPCs, rate-limited per victim.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Battle_Royale {
    public class BaseVehicle : Photon.PunBehaviour, IPunObservable, ITarget, IVehicle, ICameraHolder, IMapItemSpawnPointUser, Assets.Battle_Royale.Scripts.Weapon.IDamageable {
        [SerializeField] private Transform uiPos;
        [SerializeField] private Transform getOutPos;
        [SerializeField] private Transform _carInfoParent;
        [SerializeField] private VehicleType _vehicleType;
        [SerializeField] private int maxHealth = 1000;
        [SerializeField] private float hitSpeedKPH = 20f;
        /// <summary>
        /// hitHealthMul is the fraction of the victim's MaxHealth dealt per collision hit.
        /// </summary>
        [Range(0f, 1f)]
        [SerializeField] private float hitHealthMul = 0.5f;
        [SerializeField] private float hitTimeout = 1f;
        [SerializeField] private Transform _aimPoint;
        [SerializeField] private float _aimRadius = 0.4f;

        public event System.Action<IVehicle> OnStateChanged = _ => { };

		protected BaseVehicleController controller;
		private CarAudio carAudio;
		private Character _character;
		private UIGetIn uiGetIn;
		private UIEnemyEx _uiEnemy;
		protected Dictionary<int, double> timeouts = new Dictionary<int, double>();

		private int health;
		private bool dead;
		private float zoneTime;

		public event EventHandler OutVehicle;
		public event EventHandler InVehicle;

		public virtual bool IsShowReticle { get { return false; } }

		public Transform UIPos { get { return uiPos; } }

		public Transform GetOutPos { get { return getOutPos; } }

        public Transform CarInfoParent { get { return _carInfoParent; }}

		public Transform Transform { get { return transform; } }

		public virtual bool CanShot { get { return false; } }

		public virtual Vector3 GunPosition { get { return transform.position; } }

		public virtual Vector3 GunForward { get { return transform.forward; } }

		public virtual Vector3 TurretForward { get { return Vector3.forward; } }

		public Character Character { get{ return _character; } }

		public bool HasChar { get { return _character != null; } }
		public bool LackChar { get { return _character == null; } }

		public UIGetIn UIGetIn { get { return uiGetIn; } }

		public UIEnemyEx UIEnemyEx { get { return _uiEnemy; } }

        public Vector3 Forward { get; set; }

        public int Health { get { return health; } }

		public int MaxHealth { get { return maxHealth; } }

		public bool IsCharacter { get { return false; } }

		public VehicleType VehicleType { get { return _vehicleType; } }

        private float _showUIEnemyTime;
        
		private void Awake() {
			if (Boot.NotOk) { return; }
			controller = GetComponent<BaseVehicleController>();
			carAudio = GetComponent<CarAudio>();
			uiGetIn = Boot.Spawn<UIGetIn>(Boot.UIRoot.Indicators.transform);
			uiGetIn.SetVehicle(this);
            GameObject enemyUI = Instantiate(Resources.Load<GameObject>("UIEnemyVehicle"));
            enemyUI.transform.SetParent(_carInfoParent, false);
            _uiEnemy = enemyUI.GetComponent<UIEnemyEx>();
			health = maxHealth;
			_uiEnemy.SetHealth((float)health / (float)maxHealth);
            Boot.UIRoot.Stick.StickChanged += OnStickChanged;
		}

		private void OnDestroy() {
			if (Boot.UIRoot && Boot.UIRoot.Stick != null) {
				Boot.UIRoot.Stick.StickChanged -= OnStickChanged;
			}
            if (_uiEnemy != null)
            {
                _uiEnemy.Deactivate();
            }
            uiGetIn.SetVehicle(null);
			uiGetIn.Despawn();
			uiGetIn = null;
		}

		public bool IsCanTriggerSpawnPoint() {
			return Character != null;
		}

		/// <summary>
		/// The owner writes health, then front and rear wheel rotation; the reader must take them
		/// back in the same order and types (int, Vector3, float) for the stream to line up.
		/// </summary>
		public virtual void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
			if (stream.isWriting) {
				stream.SendNext(health);
				stream.SendNext(controller.FrontWheelsRot);
				stream.SendNext(controller.RearWheelsRot);
			} else {
				health = (int)stream.ReceiveNext();
				controller.SetFrontWheelsRot((Vector3)stream.ReceiveNext());
				controller.SetRearWheelsRot((float)stream.ReceiveNext());
			}
		}

		public bool IsMine { get { return photonView.isMine; } }
		public bool NotMine { get { return !IsMine; } }

		public bool IsMeInCar { get { return HasChar && IsMine; } }
		public bool NotMeInCar { get { return !IsMeInCar; } }

		public virtual void DoFire() { }

		public virtual void SetWeapon() { }

		/// <summary>
		/// On the owner the character is seated at once and InVehicle fires; otherwise ownership is
		/// only requested, and OnOwnershipTransfered seats the character once it arrives.
		/// </summary>
		public void GetIn() {
			controller.InVehicleAll();
			if (IsMine) {
				NetSetSelfChar();
                if (InVehicle != null) {
                    InVehicle(this, EventArgs.Empty);
                }
			} else {
				photonView.RequestOwnership();
			}
        }

        /// <summary>
        /// Clears the driver on every client through RpcCarLeaveChar, then runs the local
        /// controller exit and the OutVehicle event.
        /// </summary>
        public void GetOut() {
			photonView.RPC("RpcCarLeaveChar", PhotonTargets.All);
			controller.OutVehicleAll();
            if (OutVehicle != null) {
                OutVehicle(this, EventArgs.Empty);
            }
		}

		public virtual ICameraConfig GetConfig() {
			return Boot.CameraCarConfig;
		}

		private void NetSetSelfChar() {
			photonView.RPC("RpcCarSetChar", PhotonTargets.All, Boot.NetGame.SelfPlayer.Character.ViewId);
		}

		[PunRPC]
		public void RpcCarLeaveChar() {
			// Only the owning client tells the character it left; vehicles that are not Car also
			// take the weapon out of the character's slot.
			if (Character != null && IsMine) {
				Character.OnGetOutCar(this);
				if (!(this is Car)) {
					Character.Weapon.RemoveWeaponFromSlot();
				}
			}
			_character = null;
			controller.ResetAccelInput();
			controller.ResetRevs();
			if (_uiEnemy != null) {
				_uiEnemy.Deactivate();
			}
		}

		[PunRPC]
		public void RpcCarSetChar(int charViewId) {
			Debug.LogFormat("CAR RpcCarSetChar {0} {1}", photonView.viewID, charViewId);
			Character character = PhotonView.Find(charViewId).GetComponent<Character>();
			_character = character;
			// Only the local player's character runs its get-in logic, and when this client also
			// owns the car the car's health goes to the player bar; SetWeapon and OnStateChanged
			// run on every client.
			if (character.IsMine) {
				character.OnGetInVehicle(this);
				if (IsMeInCar) {
					Boot.UIRoot.Player.SetHealth(health, maxHealth);
				}
            }
            SetWeapon();
            OnStateChanged(this);
		}

		public override void OnOwnershipTransfered(object[] viewAndPlayers) {
			// The callback fires for every view's transfer, so other views are ignored.
			if ((viewAndPlayers[0] as PhotonView).viewID != photonView.viewID) { return; }
			if (IsMine) {
				NetSetSelfChar();
			}
		}

		/// <summary>
		/// Checks the zone once per second. zoneTime counts down while it is 0 or more; once it
		/// goes negative it resets to 1, and a vehicle outside Boot.Stager's zone takes ZHealth
		/// damage with no attacker. Starting from 0, the first check runs on the second frame.
		/// </summary>
		private void UpdateZone() {
			if(zoneTime >= 0f) {
				zoneTime -= Time.deltaTime;
				return;
			}
			zoneTime = 1f;
			if (Boot.Stager != null && !Boot.Stager.IsInZone(transform.position)) {
				TakeDamage(null, Boot.Stager.ZHealth);
			}
		}

		private void Update() {
			UpdateZone();
            // Hides the enemy bar once the time set by Point runs out.
            if (_showUIEnemyTime > 0)
            {
                _showUIEnemyTime -= Time.deltaTime;
                if (_showUIEnemyTime <= 0)
                {
                    _uiEnemy.Deactivate();
                }
            }
        }

		protected virtual void OnCollisionEnter(Collision collision) {
			if(controller == null) { return; }
			// A hit needs at least hitSpeedKPH, a collider that resolves to a character (the
			// lookup gets the driver's view id, or -1 with no driver), and an expired timeout for
			// that victim.
			if (controller.SpeedKPH < hitSpeedKPH) { return; }
			ITarget anotherTarget = Utils.FindTarget(LackChar ? -1 : _character.ViewId, collision.collider);
			if (anotherTarget == null) { return; }
			if(anotherTarget.Type != TargetType.Character) { return; }
			double timeout = 0.0d;
			timeouts.TryGetValue(anotherTarget.ViewId, out timeout);
			// With hitTimeout 1 and a hit at Photon time 10.0, further collisions with the same
			// victim before 11.0 are ignored; a missing entry reads as 0 and lets the hit through.
			if(timeout > PhotonNetwork.time) { return; }
			NetCarHit(anotherTarget);
		}

		public void NetCarHit(ITarget target) {
			timeouts[target.ViewId] = PhotonNetwork.time + hitTimeout;
			// Damage is floored: MaxHealth 150 with hitHealthMul 0.5 gives 75, and with 0.33 gives
			// 49.
			photonView.RPC("RpcCarHit", PhotonTargets.All, target.ViewId, Mathf.FloorToInt(target.MaxHealth * hitHealthMul), HasChar ? _character.ViewId : -1);
		}

		[PunRPC]
		public void RpcCarHit(int victimId, int damage, int attackerId) {
			PhotonView victim = PhotonView.Find(victimId);
			if (victim != null) {
				Assets.Battle_Royale.Scripts.Weapon.IDamageable target = victim.GetComponent<Assets.Battle_Royale.Scripts.Weapon.IDamageable>();
				PhotonView attacker = PhotonView.Find(attackerId);
				IAttacker atkr = null;
				// Without a valid attacker view, the damage is applied with a null attacker.
				if (attackerId >= 0 && attacker != null) {
					atkr = attacker.GetComponent<IAttacker>();
				}
				if (target != null) {
					target.TakeDamage(atkr, damage);
				}
			}
		}

		private void OnStickChanged(object sender, EventArgs e) {
			// Only the local player's own driver steers, and only while the vehicle is alive;
			// stick y feeds both the second and third Move arguments.
			if(LackChar || Boot.NetGame.SelfPlayer.Character != _character) { return; }
			if(IsDead) { return; }
			controller.Move(Boot.UIRoot.Stick.Input.x, Boot.UIRoot.Stick.Input.y, Boot.UIRoot.Stick.Input.y, 0f);
		}

		public void Point(Character charWhoAim) {
			if (!charWhoAim.CanTakeVehicle()) { return; }
			if(_character == charWhoAim) { return; }
			// Red means a driver from another group, blue a driver from the aimer's group and
			// green an empty car; the bar stays up for enemyBarTime.
			Color progressColor = CanBeDamaged(charWhoAim) ? Color.red : Color.blue;
			if (_character == null) { progressColor = Color.green; }
			_uiEnemy.SetProgressColor(progressColor);
			_uiEnemy.Activate();
			_showUIEnemyTime = Boot.Data.Game.enemyBarTime;
		}

		public int OwnerId { get { return photonView.ownerId; } }
		public bool CanBeDamaged(IAttacker attacker) {
			// Empty or dead vehicles can't be damaged; otherwise only attackers from a different
			// group can damage it.
			if(_character == null || dead) { return false; }
			return _character.GroupID != attacker.GroupID;
		}
		public int ViewId { get { return photonView.viewID; } }

		public bool IsBot { get { return false; } }
		public bool IsDead { get { return dead; } }

		public void TakeDamage(IAttacker attacker, int damage) {
			// Only the master client applies damage. Health is clamped at 0 and broadcast;
			// reaching 0 marks the vehicle dead, empties it and broadcasts death once, since later
			// calls return on IsDead.
			if (!PhotonNetwork.isMasterClient) { return; }
			if (IsDead) { return; }
			health = Mathf.Max(0, health - damage);
			photonView.RPC("RpcHealth", PhotonTargets.All, health);
			if (health == 0) {
				dead = true;
				GetOut();
				// The killer id is the view id for bots, the owning player's id for players, and
				// -1 without an attacker.
				photonView.RPC("RpcDeath", PhotonTargets.All, attacker != null ? attacker.IsBot ? attacker.ViewId : attacker.OwnerId : -1);
			}
		}

		[PunRPC]
		public void RpcHealth(int val) {
			health = val;
			_uiEnemy.SetHealth((float)health / (float)maxHealth);
			if (IsMeInCar) {
				Boot.UIRoot.Player.SetHealth(health, maxHealth);
			}
		}

		[PunRPC]
		public void RpcDeath(int killer) {
			dead = true;
			gameObject.SetActive(false);
			Boot.Data.Game.SpawnExplosion(transform.position, Vector3.up);
			uiGetIn.SetEnabled(false);
		}

		public TargetType Type { get { return TargetType.Car; } }
		Transform ITarget.transform { get { return transform; } }

		public void Reset() {
			_character = null;
			uiGetIn.SetVehicle(null);
		}

		public bool CanBeAimOn(Vector3 hitPoint) {
			// Aim counts only within _aimRadius of the aim point; for example, a hit 0.3 away
			// passes with the default 0.4.
			return Vector3.Distance(hitPoint, AimPoint) < _aimRadius;
		}

		public Vector3 AimPoint { get { 
			return _aimPoint.position; } 
		}
	}
}
