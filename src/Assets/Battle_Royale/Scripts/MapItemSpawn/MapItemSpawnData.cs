/*
 * Serializable pairing of a prefab with the number of copies to spawn.
 */
using System;
using UnityEngine;

namespace Assets.Battle_Royale.Scripts.MapItemSpawn
{
    [Serializable]
    public class MapItemSpawnData
    {
        public GameObject prefab;
        public int amountToSpawn;
    }
}
