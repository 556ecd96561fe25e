/*
 * Besides plain values set in the asset, it offers lookups that fall back to a configured default
 * and spawns hit and explosion effects. The effects are taken from Boot's pool under Boot's own
 * transform, so they need Boot's Awake to have run.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Battle_Royale.Scripts.GameData;
using Assets.Battle_Royale.Scripts.Player;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

namespace Battle_Royale
{
	/// <summary>
	/// The game's configuration, loaded from the GameData resource: the new player's data, slot
	/// and upgrade prices, rewards, the shop configs, achievement steps, the bots' settings and
	/// the effects spawned by hits and explosions.
	/// </summary>
	public class GameData : ScriptableObject
	{
		public PlayerData startPlayer;
		public List<int> defaultSlots;
		public List<int> slotPrices;
		/// <summary>
		/// ObscuredInt, from the anti-cheat library, keeps these prices obscured in memory.
		/// </summary>
		public List<ObscuredInt> slotUpgradeWeaponsPrices;
		public List<ObscuredInt> slotUpgradeVehiclesPrices;
		public int adRewardMoney;
		public int adRewardMultiplier;
		public int jacketMaxHP;
		public float enemyBarTime;
		public SkinsConfig SkinsConfig;
		public EmodjiConfig EmodjiConfig;
		public OffersConfig OffersConfig;
		public List<DailyRewardData> dailyRewards;
		public List<RadioDropData> radioDrop;
		public List<AchievementData> winsAchievementSteps;
		public List<AchievementData> killAchievementSteps;
		public List<AchievementData> roundsAchievementSteps;
		public BotSystemData botSystem;
		public string vkUrl;
		public string facebookUrl;
		public AnimationClip illuminatorAnimation;
		public List<BodyPartDamageCoefficient> damageCoefficients;
		public GameObject explosion;
		public GameObject impact;
		public GameObject flesh;

		/// <summary>
		/// Builds a new dictionary on every read. It holds the serialized lists themselves, so a
		/// caller that edits a list edits the asset's data.
		/// </summary>
		public Dictionary<AchievementType, List<AchievementData>> AchievementsData
		{
			get
			{
				return new Dictionary<AchievementType, List<AchievementData>>
				{
					{ AchievementType.Wins, winsAchievementSteps },
					{ AchievementType.Kills, killAchievementSteps },
					{ AchievementType.Rounds, roundsAchievementSteps }
				};
			}
		}

		public SkinData GetSkin(int id)
		{
			// An id that GetItem gives null for falls back to the default skin. If that is missing
			// too, the result is null.
			return SkinsConfig.GetItem(id) ?? SkinsConfig.GetItem(SkinsConfig.defaultSkin);
		}

		public EmodjiData GetEmodji(int id)
		{
			return EmodjiConfig.GetItem(id) ?? EmodjiConfig.GetItem(EmodjiConfig.defaultEmodji);
		}

		/// <summary>The damage factor of a body part; a part with none configured takes plain damage.</summary>
		public float GetDamageCoefficient(BodyPartType bodyPart)
		{
			// When two entries name the same body part, the first one listed wins.
			BodyPartDamageCoefficient found = damageCoefficients.FirstOrDefault(c => c.bodyPart == bodyPart);
			return found != null ? found.damageCoefficient : 1f;
		}

		public void SpawnExplosion(Vector3 position, Vector3 normal)
		{
			SpawnEffect(explosion, position, normal);
		}

		public void SpawnImpact(Vector3 position, Vector3 normal)
		{
			SpawnEffect(impact, position, normal);
		}

		public void SpawnFlesh(Vector3 position, Vector3 normal)
		{
			SpawnEffect(flesh, position, normal);
		}

		private static void SpawnEffect(GameObject prefab, Vector3 position, Vector3 normal)
		{
			// Pooled by the prefab's instance id, so despawned effects are reused. The effect's
			// forward axis points along the surface normal.
			GameObject effect = Boot.Spawn(Boot.Transform, prefab, false);
			effect.transform.SetPositionAndRotation(position, Quaternion.LookRotation(normal));
		}
	}
}
