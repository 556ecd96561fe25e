using System;
using Assets.Battle_Royale.Scripts.Weapon;
using UnityEngine;

namespace Battle_Royale
{
	/// <summary>
	/// A shot of a character's firearm. Shoot casts it from the origin along the direction, spread
	/// by the weapon's dispersion, out to the weapon's max range, through the shooter's own
	/// colliders, through triggers and through the characters' movement capsules (their body parts
	/// are what a shot hits). The first damageable the shooter may hurt takes the
	/// weapon's damage, full up to the effective range and falling to nothing at the max range
	/// (a body part scales it by its factor); damageables the shooter may not hurt (allies, the
	/// dead) let it pass; a solid surface before them stops it with an impact, or an explosion for
	/// an explosive weapon.
	/// </summary>
	public class Bullet
	{
		private const int MaxHits = 20;

		protected readonly Character shooter;

		protected readonly WeaponData weapon;

		private readonly RaycastHit[] hits = new RaycastHit[MaxHits];

		public Bullet(Character shooter, WeaponData weapon)
		{
			this.shooter = shooter;
			this.weapon = weapon;
		}

		public void Shoot(Vector3 origin, Vector3 direction)
		{
			if (direction.sqrMagnitude == 0f)
			{
				return;
			}
			Vector3 dir = Spread(direction.normalized);
			int count = Physics.RaycastNonAlloc(origin, dir, hits, weapon.maxRange, shooter.LayersToShoot, QueryTriggerInteraction.Collide);
			Array.Sort(hits, 0, count, new HitDistanceComparer());
			for (int i = 0; i < count; i++)
			{
				RaycastHit hit = hits[i];
				if (Ignores(hit.collider))
				{
					continue;
				}
				IDamageable target = hit.collider.GetComponent<IDamageable>();
				if (target != null)
				{
					if (!target.CanBeDamaged(shooter))
					{
						continue;
					}
					target.TakeDamage(shooter, Damage(hit.distance));
					if (weapon.isExplosion)
					{
						shooter.NetMiss(hit.point, hit.normal, true);
					}
					return;
				}
				if (hit.collider.isTrigger)
				{
					continue;
				}
				shooter.NetMiss(hit.point, hit.normal, weapon.isExplosion);
				return;
			}
		}

		/// <summary>The damage at that distance, in whole points.</summary>
		private int Damage(float distance)
		{
			if (distance <= weapon.effectiveRange)
			{
				return Mathf.FloorToInt(weapon.damage);
			}
			float falloff = (weapon.maxRange - distance) / (weapon.maxRange - weapon.effectiveRange);
			return Mathf.FloorToInt(weapon.damage * Mathf.Clamp01(falloff));
		}

		/// <summary>Colliders the shot passes through: the shooter's own, and movement capsules.</summary>
		protected virtual bool Ignores(Collider collider)
		{
			return collider is CharacterController || IsUnder(collider.transform, shooter.transform);
		}

		protected static bool IsUnder(Transform child, Transform root)
		{
			for (Transform t = child; t != null; t = t.parent)
			{
				if (t == root)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>Turns the direction toward a random point of the weapon's dispersion circle, a
		/// circle of the weapons' dispersion radius times the weapon's dispersion at the weapons'
		/// dispersion distance ahead.</summary>
		private Vector3 Spread(Vector3 dir)
		{
			if (weapon.dispersion <= 0f)
			{
				return dir;
			}
			WeaponsData weapons = Boot.Data.Weapons;
			float radius = weapons.dispersionRadius * weapon.dispersion * (float)Math.Sqrt(UnityEngine.Random.Range(0f, 1f));
			double angle = UnityEngine.Random.Range(0f, 2f * Mathf.PI);
			Quaternion look = Quaternion.LookRotation(dir);
			Vector3 offset = look * new Vector3((float)Math.Cos(angle) * radius, (float)Math.Sin(angle) * radius, 0f);
			return (dir * weapons.dispersionDistance + offset).normalized;
		}

		private class HitDistanceComparer : System.Collections.Generic.IComparer<RaycastHit>
		{
			public int Compare(RaycastHit a, RaycastHit b)
			{
				return a.distance.CompareTo(b.distance);
			}
		}
	}
}
