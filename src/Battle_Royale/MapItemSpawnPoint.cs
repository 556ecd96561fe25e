/*
 * A trigger volume that, on the first entry by an object that is allowed to trigger it, hides
 * itself and asks the battle map's item spawner to create its assigned item on the ground below
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Battle_Royale{
	public class MapItemSpawnPoint : MonoBehaviour{
		private List <ItemType> spawnTypes;

		private bool _allTypesAvailable = true;

		public bool isSpawned = false;
		public string mapItemName;
		public int id;

		private void Start(){
			isSpawned = false;
		}

		private void OnTriggerEnter(Collider col){
			IMapItemSpawnPointUser spUser = col.GetComponent <IMapItemSpawnPointUser>();
			// On layer 18 the user component may sit on a parent of the collider, so the search
			// widens to the parents.
			if (spUser == null && col.gameObject.layer == 18){
				spUser = col.GetComponentInParent <IMapItemSpawnPointUser>();
			}

			if (spUser == null)
				return;
			if (!spUser.IsCanTriggerSpawnPoint())
				return;

			if (isSpawned)
				return;
			// The flag is set before deactivating, so a second entry in the same frame cannot
			// spawn a second item.
			isSpawned = true;
			gameObject.SetActive(false);

			RaycastHit hit;
			// The item drops to whatever is hit within 10 units below; with no hit it stays at the
			// point's own position.
			Physics.Raycast(transform.position, Vector3.down, out hit, 10f);
			Vector3 pos = Vector3.zero;
			if (hit.collider == null){
				pos = transform.position;
			} else{
				pos = hit.point;
			}
			Boot.MapBattle?.ItemSpawner.SpawnMapItem(mapItemName, pos);
		}
	}
}
