namespace Battle_Royale
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Assets.Battle_Royale.Scripts.Weapon;
    using UnityEngine;
    using UnityEngine.AI;
    using Object = UnityEngine.Object;
    using Random = UnityEngine.Random;

    public class BotPlayer : Player
    {
        /// <summary>
        /// Can bot change weapon now, used for wait before select new weapon after equip
        /// </summary>
        private bool _canChangeWeapon;

        private NavMeshAgent _agent;
        private IBotUpdateCondition _botUpdateCondition = NullBotUpdateCondition.Instance;
        private Helicopter _heli;

        private int _kills;

        [SerializeField]
        [ShowOnly]
        private BotState _state;

        [SerializeField]
        [ShowOnly]
        private Transform _target;

        [SerializeField]
        [ShowOnly]
        private ITarget _targetData;

        [SerializeField]
        [ShowOnly]
        private bool _readyToLaunch;

        private BotSystemData.BotSpecialValues _specialValues;

        private YieldInstruction _waitInstruction = new WaitForSeconds(1f);
        private YieldInstruction _waitOneInstruction = new WaitForSeconds(1f);
        private List<ITarget> _visibleTargets;
        private Coroutine _updateCoroutine;
        private NavMeshPath path;
        private SlotType _selectedSlot = SlotType.Unknown;
        /// <summary>
        /// has bot activated fire or not
        /// </summary>
        private bool _fire;

        private float _targetsRefreshTimer;
        private float _lobbyChangeTartgetWait;

        public override bool IsSelf { get { return false; } }

        public int Kills { get { return this._kills; } }

        public override BotState BotState { get { return _state; } }

        public BotSystemData.BotSpecialValues SpecialValues { get { return _specialValues; } }

        private BotSystemData _config { get { return Boot.Data.Game.botSystem; } }

        public override string PlayerName { get { return _specialValues.Name; } }

        private Vector3 _position
        {
            get
            {
                if (_character != null)
                {
                    return _character.transform.position;
                }

                return Vector3.zero;
            }

            set
            {
                if (_character != null)
                {
                    _character.transform.position = value;
                }
            }
        }

        private Quaternion _rotation
        {
            get
            {
                if (_character != null)
                {
                    return _character.transform.rotation;
                }

                return Quaternion.identity;
            }

            set
            {
                if (_character != null)
                {
                    _character.transform.rotation = value;
                }
            }
        }

        /// <summary>
        /// Does bot have a weapon currently equipped
        /// </summary>
        public bool HasWeapon
        {
            get
            {
                return _character.Weapon != null && _character.Weapon.CurrentWeapon != null && !string.IsNullOrEmpty(_character.Weapon.CurrentWeapon.name);
            }
        }

        public bool IsMelee { get { return HasWeapon && _character.Weapon.CurrentWeapon.mode == WeaponMode.Melee; } }

        public PlayerSlot SlotInfo { get { return _character.Data.slots[(int) _character.Weapon.CurrentWeapon.slot]; } }

        public bool FireTriggered { get { return _fire; } }

        public SlotType SelectedSlot { get { return _selectedSlot; } }

        #region unity messages

        protected override void OnDespawn()
        {
            base.OnDespawn();
        }

        protected override void OnSpawn()
        {
#if BattleRoyaleServer
            if (!PhotonNetwork.isMasterClient)
            {
                return;
            }
#endif
            _kills = 0;
            _state= BotState.Disabled;
            _specialValues = _config.GenerateSpecialValues();
            _botUpdateCondition = new BotUpdateCondition(this);
            path= new NavMeshPath();
            name = Guid.NewGuid().ToString();
        }

        protected override void OnDeinit()
        {
            _kills = 0;
            _state = BotState.Disabled;
            _agent.enabled = false;
            _target = null;

            if (null != _visibleTargets)
            {
                _visibleTargets.Clear();
            }
        }

        public override void SetChar(Character _character)
        {
            base.SetChar(_character);
            _agent = _character.GetComponent<NavMeshAgent>();
            SetState(BotState.Lobby);
            _visibleTargets = new List<ITarget>();
            _specialValues = _config.GenerateSpecialValues();
        }

        private void Update()
        {
            if (!hasChar)
            {
                return;
            }

            if (_state == BotState.Disabled)
            {
                return;
            }

#if BattleRoyaleServer
            if (!PhotonNetwork.isMasterClient)
            {
                return;
            }
#endif

            UpdateTarget();
            UpdateSkinRot();
            StatesUpdate();
            CheckAmmo();

            _character.FrameUpdateBotChar(_agent.velocity == Vector3.zero ? 0 : 10, NeedUpdateWeapon());
        }

        private bool NeedUpdateWeapon()
        {
            switch (_state)
            {
                case BotState.Disabled:
                case BotState.Heli:
                case BotState.HeliDropped:
                case BotState.Dead:
                {
                    return false;
                }
            }

            return true;
        }

        #endregion

        #region state machine

        private IEnumerator UpdateTargetCoroutine()
        {
            while (gameObject.activeSelf)
            {
                if (_botUpdateCondition.IsUpdate())
                {
                    UpdateTarget();
                    yield return _waitInstruction;
                }
                else
                {
                    yield return _waitOneInstruction;
                }
            }
        }

        public void SetState(BotState state)
        {
            _state = state;

            switch (state)
            {
                case BotState.Heli:
                {
                    _readyToLaunch = false;
                    _agent.enabled = false;
                    break;
                }
                case BotState.HeliDropped:
                {
                    _target = Boot.MapBattle.GetBotLandingPoint(_position);
                    _agent.speed = Character.IsZombi ? 7 : 5;
                    break;
                }
                case BotState.GoToNode:
                {
                    StopFire();
                    if (HasWeapon && Boot.NetGame.SelfPlayer.Character != null && !Boot.NetGame.SelfPlayer.Character.IsDead)
                    {
                        if (Boot.NetGame.SelfPlayer.Character.InCar)
                        {
                            _target = Boot.MapBattle.XZClosestPoint(Boot.CommonCamera.transform.position);
                        }
                        else
                        {
                            _target = Boot.MapBattle.XZClosestPoint(Boot.NetGame.SelfPlayer.Character.transform.position);
                        }
                    }
                    else
                    {
                        _target = Boot.MapBattle.PointsInZone(Boot.Data.Game.botSystem.newTargetToZoneMinDist).RandomElement();
                    }

                    if (_target)
                    {
                        _agent.SetDestination(_target.position);
                        _agent.isStopped = false;
                    }

                    break;
                }
                case BotState.Attack:
                {
                    _agent.SetDestination(_target.position);
                    break;
                }
                case BotState.Defence:
                {
                    StopFire();
                    break;
                }
                case BotState.Dead:
                {
                    StopFire();
                    break;
                }
                case BotState.Lobby:
                default:
                {
                    break;
                }
            }
        }

        private void StatesUpdate()
        {
            if (_state == BotState.Lobby)
            {
                UpdateLobbyState();
            }
            else if (_state == BotState.Heli)
            {
                UpdataHeliState();
            }
            else if (_state == BotState.HeliDropped)
            {
                UpdateHeliDroppedState();
            }
            else if (_state == BotState.GoToNode)
            {
                UpdateGoToNodeState();
            }
            else if (_state == BotState.Attack)
            {
                UpdateAttackState();
            }
        }

        private void UpdateSkinRot()
        {
            if (_state == BotState.Attack && _target != null)
            {
                _character.Skin.transform.rotation = Quaternion.Slerp(_character.Skin.transform.rotation, LookAtTargetRot(), 12f * Time.deltaTime);
            }
            else
            {
                _character.Skin.transform.localRotation = Quaternion.Slerp(_character.Skin.transform.localRotation, Quaternion.identity, 12f * Time.deltaTime);
            }
        }

        private void UpdateLobbyState()
        {
            if (_agent.enabled && _target != null)
            {
                if (_agent.isOnNavMesh)
                {
                    if (Utils.PlaneDistCloser(_character.transform.position, _target.position, 2f))
                    {
                        SetLobbyWaypointTarget();
                    }
                }
                else
                {
                    _agent.isStopped = true;
                    _agent.enabled = false;
                }
            }
            else
            {
                _agent.enabled = true;
                if (_agent.isOnNavMesh)
                {
                    SetLobbyWaypointTarget();
                }
                else
                {
                    _agent.enabled = false;
                }
            }
        }

        private void UpdataHeliState()
        {
            _heli = Boot.Stager.Heli;
            if (_heli != null && _heli.CanParachute && !_readyToLaunch && Boot.Stager.Stage == BattleStage.Battle)
            {
                _readyToLaunch = true;
                float t = Random.Range(3f, _heli.AutoDropTime);

                if (Character.IsZombi) t = Random.Range(3, 10);
                StartCoroutine(HeliDrop(t));
            }
        }

        private void UpdateHeliDroppedState()
        {
            var targetPos = Vector2.MoveTowards(_position.GetXZ(), _target.position.GetXZ(), 12 * Time.deltaTime);
            _position = new Vector3(targetPos.x, _position.y, targetPos.y);
        }

        private void UpdateGoToNodeState()
        {
            if (Utils.PlaneDistCloser(_character.transform.position, _target.position, 1f))
            {
                SetState(BotState.GoToNode);
            }

            _agent.isStopped = false;
        }

        private void UpdateAttackState()
        {
            if (_target == null)
            {
                SetState(BotState.GoToNode);
                return;
            }

            _agent.SetDestination(_target.position);

            if (_targetData.Type == TargetType.PLAYER)
            {
                _agent.stoppingDistance = IsMelee ? 1.5f : _config.shootingCharMinDistance;
            }
            else
            {
                _agent.stoppingDistance = IsMelee ? 2.2f : _config.shootingCarMinDistance;
            }

            if (ShouldFire)
            {
                StartFire();
            }
            else
            {
                StopFire();
            }
        }

        #endregion

        #region actions

        private IEnumerator HeliDrop(float timeBeforeDrop)
        {
            yield return new WaitForSeconds(timeBeforeDrop);

            if (_state == BotState.Disabled)
            {
                yield break;
            }

            this._agent.enabled = false;
            this.SetState(BotState.HeliDropped);
            this._character.HeliDrop(this._heli.CharSlot);
        }

        private IEnumerator WaitToEquipPermission()
        {
            var t = Random.Range(_config.minTimeToEquip, _config.maxTimeToEquip);

            if (Character.IsZombi) t = 1;

            yield return new WaitForSeconds(t);
            _canChangeWeapon = true;
            EquipHighestAvailableSlot();
        }

        private void SetLobbyWaypointTarget()
        {
            if (_lobbyChangeTartgetWait > 0)
            {
                _lobbyChangeTartgetWait -= Time.deltaTime;
                return;
            }

            if (Random.value > 0.15f)
            {
                _lobbyChangeTartgetWait = Random.Range(0.5f, 2f);
                return;
            }

            _target = Boot.MapBattle.RandomLobbyWaypoint();
            _agent.SetDestination(_target.position);
            _agent.isStopped = false;
        }

        private void UpdateTarget()
        {
            if (_targetsRefreshTimer > 0)
            {
                _targetsRefreshTimer -= Time.deltaTime;
                return;
            }
            else
            {
                _targetsRefreshTimer = _config.targetsRefreshRate;
            }

            if (!HasWeapon)
            {
                return;
            }

            if (_state != BotState.GoToNode && _state != BotState.Attack)
            {
                return;
            }

            CalculateVisibleTargets();

            if (_state == BotState.Attack)
            {
                if (_visibleTargets.Count > 0)
                {
                    _targetData = _config.TargetByPriority(_visibleTargets, _character);
                    _target = _targetData.transform;
                }
                else
                {
                    UpdatMove();
                }
            }
            else
            {
                if (_visibleTargets.Count > 0)
                {
                    _targetData = _config.TargetByPriority(_visibleTargets, _character);
                    _target = _targetData.transform;
                    SetState(BotState.Attack);
                }
                else
                {
                    UpdatMove();
                }
            }
        }

        private void UpdatMove()
        {
            if (_state != BotState.GoToNode)
            {
                _targetData = null;
                SetState(BotState.GoToNode);
            }
            else if (!_agent.pathPending && _agent.remainingDistance <= _agent.stoppingDistance)
            {
                if (!_agent.hasPath || _agent.velocity.sqrMagnitude == 0f)
                {
                    _targetData = null;
                    SetState(BotState.GoToNode);
                }
            }
        }

        private void CalculateVisibleTargets()
        {
            _visibleTargets.Clear();

            if (Boot.NetGame.SelfPlayer.Character == null || Boot.NetGame.SelfPlayer.Character.IsDead)
            {
                return;
            }

            if (SquaredDistToRealPlayer() > 100 * 100)
            {
                return;
            }
            
            for (int i = 0; i < Boot.NetGame.Players.Count; i++)
            {
                Player player = Boot.NetGame.Players[i];
                if (player == this || player == null || player.Character == null || player.Character.InCar || player.Character.IsDead || player.Character.GroupID == Character.GroupID || !player.Character.CanBeAttacked(Character))
                {
                    continue;
                }

                if (Utils.PlaneDistCloser(_position, player.Character.transform.position, _config.botAwarenessDistance))
                {
                    _visibleTargets.Add(player.Character);
                    continue;
                }

                if (CheckTargetVisibility(player.Character.transform, _config.botViewDistance))
                {
                    _visibleTargets.Add(player.Character);
                }
            }

            for (int i = 0; i < Boot.MapBattle.Cars.Count; i++)
            {
                ITarget car = Boot.MapBattle.Cars[i];
                if (car == null || car.IsDead || !((IDamageable) car).CanBeDamaged(Character))
                {
                    continue;
                }

                if (Utils.PlaneDistCloser(_position, car.transform.position, _config.botCarAwarenessDistance))
                {
                    _visibleTargets.Add(car);
                    continue;
                }

                if (CheckTargetVisibility(car.transform, _config.botCarViewDistane))
                {
                    _visibleTargets.Add(car);
                }
            }
        }

        float SquaredDistToRealPlayer() {
            if (Boot.NetGame.SelfPlayer.Character.InCar && Boot.NetGame.SelfPlayer.Character.ActiveVehicle != null)
                    return Utils.PlaneDistSquared(
                    _character.transform.position,
                    Boot.NetGame.SelfPlayer.Character.ActiveVehicle.Transform.position
                 );

            else return Utils.PlaneDistSquared(
                    _character.transform.position,
                    Boot.NetGame.SelfPlayer.Character.transform.position
                 );
        }

        private bool CheckTargetVisibility(Transform enemy, float viewDist)
        {
            var aiForward = enemy.position - _position;

            // angle check
            if (Vector3.Angle(aiForward, _character.transform.forward) > _config.botFov * 0.5f)
            {
                return false;
            }

            RaycastHit hit;
            return Physics.Raycast(_position + _character.transform.forward + Vector3.up,
                       aiForward - _character.transform.forward, out hit, viewDist, _config.layersToShoot)
                   && hit.collider.name == enemy.name;
        }

        private float AngleToTarget(Transform target)
        {
            var dir = target.position - _position;
            return Vector3.Angle(dir, _character.Skin.transform.forward);
        }

        private Quaternion LookAtTargetRot()
        {
            var lookPos = _target.position - _position;
            lookPos.y = 0;
            return Quaternion.LookRotation(lookPos);
        }

        public Vector3 TargetDir()
        {
            if (_target == null)
            {
                return Vector3.zero;
            }

            return _target.position - _position;
        }

        private void EquipHighestAvailableSlot()
        {
            for (int i = _character.Data.slots.Count - 1; i >= 0; i--)
            {
                if (_character.IsZombi)
                {
                    _character.LockAllWeapon();
                    _character.SetWeapon(SlotType.Melees, 0, "Zombi");                    
                    return;
                }

                PlayerSlot slot = _character.Data.slots[i];
                if (slot.Unlocked && slot.HasWeapon)
                {
                    if (((slot.Ammo + slot.Clip) > 0 || slot.type == SlotType.Melees))
                    {
                        if (HasWeapon)
                        {
                            _selectedSlot = _character.Data.slots[i].type;
                        }
                        else
                        {
                            _character.Weapon.StartSelectSlot(_character.Data.slots[i].type, true);
                        }
                        return;
                    }
                }
            }
        }

        private void CheckAmmo()
        {
            // hold fire while equiping
            if (!HasWeapon || !_canChangeWeapon) // hold while equiping
            {
                return;
            }

            if (!IsMelee && (SlotInfo.ammo + SlotInfo.Clip) <= 0)
            {
                EquipHighestAvailableSlot();
            }
        }

        #endregion

        #region weapon

        // should we fire weapon according to range and angle
        private bool ShouldFire
        {
            get
            {
                return IsMelee ? Mathf.Abs(AngleToTarget(_target)) < 50f
                    : Utils.PlaneDistCloser(_position, _target.position, _character.Weapon.CurrentWeapon.maxRange) && Mathf.Abs(AngleToTarget(_target)) < 30f;
            }
        }

        /// <summary>
        /// Start weapon fire, if has no weapon, may trigger on fire as soon as he equip
        /// </summary>
        public void StartFire()
        {
            _fire = true;
        }

        /// <summary>
        /// Stop weapon fire, if has no weapon, saved for fire when he equip
        /// </summary>
        public void StopFire()
        {
            _fire = false;
        }

        /// <summary>
        /// Hit if rand value pass chance value
        /// </summary>
        public bool HittingTarget()
        {
            return Random.value <= _config.botAccurancy;
        }

        #endregion

        #region events

        protected override void OnDeath(int killer)
        {
            _state = BotState.Dead;
            _agent.enabled = false;
            StopFire();
        }

        public override void OnHeliLaunched()
        {
            SetState(BotState.Heli);
        }

        public override void OnLanded(RaycastHit hitInfo)
        {
            #if BattleRoyaleServer
            if (!PhotonNetwork.isMasterClient)
            {
                return;
            }
            #endif 
            _agent.enabled = true;

            Debug.Log($"<color=yellow>Bot {name} landed!!!</color>{_agent.isOnNavMesh} {hitInfo.transform.name} {hitInfo.transform.gameObject.layer}");
            if (!_agent.isOnNavMesh)
            {
                Debug.LogError("bot is not on navmesh " + this.name);
                SetState(BotState.Disabled);
                StartCoroutine(WakeUp());
                return;
            }

            CheckIfOnGround(hitInfo.transform.gameObject.layer);

            SetState(BotState.GoToNode); 
            StartCoroutine(WaitToEquipPermission());
        }

        private void CheckIfOnGround(int layer)
        {
            if (layer != Boot.LayersGround)
            {
                Debug.Log($"<color=red>bot {name} is not on the ground!!{layer}</color>");
                _agent.ResetPath();
                var pos = Boot.MapBattle.GetBotLandingPoint(_agent.transform.position).position;
                Debug.Log($"wrap bot to point {pos}");
                _agent.Warp(pos);
            }
        }

        private IEnumerator WakeUp()
        {
            Debug.Log("WAKEUP!!");
            while (!_agent.isOnNavMesh)
            {
                _agent.enabled = true;
                yield return new WaitForSeconds(1f);

                if (!_agent.isOnNavMesh)
                {
                    _agent.enabled = false;
                    yield return new WaitForSeconds(1f);
                }
            }

            SetState(BotState.GoToNode);
            StartCoroutine(WaitToEquipPermission());
        }

        public override void OnTakeDamage(IAttacker attacker)
        {
            if (attacker == null)
            {
                return;
            }

            if (_state == BotState.GoToNode || _state == BotState.LookAround)
            {
                _target = attacker.transform;
                _state = BotState.GoToNode;
                _agent.SetDestination(_target.position);
            }
        }

        #endregion
    }
}
