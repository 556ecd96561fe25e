using System;
using System.Collections.Generic;
using Assets.Battle_Royale.Scripts.GameData;
using UnityEngine;

namespace Battle_Royale
{
	/// <summary>
	/// A character skin in the shop: its model, icon, group, speed factor and the perks its
	/// shop page shows.
	/// </summary>
	[Serializable]
	public class SkinData : ShopItem
	{
		/// <summary>Which set a skin belongs to, for rewards that pick a skin from some sets.</summary>
		public enum SkinGroupType
		{
			Simple,
			Special
		}

		public SkinGroupType groupType;
		public Sprite icon;
		public GameObject prefab;
		public float speedBonus = 1f;
		public List<PerksStats> perks = new List<PerksStats>();
	}

	/// <summary>
	/// One perk of a skin: index picks its badge on the skins screen, per is its bonus in percent.
	/// </summary>
	[Serializable]
	public class PerksStats
	{
		public int index;
		public int per;
	}
}
