using System;
using System.Collections.Generic;

namespace Battle_Royale
{
	/// <summary>
	/// One entry of a world item: a weapon with its rounds and fitted modules, a number of medkits,
	/// jacket points, or a weapon module (the first of modules).
	/// </summary>
	[Serializable]
	public class ItemData
	{
		public ItemType type;
		public int amount;
		public string weapon;
		public string name;
		public List<WeaponModule> modules = new List<WeaponModule>();
	}
}
