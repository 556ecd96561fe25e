/*
 * Editor asset that holds the list of map items to spawn. It hands out the list itself, or a
 * per-prefab count table built from it.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Battle_Royale.Scripts.MapItemSpawn;

[CreateAssetMenu(fileName = "MapItemSpawnerConfig", menuName = "Battle Royale Settings/Map Item Spawner Config", order = 1)]
public class MapItemSpawnerSettings : ScriptableObject
{
    [SerializeField] private MapItemSpawnData[] _itemsSpawnData;

    /// <summary>
    /// Keys are prefab names. Dictionary.Add throws if two entries share a prefab name, and an
    /// empty or null list gives an empty table.
    /// </summary>
    public Dictionary<string, int> GetMapItemCounts()
    {
        Dictionary<string, int> mapItemCountList = new Dictionary<string, int>();

        if (_itemsSpawnData == null || _itemsSpawnData.Length == 0)
            return mapItemCountList;

        for (int i = 0; i < _itemsSpawnData.Length; i++)
        {
            mapItemCountList.Add(_itemsSpawnData[i].prefab.name, _itemsSpawnData[i].amountToSpawn);
        }

        return mapItemCountList;
    }

    public MapItemSpawnData[] GetItemsToSpawn()
    {
        if (_itemsSpawnData == null)
            return new MapItemSpawnData[0];

        // Returns the serialized array itself, so a change made by a caller changes the asset's
        // data.
        return _itemsSpawnData;
    }
}
