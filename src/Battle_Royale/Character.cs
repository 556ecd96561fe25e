/*
 * Runs one networked battle-royale fighter, human or bot, through its whole life: spawn and Init,
 * riding the transport, parachute drop and landing, walking and jumping, vehicles, damage, death
 * or zombie conversion, and despawn. Input for each frame comes in through FrameUpdateChar or
 * FrameUpdateBotChar, and Update then applies it through the CharacterController. The owning
 * client holds the real PlayerData for a human, and the master client holds it for a bot. Every
 * other copy only mirrors health, jacket, skin, weapon and animation through Photon RPCs and the
 * serialized stream. Group ids handed out by the master decide who may hurt whom and which
 * overhead bars are shown.
 */
namespace Battle_Royale
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Linq;
  using Assets.Battle_Royale.Scripts.Player;
  using Assets.Battle_Royale.Scripts.UI.Battle;
  using UnityEngine;

	/// <summary>
	/// Photon-synchronised character that is also a damage target, an attacker and a user of map
	/// item spawn points; most public Net* methods send an RPC, and the matching Rpc* method runs
	/// on each receiving copy.
	/// </summary>
	public class Character : PhotonObj, IPunObservable, ITarget, IAttacker, IMapItemSpawnPointUser
	{
		/// <summary>
		/// Set by SetZombi and cleared in Init; once true, TakeDamage routes a lethal hit to
		/// HandleDead instead of HandleReincarnation, and HandleDead drops no loot.
		/// </summary>
		bool isZombi;
		[SerializeField] bool ShieldForTests;
    public const int DEFAULT_GROUP_ID = -1;

		public override int PreSpawn
		{
			get { return 8; }
		}

    /// <summary>
    /// Starts at -1 and is replaced by the id the master sends back through RpcResponseGroupID; two
    /// characters that both still hold -1 count as one group and cannot damage each other.
    /// </summary>
    private int _groupID = DEFAULT_GROUP_ID;

    [SerializeField] float shellOffset = 0.1f;
    [SerializeField] float groundCheckDistance = 0.01f;
    [SerializeField] float stickGroundDistance = 0.5f;
    [SerializeField] float stickGroundAngle = 85f;
    [SerializeField] AnimationCurve slopeCurveModifier = new AnimationCurve(new Keyframe(-90.0f, 1.0f), new Keyframe(0.0f, 1f), new Keyframe(90.0f, 0.0f));
    [SerializeField] bool isBot;

		const float walkForce = 10f;
		const float runForce = 25f;
		const float jumpForce = 15f;
		/// <summary>
		/// Normal fall acceleration. SetDropped swaps currentGravity to walkForce (10) while the
		/// parachute is open, and landing in Update restores it to this value (30).
		/// </summary>
		const float gravity = 30f;
		float currentGravity;

    [SerializeField] LayerMask _layersToShoot;
    public LayerMask LayersToShoot { get { return _layersToShoot; } }

    [SerializeField] LayerMask _layersToLand;
    public LayerMask LayersToLand { get { return _layersToLand; } }

    /// <summary>
    /// Only the owning human client switches its HUD to zombie mode; other copies just record the
    /// flag.
    /// </summary>
    public void SetZombi()
		{
			isZombi = true;

			if (IsMine)
			{
				Boot.UIRoot.HideShiperAim(false);
				Boot.UIRoot.Equipment.Deactivate();
				Boot.UIRoot.Battle.SetZombiMode();
				Boot.UIRoot.Player.SetZombiMode();
			}
		}

		public void ChangeShield()
		{
			ShieldForTests = !ShieldForTests;
		}

    [SerializeField]
    Assets.Battle_Royale.Scripts.Player.BodyPart _firstPersonCollider;
    [SerializeField] Collider contextCollider;
    [SerializeField] AudioClip jumpSound;
    public AudioClip JumpSound { get { return jumpSound; } }
    [SerializeField] AudioClip groundSound;
    public AudioClip GroundSound { get { return groundSound; } }
    [SerializeField] List<AudioClip> stepSounds;
    public List<AudioClip> StepSounds { get { return stepSounds; } }

    [SerializeField] Player player;
    public Player Player { get { return player; } }

    /// <summary>
    /// Vehicles whose trigger the local character is standing in, kept so their get-in buttons can
    /// be enabled or disabled when their state changes.
    /// </summary>
    List<IVehicle> _vehicles = new List<IVehicle>();

    /// <summary>
    /// Raised from RpcDeath on every client with this character and the killer id; the empty
    /// delegate lets it be invoked without a null check.
    /// </summary>
    public event CharHandler OnDeath = delegate { };

    CharacterController _characterController;
    public CharacterController CharacterController { get { return _characterController; } }

    CharSkin skin;
    public CharSkin Skin { get { return skin; } }
    CharWeapon weapon;
    public CharWeapon Weapon { get { return weapon; } }
    CharPickup pickup;
    public CharPickup Pickup { get { return pickup; } }
    PlayerData data;
    public PlayerData Data { get { return data; } }

    Vector2 move;
    float moveVal;
    float speed;
    public float Speed { get { return speed; } }

    bool prevGrounded;
    bool doJump;
    bool jumping;

    UIEnemyEx _uiEnemy;

    /// <summary>
    /// Mirrored stats used by remote copies and by bots, where IsMine is false. Init fills them
    /// with int.MaxValue and 0 so that the overhead bar reads full health and an empty jacket until
    /// the first RPCs arrive.
    /// </summary>
    int syncMaxHealth;
    int syncHealth;
    int syncMaxJacket;
    int syncJacket;

    bool boarded;
    public bool Boarded { get { return boarded; } }
    public void SetBoarded() { boarded = true; }

    bool dropped;
    public bool Dropped { get { return dropped; } }
    public void SetDropped()
    {
      dropped = true;
      currentGravity = walkForce;
    }

    bool landed;
    public bool Landed { get { return landed; } }

    bool dead;
    public bool IsDead { get { return dead; } }
    public bool NotDead { get { return !dead; } }

    public bool IsZombi { get { return isZombi; } }

    public bool IsBot { get { return isBot; } }
    public bool NotBot { get { return !isBot; } }

    public bool IsMasterBot { get { return IsBot && IsMaster; } }
    public bool NotMasterBot { get { return IsBot && !IsMaster; } }

    /// <summary>
    /// Bots never count as "mine", even on the client that owns their view; code that must run for
    /// a bot on the master checks IsMasterBot or NotMasterBot instead.
    /// </summary>
    public override bool IsMine { get { return base.IsMine && !IsBot; } }
    public override bool NotMine { get { return base.NotMine && !IsBot; } }

    bool inCar;
    public bool InCar { get { return inCar; } }

    bool inited;
    public bool Inited { get { return inited; } }

    bool shoot;
    bool shootAvto;
    bool reload;

    public void SetShoot(bool shootBool)
    {
      shoot = shootBool;
    }

    public void SetShootAvto(bool shootAvtoBool)
    {
      shootAvto = shootAvtoBool;
    }

    public void SetReload(bool reloadBool)
    {
      reload = reloadBool;
    }

    GameObject parachute;
    public GameObject Parachute { get { return parachute; } }

    // BASE
    float zoneTime;

    IVehicle _vehicle;

    Localization localization;

    bool fp;
    public bool IsFP { get { return fp; } }

    BotPlayer _cachedPlayerAsBot;
    public BotPlayer PlayerBot 
    { 
      get 
      { 
        return player as BotPlayer; 
      }
    }

    public bool CanTakeVehicle()
    {
      return !IsDead && !IsZombi;
    }

    public bool CanPickUp()
    {
      return !IsDead && !IsZombi;
    }

    public int Health
    {
      // The owner reads its own PlayerData; everyone else, bots included, reads the value last
      // received through RpcHealth.
      get { return IsMine ? data.Health : syncHealth; }
    }

    public int MaxHealth
    {
      get { return IsMine ? data.maxHealth : syncMaxHealth; }
    }

    public int Jacket
    {
      get { return IsMine ? data.Jacket : syncJacket; }
    }

    /// <summary>
    /// Always the game-wide cap from config, on every client; syncMaxJacket is only used for the
    /// overhead bar ratio.
    /// </summary>
    public int MaxJacket
    {
      get { return Boot.Data.Game.jacketMaxHP; }
    }

    public int GroupID
    {
      set { _groupID = value; }
      get { return _groupID; }
    }

    /// <summary>
    /// Refuses dead targets and same-group attackers; since zombies receive a new group id, they
    /// become hostile to their former group.
    /// </summary>
    public bool CanBeAttacked(IAttacker attacker)
    {
      if(dead)
        return false;

      return !(GroupID == attacker.GroupID);
    }

    bool _emodjiLock;
    bool _fpView;
    bool _activeEmodji;
    public EventHandler StartEmodji;
    private EventHandler EndEmodji;

    // EMODJI
    public void Emodji(object sender, EventArgs e)
    {
      // Set by Update while there is movement input, so an emote cannot start while the character
      // is walking.
      if(_emodjiLock)
        return;

      _activeEmodji = true;
      StartEmodji -= Emodji;

      _fpView = fp;
      if(fp) (player as PlayerSelf).SetThirdPerson();

      Boot.UIRoot.Battle.SetBattle(false);

      // Buffered so that clients who join later also replay the emote trigger.
      photonView.RPC("RpcSetEmodji", PhotonTargets.AllBuffered);

      weapon.HideWeapon();

      EndEmodji += Battle;
    }

    /// <summary>
    /// Runs once per emote: it removes itself from EndEmodji after sending the cancel animation
    /// trigger.
    /// </summary>
    public void Battle(object sender, EventArgs e)
    {
      photonView.RPC("RpcSetBatlle", PhotonTargets.AllBuffered);
      EndEmodji -= Battle;
    }

    /// <summary>
    /// Guarded by _activeEmodji so a second call without a new emote does nothing; it restores the
    /// weapon and battle UI and re-arms StartEmodji.
    /// </summary>
    public void OnEndEmodji()
    {
      if(!_activeEmodji)
        return;

      _activeEmodji = false;

      if (fp)
        (player as PlayerSelf).SetFirstPerson();

      weapon.ShowWeapon();
      Boot.UIRoot.Battle.SetBattle(Boot.UIRoot.GetGameState == UIRoot.GameState.Battle);

      StartEmodji += Emodji;
    }

    [PunRPC]
    public void RpcSetEmodjiId(int id)
    {
      Skin.Animator.SetInteger("Emodji_Id", id);
    }

    [PunRPC]
    public void RpcSetEmodji()
    {
      Skin.Animator.SetTrigger("Emodji");
    }

    [PunRPC]
    public void RpcSetBatlle()
    {
      Skin.Animator.SetTrigger("Cancel_Emodji");
    }

    /// <summary>
    /// Firing takes precedence over reloading when the skin reports both.
    /// </summary>
    private WeaponState GetWeaponState()
    {
      if (Skin.Shoot)
        return WeaponState.Firing;
      if (Skin.Reload)
        return WeaponState.Reload;

      return WeaponState.None;
    }

    bool _grounded;
    Vector3 _movementVector;

    /// <summary>
    /// The writer and the reader must keep the same order and types: grounded flag, weapon state as
    /// a byte, then the animation vector move * speed. Nothing is exchanged in an offline bot game.
    /// </summary>
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
      if(Boot.NetGame.IsOfflineBotGame)
        return;

      if (stream.isWriting)
      {
        stream.SendNext(_characterController.isGrounded);
        stream.SendNext((byte)GetWeaponState());
        stream.SendNext(move * speed);
      }
      else
      {
        // A malformed or short stream is logged rather than thrown, so the remaining views still
        // get serialized.
        try
        {
          _grounded = (bool)stream.ReceiveNext();
          Skin.SetWeaponState((WeaponState)(byte)stream.ReceiveNext());
          UpdateSkin(_grounded, (Vector2)stream.ReceiveNext());
        }
        catch (Exception ex)
        {
          Debug.LogError("## " + ex.Message);
        }
      }
    }

    public PhotonPlayer GetPhotonPlayer()
    {
      return PhotonView.Find(ViewId).owner;
    }

    /// <summary>
    /// The overhead enemy bar is spawned once per object and kept across later spawns; inited stays
    /// false until Init has run.
    /// </summary>
    protected override void OnPhotonSpawn()
    {
      if (_uiEnemy == null)
        _uiEnemy = Boot.Spawn<UIEnemyEx>(transform);

			inited = false;
			Boot.NetGame.OnCharSpawned(this);
			localization = Boot.Localization;
      currentGravity = gravity;
    }

    /// <summary>
    /// Resets every per-life flag, spawns a fresh skin, weapon and pickup, and then splits three
    /// ways: master-side bot, locally owned human, or remote copy. Each branch decides who builds
    /// PlayerData and which stats get broadcast.
    /// </summary>
    public void Init(Player _player)
    {
			if (IsMine)
			{
				Boot.UIRoot.HideShiperAim(false);
				Boot.UIRoot.Battle.ResetZombiMode();
			}

      _isInitedID = false;
      GroupID = DEFAULT_GROUP_ID;
      player = _player;
      _characterController = GetComponent<CharacterController>();
      _characterController.enabled = true;

      if(NotBot)
        contextCollider.enabled = true;

      // Clears the master's cache of group ids, so every requester gets a fresh group on this
      // spawn.
      _requestersGroup.Clear();

      move = Vector2.zero;
      doJump = false;
      prevGrounded = true;

      dead = false;
      boarded = false;
      dropped = false;
      landed = false;
      inCar = false;
      _vehicle = null;
      _vehicles.Clear();
      _uiEnemy.Deactivate();

      skin = Boot.Spawn<CharSkin>(transform);
      skin.SetLobby(false);

      if(_firstPersonCollider != null)
        _firstPersonCollider.gameObject.SetActive(false);

      if (IsBot)
      {
        if (IsMaster)
        {
          // The master builds bot data from the starting template with full health and no medkits.
          // It then applies the bot's configured skin and weapon set and broadcasts skin and max
          // health as buffered RPCs, so late joiners receive them too.
          data = ObjectCopier.Clone(Boot.Data.Game.startPlayer);
          data.SetHealth(data.maxHealth);
          data.SetMedKits(0);

          int skinId = PlayerBot.SpecialValues.Skin;
          SetSkin(skinId);
          photonView.RPC("RpcSetSkin", PhotonTargets.AllBufferedViaServer, skinId);

          photonView.RPC("RpcMaxHealth", PhotonTargets.AllBufferedViaServer, data.maxHealth);
          photonView.RPC("RpcHealth", PhotonTargets.AllViaServer, data.Health);
          photonView.RPC("RpcMaxJacket", PhotonTargets.AllViaServer, MaxJacket);

          // Every slot except pistols is locked first; the loop below then unlocks and fills the
          // slots named in the bot's weapon set. Slots are indexed by the numeric SlotType value.
          data.slots.ForEach((PlayerSlot slot) =>
          {
            if (slot.type != SlotType.Pistols)
              slot.locked = true;
          });

          PlayerBot.SpecialValues.WeaponSet.Cells.ForEach((BotSystemData.BotWeaponCell w) =>
          {
            var weaponData = Boot.Data.Weapons.GetWeapon(w.Name);
            var slot = data.slots[(int)weaponData.slot];
            slot.locked = false;
            slot.ammo = w.Ammo;
            slot.weapon = w.Name;
            slot.type = weaponData.slot;
          });
        }
        else
        {
          SetSkin(Boot.Data.Game.SkinsConfig.defaultSkin);
        }

        // Placeholders for the bot's own bar: int.MaxValue / int.MaxValue gives a ratio of 1 and 0
        // / int.MaxValue gives 0, until RpcHealth and RpcAddJacket replace them.
        syncHealth = int.MaxValue;
        syncMaxHealth = int.MaxValue;
        syncJacket = 0;
        syncMaxJacket = int.MaxValue;
        UpdateUIEnemy();
      }
      else if (IsMine)
      {
        data = ObjectCopier.Clone(Boot.Data.Game.startPlayer);
        data.SetHealth(data.maxHealth);
        data.SetMedKits(0);

        Boot.UIRoot.Player.Init(this);
        UpdateUIPlayer();

        photonView.RPC("RpcMaxHealth", PhotonTargets.AllBufferedViaServer, data.maxHealth);
        photonView.RPC("RpcHealth", PhotonTargets.AllViaServer, data.Health);
        photonView.RPC("RpcMaxJacket", PhotonTargets.AllViaServer, MaxJacket);

        // A human's slot i stays unlocked only if the profile owns that slot.
        data.slots.ForEachI((PlayerSlot slot, int i) =>
        {
          slot.locked = !Boot.Data.Profile.HasSlot(i);
        });

        Boot.UIRoot.Equipment.Init();
        SetSkin(Boot.Data.Profile.skin);
        photonView.RPC("RpcSetSkin", PhotonTargets.AllBufferedViaServer, Boot.Data.Profile.skin);
        photonView.RPC("RpcSetEmodjiId", PhotonTargets.AllBufferedViaServer, Boot.Data.Profile.emodji);

        if(_firstPersonCollider != null)
          _firstPersonCollider.Init(this);
      }
      else
      {
        // Remote copies show the default skin until the owner's buffered RpcSetSkin arrives and
        // replaces it.
        syncHealth = int.MaxValue;
        syncMaxHealth = int.MaxValue;
        syncJacket = 0;
        syncMaxJacket = int.MaxValue;
        UpdateUIEnemy();
        SetSkin(Boot.Data.Game.SkinsConfig.defaultSkin);
      }

      // Keeps asking the master for a group id every 3 seconds until the answer for this ViewId
      // arrives.
      StartCoroutine(RequestGroupID());

      // Must come after SetSkin in each branch, because the parachute belongs to the model that
      // SetSkin creates.
      parachute = Skin.ModelController.parachute;

      weapon = Boot.Spawn<CharWeapon>(transform);
      weapon.Init(this);
      pickup = Boot.Spawn<CharPickup>(transform);
      pickup.Init(this);

      skin.charAudio.Init(stepSounds, jumpSound, groundSound);

      weapon.ResetWeapon();

      isZombi = false;
			inited = true;
      // Emotes become possible only after everything above exists.
      StartEmodji += Emodji;
    }

    /// <summary>
    /// Returns quietly when there is no data yet, which is the case on remote copies.
    /// </summary>
    public void LockAllWeapon()
    {
      if(data == null || data.slots == null)
        return;

      for (int i = 0; i < data.slots.Count; i++)
      {
        data.slots[i].locked = true;
      }
    }

    public void UnLockAllWeapon()
    {
      for (int i = 0; i < data.slots.Count; i++)
      {
        data.slots[i].locked = false;
      }
    }

    public void SetWeapon(SlotType type, int ammo, string name)
    {
			// Any weapon change cancels a running emote before the slot is filled and selected.
			EndEmodji.SafeRaise(this, EventArgs.Empty);

			if (data != null && data.slots != null)
      {
        // The slot is found by the numeric value of type; the slot is unlocked, filled with the
        // ammo count and weapon name, and then selected.
        PlayerSlot slot = data.slots[(int)type];
        slot.locked = false;
        slot.ammo = ammo;
        slot.weapon = name;
        slot.type = type;
        Weapon.StartSelectSlot(type, true);
      }
    }

    /// <summary>
    /// The authoritative copy (the master for a bot, the owner for a human) applies the skin and
    /// broadcasts it buffered; any other copy only changes its local look.
    /// </summary>
    public void UpdateSkin(int id)
    {
      if (IsBot)
      {
        if (IsMaster)
        {
          SetSkin(id);
          photonView.RPC("RpcSetSkin", PhotonTargets.AllBufferedViaServer, id);
          return;
        }

        SetSkin(id);
        return;
      }

      if (IsMine)
      {
        SetSkin(id);
        photonView.RPC("RpcSetSkin", PhotonTargets.AllBufferedViaServer, id);
        return;
      }

      SetSkin(id);
    }

    // GROUP

    bool _isInitedID;
    bool changeGroupIDRequestInited;
    
    internal bool IsValidView()
    {
      return photonView != null;
    }

    /// <summary>
    /// The loop ends only when RpcResponseGroupID sets _isInitedID for this ViewId; a lost request
    /// or answer is simply repeated after 3 seconds.
    /// </summary>
    private IEnumerator RequestGroupID()
    {
      WaitForSeconds tmp = new WaitForSeconds(3);
      while (!_isInitedID)
      {
        photonView.RPC("RpcRequestGroupID", PhotonTargets.MasterClient, ViewId);
        yield return tmp;
      }
    }

    Dictionary<int, int> _requestersGroup = new Dictionary<int, int>();
    
    /// <summary>
    /// Runs on the master. Repeated requests from the same view id get the cached group, so retries
    /// never create extra groups. Example: requests from view 1001 at 0 s and 3 s both receive the
    /// same id from the first call.
    /// </summary>
    [PunRPC]
    private void RpcRequestGroupID(int requesterID)
    {
      if (IsMaster)
      {
        int idGroup = 0;

        if (_requestersGroup.ContainsKey(requesterID))
        {
          idGroup = _requestersGroup[requesterID];
        }
        else
        {
          idGroup = Boot.IDCreator.GetID();
          _requestersGroup[requesterID] = idGroup;
        }

        photonView.RPC("RpcResponseGroupID", PhotonTargets.AllBufferedViaServer, requesterID, idGroup);
      }
    }

    /// <summary>
    /// Sends the zombie conversion request every 3 seconds until RpcResponseChangeGroupID confirms
    /// it for this view.
    /// </summary>
    private IEnumerator ChangeGroupID(int attackerID)
    {
      changeGroupIDRequestInited = false;

      WaitForSeconds tmp = new WaitForSeconds(3);
      while (!changeGroupIDRequestInited)
      {
        photonView.RPC("RpcChangeGroupID", PhotonTargets.MasterClient, ViewId, GroupID, attackerID);
        yield return tmp;
      }
    }

    /// <summary>
    /// The master derives the new group from the current one through IDCreator.GetID(currentID) and
    /// buffers the answer for everyone.
    /// </summary>
    [PunRPC]
    private void RpcChangeGroupID(int requesterID, int currentID, int attackerID)
    {
      if (IsMaster)
      {
        int idGroup = Boot.IDCreator.GetID(currentID);
        photonView.RPC("RpcResponseChangeGroupID", PhotonTargets.AllBufferedViaServer, requesterID, idGroup, attackerID);
      }
    }

    /// <summary>
    /// Every client records the last issued id, whether or not the answer is meant for this
    /// character, and refreshes its group and character tables. Only the requester's own copy
    /// stores the id and stops retrying.
    /// </summary>
    [PunRPC]
    private void RpcResponseGroupID(int requester, int idGroup)
    {
      Boot.IDCreator.SetLastID(idGroup);

      if (requester == ViewId)
      {
        GroupID = idGroup;
        _isInitedID = true;
      }

      Boot.NetGame.UpdateGroupID(requester, idGroup);
      Boot.NetGame.UpdateCharacterArray();

      Boot.GameModeHandler.UpdateSkin(this);
    }

    /// <summary>
    /// On the converted character's copy: new group, weapons replaced by the "Zombi" melee, and
    /// dead cleared so it keeps playing. Every client also credits the attacker's kill and moves
    /// the character to its new side.
    /// </summary>
    [PunRPC]
    private void RpcResponseChangeGroupID(int requester, int idGroup, int attackerID)
    {
      Boot.IDCreator.SetLastID(idGroup);
      
      if (requester == ViewId)
      {
        GroupID = idGroup;
        changeGroupIDRequestInited = true;

        Boot.GameModeHandler.UpdateSkin(this);

        LockAllWeapon();
        SetWeapon(SlotType.Melees, 0, "Zombi");

        dead = false;
      }

      if (attackerID >= 0)
      {
        var attacker = Boot.NetGame.Get(attackerID);
        if (attacker != null)
        {
          attacker.Character.TakeKill();
        }
      }

      Boot.NetGame.SwitchSide(requester, idGroup);
      Boot.NetGame.Reincarnation(this);
    }

    /// <summary>
    /// Needs the local player's character and this one to be inited. Allies get a blue bar (hidden
    /// on the local character and in cars); enemies get a red bar that stays hidden until
    /// ShowEnemyUI shows it.
    /// </summary>
    public void UpdateGroup()
    {
      if (Boot.NetGame.SelfPlayer == null || Boot.NetGame.SelfPlayer.Character == null || !inited)
        return;

      if (GroupID == Boot.NetGame.SelfPlayer.Character.GroupID)
      {
				_uiEnemy.SetProgressColor(Color.blue);

				if (!IsMine)
					_uiEnemy.Activate();

				if (inCar)
        {
          _uiEnemy.Deactivate();
        }
      }
      else
      {
				_uiEnemy.SetProgressColor(Color.red);
        _uiEnemy.Deactivate();
      }
    }

    /// <summary>
    /// Leaves any vehicle, unhooks emotes, and despawns the skin, weapon and pickup, then nulls all
    /// references so the next Init builds them again.
    /// </summary>
    protected override void OnPhotonDespawn()
    {
      _vehicle = null;

      if(IsMine)
        Boot.UIRoot.HideShiperAim(false);

      ClearCars();
      StartEmodji -= Emodji;

      if (parachute != null) parachute.SetActive(false);

      Boot.NetGame.OnCharDespawned(this);

      if (weapon != null)
      {
        weapon.ResetWeapon();
        weapon.Despawn();
      }

      if (pickup != null)
        pickup.Despawn();

      if (skin != null)
        skin.Despawn();

      weapon = null;
      pickup = null;
      skin = null;
      data = null;
      player = null;
      inited = false;
      inCar = false;
    }

    // BUS-HELI

    public void EnterHeli(Transform seat)
    {
			EndEmodji.SafeRaise(this, EventArgs.Empty);

			if (seat == null || transform == null || _characterController == null)
        return;

      _uiEnemy.Deactivate();
      transform.SetParent(seat, false);
      transform.localPosition = Vector3.zero;
      transform.localRotation = Quaternion.identity;

      SetBoarded();
    }

    /// <summary>
    /// Sent to all clients with this character's id; the receiving copy whose ViewId matches adds
    /// the game mode's reward to the money and shows the victory screen.
    /// </summary>
    public void Reward()
    {
      Debug.Log("Reward = " + ViewId);
      photonView.RPC("RPCReward", PhotonTargets.All, ViewId);
    }

		[PunRPC]
    public void RPCReward(int idReceiver)
		{
			Debug.Log("Reward ???? = " + idReceiver + " " + ViewId);

			if (idReceiver == ViewId)
      {
        // The reward comes from the number of targets, the ally count and the local player's
        // kills.
        int reward = Boot.GameModeHandler.GetReward(Boot.NetGame.Targets, Boot.NetGame.AlliesCount, Boot.NetGame.GetSelfPlayerKills());
        Boot.Data.AddMoney(reward);
        Boot.NetGame.ShowVictory(reward);
      }
		}

    /// <summary>
    /// Puts the character back under the scene root at the drop point and switches to the lighter
    /// parachute gravity. Other clients mirror the drop through RpcDrop.
    /// </summary>
    public void HeliDrop(Transform drop)
    {
      skin.SetParachuteFalling(true);
      transform.SetParent(Boot.Transform, false);
      transform.SetPositionAndRotation(drop.position, drop.rotation);
      SetDropped();

      StartCoroutine(ParachuteHiddenProc());
      photonView.RPC("RpcDrop", PhotonTargets.Others);

      UpdateGroup();
    }

    /// <summary>
    /// Arms a stuck check after walkForce (10) seconds, waits 1 second, then polls every 0.5
    /// seconds and closes the parachute on the first grounded poll.
    /// </summary>
    private IEnumerator ParachuteHiddenProc()
    {
      parachute.SetActive(true);

      Invoke("KillMeIfIStuck", walkForce);

      yield return new WaitForSeconds(1);
      while (parachute.activeSelf)
      {
        if (_characterController.isGrounded)
        {
          parachute.SetActive(false);
          skin.SetParachuteFalling(false);
        }

        yield return new WaitForSeconds(0.5f);
      }
    }

    /// <summary>
    /// After the 10-second delay, a bot that is still airborne or still has its parachute open
    /// takes 9999 damage with no attacker, which skips the group check; human characters are left
    /// alone.
    /// </summary>
    private void KillMeIfIStuck()
    {
      if (Skin == null)
        return;

      if (!_characterController.isGrounded || parachute.activeSelf)
      {
        if(!IsBot) return;

        TakeDamage(null, 9999);

        if (parachute != null)
          parachute.SetActive(false);
      }
    }

    [PunRPC]
    public void RpcDrop()
    {
      // The owner already did this in HeliDrop.
      if (IsMine) return;

      parachute = Skin.ModelController.parachute;
      StartCoroutine(ParachuteHiddenProc());

      skin.SetParachuteFalling(true);
      transform.SetParent(Boot.Transform, false);
    }

    [PunRPC]
    public void RpcSetSkin(int _skin)
    {
      // The sender applied the skin before broadcasting, so only remote human copies and
      // non-master bot copies apply it here.
      if (NotMine || NotMasterBot)
        SetSkin(_skin);
    }

    public void NetSetWeapon(int id)
    {
			// Cancels any emote, then tells other clients, buffered, which weapon id to show; the
			// local weapon is not changed here.
			EndEmodji.SafeRaise(this, EventArgs.Empty);
			photonView.RPC("RpcSetWeapon", PhotonTargets.OthersBuffered, id);
    }

    [PunRPC]
    public void RpcSetWeapon(int id)
    {
      if (NotMine || NotMasterBot)
        weapon.SetWeapon(id);
    }

    [PunRPC]
    public void RpcMaxHealth(int val)
    {
      // The owner keeps its real values in PlayerData and ignores these mirrors.
      if (IsMine)
      {
        return;
      }

      syncMaxHealth = val;
      UpdateUIEnemy();
    }

    [PunRPC]
    public void RpcMaxJacket(int val)
    {
      if (IsMine)
      {
        return;
      }

      syncMaxJacket = val;
      UpdateUIEnemy();
    }

    [PunRPC]
    public void RpcHealth(int val)
    {
      if (IsMine)
      {
        return;
      }

      syncHealth = val;
      UpdateUIEnemy();
    }

    /// <summary>
    /// Runs on every client. A grounded body stops its controller at once; an airborne one keeps
    /// falling in GroundedDeath first. The killer, if known, gets a kill credit on the killer's own
    /// client.
    /// </summary>
    [PunRPC]
    public void RpcDeath(int killer, bool isHeadshot)
    {
			EndEmodji.SafeRaise(this, EventArgs.Empty);

			dead = true;

      if(_uiEnemy != null)
        _uiEnemy.Deactivate();

      if (_characterController.isGrounded)
        _characterController.enabled = false;
      else
        StartCoroutine(GroundedDeath());

      if (contextCollider != null)
        contextCollider.enabled = false;

      if (skin != null)
      {
        skin.SetWeapon(AnimWeapon.None);
        skin.SetDeath();
      }

      OnDeath(this, killer);

      if (killer >= 0)
      {
        Player p = Boot.NetGame.Get(killer);
        if (p != null) p.Character.TakeKill();
      }

      Boot.NetGame.OnCharDeath(this, killer, isHeadshot);
    }

    IEnumerator Wait(float time, Action done)
    {
      yield return new WaitForSeconds(time);
      if (done != null) done();
    }

    /// <summary>
    /// Needs at least one medkit. The callback runs right after the RPC is sent, not after the heal
    /// has been applied.
    /// </summary>
    public void Heal(Action callback)
    {
      if(data.MedKits <= 0)
        return;

      photonView.RPC("RpcHeal", PhotonTargets.AllViaServer);
      callback();
    }

    /// <summary>
    /// Only the owning human copy heals: it broadcasts max health, uses one medkit and refills
    /// PlayerData.
    /// </summary>
    [PunRPC]
    public void RpcHeal()
    {
      if (NotMine)return;
      if (IsBot) return;

      photonView.RPC("RpcHealth", PhotonTargets.AllViaServer, data.maxHealth);

      RemoveMedKits(1);
      data.SetHealth(data.maxHealth);
      UpdateUIPlayer();
    }

    [PunRPC]
    public void RpcAddJacket(int val)
    {
      syncJacket = val;
      UpdateUIEnemy();
    }

    /// <summary>
    /// Received and ignored; SendChatMessage still sends the local profile nick with each message.
    /// </summary>
    [PunRPC]
    public void RpcSendChatMessage(string message, string nick)
    {

    }

    public void SendChatMessage(string message)
    {
      photonView.RPC("RpcSendChatMessage", PhotonTargets.AllViaServer, message, Boot.Data.Profile.nick);
    }

    public void AddMedKits(int val)
    {
      data.SetMedKits(data.MedKits + val);
      Boot.UIRoot.Player.SetMedkits(data.MedKits);
    }

    /// <summary>
    /// The result is clamped to 0..MaxJacket. Example: jacket 20, val -30, cap 100 gives Clamp(-10,
    /// 0, 100) = 0; other clients get the clamped value, not the delta.
    /// </summary>
    public void AddJacket(int val)
    {
      int clampVal = Mathf.Clamp(data.Jacket + val, 0, MaxJacket);

      data.SetJaket(clampVal);
      Boot.UIRoot.Player.SetJaket(data.Jacket, MaxJacket);

      photonView.RPC("RpcAddJacket", PhotonTargets.Others, clampVal);
    }

    public void RemoveMedKits(int val = 1)
    {
      data.SetMedKits(data.MedKits - val);
      Boot.UIRoot.Player.SetMedkits(data.MedKits);
    }

    /// <summary>
    /// Counts kills and achievements only on the owning human client; bots and remote copies ignore
    /// it.
    /// </summary>
    private void TakeKill()
    {
			if (NotMine) return;
      if (IsBot) return;

			PlayerSelf playerSelf = player as PlayerSelf;
      if (playerSelf != null)
        playerSelf.IncreaseKills();

			Boot.Achievements.SetAchievements(AchievementType.Kills);
      
		}

		/// <summary>
		/// Every client runs the visible part (blood, hit direction, damage numbers). Only the
		/// owning human, or the master for a bot, changes health and checks for death.
		/// </summary>
		public void TakeDamage(IAttacker attacker, int damage, bool isHeadshot = false)
		{
			if (IsDead)
				return;

      if (attacker != null)
      {
        if(attacker.GroupID == GroupID)
          return;

        // Blood is spawned at half the controller height. A null attacker, used for zone and stuck
        // damage, skips both the group check and the effect.
        Boot.Data.Game.SpawnFlesh(transform.position + Vector3.up * _characterController.height / 2, (attacker.Pos - Pos + Vector3.forward).normalized);
      }

      if (IsDead) return;

			if (IsMine)
			{
        if (attacker != null)
        {
          // Vector3.Angle is unsigned, so the sign is taken from the cross product. Example:
          // facing +z with the attacker at +x gives Cross((1,0,0), (0,0,1)).y = -1, so the
          // indicator gets -90.
          var dir = attacker.Pos - Pos;
          float angle = Vector3.Angle(transform.forward, dir);

          if (Vector3.Cross(dir, transform.forward).y < 0)
            angle = -angle;

          Boot.UIRoot.DamageDirection.Damage(angle);
        }
				Boot.Vibrator.Vibrate(100);
			}
			else if (attacker != null)
			{
				// Damage numbers appear only on the client whose own character fired the hit.
				if(Boot.NetGame.SelfPlayer.Character != null && attacker.ViewId == Boot.NetGame.SelfPlayer.Character.ViewId)
				{
					if(damage > 0)
					{
						ShowDamageNumber(damage, Jacket > 0, isHeadshot);
					}
				}
			}

      // Past this point only the authoritative copy continues: a remote human copy returns here,
      // and a bot copy on a non-master client returns at the next check.
      if (NotMine)
				return;

      if (NotMasterBot)
        return;

      // The jacket absorbs damage first. Example: jacket 20, damage 30 leaves rest 10,
      // AddJacket(-30) clamps the jacket to 0, and health 100 drops to 90.
      if (data.Jacket > 0)
      {
        int rest = Mathf.Max(0, damage - data.Jacket);
        AddJacket(-damage);
        damage = rest;
      }

      int val = Mathf.Max(0, data.Health - damage);

      data.SetHealth(val);
      UpdateUIPlayer();
      player.OnTakeDamage(attacker);

      if (val == 0)
      {
        // The normal death handler and the chosen one are both passed to the game mode: HandleDead
        // when already a zombie, HandleReincarnation otherwise.
        var handlerDeath = isZombi ? (Action<IAttacker, PlayerData, bool>)HandleDead : (Action<IAttacker, PlayerData, bool>)HandleReincarnation;
        Boot.GameModeHandler.Set(HandleDead, handlerDeath);
        Boot.GameModeHandler.HandleDeath(attacker, data, isHeadshot);
      }

      // The new health is sent even when it reaches zero, so every bar, the bot's own mirror
      // included, gets updated.
      photonView.RPC("RpcHealth", PhotonTargets.AllViaServer, data.Health);
		}

		/// <summary>
		/// An armored target always shows the armor style, even on a headshot.
		/// </summary>
		void ShowDamageNumber(int damage, bool haveArmor, bool isHeadshot)
		{
			DamageNumberType armorHit = DamageNumberType.Unknown;
			if(haveArmor)
			{
				armorHit = DamageNumberType.Armor;
			}
			else
			{
				armorHit = isHeadshot ? DamageNumberType.Headshot : DamageNumberType.Normal;
			}
			Boot.UIRoot.DamageNumbers.ShowDamage(transform.position + Vector3.up, damage, armorHit);
		}

    /// <summary>
    /// Builds the loot list from medkits, jacket and every unlocked slot that holds a weapon, with
    /// clip plus reserve ammo as the amount. Zombies drop nothing. The body is then removed 60
    /// seconds later.
    /// </summary>
    void HandleDead(IAttacker attacker, PlayerData data, bool isHeadshot)
    {
      dead = true;

      _uiEnemy.Deactivate();

      List<ItemData> dropList = new List<ItemData>();

      if (data.MedKits > 0)
      {
        dropList.Add(new ItemData
        {
          type = ItemType.Medkit,
          amount = data.MedKits,
          weapon = string.Empty,
          name = "Medkits"
        });
      }

      if (data.Jacket > 0)
      {
        dropList.Add(new ItemData
        {
          type = ItemType.Jacket,
          amount = data.Jacket,
          weapon = string.Empty,
          name = "Jacket"
        });
      }

      for (int i = 0; i < Data.slots.Count; i++)
      {
        PlayerSlot es = Data.slots[i];

        if (!es.Locked && !es.LackWeapon)
        {
          dropList.Add(new ItemData
          {
            type = ItemType.Weapon,
            amount = es.Clip + es.Ammo,
            weapon = es.weapon,
            name = es.weapon
          });
        }
      }

      if (!isZombi)
        NetPlayerDrop(dropList);

      // The killer is identified by view id for a bot and by owner id for a human, or -1 when
      // there is no attacker, because RpcDeath looks the killer up through NetGame.Get.
      photonView.RPC("RpcDeath", PhotonTargets.AllViaServer, attacker != null ? attacker.IsBot ? attacker.ViewId : attacker.OwnerId : -1, isHeadshot);
      StartCoroutine(DelayedDropChar());
    }

    /// <summary>
    /// Only a non-zombie killed by a real attacker is turned into a zombie; a lethal hit with no
    /// attacker does nothing here. Health is refilled and the group change is requested from the
    /// master.
    /// </summary>
    void HandleReincarnation(IAttacker attacker, PlayerData data, bool isHeadshot)
    {
      if (!isZombi && attacker != null)
      {
        dead = true;

        data.SetHealth(data.maxHealth);

        if(IsMine)
				{
          Boot.NetGame.ResetSelfKills();

          Boot.UIRoot.HideShiperAim(false);
          Boot.UIRoot.Equipment.Deactivate();
          Boot.UIRoot.Battle.SetZombiMode();
          Boot.UIRoot.Player.SetZombiMode();

          Boot.NetGame.SelfPlayer.SetThirdPerson();
        }
              
        _characterController.enabled = true;

        UpdateUIPlayer();


        int attackerId = attacker != null ? attacker.IsBot ? attacker.ViewId : attacker.OwnerId : -1;
        StartCoroutine(ChangeGroupID(attackerId));
      }
    }

    IEnumerator DelayedDropChar()
    {
      yield return new WaitForSeconds(60);
      Boot.NetGame.RemoveBody(this);
    }

    public void NetFire()
    {
      photonView.RPC("RpcFire", PhotonTargets.AllViaServer);
    }

    /// <summary>
    /// Skipped when the weapon view is hidden. The muzzle flash shows only while the current clip
    /// still has rounds.
    /// </summary>
    [PunRPC]
    public void RpcFire()
    {
      if (weapon == null)
        return;

      if(!weapon.WeaponViewIsActive())
        return;

      Skin.charAudio.PlayShotAudio();

      if (weapon.Slot != null)
        if (weapon.Slot.Clip != 0)
          weapon.GunFlash.Show();
    }

    /// <summary>
    /// Hides the third-person model and enables the first-person hit collider, both only when the
    /// skin and its model exist.
    /// </summary>
    public void SetFirstPerson()
    {
      fp = true;

      if (Skin != null && Skin.Animator != null && Skin.ModelController != null)
      {
        Skin.transform.rotation = Quaternion.identity;
        Skin.ModelController.gameObject.SetActive(false);
        weapon.SwitchView(true);

        _firstPersonCollider.gameObject.SetActive(true);
      }
    }

    public void SetThirdPerson()
    {
      fp = false;

      if (Skin != null && Skin.Animator != null && Skin.ModelController != null)
      {
        Skin.transform.localPosition = Vector3.zero;
        // Keeps only the yaw, removing the pitch that first-person rotation puts on the skin.
        Skin.transform.rotation = Quaternion.Euler(0, Skin.transform.rotation.eulerAngles.y, 0);

        Skin.ModelController.transform.localPosition = Vector3.zero;
        Skin.ModelController.gameObject.SetActive(true);
        weapon.SwitchView(false);

        _firstPersonCollider.gameObject.SetActive(false);
      }
    }

    [PunRPC]
    public void NetReload()
    {
      photonView.RPC("RpcReload", PhotonTargets.AllViaServer);
    }

    [PunRPC]
    public void RpcReload()
    {
      Skin.charAudio.PlayReloadAudio();
    }

    // READY BATTLE
    public void SendReady()
    {
      photonView.RPC("RpcReady", PhotonTargets.AllBuffered);
    }

    /// <summary>
    /// Buffered and sent to all, but only the master client passes it on to the stager.
    /// </summary>
    [PunRPC]
    public void RpcReady()
    {
      if (PhotonNetwork.isMasterClient)
        Boot.Stager.OnCharacterReady(this);
    }

		// NET DROP
		public void NetPlayerDrop(List<ItemData> data)
		{
			if (data == null) return;

			int[] raw = DataUtils.ItemsDataToRaw(data);
			if (raw != null)
				photonView.RPC("RpcPlayerDrop", PhotonTargets.AllBufferedViaServer, raw);
		}

		[PunRPC]
    public void RpcPlayerDrop(int[] raw)
    {
			// The RPC reaches every client, but only the master creates the scene object, so
			// exactly one drop exists.
			if (IsMaster)
			{
				var go = PhotonNetwork.InstantiateSceneObject("PlayerDrop", transform.position, transform.rotation, 0, null);
				go.GetComponent<PlayerDrop>().NetWorldItemData(raw);
			}
		}

		public void NetUpdateWorldItem(int viewId, List<ItemData> data)
    {
			if (data == null) return;

			int[] raw = DataUtils.ItemsDataToRaw(data);
			if (raw != null)
				photonView.RPC("RpcUpdateWorldItem", PhotonTargets.AllBufferedViaServer, viewId, raw);
		}

		/// <summary>
		/// The master resolves the target view and passes the packed item data to its world item
		/// component, if it has one.
		/// </summary>
		[PunRPC]
    public void RpcUpdateWorldItem(int viewId, int[] raw)
		{
			if (PhotonNetwork.networkingPeer == null) return;

			if (IsMaster)
			{
				PhotonView photonView = PhotonNetwork.networkingPeer.GetPhotonView(viewId);

				if (photonView == null) return;

				IWorldItem wi = photonView.GetComponent<IWorldItem>();
				if (wi != null) wi.NetWorldItemData(raw);
			}
		}

		public void NetRadioDrop()
		{
			photonView.RPC("RpcRadioDrop", PhotonTargets.AllBufferedViaServer);
		}

		[PunRPC]
    public void RpcRadioDrop()
    {
			if (IsMaster)
			{
				// Created 10000 units above the character; NetRadioDrop then receives the
				// character's position on the ground.
				var go = PhotonNetwork.InstantiateSceneObject("RadioDrop", transform.position + Vector3.up * 10000, transform.rotation, 0, null);
				RadioDrop rd = go.GetComponent<RadioDrop>();

				rd.NetWorldItemData(DataUtils.ItemsDataToRaw(Boot.Data.Game.radioDrop.Select(a => a.itemData).ToList()));
				rd.NetRadioDrop(transform.position);
			}
		}

    /// <summary>
    /// Bar ratios come from the mirrored values. Example: 45 / 100 health shows 0.45, and the Init
    /// placeholders show 1 for health and 0 for jacket.
    /// </summary>
    void UpdateUIEnemy()
    {
      if (IsMine)
        return;

      _uiEnemy.SetHealth((float)syncHealth / syncMaxHealth);
      _uiEnemy.SetJacketHealth((float)syncJacket / (float)syncMaxJacket);

      if (player != null)
      {
        _uiEnemy.SetName(player.PlayerName);
      }
    }

    /// <summary>
    /// The HUD belongs only to the owning human client.
    /// </summary>
    void UpdateUIPlayer()
    {
      if (NotMine) return;
      if (IsBot) return;

      if (data == null) return;

      Boot.UIRoot.Player.SetHealth(data.Health, data.maxHealth);
      Boot.UIRoot.Player.SetJaket(data.Jacket, MaxJacket);
    }

    /// <summary>
    /// Swaps in the model for this skin id and binds its ModelController to this character.
    /// </summary>
    void SetSkin(int _skin)
    {
			skin.SetSkin(Boot.Data.Game.GetSkin(_skin)).GetComponent<ModelController>().Init(this);
		}

    void UpdateSkin(bool grounded, Vector2 moveVector)
    {
      if (inCar)
        return;

      skin.UpdateSkin(moveVector.x, moveVector.y, grounded);
    }

    /// <summary>
    /// Counts down and checks the safe zone only once zoneTime is below zero, then waits 1 second
    /// again. This gives at most one zone hit per second, and only after landing.
    /// </summary>
    void UpdateZone()
    {
      if (!landed)
        return;

      if (zoneTime >= 0)
      {
        zoneTime -= Time.deltaTime;
        return;
      }

      zoneTime = 1;

      if (!Boot.Stager.IsInZone(transform.position))
        TakeDamage(null, Boot.Stager.ZHealth);
    }

    /// <summary>
    /// Per-frame input for a human or master-side character. It stops early when dead, only updates
    /// the weapon in a car, and stops after the zone check while riding the transport. It stores
    /// stick input and a jump request for Update to apply.
    /// </summary>
    public void FrameUpdateChar()
    {
      if (dead)
        return;

      if (inCar)
      {
        weapon.UpdateWeapon();

        return;
      }

      if (IsMine || IsMasterBot)
        UpdateZone();

      if (boarded && !dropped)
        return;

      SetRotation();

      move = Boot.UIRoot.Stick.Input.normalized;
      moveVal = Boot.UIRoot.Stick.Val;

      // A jump is queued only on the ground, and DoMovement clears it after the next move.
      if (_characterController.isGrounded && !doJump && Boot.UIRoot.Battle.JumpPressed)
        doJump = true;

      speed = _characterController.velocity.magnitude;

      // The value fed to the animator is stick direction times actual controller speed, the same
      // vector that OnPhotonSerializeView sends to others.
      UpdateSkin(_characterController.isGrounded, move * speed);
      weapon.UpdateWeapon();

      if (fp)
        Skin.SetSpeed(speed);
    }

    /// <summary>
    /// The body always turns to the camera yaw. In first person the skin also takes the camera
    /// pitch, negated; in third person the skin gets the new angles as turn input.
    /// </summary>
    private void SetRotation()
    {
      if (fp)
      {
        transform.rotation = Quaternion.Euler(0, Boot.CommonCamera.Horizontal, 0);
        Skin.transform.rotation = Quaternion.Euler(-Boot.CommonCamera.Vertical, Boot.CommonCamera.Horizontal, 0);
      }
      else
      {
        transform.rotation = Quaternion.Euler(0, Boot.CommonCamera.Horizontal, 0);
        Skin.SetTurnSpeed(transform.localEulerAngles);
      }
    }

    /// <summary>
    /// Bot movement comes from the caller's speed only. Stick input and jumps are cleared, and the
    /// skin always animates forward and grounded.
    /// </summary>
    public void FrameUpdateBotChar(float botSpeed, bool updateWeapon)
    {
      if (NotMasterBot)
      {
        return;
      }

      UpdateZone();

      if (boarded && !dropped)
        return;

      speed = botSpeed;
      move = Vector2.zero;
      doJump = false;

      Skin.UpdateSkin(0, speed, true);

      if (updateWeapon)
        weapon.UpdateWeapon();
    }

    /// <summary>
    /// A single countdown keeps the enemy bar visible; OnHit resets _enemyUiTime while the
    /// countdown runs instead of starting a second coroutine.
    /// </summary>
    public IEnumerator ShowEnemyUI(float hideTime)
    {
      _enemyUiTime = hideTime;
      _uiEnemy.Activate();

      while (_enemyUiTime > 0)
      {
        yield return null;
        _enemyUiTime -= Time.deltaTime;
      }

      _uiEnemy.Deactivate();
    }

    bool _hitFound;
    RaycastHit _hitInfo;

    float _enemyUiTime;

    public void Update()
    {
      if (boarded && !dropped)
        return;

      if (inCar)
        return;

      prevGrounded = _characterController.isGrounded;

      // Landing check: a sphere of 90% of the controller radius (shellOffset 0.1) is cast down
      // from one controller height above the origin, over height + 0.01, against the landing
      // layers only.
      if (dropped && !landed)
      {
        _hitFound = Physics.SphereCast(
                      new Vector3(transform.position.x, transform.position.y + _characterController.height, transform.position.z), 
                      _characterController.radius * (1.0f - shellOffset),
                      Vector3.down,
                      out _hitInfo,
                      _characterController.height + groundCheckDistance,
                      _layersToLand,
                      QueryTriggerInteraction.Ignore);

        if (_hitFound && dropped && !landed)
        {
          Debug.Log(player.name + " LANDED ON " + _hitInfo.collider.name);

          // Landing restores full gravity, opens the battle HUD and aiming for the owner, closes
          // the parachute animation and notifies the player with the hit.
          landed = true;
          currentGravity = gravity;


          if (IsMine)
          {
            Boot.UIRoot.SetBattle();
            Boot.UIRoot.Rotate.StartAiming(this);
          }

          skin.SetParachuteFalling(false);

          player.OnLanded(_hitInfo);
        }
      }

      if (dead)
        return;

      if (!prevGrounded && _characterController.isGrounded && jumping)
        jumping = false;

			// Any non-zero movement cancels a running emote and blocks new ones until the stick is
			// released.
			Vector3 moveDir = (transform.forward * move.y + transform.right * move.x).normalized;

			if (moveDir != Vector3.zero)
			{
				EndEmodji.SafeRaise(this, EventArgs.Empty);
				_emodjiLock = true;
			}
			else
			{
				_emodjiLock = false;
			}

			DoMovement(moveDir);
    }

    /// <summary>
    /// Horizontal speed is direction × 10 × stick value × skin speed factor. The vertical part is
    /// kept across frames: a jump sets it to 15, and in the air it drops by currentGravity per
    /// second until it reaches -currentGravity, which caps the fall at 10 under a parachute and 30
    /// otherwise.
    /// </summary>
    void DoMovement(Vector3 moveDir)
    {
      // This local Vector3 hides the speed field inside this method.
      Vector3 speed = moveDir * walkForce * moveVal * skin.SpeedCoeff;

      if (_characterController == null)
        return;

      _movementVector.x = speed.x;
      _movementVector.z = speed.z;

      if (_characterController.isGrounded)
      {
        if (doJump)
        {
          jumping = true;
					EndEmodji.SafeRaise(this, EventArgs.Empty);
					_movementVector.y = jumpForce;
        }
      }
      else
      {
        if (_movementVector.y > -currentGravity)
          _movementVector.y -= currentGravity * Time.deltaTime;
      }

      _characterController.Move(_movementVector * Time.deltaTime);
      doJump = false;
    }

    [PunRPC]
    private void RpcEnterCar()
    {
      // Guards against a repeated enter, which would hide the skin again and refresh the group UI
      // twice.
      if (inCar)
        return;

      inCar = true;
      contextCollider.enabled = false;
      skin.Deactivate();

      UpdateGroup();
    }

    /// <summary>
    /// Moves the body to the exit point and restores collider and skin; human copies reselect their
    /// slot. The owner re-broadcasts its emote id, buffered.
    /// </summary>
    [PunRPC]
    private void RpcLeaveCar(Vector3 position)
    {
      transform.position = position;

      inCar = false;
      ResetBody();
      skin.Activate();

      if (NotBot && weapon != null)
        weapon.ReselectSlot();

      UpdateGroup();

      if (IsMine)
        photonView.RPC("RpcSetEmodjiId", PhotonTargets.AllBufferedViaServer, Boot.Data.Profile.emodji);
    }

    private void ResetBody()
    {
      if (contextCollider != null)
        contextCollider.enabled = true;
    }

    public IVehicle ActiveVehicle
    {
      get { return _vehicle; }
    }

    /// <summary>
    /// Runs on the driver's client: it cancels any emote, points the camera at the vehicle, has
    /// every copy enter car mode and switches the HUD to the car layout.
    /// </summary>
    public void OnGetInVehicle(IVehicle vehicle)
    {
			EndEmodji.SafeRaise(this, EventArgs.Empty);

			Debug.Log("ENTER CAR");
      Boot.CameraSetTarget(vehicle.Transform, vehicle.GetConfig());

      _vehicle = vehicle;
      photonView.RPC("RpcEnterCar", PhotonTargets.All);

      Boot.UIRoot.SetCar();

      if (vehicle.IsShowReticle)
        Boot.UIRoot.Battle.ShowReticle();
      else
        Boot.UIRoot.Battle.HideReticle();
    }

    /// <summary>
    /// The leave RPC is sent only when a vehicle is active; any failure during the switch back to
    /// on-foot control is logged rather than thrown.
    /// </summary>
    public void OnGetOutCar(IVehicle vehicle)
    {
      try
      {

        _vehicles.Remove(vehicle);

        Boot.UIRoot.SetBattle();
        UpdateUIPlayer();

        if (_vehicle != null)
        {
          photonView.RPC("RpcLeaveCar", PhotonTargets.All, _vehicle.GetOutPos.position);
        }

        _vehicle = null;

        if (Boot.NetGame.SelfPlayer != null)
          Boot.NetGame.SelfPlayer.SetPersonController();

      }
      catch (Exception ex)
      {
        Debug.LogError("## " + ex.Message);
      }
    }

    public void InputGetIn(IVehicle vehicle)
    {
      vehicle.GetIn();
    }

    /// <summary>
    /// Leaves the active car locally with a zero exit position, then unhooks, resets and empties
    /// every nearby vehicle and the active one.
    /// </summary>
    public void ClearCars()
    {
      if (_vehicle != null)
      {
        RpcLeaveCar(Vector3.zero);
      }
      else
      {
        ResetBody();
      }

      foreach (var vehicle in _vehicles)
      {
        vehicle.OnStateChanged -= Car_OnStateChanged;
        vehicle.Reset();
        vehicle.GetOut();
      }

      _vehicles.Clear();

      if (_vehicle != null)
      {
        _vehicle.Reset();
        _vehicle.GetOut();
      }

      _vehicle = null;
    }

    public void InputGetOut()
    {
      Debug.LogFormat("CHAR InputGetOut {0} {1} {2} {3}", photonView.owner.NickName, photonView.ownerId, photonView.viewID, IsMaster ? "master" : "client");
      _vehicle.GetOut();
    }

    /// <summary>
    /// A vehicle's get-in button is enabled only while that vehicle reports it has no character.
    /// </summary>
    private void UpdateCars()
    {
      for (int i = 0; i < _vehicles.Count; i++)
      {
        _vehicles[i].UIGetIn.SetEnabled(_vehicles[i].LackChar);
      }
    }

    private void Car_OnStateChanged(IVehicle vehicle)
    {
      UpdateCars();
    }

    /// <summary>
    /// Only the owning human, alive and not a zombie, tracks vehicles. Each vehicle is added once
    /// and its state-change handler is hooked here and unhooked in OnTriggerExit or ClearCars.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
      if (NotMine) return;
      if (IsBot) return;

      if (!CanTakeVehicle())
        return;

      if (other.attachedRigidbody == null)
        return;

      var vehicle = other.attachedRigidbody.GetComponent<BaseVehicle>();
      if (vehicle == null)
        return;

      if (_vehicles.Contains(vehicle))
        return;

      vehicle.OnStateChanged += Car_OnStateChanged;
      _vehicles.Add(vehicle);
      UpdateCars();
    }

    void OnTriggerExit(Collider other)
    {
      if (NotMine) return;
      if (IsBot) return;

      if (other.attachedRigidbody == null)
      {
        return;
      }

      var vehicle = other.attachedRigidbody.GetComponent<BaseVehicle>();
      if (vehicle == null)
      {
        return;
      }

      if (!_vehicles.Contains(vehicle))
        return;

      vehicle.OnStateChanged -= Car_OnStateChanged;
      vehicle.UIGetIn.SetEnabled(false);
      _vehicles.Remove(vehicle);
      UpdateCars();

      Boot.BrakeManager.ResetHack();
    }

    /// <summary>
    /// Shows or extends the enemy bar on the hit copy, but not for the local character, dead
    /// targets or bot attackers.
    /// </summary>
    public void OnHit(IAttacker attacker)
    {
      if (IsDead || IsMine || attacker.IsBot)
      {
        return;
      }

      if (_enemyUiTime <= 0)
        StartCoroutine(ShowEnemyUI(Boot.Data.Game.enemyBarTime));
      else
        _enemyUiTime = Boot.Data.Game.enemyBarTime;
    }

    public void NetMiss(Vector3 point, Vector3 normal, bool isExplosion)
    {
      photonView.RPC("RpcMiss", PhotonTargets.All, point, normal, isExplosion);
    }

    [PunRPC]
    public void RpcMiss(Vector3 point, Vector3 normal, bool isExplosion)
    {
      if (isExplosion) Boot.Data.Game.SpawnExplosion(point, normal);
      else Boot.Data.Game.SpawnImpact(point, normal);
    }

    /// <summary>
    /// The float damage is truncated to int before sending, for example 24.9 becomes 24; every
    /// client resolves the attacker by view id and runs TakeDamage.
    /// </summary>
    public void NetTakeDamage(IAttacker attacker, float damage, bool isHeadshot)
    {
      OnHit(attacker);
      photonView.RPC("RpcTakeDamage", PhotonTargets.All, (int)damage, attacker.ViewId, isHeadshot);
    }

    [PunRPC]
    public void RpcTakeDamage(int damage, int attackerId, bool isHeadShot)
    {
      // A hit from an attacker whose view can no longer be found is dropped.
      PhotonView bulletview = PhotonView.Find(attackerId);
      if (bulletview == null)
        return;

      IAttacker attacker = bulletview.GetComponent<IAttacker>();
      if (attacker != null)
        TakeDamage(attacker, damage, isHeadShot);
    }

    public int OwnerId
    {
      get
      {
        return photonView.ownerId;
      }
    }

    /// <summary>
    /// A bot's id is its view id plus the configured botFakeViewIdOffset; a human's id is the plain
    /// view id.
    /// </summary>
    public int ViewId
    {
      get
      {
        if (!IsBot)
        {
          return photonView.viewID;
        }

        return photonView.viewID + Boot.Data.Game.botSystem.botFakeViewIdOffset;
      }
    }

    public Vector3 Pos
    {
      get { return transform.position; }
    }

    public string Nickname
    {
      get { return photonView != null && photonView.owner != null ? photonView.owner.NickName : string.Empty; }
    }

    public TargetType Type
    {
      get { return TargetType.Character; }
    }

    /* Interfaces */
    Transform ITarget.transform
    {
      get { return this.transform; }
    }

    Transform IAttacker.transform
    {
      get { return this.transform; }
    }

    /// <summary>
    /// Keeps applying currentGravity to the stored vertical speed every frame until the controller
    /// reports ground, then disables the controller.
    /// </summary>
    private IEnumerator GroundedDeath()
    {
      while (!_characterController.isGrounded)
      {
        _movementVector.y -= currentGravity * Time.deltaTime;
        _characterController.Move(_movementVector * Time.deltaTime);
        yield return null;
      }
      _characterController.enabled = false;
    }

    public bool IsCanTriggerSpawnPoint()
    {
      return true;
    }
  }
}
