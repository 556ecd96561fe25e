/*
 * Networked world loot container. On spawn it hooks its trigger, so characters' pickup logic
 * learns when they step on or off the drop, and starts the illuminator animation; on despawn it
 * unhooks the trigger and clears its item list. The owner calls NetWorldItemData with a flat int
 * array. If the array holds no usable item, the network object is destroyed; otherwise the array
 * is broadcast as a buffered RPC, and every client, late joiners included, parses it into Data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Battle_Royale {
	public class BaseDrop : PhotonObj, IWorldItem {
		[SerializeField] private ColliderTrigger _trigger;
		private Animation illuminatorAnimation;
		private MapItemIlluminator mapItemIlluminator;

		public List<ItemData> Data { get { return data; } }
		protected List<ItemData> data = new List<ItemData>();

		protected override void OnPhotonDespawn() {
			_trigger.TriggerEnter -= OnTriggerEnterEvent;
			_trigger.TriggerExit -= OnTriggerExitEvent;
			_trigger.gameObject.SetActive(false);
			data.Clear();
		}

		private void InitIlluminator() {
            illuminatorAnimation = gameObject.GetComponent<Animation>();
            if (illuminatorAnimation == null) {
                illuminatorAnimation = gameObject.AddComponent<Animation>();
            }
            illuminatorAnimation.clip = Boot.Data.Game.illuminatorAnimation;
            illuminatorAnimation.AddClip(illuminatorAnimation.clip, illuminatorAnimation.clip.name);
            illuminatorAnimation.Play();

            mapItemIlluminator = gameObject.GetComponent<MapItemIlluminator>();
            if (mapItemIlluminator == null) {
                gameObject.AddComponent<MapItemIlluminator>();
            }
        }

		protected override void OnPhotonSpawn() {
			_trigger.TriggerEnter += OnTriggerEnterEvent;
			_trigger.TriggerExit += OnTriggerExitEvent;
			_trigger.gameObject.SetActive(true);
			photonView = GetComponent<PhotonView>();
			data.Clear();
			InitIlluminator();
		}

        /// <summary>
        /// Reads raw as consecutive records of DataUtils.ItemSize ints: type, count, weapon index,
        /// module type. empty stays true unless some record holds something: a weapon with an index
        /// of 0 or more, a medkit or jacket with a positive count, or a module with a nonzero type.
        /// Trailing ints that do not fill a whole record are ignored, and an unknown type throws.
        /// </summary>
        public static void NetWorldItemDataBase(int[] raw, out bool empty) {
            empty = true;
            int chunks = raw.Length / DataUtils.ItemSize;
            for (int i = 0; i < chunks; ++i) {
                ItemType itemType = (ItemType)raw[i * DataUtils.ItemSize];
                int cnt = raw[i * DataUtils.ItemSize + 1];
                int wpnIdx = raw[i * DataUtils.ItemSize + 2];
                int modType = raw[i * DataUtils.ItemSize + 3];
                switch (itemType) {
                    case ItemType.Weapon: if (wpnIdx >= 0) { empty = false; }break;
                    case ItemType.Medkit: if (cnt > 0) { empty = false; }break;
                    case ItemType.Jacket: if (cnt > 0) { empty = false; }break;
                    case ItemType.WeaponModule: if (modType != 0) { empty = false; }break;
                    default: throw new Exception("Unsupported Item Type " + itemType);
                }
            }
        }

		public void NetWorldItemData(int[] raw) {
			bool empty = raw.Length == 0;
			if (!empty) { NetWorldItemDataBase(raw, out empty); }
			if (empty) {
				// Empty world drop. No reason to send data about them and create game object.
				PhotonNetwork.Destroy(photonView);
				return;
			}
			// AllBufferedViaServer makes the server keep the call, so players who join later still
			// receive the drop's contents.
			photonView.RPC("RpcWorldItemData", PhotonTargets.AllBufferedViaServer, raw);
		}

		[PunRPC]
		public void RpcWorldItemData(int[] raw) {
			DataUtils.ParseRawItemsData(raw, data);
		}

		/// <summary>
		/// Both ids fall back to -1 while no PhotonView is cached.
		/// </summary>
		public int OwnerId { get { if (photonView != null) { return photonView.ownerId; } return -1; } }
		public int ViewId { get { if (photonView != null) { return photonView.viewID; } return -1; } }

		private void OnTriggerEnterEvent(object sender, EventArgsGeneric<Collider> e) {
			Character character = e.SomeObject.GetComponent<Character>();
			if(character == null) { return; }
			// The drop is registered before the refresh so the updated pickup state includes it.
			character.Pickup.StepOnWorldItem(this);
			character.Pickup.UpdatePickup();
		}

		private void OnTriggerExitEvent(object sender, EventArgsGeneric<Collider> e) {
			Character character = e.SomeObject.GetComponent<Character>();
			if(character == null) { return; }
			character.Pickup.StepOutWorldItem(this);
			character.Pickup.UpdatePickup();
		}
	}
}
