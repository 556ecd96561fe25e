/*
 * Builds the spawner's spawn points from the pickups placed in the scene. RemapSpawnPoints deletes
 * earlier generated points, then creates one static trigger point with radius 50 at each MapItem
 * under the "WeaponsPickups" object and logs how many of each item were found. RecacheSpawnPoints
 * then rebuilds the spawner's list and numbers the points.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Battle_Royale{
	[RequireComponent(typeof(MapItemSpawner))]
	public class SpawnPointCreator : MonoBehaviour{
		public void RemapSpawnPoints(){
			string spName = "SpawnPoint";

			List<MapItem> placedItems = GameObject.Find("WeaponsPickups")
				.GetComponentsInChildren <MapItem>()
				.ToList();
			GameObject root = gameObject;
			MapItemSpawner spawner = root.GetComponent <MapItemSpawner>();
			MapItemSpawnPoint[] spawnPoints = root.GetComponentsInChildren <MapItemSpawnPoint>();
			for (int i = 0; i < spawnPoints.Length; i++){
				// Only points carrying the generated name are removed; points with any other name
				// are kept.
				if (spawnPoints[i].name != spName)
					continue;
				// Immediate destruction removes them during this call, so the recache below no
				// longer finds them.
				DestroyImmediate(spawnPoints[i].gameObject);
			}

			Dictionary <string, int> itemCounts = new Dictionary <string, int>();

			foreach (MapItem pi in placedItems){
				// Counts per item-settings name are only logged at the end.
				if (itemCounts.ContainsKey(pi.prefabItemSettings.name))
					itemCounts[pi.prefabItemSettings.name]++;
				else{
					itemCounts.Add(pi.prefabItemSettings.name, 1);
				}

				GameObject newSpawnPoint = new GameObject();
				newSpawnPoint.isStatic = true;
				newSpawnPoint.layer = LayerMask.NameToLayer("SpawnPoint");
				newSpawnPoint.name = spName;
				newSpawnPoint.transform.position = pi.transform.position;
				newSpawnPoint.AddComponent <MapItemSpawnPoint>();
				newSpawnPoint.transform.SetParent(root.transform);
				MapItemSpawnPoint spawnPoint = newSpawnPoint.GetComponent <MapItemSpawnPoint>();
				newSpawnPoint.AddComponent <SphereCollider>();
				SphereCollider col = newSpawnPoint.GetComponent <SphereCollider>();
				col.radius = 50f;
				// As a trigger, the sphere reports entries to the point's OnTriggerEnter without
				// blocking movement.
				col.isTrigger = true;
			}

			RecacheSpawnPoints();
			foreach (KeyValuePair <string, int> item in itemCounts) Debug.Log(item.Key + ":" + item.Value);
		}

		public void RecacheSpawnPoints(){
			GameObject root = gameObject;
			MapItemSpawner spawner = root.GetComponent <MapItemSpawner>();
			spawner.spawnPoints.Clear();
			MapItemSpawnPoint[] spawnPoints = root.GetComponentsInChildren <MapItemSpawnPoint>();
			int index = 0;
			foreach (MapItemSpawnPoint sp in spawnPoints){
				spawner.spawnPoints.Add(sp);
				// IDs follow hierarchy order, running 0 to n - 1 after every rebuild.
				sp.id = index;
				index++;
			}
			Debug.Log("Cached " + spawnPoints.Length + " spawn points");
		}
	}
}
