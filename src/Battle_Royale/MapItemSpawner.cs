/*
 * Spreads map items over spawn points and spawns them over the network. At Start, each item name
 * from the settings is given to as many randomly chosen spawn points as its count, and only those
 * points are activated. A triggered point calls SpawnMapItem, where the master client allocates a
 * scene view ID and sends a buffered RPC. Every client then creates the item in InstantiateMapItem
 * and records it. DespawnMapItems releases those view IDs and despawns the items.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Battle_Royale{
	public class MapItemSpawner : MonoBehaviour{
		private List <MapItem> spawnedMapItems = new List <MapItem>();
		public List <MapItemSpawnPoint> spawnPoints = new List <MapItemSpawnPoint>();
		[SerializeField] private MapItemSpawnerSettings spawnerSettings;
		private List <ItemType> availableItemTypes = new List <ItemType>{ ItemType.Weapon, ItemType.Jacket,
			ItemType.Medkit};

		private PhotonView photonView;

		private void Start(){
			photonView = GetComponent <PhotonView>();
			InitializeSpawner();
		}

		public void DespawnMapItems(){
			for (int i = 0; i < spawnedMapItems.Count; i++){
				PhotonNetwork.networkingPeer.LocalCleanPhotonView(spawnedMapItems[i].photonView);
				PhotonNetwork.UnAllocateViewID(spawnedMapItems[i].photonView.viewID);
				spawnedMapItems[i].photonView.viewID = 0;

				Boot.Despawn(spawnedMapItems[i].gameObject, false);
			}
			spawnedMapItems.Clear();
			Debug.Log("DespawnMapItemSpawner");
		}

		private void InitializeSpawner(){
			List <MapItemSpawnPoint> _tempList = new List <MapItemSpawnPoint>();
			// Every point starts inactive and unspawned, so points left unassigned never trigger.
			foreach (MapItemSpawnPoint sp in spawnPoints){
				_tempList.Add(sp);
				sp.gameObject.SetActive(false);
				sp.isSpawned = false;
			}

			int itemCountTotal = _tempList.Count;
			int itemCountNeed = 0;
			foreach (KeyValuePair <string, int> item in spawnerSettings.GetMapItemCounts()){
				for (int i = 0; i < item.Value; i++){
					itemCountNeed++;
					// Once the points run out, the loop keeps counting demand without assigning.
					// With 3 points and counts of 2 and 2, the need is 4, one item gets no point,
					// and the error below reports 3/4.
					if (_tempList.Count == 0)
						continue;
					int randomIndex = Random.Range(0, _tempList.Count);
					var spawnPoint = _tempList[randomIndex];
					spawnPoint.mapItemName = item.Key;
					spawnPoint.gameObject.SetActive(true);
					// Removing the chosen point means no point gets two items.
					_tempList.RemoveAt(randomIndex);
				}
			}

			if (itemCountTotal < itemCountNeed)
				Debug.LogError("Спавн точек меньше чем итемов!" + itemCountTotal + "/" + itemCountNeed);
		}

		public void SpawnMapItem(string itemName, Vector3 position){
			// Only the master client allocates IDs and sends the RPC, so each trigger creates one
			// networked item.
			if (!PhotonNetwork.isMasterClient)
				return;

			var id = PhotonNetwork.AllocateSceneViewID();
			// The buffered target also delivers the call to clients that join later.
			photonView.RPC("InstantiateMapItem", PhotonTargets.AllBufferedViaServer, position, itemName, id);
		}

		[PunRPC]
		public void InstantiateMapItem(Vector3 position, string mapItemName, int photonViewId){
			MapItem m = Boot.Spawn(mapItemName).GetComponent <MapItem>();

			spawnedMapItems.Add(m);
			// Every client uses the same view ID from the master, so the item's network identity
			// matches across clients.
			m.photonView.viewID = photonViewId;
			m.transform.position = position;
			m.Init();
		}

		public string GetRandomMapItemPrefabName(){
			List <string> mapItemNames = new List <string>();
			foreach (KeyValuePair <string, int> item in spawnerSettings.GetMapItemCounts())
				mapItemNames.Add(item.Key);

			// With no configured items, the result is an empty string, not a name.
			if (mapItemNames.Count == 0)
				return "";

			return mapItemNames[Random.Range(0, mapItemNames.Count)];
		}
	}
}
