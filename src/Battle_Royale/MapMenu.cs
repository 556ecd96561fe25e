/*
 * Base menu map that spawns a character skin into the character slot on load and keeps it in sync
 * with the skin and emoji menus. Subclasses react to every skin or emoji change through
 * OnUpdateSkin. OnUnload removes the subscriptions and despawns the skin.
 */
using UnityEngine;

namespace Battle_Royale{
	public class MapMenu : BaseMap{
		[SerializeField] protected Transform charSlot;
		public Transform CharSlot => charSlot;

		[SerializeField] protected Transform weaponSlot;

		protected CharSkin skin;

		protected override void OnLoad(){
			skin = Boot.Spawn <CharSkin>(CharSlot);
			Boot.UIRoot.Skins.OnSkinChanged += UpdateSkin;
			Boot.UIRoot.Emodji.OnEmodjiChanged += UpdateEmodji;
			Boot.UIRoot.Emodji.OnEmodjiSelected += SelectedEmodji;
			// Applies the profile's current skin right away, since the event fires only on later
			// changes.
			UpdateSkin(Boot.Data.Profile.skin);
		}

		public void UpdateSkin(int newSkin){
			skin.SetSkin(Boot.Data.Game.GetSkin(newSkin));
			skin.SetLobby(true);
			OnUpdateSkin();
		}

		public void UpdateEmodji(int id){
			skin.SetEmodji(Boot.Data.Game.GetEmodji(id));
			OnUpdateSkin();
		}

		public void SelectedEmodji(){
			skin.Animator.SetTrigger("Cancel_Emodji");
		}

		protected virtual void OnUpdateSkin(){
		}

		protected override void OnUnload(){
			Boot.UIRoot.Skins.OnSkinChanged -= UpdateSkin;
			Boot.UIRoot.Emodji.OnEmodjiChanged -= UpdateEmodji;
			Boot.UIRoot.Emodji.OnEmodjiSelected -= SelectedEmodji;
			skin.Despawn();
			skin = null;
		}
	}
}
