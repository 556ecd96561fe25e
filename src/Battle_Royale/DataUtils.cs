/*
 * Packs a list of ground items into a flat int array for the network, and ParseRawItemsData turns
 * it back into items. The weapon travels as its index in Boot.Data.Weapons, so both ends need the
 * same weapons list. Item names are not sent; they are rebuilt while parsing.
 */
using System.Collections.Generic;

namespace Battle_Royale
{
	/// <summary>
	/// Items on the ground as the network sends them: four numbers an item (its type, its amount,
	/// the weapon's index or -1, and its modules as bits, 1 shifted by each module's number).
	/// </summary>
	public static class DataUtils
	{
		public const int ItemSize = 4;

		public static int[] ItemsDataToRaw(List<ItemData> items)
		{
			int[] raw = new int[items.Count * ItemSize];
			for (int i = 0; i < items.Count; i++)
			{
				ItemData item = items[i];
				raw[i * ItemSize] = (int)item.type;
				raw[i * ItemSize + 1] = item.amount;
				raw[i * ItemSize + 2] = string.IsNullOrEmpty(item.weapon) ? -1 : Boot.Data.Weapons.WeaponIndex(item.weapon);
				raw[i * ItemSize + 3] = ModulesToBits(item.modules);
			}
			return raw;
		}

		/// <summary>Replaces the list's items with the ones the numbers describe.</summary>
		public static void ParseRawItemsData(int[] raw, List<ItemData> items)
		{
			items.Clear();
			// Leftover numbers short of a full item are ignored: 10 numbers give two items.
			for (int i = 0; i + ItemSize <= raw.Length; i += ItemSize)
			{
				ItemType type = (ItemType)raw[i];
				int weaponIndex = raw[i + 2];
				List<WeaponModule> modules = BitsToModules(raw[i + 3]);
				string weapon = weaponIndex >= 0 ? Boot.Data.Weapons.GetWeapon(weaponIndex).name : string.Empty;
				items.Add(new ItemData
				{
					type = type,
					amount = raw[i + 1],
					weapon = weapon,
					name = ItemName(type, weapon, modules),
					modules = modules
				});
			}
		}

		private static string ItemName(ItemType type, string weapon, List<WeaponModule> modules)
		{
			switch (type)
			{
				case ItemType.Medkit:
					return "Medkits";
				case ItemType.Jacket:
					return "Jacket";
				case ItemType.WeaponModule:
					// A module entry is named after its first module, or empty if it has none.
					return modules.Count > 0 ? modules[0].ToString() : string.Empty;
				default:
					return weapon;
			}
		}

		private static int ModulesToBits(List<WeaponModule> modules)
		{
			int bits = 0;
			if (modules != null)
			{
				foreach (WeaponModule module in modules)
				{
					// Unknown sets no bit.
					if (module != WeaponModule.Unknown)
					{
						bits |= 1 << (int)module;
					}
				}
			}
			return bits;
		}

		private static List<WeaponModule> BitsToModules(int bits)
		{
			List<WeaponModule> modules = new List<WeaponModule>();
			// Only bits 1 to 30 are read, so modules numbered 0 or 31 and above do not come back.
			// For example, bits 10 (binary 1010) give modules 1 and 3.
			for (int n = 1; n < 31; n++)
			{
				if ((bits & (1 << n)) != 0)
				{
					// Modules come back in ascending number order, not in the order they were
					// packed.
					modules.Add((WeaponModule)n);
				}
			}
			return modules;
		}
	}
}
