using System.Collections.Generic;
using UnityEngine;

namespace Battle_Royale
{
	/// <summary>
	/// A pickup the map spawns at a spawn point: a world item holding the entries set in its view
	/// (a weapon with rounds, medkits, a jacket, a module). The spawner gives it a scene view id
	/// and calls Init, which opens it as a world item with those entries.
	/// </summary>
	public class MapItem : BaseDrop
	{
		/// <summary>The pickup prefab a pickup placed on a map by hand was made from; the spawn
		/// point tool counts the placed pickups by its name.</summary>
		public GameObject prefabItemSettings;

		[SerializeField] private List<ItemData> items = new List<ItemData>();

		public new PhotonView photonView
		{
			get { return GetComponent<PhotonView>(); }
		}

		public void Init()
		{
			OnPhotonSpawn();
			foreach (ItemData item in items)
			{
				data.Add(new ItemData
				{
					type = item.type,
					amount = item.amount,
					weapon = item.weapon,
					name = item.name,
					modules = new List<WeaponModule>(item.modules)
				});
			}
		}
	}
}
