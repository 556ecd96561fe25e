/*
 * Lobby map that, on load, picks one of its lobby objects at random, shows only that one, and
 * passes its index to the character animator so the matching lobby animation plays. It also
 * switches the soundtrack with the music setting, spins the character or weapon slot from hangar
 * rotator drags, and resets the character's rotation when the menu state changes or the daily
 * button is clicked. Each subscription made in OnLoad is undone in OnUnload.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = System.Random;

namespace Battle_Royale{
	public class MapLobby : MapMenu{
		#region ----------------------UNITY-EDITOR----------------------

		[SerializeField] private AudioSource soundTrack;
		[SerializeField] private List <GameObject> _objects = new List <GameObject>();
		[SerializeField] private string NameIntLobbyObjectAnimator = "Lobby_choice";

		public AudioSource SoundTrack{
			get { return soundTrack; }
		}

		#endregion

		#region ----------------------LIFE-CYCLE-----------------------

		protected override void OnLoad(){
			soundTrack.enabled = Settings.Inst.MusicActive.Bool;
			Settings.Inst.MusicActive.OnChanged += OnMusicActiveChanged;
			// The index runs from 0 to Count - 1 and is also used later as the animator integer.
			_random = UnityEngine.Random.Range(0, _objects.Count);
			_lb_object = _objects[_random].GetComponent <LobbyObjectEventController>();
			for (int i = 0; i < _objects.Count; i++){
				_objects[i].SetActive(false);
			}

			// Every object is hidden first, so only the chosen one stays visible.
			_lb_object.gameObject.SetActive(true);
			// The base call comes after the lobby object is chosen, because it applies the profile
			// skin, which reaches InitSkin, and InitSkin needs the lobby object.
			base.OnLoad();

			Boot.UIRoot.HangarRotator.OnRotatorActive += RotateSkinCharacterSlot;
			// Both slots follow each drag, but only the active view's slot is visible.
			Boot.UIRoot.HangarRotator.OnRotatorActive += RotateWeaponCharacterSlot;

			InitCharSlotRotationEvents();
		}

		public void OnMusicActiveChanged(){
			soundTrack.enabled = Settings.Inst.MusicActive.Bool;
		}

		#endregion

		public void SetWeapon(int weaponID){
			// Removing the previous weapon first keeps only one weapon in the slot.
			DespawnCurrentWeapon();
			currentWeapon =
				Boot.Spawn(weaponSlot, Boot.Data.Weapons.GetWeaponById(weaponID).View.prefab, false)
					.GetComponent <WeaponPrefab>();
			currentWeapon.transform.localPosition = Vector3.zero;
			currentWeapon.transform.localRotation = Quaternion.identity;
			// Resets any spin left from earlier drags so the new weapon faces forward.
			weaponSlot.localRotation = Quaternion.identity;
		}

		public void DespawnCurrentWeapon(){
			if (currentWeapon != null){
				Boot.Despawn(currentWeapon.gameObject, false);
				currentWeapon = null;
			}
		}

		public void SetCharacterView(){
			charSlot.gameObject.SetActive(true);
			weaponSlot.gameObject.SetActive(false);
		}

		public void SetWeaponView(){
			charSlot.gameObject.SetActive(false);
			weaponSlot.gameObject.SetActive(true);
		}

		#region -------------Ротация--------------

		private void RotateSkinCharacterSlot(Vector2 direction){
			// The horizontal drag is negated and turns the slot around its vertical axis. A drag
			// of x = 3 rotates it by -3 degrees.
			charSlot.transform.Rotate(new Vector3(0, direction.x * -1, 0));
		}

		private void RotateWeaponCharacterSlot(Vector2 direction){
			weaponSlot.transform.Rotate(new Vector3(0, direction.x * -1, 0));
		}

		private void InitCharSlotRotationEvents(){
			Boot.UIRoot.OnMenuStateChanged += SetCharSlotRotationIdentity;
			Boot.UIRoot.Main.BtnDaily.OnClick += SetCharSlotRotationIdentity;
		}

		private void DeinitCharSlotRotationEvents(){
			Boot.UIRoot.OnMenuStateChanged -= SetCharSlotRotationIdentity;
			Boot.UIRoot.Main.BtnDaily.OnClick -= SetCharSlotRotationIdentity;
		}

		/// <summary>
		/// Adapts the button click event to the menu-state handler, passing Unknown for both
		/// states.
		/// </summary>
		private void SetCharSlotRotationIdentity(ButtonAdvanced button){
			SetCharSlotRotationIdentity(UIRoot.MenuState.Unknown, UIRoot.MenuState.Unknown);
		}

		private void SetCharSlotRotationIdentity(UIRoot.MenuState prevState, UIRoot.MenuState currentState){
			charSlot.localRotation = Quaternion.identity;
		}

		#endregion

		#region -----------------SKIN-------------------

		protected override void OnUpdateSkin(){
			InitSkin();
		}

		private void InitSkin(){
			// Skin updates that arrive while no lobby object is set are ignored.
			if (_lb_object == null){
				return;
			}

			_am_skin = skin.Animator;
			_am_skin.SetBool("InGame", false);
			// The animator receives the same index that chose the visible lobby object, so the two
			// match.
			_am_skin.SetInteger(NameIntLobbyObjectAnimator, _random);
			_lb_object.SetMain_Person(skin.ModelController.gameObject);
			_lb_object.GetComponent <LobbyObjectEventController>().Init();
		}

		#endregion
		#region ----------------------LIFE-CYCLE-----------------------

		/// <summary>
		/// Clears the chosen lobby state before the base unload despawns the skin. Unsubscribing
		/// here mirrors OnLoad, so handlers do not pile up over repeated loads.
		/// </summary>
		protected override void OnUnload(){
			_am_skin = null;
			_random = 0;
			_lb_object = null;
			base.OnUnload();
			DeinitCharSlotRotationEvents();

			Boot.UIRoot.HangarRotator.OnRotatorActive -= RotateSkinCharacterSlot;
			Boot.UIRoot.HangarRotator.OnRotatorActive -= RotateWeaponCharacterSlot;

			Settings.Inst.MusicActive.OnChanged -= OnMusicActiveChanged;
		}
		#endregion
		#region Animator

		/// <summary>
		/// Index of the chosen lobby object, which is also fed to the animator.
		/// </summary>
		private int _random;
		
		#endregion

		private Animator _am_skin;

		private WeaponPrefab currentWeapon;
		
		
		public void StartRandomScene(Action callback)
		{
			// The callback is handed to the chosen lobby object, which runs its scene.
			_lb_object.LobbyAnimatorAction(callback);
		}
		public void SkipScene()
		{
		}

		#region Fields

		private LobbyObjectEventController _lb_object;

		#endregion
	}
}
