/*
 * Holds per-map zone and helicopter settings set in the editor. Initialize indexes the maps by
 * name and records the default map, and FillMap or FillDefaultMap copy one map's values into a
 * game start description.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Battle_Royale{
	[System.Serializable]
	public class MapData{
		public bool isDefaultMap;
		public string name = string.Empty;

		public int zoneSpawn = 50;
		public int zoneRadius = 900;
		public int zoneUpSpeedRadius = 200;
		public int zoneUpSpeed = 6;
		public int zoneSpeed = 4;
		public int heliHeight = 100;
		public int heliSpeed = 100;
	}

	public class MapsConfig : ScriptableObject, IMapsConfig{
		[SerializeField] private MapData[] _maps = default;

		private Dictionary <string, MapData> _data = new Dictionary <string, MapData>();

		private MapData _defaultMap;

		public void FillDefaultMap(Boot.StartDesc desc){
			// The default map is set only by Initialize, so it must run first.
			FillDesc(desc, _defaultMap);
		}

		public void FillMap(Boot.StartDesc desc, int index){
			// The index refers to the serialized array order, not to the name lookup.
			FillDesc(desc, _maps[index]);
		}

		private void FillDesc(Boot.StartDesc desc, MapData map){
			desc.heliHeight = map.heliHeight;
			desc.heliSpeed = map.heliSpeed;
			desc.mapBattleName = map.name;
			desc.zoneRadius = map.zoneRadius;
			desc.zoneSpawn = map.zoneSpawn;
			desc.zoneSpeed = map.zoneSpeed;
			desc.zoneUpSpeed = map.zoneUpSpeed;
			desc.zoneUpSpeedRadius = map.zoneUpSpeedRadius;
		}

		public void Initialize(){
			for (int i = 0; i < _maps.Length; i++){
				var map = _maps[i];
				// Dictionary.Add throws on a duplicate name, so each map name must be unique.
				_data.Add(map.name, map);
				if (map.isDefaultMap)
					_defaultMap = map;
			}
		}
	}
}
