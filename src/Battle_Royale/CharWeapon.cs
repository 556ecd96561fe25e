/*
 * Runs a character's weapon: slot selection with a delayed switch, reloading, firing, melee hit
 * detection and the pooled third- and first-person weapon views. Init must run before anything
 * else; it moves reserve ammo into each slot's clip, wires the zoom button and starts a switch to
 * the pistol slot. UpdateWeapon then runs each frame: it syncs the slot chosen by the UI or the
 * bot, then advances one of three countdowns (switching, reloading, shooting), each idle at -1 and
 * checked in that order. The switch delay ends in DoSelectSlot and the shot delay ends in DoFire.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Battle_Royale.Scripts.Weapon;
using UnityEngine.Serialization;

namespace Battle_Royale {
    public class CharWeapon : BaseObj {
        [SerializeField]
        private Character _character;

        private WeaponsData weapons;

        /// <summary>
        /// _lastData holds the weapon that was current before either SetWeapon overload ran;
        /// RemoveWeaponFromSlot switches back to its slot.
        /// </summary>
        private WeaponData data, _lastData;

        private PlayerSlot slot;

        private RaycastHit[] hits = new RaycastHit[20];
        /// <summary>
        /// Each overlap box stores at most 8 colliders; further hits in the same box are not seen.
        /// </summary>
        private Collider[] meleeColliders = new Collider[8];
        /// <summary>
        /// PyramidPlanesOverlap refills this list and MeleeHit damages whatever it holds.
        /// </summary>
        private List<IDamageable> meleeTargets = new List<IDamageable>();

        public override int PreSpawn => 8;

        private Assets.Battle_Royale.Scripts.Weapon.ThirdPersonWeapon view;
        private Assets.Battle_Royale.Scripts.Weapon.FirstPersonWeapon fpView;
        /// <summary>
        /// hiddenSlot keeps the slot that HideWeapon left, so ShowWeapon can restore it.
        /// </summary>
        private SlotType selectedSlot, hiddenSlot;
        /// <summary>
        /// A countdown value of -1 means idle. StartSelectSlot sets switching and switchDelay, but
        /// only switchDelay counts down; switching stays positive and blocks further switches and
        /// firing until DoSelectSlot has run.
        /// </summary>
        private float switching, switchDelay;
        private float shooting, shootDelay;
        private float reloading;

        private UIEquipment uiEquipment;

        private UISlot uiSlot;

        private bool autoFire;

        private SettingVar controllerVar;
        private int controllerVal;

        private bool inited;

        private bool IsBot;

        private GunFlash gunFlash;

        private int collHits;
        private int collIndex;

        public WeaponData CurrentWeapon => data;

        public PlayerSlot Slot => slot;

        public GunFlash GunFlash => gunFlash;

        private CharAudio charAudio;

        /// <summary>
        /// True when either weapon view is active in the hierarchy.
        /// </summary>
        public bool WeaponViewIsActive()
        {
            if(view != null && view.gameObject.activeInHierarchy) return true;
            if(fpView != null && fpView.gameObject.activeInHierarchy) return true;
            return false;
        }
        /// <summary>
        /// Returns the pooled views and clears references so a reused instance starts empty; Init
        /// must run again before use.
        /// </summary>
        protected override void OnDespawn() {
            if (view != null) {
                Boot.Despawn(view.gameObject, releaseUntouched: false);
            }
            view = null;
            if (fpView != null) {
                Boot.Despawn(fpView.gameObject, releaseUntouched: false);
            }
            fpView = null;
            camSlot = null;
            slot = null;
            data = null;
            uiSlot = null;
            uiEquipment = null;
            weapons = null;
            _character = null;
            controllerVar.OnChanged -= UpdateControllerVal;
            controllerVar = null;
            inited=false;
        }

        private bool noAmmo;

        /// <summary>
        /// Sets every countdown to -1 so no switch, reload or shot carries over from an earlier use
        /// of this pooled instance.
        /// </summary>
        public void Init (Character character) {
            this._character = character;
            IsBot = this._character.IsBot;
            weapons = Boot.Data.Weapons;
            uiEquipment = Boot.UIRoot.Equipment;
            selectedSlot = SlotType.Unknown;
            switching = -1;
            switchDelay = -1;
            shooting = -1;
            shootDelay = -1;
            reloading = -1;
            // Slot and UI setup runs only for the local character or the master bot; other
            // characters skip straight to the controller setting and audio.
            if(_character.IsMine || _character.IsMasterBot) {
                camSlot = Boot.CamMain.transform;
                // The index of each entry in slots is cast to SlotType, so the list order has to
                // match the enum values.
                for(int i = 0; i < _character.Data.slots.Count; i++) {
                    PlayerSlot currentSlot = _character.Data.slots[i];
                    currentSlot.SetActive(false);
                    if(currentSlot.LackWeapon) {
                        if(uiEquipment.ContainsUISlot((SlotType)i))
                            uiEquipment.GetPlayerSlot((SlotType)i).SetEmpty();
                        continue;
                    }
                    WeaponData data = weapons.GetWeapon(currentSlot.weapon);
                    // The clip is filled from reserve ammo. For example, a clip size of 12 and 50
                    // reserve rounds give a clip of 12 and 38 in reserve; 5 reserve rounds give a
                    // clip of 5 and 0 in reserve.
                    int addedAmmo = Mathf.Min(data.clip, currentSlot.Ammo);
                    currentSlot.SetAmmo(currentSlot.Ammo - addedAmmo);
                    currentSlot.SetClip(addedAmmo);
                    if(_character.NotBot && uiEquipment.ContainsUISlot(data.slot)) {
                        UISlot ui = uiEquipment.GetPlayerSlot(data.slot);
                        ui.SetSelected(false);
                        ui.SetWeaponIcon(data.View.icon);
                        ui.SetWeaponShadow(data.View.shadowIcon);
                        ui.SetAmmo(currentSlot.Clip, currentSlot.Ammo);
                        ui.SetAmmo(currentSlot.Clip, currentSlot.Ammo);
                    }
                }
                if (_character.NotBot)
                {
                        // Old listeners are removed first so that running Init again does not
                        // stack several zoom handlers.
                        Boot.UIRoot.Battle.BtnZoom.onValueChanged.RemoveAllListeners();
                    Boot.UIRoot.Battle.BtnZoom.onValueChanged.AddListener((val) =>
                    {
                        if (CurrentWeapon == null) return;
                        if (val)
                        {

                            // A collimator or optic module on the current slot makes zoom show the
                            // scope overlay, just as a sniper weapon does.
                            bool colimator = _character.Data.slots[(int)this.CurrentWeapon.slot].modules.Contains(WeaponModule.ColimatorAim);
                            bool opticAim = _character.Data.slots[(int)this.CurrentWeapon.slot].modules.Contains(WeaponModule.OpticAim);
                            if (_sniperModeAvailable || colimator || opticAim)
                            {
                                // The first flag marks vehicle weapons by name. The second flag is
                                // true unless a collimator is fitted.
                                Boot.UIRoot.ShowShiperAim(data.name == "APC" || data.name == "Tank" || data.name == "JeepMachineGun", !colimator);
                            }
                            else if (data.name != "APC" && data.name != "Tank" && data.name != "JeepMachineGun")
                                Boot.NetGame.SelfPlayer.SetFirstPerson();
                        }
                        else
                        {
                            // Unzooming undoes whichever branch zooming took: it hides the scope
                            // and shows the third-person view again, or it returns to third
                            // person.
                            if (_sniperModeAvailable || _character.Data.slots[(int)this.CurrentWeapon.slot].modules.Contains(WeaponModule.ColimatorAim) || _character.Data.slots[(int)this.CurrentWeapon.slot].modules.Contains(WeaponModule.OpticAim))
                            {
                                Boot.UIRoot.HideShiperAim(data.name == "APC" || data.name == "Tank" || data.name == "JeepMachineGun");
                                view.gameObject.SetActive(true);
                            }
                            else if (data.name != "APC" && data.name != "Tank" && data.name != "JeepMachineGun")
                                Boot.NetGame.SelfPlayer.SetThirdPerson();
                        }
                    });

                }
            }
            // The controller setting is cached in controllerVal and kept current through
            // OnChanged; OnDespawn removes the handler.
            this.controllerVar = Settings.Inst.Controller;
            UpdateControllerVal();
            this.controllerVar.OnChanged += UpdateControllerVal;
            this.inited = true;

            this.charAudio = this._character.Skin.charAudio;
            gunFlash = new GunFlash();
            gunFlash.Init();
            // With selectedSlot set to Empty, the forced call below always starts a fresh switch;
            // the pistol view appears only after the switch delay.
            this.selectedSlot = SlotType.Empty;
            if (_character.IsMine || _character.IsBot)
            {
                StartSelectSlot(SlotType.Pistols, true);
            }
        }

        private void UpdateControllerVal() {
            this.controllerVal = this.controllerVar.Int;
        }

        public void SetNoWeapon() {
            if (this.view != null) {
                this.view.gameObject.SetActive(false);
            }
            if (this.fpView != null)
            {
                this.fpView.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Loads the current weapon's sounds and shows the view that matches the camera mode. With
        /// no weapon it hides both views and passes AnimWeapon.None to the skin; the switch sound
        /// plays in both cases.
        /// </summary>
        private void SetWeaponAnim() {
            AnimWeapon anim = AnimWeapon.None;
            if(data != null) {
                anim = data.View.animation;
                charAudio.InitWeapon(data.View.shotSound,data.View.reloadSound, data.View.switchSound, data.View.noAmmoSound, data.View.shotSilencerSound);
                if (this.view != null)
                {
                    this.view.gameObject.SetActive(!_character.IsFP);
                }
                if (this.fpView!=null)
                {
                    this.fpView.gameObject.SetActive(_character.IsFP);
                }
            } else {
                SetNoWeapon();
            }

            charAudio.PlaySwicthWeaponAudio();

            _character.Skin.SetWeapon(anim);
        }

        public void HideWeapon() {
            // If nothing is equipped, hiddenSlot is still updated to Empty, so a later ShowWeapon
            // restores nothing.
            hiddenSlot = selectedSlot;
            if(hiddenSlot == SlotType.Empty) { return; }
            StartSelectSlot(SlotType.Empty);
        }
        public void ShowWeapon() {
            // Restores only while the weapon is hidden; if another slot was selected in the
            // meantime, that slot stays.
            if(selectedSlot == SlotType.Empty) { StartSelectSlot(hiddenSlot, true); }
        }

        public void ReselectSlot() {
            if(selectedSlot == SlotType.Empty) // no equipped weapon
                return;
            StartSelectSlot(selectedSlot, true);
        }

        /// <summary>
        /// Starts a switch rather than finishing one. It sets the slot, weapon data and countdowns
        /// at once, but the new view is spawned later by UpdateWeapon through DoSelectSlot. force
        /// skips the busy check and the same-slot check, but not the locked or empty-slot checks.
        /// </summary>
        public void StartSelectSlot(SlotType newSlot, bool force = false) {
            if(switching > 0 && !force) { return; }
            if(_character.Data.slots[(int)newSlot].locked){ return; }
            // A slot without a weapon is refused unless the Empty slot itself is requested;
            // HideWeapon relies on this.
            if(_character.Data.slots[(int)newSlot].LackWeapon && newSlot != SlotType.Empty) { return; }
            if(selectedSlot == newSlot && !force) { return; }
            if(slot != null) { slot.SetActive(false); }
            selectedSlot = newSlot;
            this.slot = _character.Data.slots[(int)selectedSlot];
            slot.SetActive(true);
            this.data = weapons.GetWeapon(slot.weapon);
            // Both countdowns restart on every call, including forced re-selects of the current
            // slot.
            this.switching = this.weapons.switchTime;
            switchDelay = weapons.switchDelay;
            if (data == null) {
                _character.NetSetWeapon(-1);
            } else {
                _character.NetSetWeapon(data.weaponID);
                SetWeaponAnim();
            }
            // Hiding both views after SetWeaponAnim keeps the old weapon from showing during the
            // switch delay.
            SetNoWeapon();

            // The laser reticle is on only when the newly selected slot carries the Lcu module.
            if(_character.IsMine) {
                Boot.UIRoot.Battle.ShowReticle();
                
                if (this.slot.modules != null)
                {
                    Boot.UIRoot.Battle.RectileScale.SetLaser(this.slot.modules.Contains(WeaponModule.Lcu));
                }
            }
        }

        /// <summary>
        /// Equips a weapon by name with 999 reserve rounds and an empty clip; the clip fills when
        /// the next update reloads it.
        /// </summary>
        public void SetWeapon(string name) {
            _lastData = data;
            this.data = weapons.GetWeapon(name);
            PickupWeapon(data, 999);
        }

        /// <summary>
        /// Unlike StartSelectSlot, this swaps the view at once without a switch delay, and it
        /// leaves the slot data as it is. An unknown id despawns both views.
        /// </summary>
        public void SetWeapon(int id) {
            _lastData = data;
            this.data = weapons.GetWeaponById(id);
            if(data == null) {
                if(view != null) {
                    Boot.Despawn(view.gameObject);
                }
                view = null;
                if (fpView != null)
                {
                    Boot.Despawn(fpView.gameObject);
                }
                fpView = null;
                return;
            }
            SpawnNewView(data);
            SetWeaponAnim();
        }

        /// <summary>
        /// The flash is bound to whichever view becomes visible. Setup runs on the third-person
        /// view on every toggle, but not on the first-person view.
        /// </summary>
        public void SwitchView(bool fp)
        {
            if (this.view != null)
            {
                view.gameObject.SetActive(!fp);
                view.Setup();
                if (!fp)
                    SetFlash(view);
            }
            if (this.fpView!=null)
            {
                fpView.gameObject.SetActive(fp);
                if (fp)
                    SetFlash(fpView);

            }
        }

        void SetFlash(WeaponPrefab weapon)
        {
            // Weapons without hasFlush keep whatever flash gunFlash already holds.
            if (data.hasFlush)
            {
                var flash = weapon.gunFlash;
                if (flash != null)
                {
                    gunFlash.SetFlash(flash);
                }
            }
        }

        /// <summary>
        /// Replaces the third-person view under the gun holder and points left-hand IK at it. If
        /// the prefab lacks a ThirdPersonWeapon, it stops before IK, flash or first-person
        /// handling.
        /// </summary>
        private void SpawnNewView(WeaponData data) {
            if(view != null) {
                Boot.Despawn(view.gameObject);
            }
            view = Boot.Spawn(_character.Skin.GunHolder,
                data.View.prefab).GetComponent<Assets.Battle_Royale.Scripts.Weapon.ThirdPersonWeapon>();
            if(view == null) { return; }
            view.Setup();
            view.gameObject.SetActive(!_character.IsFP);
            _character.Skin.ikControl.SetLeftHandTransform(view.leftHandPosition);
            


            SetFlash(view);
            // Only the local human player gets a first-person view, and only for weapons without a
            // sniper aim; otherwise any existing first-person view is despawned.
            if (!IsBot && _character.IsMine && !data.View.hasSniperAim)
            {
                SpawnFirstPersonWeaponView();
            }
            else if (this.fpView != null)
            {
                Boot.Despawn(fpView.gameObject);
                fpView = null;
            }
        }

        void SpawnFirstPersonWeaponView()
        {
            if (fpView != null)
            {
                Boot.Despawn(fpView.gameObject);

            }
            // The first-person view is parented to the skin root, not to the gun holder.
            fpView = Boot.Spawn(_character.Skin.transform,
                   data.View.fpPrefab).GetComponent<Assets.Battle_Royale.Scripts.Weapon.FirstPersonWeapon>();
            fpView.Setup();
            fpView.gameObject.SetActive(_character.IsFP);
        }

        /// <summary>
        /// Returns the amount PlayerSlot.AddAmmo reports as added. The UI entry of the selected
        /// slot goes through UpdateCurrentWeaponAmmo; other slots only update their own icon.
        /// </summary>
        public int AddAmmo(SlotType slot, int ammo) {
            PlayerSlot playerSlot = _character.Data.slots[(int)slot];
            int added = playerSlot.AddAmmo(ammo);
            if(_character.NotBot && uiEquipment.ContainsUISlot(slot)) {
                if(Slot.type == slot) {
                    uiEquipment.UpdateCurrentWeaponAmmo(uiEquipment.GetPlayerSlot(slot), playerSlot.Clip, playerSlot.Ammo);
                } else {
                    uiEquipment.GetPlayerSlot(slot).SetAmmo(playerSlot.Clip, playerSlot.Ammo);
                }
            }
            return added;
        }
        /// <summary>
        /// Returns false only when the slot entry is null; anything else counts as success.
        /// </summary>
        public bool AddModule(SlotType slot, WeaponModule module) {
            PlayerSlot playerSlot = _character.Data.slots[(int)slot];
            if (playerSlot == null)
            {
                return false;
            }
            playerSlot.AddModule(module);

            return true;
        }
        public void PickupWeapon(WeaponData weaponData, int ammo) {
            if(weaponData == null) { return; }
            if (_character == null) {
                return;
            }
            if (_character.Data == null || _character.Data.slots==null) {
                return;
            }
            // Each weapon goes into the slot given by its own slot type and replaces whatever
            // weapon was there.
            PlayerSlot slot = _character.Data.slots[(int)weaponData.slot];
            if(slot == null) { return; }
            slot.weapon = weaponData.name;
            // With the clip at 0 and ammo above 0, the next idle update takes the empty-clip
            // branch and reloads automatically.
            slot.SetClip(0);
            slot.SetAmmo(ammo);
            if (_character.NotBot && uiEquipment.ContainsUISlot(weaponData.slot)) {
                UISlot uiSlot = uiEquipment.GetPlayerSlot(weaponData.slot);
                if (uiSlot == null) { return; }
                if (weaponData.View != null) {
                    uiSlot.SetWeaponShadow(weaponData.View.shadowIcon);
                    uiSlot.SetWeaponIcon(weaponData.View.icon);
                }
                uiSlot.SetAmmo(slot.Clip, slot.Ammo);
            }
            StartSelectSlot(weaponData.slot, true);
        }

        public void RemoveWeaponFromSlot()
        {
            // Clears the current weapon's slot. If a previous weapon was recorded, it then starts
            // a forced switch back to that weapon's slot.
            if (data == null) { return; }
            if (_character == null || _character.Data == null || _character.Data.slots == null)
            {
                return;
            }
            PlayerSlot slot = _character.Data.slots[(int)data.slot];
            if (slot == null) { return; }
            slot.weapon = string.Empty;
            slot.SetClip(0);
            slot.SetAmmo(0);
            if (_lastData != null)
            {
                StartSelectSlot(_lastData.slot, true);
            }
        }

        /// <summary>
        /// Ends a switch: it spawns the view, moves the UI highlight from the old slot entry to the
        /// new one and refreshes the audio. For the local player it also sets the zoom toggle.
        /// </summary>
        private void DoSelectSlot() {
            SpawnNewView(data);
            SetWeaponAnim();
            if(_character.NotBot && uiEquipment.ContainsUISlot(data.slot)) {
                 if(uiSlot != null) {
                    uiSlot.SetSelected(false);
                }
                uiSlot = uiEquipment.GetPlayerSlot(data.slot);
                if(uiSlot != null && slot != null) {
                    uiSlot.SetSelected(true);
                    uiSlot.SetWeaponIcon(data.View.icon);
                    uiSlot.SetWeaponShadow(data.View.shadowIcon);
                    uiEquipment.OnWeaponSelected(uiSlot, slot.Clip, slot.Ammo);
                }
            }
            charAudio.InitWeapon(data.View.shotSound, data.View.reloadSound, data.View.switchSound, data.View.noAmmoSound, data.View.shotSilencerSound);
            charAudio.PlaySwicthWeaponAudio();
            if (_character.IsMine )
            {
                // A sniper weapon turns zoom on. Leaving a sniper weapon turns it off. Any other
                // switch makes the toggle follow the current first-person mode.
                if (data.View.hasSniperAim)
                {
                    _sniperModeAvailable = true;
                    Boot.UIRoot.Battle.BtnZoomHandler.SetToggle(true);
                }
                else if (_sniperModeAvailable)
                {
                    Boot.UIRoot.Battle.BtnZoomHandler.SetToggle(false);
                    _sniperModeAvailable = false;
                }
                else Boot.UIRoot.Battle.BtnZoomHandler.SetToggle(Boot.NetGame.SelfPlayer.IsFirstPersonMode);
            }
        }

        /// <summary>
        /// Per-frame driver. Slot sync and the no-ammo banner run every frame; after that, only the
        /// first active state among switching, reloading and shooting advances, and the idle branch
        /// runs only when none of them is active.
        /// </summary>
        public void UpdateWeapon() {
            if(_character == null || uiEquipment == null) {
                return;
            }
            // Humans read the selected slot from the equipment UI and bots from their own choice;
            // Unknown means there is no request.
            SlotType newSlot = _character.NotBot ? uiEquipment.SelectedPlayerSlot : _character.PlayerBot.SelectedSlot;
            if(newSlot != SlotType.Unknown) {
                if(newSlot != selectedSlot) {StartSelectSlot(newSlot, true);}
			}
            if (CurrentWeapon!=null || _character.ActiveVehicle != null)
            {
                
                if (!IsBot && data != null)
                {
                    if (data.mode == WeaponMode.Melee || data.mode == WeaponMode.Tank)
                    {
                        if (noAmmo) { noAmmo = false; Boot.UIRoot.Battle.NoAmmo(false); }
                    }
                    else
                    {
                        // The no-ammo banner shows only when both clip and reserve are empty and
                        // the character is on foot. The noAmmo flag keeps NoAmmo from being called
                        // again every frame.
                        if (this.slot != null && slot.ammo == 0 && slot.Clip < 1 )
                        {

                            if (!noAmmo && _character.ActiveVehicle == null) { noAmmo = true; Boot.UIRoot.Battle.NoAmmo(true); }
                        }
                        else if (noAmmo)
                        {
                            noAmmo = false;
                            Boot.UIRoot.Battle.NoAmmo(false);
                        }
                    }
                }
            }

            // Vehicle slots, the Empty slot and having no weapon always clear the banner.
            if (CurrentWeapon == null || data == null || selectedSlot == SlotType.Unknown || selectedSlot == SlotType.JeepMachineGun ||
                selectedSlot == SlotType.APC
                || selectedSlot == SlotType.Tank || selectedSlot == SlotType.Empty)
            {
                Boot.UIRoot.Battle.NoAmmo(false);
            }
            // autoFire is reset each frame before the melee scan may set it again.
            autoFire = false;
            UpdateMeleeAutoFire();
            
            if(data == null) { return; }
            // While a switch is pending, reloading and firing are frozen; the return also stops
            // switching from counting down.
            if(switching >= 0f) { // started selecting a slot
                if(switchDelay >= 0) {
                    switchDelay -= Time.deltaTime;
                    if(switchDelay < 0) {
                        DoSelectSlot();
                        switching = -1f;
                    }
                }
                return; // last weapon is locked for this period
            }
            if (reloading >= 0)
            {
                reloading -= Time.deltaTime;
                if (reloading < 0) { // just reloaded
                    _character.Skin.SetReload(false);
                    
                    if (slot != null) {
                        // Clip and reserve are pooled before the clip is refilled. For example, a
                        // clip size of 30 with 5 in the clip and 40 in reserve gives 30 and 15;
                        // with 5 and 10 it gives 15 and 0.
                        int addedAmmo = Mathf.Min(data.clip, slot.Ammo + slot.Clip);
                        slot.SetAmmo(slot.Ammo + slot.Clip - addedAmmo);
                        slot.SetClip(addedAmmo);
                        if(_character.NotBot && uiSlot != null) {
                            uiEquipment.UpdateCurrentWeaponAmmo(uiSlot, slot.Clip, slot.Ammo);
                        }
                    }
                }
			} else if(shooting >= 0) { // started shooting
                // The shot lands after shootDelay, and the weapon stays busy for shotTime. For
                // melee weapons the animation is reset when shotTime runs out.
                if(shootDelay >= 0) {
                    shootDelay -= Time.deltaTime;
                    if(shootDelay < 0) { DoFire(); }
                }
                shooting -= Time.deltaTime;
                if (shooting < 0 && data.mode==WeaponMode.Melee)
                {
                    SetWeaponAnim();
                }
            } else {
                // A bot with no slot does nothing. A human with no slot may be driving, so vehicle
                // fire is handled here.
                if(slot == null && _character.IsBot){ return; }
                if(slot == null) {
                    // In a vehicle, reloading doubles as the fire cooldown. A reload starts from
                    // idle, and once it has run out the trigger fires and sets it back to idle.
                    if (!IsBot && _character.ActiveVehicle != null && _character.ActiveVehicle.CanShot)
                    {
                        if (reloading == -1)
                        {
                            StartReload();
                        }

                        if (IsFireTriggeredByPlayer && reloading < 0)
                        {
                            StartFire();
                            reloading = -1;
                        }
                    }
                    // Each unlocked slot with a weapon is tried in order. While switchTime is
                    // positive, the first success sets switching and the later unforced calls
                    // return early.
                    for (int i = 0; i < _character.Data.slots.Count; i++) {
                        PlayerSlot slot = _character.Data.slots[i];
                        if(slot.locked) { continue; }
                        if(slot.LackWeapon) { continue; }
                        StartSelectSlot((SlotType)i);
                    }
                    return;
                }
                // A new request starts a normal, unforced switch, so it is ignored while another
                // switch is running.
                SlotType requestedSlot = _character.NotBot ? uiEquipment.SelectedPlayerSlot : _character.PlayerBot.SelectedSlot;
                if(requestedSlot != SlotType.Unknown && requestedSlot != selectedSlot)
                {
                    StartSelectSlot(requestedSlot);
                    return;
                }
                // Melee weapons skip all clip and ammo checks.
                if(data.mode == WeaponMode.Melee) {
                    if(IsFireTriggeredByPlayer) { this.StartFire(); return; }
                    _character.Skin.SetFire(false);
                    return;
                }
                if(slot.Clip < 1) { // if the gun is empty
                    if(slot.Ammo > 0) { StartReload(); return; } // and has ammo, reload automatically
                    _character.Skin.SetFire(false);// unless it has no ammo
                    return;
                }
                // A manual reload needs a clip that is not full and some reserve ammo.
                if(slot.Clip < data.clip && slot.Ammo > 0 && IsReloadTriggeredByPlayer) {// if the gun is not full
                    StartReload();
                    return;
                }
                if(IsFireTriggeredByPlayer) {this.StartFire(); return;}
                // Humans in a vehicle keep their fire animation state; everyone else drops it when
                // not firing.
                if(_character.NotBot)
                {
                        if (_character.ActiveVehicle == null)
                        {
                            _character.Skin.SetFire(false);
                            
                        }
                            
                }else _character.Skin.SetFire(false);
            }
        }

        /// <summary>
        /// Returns the third-person view to the pool when the pool accepts it and destroys it
        /// otherwise. The first-person view is left as it is.
        /// </summary>
        internal void ResetWeapon()
        {
            if (view != null)
            {
                if (Boot.CanDespawn(view.gameObject))
                    Boot.Despawn(view.gameObject, releaseUntouched: false);
                else
                {
                    Debug.Log(" DESPAWN == " + IsBot);
                    Destroy(view.gameObject);
                }
                 view = null;
            }
            
        }

        private bool IsFireTriggeredByPlayer {
            get {
                if (_character.IsBot)
                    return _character.PlayerBot.FireTriggered;
                else
                    return Boot.UIRoot.Battle.FireDown || Boot.UIRoot.Rotate.HaveATarget && controllerVal != 0;
            }
        }

        private bool IsReloadTriggeredByPlayer {
            get {
                if (_character.IsBot)
                    return false;

                return Boot.UIRoot.Battle.ReloadPressed;
            }
        }

        private void StartReload()
        {
            if (data == null) { return; }
            // The reload countdown runs for every weapon mode, but the reload animation, the
            // network call and the first-person reload play only for firearms.
            reloading = data.reloadTime;
            if(data.mode == WeaponMode.Firearm) {
                _character.Skin.SetReload(true);
                this._character.NetReload();

                if (fpView != null && fpView.gameObject.activeInHierarchy)
                {
                    fpView.Reload();
                }
            }
        }

        private bool _sniperModeAvailable;

        /// <summary>
        /// The fire UI and the network fire message are sent even when data is null; only the
        /// countdowns need a weapon.
        /// </summary>
        private void StartFire() {
            if(_character.IsMine) { Boot.UIRoot.Battle.Fire(); }
            this._character.NetFire();
            if(data == null) { return; }
            shootDelay = data.shotDelay;
            shooting = data.shotTime;
            if(data.mode == WeaponMode.Melee) { _character.Skin.SetFire(true); }
        }

        /// <summary>
        /// camMaxDist is not read by any code here. camSlotBias becomes the depth of each melee
        /// overlap box.
        /// </summary>
        private const float camMaxDist = 10000f;
        private const float camSlotBias = 0.1f;
        private Transform camSlot;
        private Vector3 camVector, camPoint;
        /// <summary>
        /// Scans a wedge in front of the character once per frame so that the melee targets stay
        /// current for MeleeHit. It ends early for bots, and for players it sets autoFire when
        /// there is at least one target and the controller setting is nonzero.
        /// </summary>
        private void UpdateMeleeAutoFire() {
            if(data == null) { return; }
            if(data.mode != WeaponMode.Melee) { return; }
            if(selectedSlot == SlotType.Empty) { return; }
            // By position, the argument list maps as follows: meleeAngle is the wedge angle, the
            // controller height is the box height, maxRange is the depth, the controller radius is
            // the plane step, and camSlotBias is the box depth.
            PyramidPlanesOverlap(base.transform.position,
                transform.forward,
                transform.up,
                data.meleeAngle, // melee angle
                _character.CharacterController.height,// melee height
                data.maxRange,
                _character.CharacterController.radius,
                camSlotBias
                );
            if(_character.IsBot) { return; }  // bot have smarter melee implementation
            for(int i = 0; i < meleeTargets.Count; i++) {
                autoFire |= controllerVal != 0;
            }
        }

        /// <summary>
        /// Runs when the shot delay expires. Melee damages the cached targets, firearms spend one
        /// round and shoot, and vehicle modes fire through the active vehicle.
        /// </summary>
        private void DoFire() {
            if(data == null) { return; }
            if(data.mode == WeaponMode.Melee) {
                MeleeHit(); return;
            }
            if(data.mode == WeaponMode.Firearm) {
                if(slot == null) { return; }
                slot.SetClip(slot.Clip - 1);
                _character.Skin.SetFire(true, slot.type == SlotType.Automatics);

                if (_character.NotBot)
                {
                    if (_character.IsMine && _character.IsFP && fpView != null)
                    {
                        fpView.Shoot();
                    }
                    uiEquipment.UpdateCurrentWeaponAmmo(uiSlot, slot.Clip, slot.Ammo);
                    Bullet bullet = new Bullet(_character, data);
                    for (int i = 0; i < data.shotNum; i++)
                    {
                        // Every pellet of a multi-shot weapon uses the same ray through the screen
                        // centre, and one Bullet object is shared among them.
                        var ray = Boot.CamMain.Cam.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
                        var direction = ray.direction;

                        bullet.Shoot(ray.origin, direction);
					}
                }
                else if (_character.PlayerBot.HittingTarget())
                {
                    // Bots shoot only when their targeting reports a hit. They fire from one unit
                    // in front of the gun holder toward their target direction.
                    Bullet bullet = new Bullet(_character, data);
                    for (int i = 0; i < data.shotNum; i++)
                    {
                        bullet.Shoot((this._character.Skin.GunHolder.position
                                      + this._character.transform.forward),
                            _character.PlayerBot.TargetDir()
                            );
                    }
				}
                // When clip and reserve are both spent, the weapon name is cleared from the slot.
                if(slot.Clip < 1 && slot.Ammo == 0) { // out of ammo + clip
                    slot.weapon = string.Empty;
                } 
            } else if (data.mode == WeaponMode.Tank || data.mode == WeaponMode.APC || data.mode == WeaponMode.JeepMachineGun) {
                // Vehicle weapons fire only for humans who are in a vehicle; the same call also
                // spawns the camera-aimed vehicle bullets.
                if(_character.NotBot)
                {
                    if (_character.ActiveVehicle == null) {
				        return;
                    }
                    _character.ActiveVehicle.DoFire();
                    VehicleFire();
                }
            }
		}

        /// <summary>
        /// The damage is rounded down to an integer. Each target is checked again, because it may
        /// have stopped being damageable since the last scan.
        /// </summary>
        private void MeleeHit() {
            for(int i = 0; i < meleeTargets.Count; i++) {
                IDamageable target = meleeTargets[i];
                if(target != null && target.CanBeDamaged(_character)) {
                    target.TakeDamage(_character, Mathf.FloorToInt(data.damage));
                }
            }
        }

        private void VehicleFire()
        {
            for (int i = 0; i < data.shotNum; i++)
            {
                var ray = Boot.CamMain.Cam.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
                var direction = ray.direction;
                VehicleBullet vBullet = new VehicleBullet(_character, data);
                vBullet.Shoot(ray.origin, direction);
            }
        }

        /// <summary>
        /// Collects the damageable colliders inside a wedge by stacking thin boxes along dir. Box i
        /// sits i*planeStep ahead, and it widens with distance so its edges follow the half angle.
        /// </summary>
        public void PyramidPlanesOverlap(
            Vector3 basePos,
            Vector3 dir,
            Vector3 axis,
            float angle,
            float height,
            float depth,
            float planeStep,
            float planeDepth
            ) {
            meleeTargets.Clear();
            dir = dir.normalized;
            var rotation = Quaternion.LookRotation(dir, axis);
            float halfHeight = height *.5f;
            float halfDepth = planeDepth * 0.5f;
            // The boxes are centred at half height above basePos, so they span the character's
            // body vertically.
            var offset = (basePos + axis * height*.5f);
            float halfAngle = angle * 0.5f;
            float halfAngleRad = halfAngle * Mathf.Deg2Rad;
            // For example, a depth of 2 and a step of 0.5 give 4 boxes at 0.5, 1, 1.5 and 2. A
            // step larger than depth gives no boxes, and the list stays empty.
            int planeCount = Mathf.FloorToInt(depth / planeStep);
            for (int i = 1; i <= planeCount; i++) { // Iterating trhough of plane
                // positioning planes
                var distance = (planeStep) * i;
                // For example, with an angle of 90 the tangent of 45 degrees is 1, so halfSpread
                // equals the distance: 0.5 wide each way at the first box and 2 at the last.
                float halfSpread = distance * Mathf.Tan(halfAngleRad);
                // The boxes also report trigger colliders, and only the layers the character can
                // shoot are checked.
                int hits = Physics.OverlapBoxNonAlloc(offset + dir * distance, 
                    new Vector3(halfSpread, halfHeight, halfDepth), 
                    meleeColliders , rotation, layerMask:_character.LayersToShoot, queryTriggerInteraction:QueryTriggerInteraction.Collide);
                for(int j = 0; j < hits; j++) {
                    var target = meleeColliders[j].GetComponent<IDamageable>();
                    if(target == null) { continue; }
                    if(!target.CanBeDamaged(_character)) {continue; }
                    // Overlapping boxes often hit the same target, so duplicates are skipped and
                    // each target is hit once per swing.
                    if(meleeTargets.Contains(target)) { continue; }
                    meleeTargets.Add(target);
                }
            }
        }
    }
}
