using System;
using System.Collections.Generic;
using UnityEngine;

namespace Battle_Royale
{
	/// <summary>
	/// The bots' settings (GameData.botSystem): how far and how wide they see, how well they shoot,
	/// how often they look for targets, how long they wait before arming, and the names and
	/// weapon sets a new bot draws from. TargetByPriority is the rule a bot picks its target by.
	/// </summary>
	[Serializable]
	public class BotSystemData
	{
		/// <summary>One weapon of a set: its name in the weapons data and the ammo it comes with.</summary>
		[Serializable]
		public class BotWeaponCell
		{
			public string Name;
			public int Ammo;
		}

		/// <summary>The weapons a bot starts the match with.</summary>
		[Serializable]
		public class BotWeaponSet
		{
			public List<BotWeaponCell> Cells;
		}

		/// <summary>What makes one bot differ from another: its name, skin and weapon set.</summary>
		public class BotSpecialValues
		{
			public BotSpecialValues(string name, int skin, BotWeaponSet weaponSet)
			{
				Name = name;
				Skin = skin;
				WeaponSet = weaponSet;
			}

			public string Name { get; private set; }

			public int Skin { get; private set; }

			public BotWeaponSet WeaponSet { get; private set; }
		}

		public List<string> names;
		public List<BotWeaponSet> weaponSets;

		/// <summary>Target types from the most wanted on; a type left out comes after all listed ones.</summary>
		public List<TargetType> targetPriority;

		public float botViewDistance;
		public float botCarViewDistane;
		public float botAwarenessDistance;
		public float botCarAwarenessDistance;
		public float botFov;
		public LayerMask layersToShoot;

		/// <summary>The chance, 0..1, that a bot's shot goes at its target.</summary>
		public float botAccurancy;

		public float targetsRefreshRate;
		public float minTimeToEquip;
		public float maxTimeToEquip;
		public float shootingCharMinDistance;
		public float shootingCarMinDistance;
		public float newTargetToZoneMinDist;

		/// <summary>Added to a bot character's view id to make the id it is known by (Character.ViewId).</summary>
		public int botFakeViewIdOffset;

		/// <summary>A new bot: a random name and weapon set from this data, and a random skin of the skins shop.</summary>
		public BotSpecialValues GenerateSpecialValues()
		{
			return new BotSpecialValues(names.RandomElement(), Boot.Data.Game.SkinsConfig.GetRandomItemId(), weaponSets.RandomElement());
		}

		/// <summary>
		/// The target of the most wanted type (by targetPriority); among targets of that type, the
		/// one nearest to the character on the ground plane. Null when there is none.
		/// </summary>
		public ITarget TargetByPriority(List<ITarget> targets, Character character)
		{
			ITarget best = null;
			int bestRank = int.MaxValue;
			float bestDist = float.MaxValue;
			for (int i = 0; i < targets.Count; i++)
			{
				ITarget target = targets[i];
				int rank = targetPriority.IndexOf(target.Type);
				if (rank < 0)
				{
					rank = targetPriority.Count;
				}
				float dist = Utils.PlaneDistSquared(character.transform.position, target.transform.position);
				if (rank < bestRank || (rank == bestRank && dist < bestDist))
				{
					best = target;
					bestRank = rank;
					bestDist = dist;
				}
			}
			return best;
		}
	}
}
