/*
 * Plays offline battle matches through the Player harness, which takes script steps such as
 * clicks, waits, drags and holds and reads back the shown UI text with Show(). The tests check how
 * bots are set up, how their state moves from Lobby through Heli, HeliDropped and GoToNode to
 * Attack and Dead, and how they land and choose targets. They also check vehicle hacking, driving,
 * damage and explosions, a jeep turret and third-person weapon views. InMatch enters a match.
 * OnFoot also jumps from the helicopter and places the user. Until polls the game in half-second
 * steps. GetIn raises the hack level and retries. All state lives in the static Boot objects, so
 * tests change config values such as botAccurancy, targetPriority and profile upgrade slots
 * directly, within a Player that each using block disposes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Battle_Royale;
using UnityEngine;
using Xunit;

namespace BattleRoyale.Tests
{
	/// <summary>The bots of an offline match and the vehicles of the battle map, as a user meets them.</summary>
	public class BotsVehiclesTests
	{
		private static Character Self
		{
			get { return Boot.NetGame.SelfPlayer.Character; }
		}

		/// <summary>
		/// The list is rebuilt on every read, so later filters see the bots' current states and
		/// positions.
		/// </summary>
		private static List<BotPlayer> Bots
		{
			get { return Boot.NetGame.Players.OfType<BotPlayer>().ToList(); }
		}

		/// <summary>
		/// Returns the player without disposing it, so every caller wraps the result in a using
		/// block.
		/// </summary>
		private static Player InMatch()
		{
			Player p = new Player().Accepted();
			p.Run("click UIMain/btnPlay", "wait 1", "click btnBattleGround", "wait 1");
			return p;
		}

		/// <summary>Runs the game half a second at a time until done, at most that long.</summary>
		private static void Until(Player p, Func<bool> done, float seconds)
		{
			// done is checked before each step, so a condition that already holds costs no
			// waiting. With 30 seconds the loop runs at most 60 steps, at t = 0, 0.5, … 29.5.
			for (float t = 0f; t < seconds && !done(); t += 0.5f)
			{
				p.Run("wait 0.5");
			}
			Assert.True(done(), "not reached in " + seconds + " s");
		}

		/// <summary>A match where the user jumped as soon as the helicopter let them and stands at
		/// the given spot of the battle map; the bots' shots miss, so that only the test hurts.</summary>
		private static Player OnFoot(Vector3 at)
		{
			Player p = InMatch();
			// Accuracy is set to 0 before the drop, so the bots' fire cannot lower the user's
			// health during the rest of the test.
			Boot.Data.Game.botSystem.botAccurancy = 0f;
			Until(p, () => p.Show().Contains("btnParachute"), 30f);
			p.Run("click btnParachute");
			// The user is placed on the ground right after the jump. The jump button then shows
			// that the character stands on foot, and the vehicle test relies on the same sign.
			Self.transform.position = at;
			p.Run("wait 1");
			Assert.Contains("btnJump", p.Show());
			return p;
		}

		/// <summary>Hacks into the vehicle at the top hack level, again after each failure.</summary>
		private static void GetIn(Player p, BaseVehicle vehicle)
		{
			// Writes level 5 into the profile's upgrade slot at the index BrakeManager returns for
			// this vehicle type.
			Boot.Data.Profile.slotsVehiclesUpgrade[Boot.BrakeManager.GetIndexByType(vehicle.VehicleType)] = 5;
			// At most six tries, each a click and then 3.2 s. The loop stops as soon as the user
			// is seated, and the assert fails if all six tries fail.
			for (int i = 0; i < 6 && !Self.InCar; i++)
			{
				p.Run("click UIGetIn(Clone)/btn", "wait 3.2");
			}
			Assert.True(Self.InCar);
		}

		private static BaseVehicle MapVehicle(VehicleType type)
		{
			// First throws if the battle map has no car of that type.
			return Boot.MapBattle.Cars.First(car => car.VehicleType == type);
		}

		private static int Effects(string name, Vector3 at)
		{
			// Matches by name prefix, because spawned effects carry a suffix such as "(Clone)".
			// The 3-unit radius keeps effects elsewhere out of the count, so a second explosion at
			// the same place would raise the count to 2.
			return UnityEngine.Object.FindObjectsOfType<BaseEffect>().Count(e => e.name.StartsWith(name) && Vector3.Distance(e.transform.position, at) < 3f);
		}

		[Fact]
		public void BotsTakeSkinsAndWeaponsDropWalkToTheZoneFindThePlayerShootAndDieDroppingTheirItems()
		{
			using (Player p = InMatch())
			{
				BotSystemData config = Boot.Data.Game.botSystem;
				Assert.Contains("textTargets: 9", p.Show());
				Assert.Equal(9, Bots.Count);
				// Names get "(Clone)" appended because the skin models are instantiated from these
				// prefabs.
				List<string> skins = Boot.Data.Game.SkinsConfig.items.Select(s => s.prefab.name + "(Clone)").ToList();
				foreach (BotPlayer bot in Bots)
				{
					Assert.Equal(BotState.Lobby, bot.BotState);
					Assert.Contains(bot.PlayerName, config.names);
					Assert.Contains(bot.Character.Skin.ModelController.name, skins);
					// A bot's armed slots must match one configured weapon set exactly: the same
					// number of weapons, and each cell's weapon present with Ammo + Clip equal to
					// that cell's ammo.
					List<PlayerSlot> armed = bot.Character.Data.slots.Where(s => !s.locked && !string.IsNullOrEmpty(s.weapon)).ToList();
					Assert.Contains(config.weaponSets, set => set.Cells.Count == armed.Count
						&& set.Cells.All(c => armed.Any(s => s.weapon == c.Name && s.Ammo + s.Clip == c.Ammo)));
				}
				// More than one distinct skin shows that the bots do not all share a single model.
				Assert.True(Bots.Select(b => b.Character.Skin.ModelController.name).Distinct().Count() > 1);

				// They board the helicopter, drop from it and walk to points in the zone.
				Until(p, () => Boot.Stager.Stage != BattleStage.Lobby, 20f);
				Assert.All(Bots, bot => Assert.Equal(BotState.Heli, bot.BotState));
				// Still aboard, the bots are carried more than 30 units above the ground.
				Assert.All(Bots, bot => Assert.True(bot.Character.transform.position.y > 30f));
				Until(p, () => p.Show().Contains("btnParachute"), 30f);
				p.Run("click btnParachute");
				Self.transform.position = new Vector3(300f, 0f, 110f);
				Until(p, () => Bots.Any(b => b.BotState == BotState.HeliDropped), 15f);
				Until(p, () => Bots.Count(b => b.BotState == BotState.GoToNode) >= 3, 30f);
				List<BotPlayer> walking = Bots.Where(b => b.BotState == BotState.GoToNode).ToList();
				// The test takes position + TargetDir() as the bot's destination. It then checks
				// that this point lies in the zone and matches, within 0.01, a point from
				// PointsInZone(0f).
				Dictionary<BotPlayer, Vector3> points = walking.ToDictionary(b => b, b => b.Character.transform.position + b.TargetDir());
				Dictionary<BotPlayer, Vector3> before = walking.ToDictionary(b => b, b => b.Character.transform.position);
				foreach (BotPlayer bot in walking)
				{
					Assert.True(Mathf.Abs(bot.Character.transform.position.y) < 0.1f);
					Assert.True(Boot.Stager.IsInZone(points[bot]));
					Assert.Contains(Boot.MapBattle.PointsInZone(0f), t => Vector3.Distance(t.position, points[bot]) < 0.01f);
				}
				p.Run("wait 1");
				// Bots already within 1 unit of their point may have arrived and are skipped.
				// Every other bot must have closed at least 2 units in the second that passed.
				Assert.All(walking.Where(b => Vector3.Distance(b.Character.transform.position, points[b]) > 1f), bot =>
					Assert.True(Vector3.Distance(bot.Character.transform.position, points[bot]) < Vector3.Distance(before[bot], points[bot]) - 2f));

				// One that lands on the map's ground stays there; one that lands on another character is moved to a landing point.
				Character lander = walking[0].Character;
				Vector3 spot = new Vector3(60f, 0f, -60f);
				RaycastHit hit;
				lander.transform.position = spot;
				// A ray from 1 unit up, 2 units long, meets the ground at the spot, so OnLanded
				// sees a ground hit and leaves the bot where it is.
				Assert.True(Physics.Raycast(spot + Vector3.up, Vector3.down, out hit, 2f, lander.LayersToLand, QueryTriggerInteraction.Ignore));
				walking[0].OnLanded(hit);
				Assert.Equal(spot, lander.transform.position);
				Bots.Last().Character.transform.position = spot;
				// With another character standing on the spot, the longer ray from 3 units up hits
				// that character first. The landing point must then come from GetBotLandingPoint.
				Assert.True(Physics.Raycast(spot + Vector3.up * 3f, Vector3.down, out hit, 4f, lander.LayersToLand, QueryTriggerInteraction.Ignore));
				walking[0].OnLanded(hit);
				Assert.Equal(Boot.MapBattle.GetBotLandingPoint(spot).position, lander.transform.position);

				// One walks on near the user, away from the others; the user stands behind it, out of its view.
				config.botAccurancy = 0f;
				BotPlayer hunter = Bots.First(b => b.BotState == BotState.GoToNode && b.HasWeapon);
				Character enemy = hunter.Character;
				enemy.transform.position = new Vector3(300f, 0f, 130f);
				p.Run("wait 0.5");
				// The user stands 12 units behind the bot along its facing. The unchanged GoToNode
				// state shows the bot has not noticed anyone behind it.
				Self.transform.position = enemy.transform.position - enemy.transform.forward * 12f;
				p.Run("wait 1");
				Assert.Equal(BotState.GoToNode, hunter.BotState);

				// Shot from behind, it turns on the user, finds them in view and fires, missing at accuracy 0.
				enemy.TakeDamage(Self, 10);
				// The turn happens inside TakeDamage itself, before any frame runs: the bot
				// already aims within 1° of the user.
				Assert.True(Vector3.Angle(hunter.TargetDir(), Self.transform.position - enemy.transform.position) < 1f);
				Until(p, () => hunter.BotState == BotState.Attack && hunter.FireTriggered, 6f);
				Assert.True(Vector3.Angle(hunter.TargetDir(), Self.transform.position - enemy.transform.position) < 1f);
				// Ammo + Clip is compared so that a reload between the two reads still counts as
				// rounds spent.
				int rounds = hunter.SlotInfo.Ammo + hunter.SlotInfo.Clip;
				p.Run("wait 2");
				Assert.True(hunter.SlotInfo.Ammo + hunter.SlotInfo.Clip < rounds);
				Assert.Contains("currentHealthText: 100", p.Show());

				// At accuracy 1 its shots hit.
				config.botAccurancy = 1f;
				// Within 3 s at accuracy 1, the user's shown health must drop below 100.
				Until(p, () => !p.Show().Contains("currentHealthText: 100"), 3f);

				// The user's shots finish it: it dies and leaves its weapons where it fell.
				List<string> weapons = enemy.Data.slots.Where(s => !s.locked && !string.IsNullOrEmpty(s.weapon)).Select(s => s.weapon).ToList();
				enemy.TakeDamage(Self, 1000);
				p.Run("wait 1");
				Assert.Equal(BotState.Dead, hunter.BotState);
				Assert.Contains("textVictims: 1", p.Show());
				Assert.Contains("<color=red>" + hunter.PlayerName + "</color>", p.Show());
				PlayerDrop drop = UnityEngine.Object.FindObjectsOfType<PlayerDrop>().Single(d => Vector3.Distance(d.transform.position, enemy.transform.position) < 1f);
				// The drop's weapons must appear in the same order as the bot's slots.
				Assert.Equal(weapons, drop.Data.Where(i => i.type == ItemType.Weapon).Select(i => i.weapon).ToList());
			}
		}

		[Fact]
		public void StandingByAVehicleOffersAHackThatSeatsTheDriverAndAtZeroHealthItExplodesThrowingThemOut()
		{
			using (Player p = OnFoot(new Vector3(-25f, 0f, 40f)))
			{
				BaseVehicle jeep = MapVehicle(VehicleType.Jeep);
				Assert.DoesNotContain("UIGetIn", p.Show());
				Self.transform.position = jeep.GetOutPos.position;
				p.Run("wait 1");
				// Show() lists a child indented under its parent. Carriage returns are removed so
				// the check also holds with Windows line endings.
				Assert.Contains("UIGetIn(Clone)\n      btn", p.Show().Replace("\r", ""));

				// At hack level 0 the hack takes 4.5 s, then seats the driver or shows its failure.
				p.Run("click UIGetIn(Clone)/btn", "wait 4.3");
				Assert.Contains("UIMenuHack", p.Show());
				Assert.False(Self.InCar);
				p.Run("wait 0.3");
				// At level 0 the outcome is random. On failure the fail animation shows, the menu
				// closes a second later and the offer to get in returns. GetIn then retries at
				// level 5.
				if (!Self.InCar)
				{
					Assert.Contains("_animatorFail", p.Show());
					p.Run("wait 1");
					Assert.DoesNotContain("UIMenuHack", p.Show());
					Assert.Contains("UIGetIn(Clone)", p.Show());
					Assert.False(Self.InCar);
					GetIn(p, jeep);
				}
				string shown = p.Show();
				Assert.DoesNotContain("UIGetIn(Clone)", shown);
				Assert.DoesNotContain("UIMenuHack", shown);
				Assert.Contains("btnGetOut", shown);
				// While the user drives, the health text shows the vehicle's 1000 rather than the
				// character's 100, which comes back after the explosion.
				Assert.Contains("currentHealthText: 1000", shown);

				// Damage lowers its health; at zero it explodes and throws the driver out.
				Character enemy = Bots.First().Character;
				Assert.True(jeep.CanBeDamaged(enemy));
				jeep.TakeDamage(enemy, 300);
				p.Run("wait 0.5");
				Assert.Contains("currentHealthText: 700", p.Show());
				// 700 left and 1000 more damage take the jeep to 0. The later check of Health == 0
				// shows it does not go negative.
				jeep.TakeDamage(enemy, 1000);
				p.Run("wait 0.5");
				shown = p.Show();
				Assert.False(jeep.gameObject.activeSelf);
				Assert.Equal(1, Effects("EffectExplosion", jeep.transform.position));
				Assert.False(Self.InCar);
				Assert.DoesNotContain("btnGetOut", shown);
				Assert.DoesNotContain("UIGetIn", shown);
				Assert.Contains("btnJump", shown);
				Assert.Contains("currentHealthText: 100", shown);

				// A dead vehicle takes no more: no second explosion. An empty one takes no shots, but
				// loses health outside the zone.
				Assert.False(jeep.CanBeDamaged(enemy));
				// Extra damage to the dead jeep must leave Health at 0 and the explosion count at
				// 1.
				jeep.TakeDamage(enemy, 10);
				p.Run("wait 0.5");
				Assert.Equal(0, jeep.Health);
				Assert.Equal(1, Effects("EffectExplosion", jeep.transform.position));
				BaseVehicle baggy = MapVehicle(VehicleType.Baggy);
				Assert.False(baggy.CanBeDamaged(enemy));
				// The empty baggy cannot take shots, so only the zone can hurt it once it is moved
				// ZRadius + 100 along x.
				baggy.transform.position = new Vector3(Boot.Stager.ZRadius + 100f, 0f, 0f);
				p.Run("wait 2.1");
				Assert.True(Boot.Stager.ZHealth > 0);
				// Allows two or three deductions of ZHealth in 2.1 s. For example, with MaxHealth
				// 500 and ZHealth 10 the check accepts 470 to 480.
				Assert.InRange(baggy.Health, baggy.MaxHealth - 3 * Boot.Stager.ZHealth, baggy.MaxHealth - 2 * Boot.Stager.ZHealth);
			}
		}

		[Fact]
		public void TheStickDrivesATankItsGunFiresAndGettingOutPutsTheCharacterBackOnFoot()
		{
			using (Player p = OnFoot(Vector3.zero))
			{
				BaseVehicle tank = MapVehicle(VehicleType.Tank);
				MatchTests.WalkTo(p, tank.GetOutPos.position);
				Assert.Contains("UIGetIn(Clone)", p.Show());
				GetIn(p, tank);
				Assert.Contains("btnFire", p.Show());

				Vector3 start = tank.transform.position;
				// The stick is held straight up for 2 s, which must move the tank more than 5
				// units along +z. Holding it right for 1 s must then turn its yaw to between 10°
				// and 180°.
				p.Run("drag UIStick 0 100 2");
				Assert.True(tank.transform.position.z - start.z > 5f);
				p.Run("drag UIStick 100 0 1");
				Assert.True(tank.transform.eulerAngles.y > 10f && tank.transform.eulerAngles.y < 180f);

				ParticleSystem flash = tank.transform.Find("_gunFire").GetComponent<ParticleSystem>();
				Assert.False(flash.isPlaying);
				p.Run("wait 3", "hold btnFire 1");
				Assert.True(flash.isPlaying);

				Vector3 stop = tank.transform.position;
				p.Run("click btnGetOut", "wait 1");
				string shown = p.Show();
				Assert.False(Self.InCar);
				Assert.DoesNotContain("btnGetOut", shown);
				Assert.Contains("btnJump", shown);
				Assert.Contains("currentHealthText: 100", shown);
				Assert.Contains("UIGetIn(Clone)", shown);
				// Getting out puts the character within 0.5 units of GetOutPos and leaves the tank
				// where it stopped.
				Assert.True(Vector3.Distance(Self.transform.position, tank.GetOutPos.position) < 0.5f);
				Assert.True(Vector3.Distance(stop, tank.transform.position) < 0.5f);
			}
		}

		[Fact]
		public void BotsPickTheTargetOfTheFirstListedTypeThenTheNearest()
		{
			using (Player p = InMatch())
			{
				BotSystemData config = Boot.Data.Game.botSystem;
				Character bot = Bots[0].Character;
				Vector3 at = bot.transform.position;
				Character near = Bots[1].Character;
				Character far = Bots[2].Character;
				BaseVehicle baggy = MapVehicle(VehicleType.Baggy);
				BaseVehicle jeep = MapVehicle(VehicleType.Jeep);
				// Distances from the bot: baggy 3, jeep 4, near 6, far 30.
				near.transform.position = at + new Vector3(6f, 0f, 0f);
				far.transform.position = at + new Vector3(0f, 0f, -30f);
				baggy.transform.position = at + new Vector3(0f, 0f, 3f);
				jeep.transform.position = at + new Vector3(-4f, 0f, 0f);
				List<ITarget> all = new List<ITarget> { jeep, far, baggy, near };

				Assert.Equal(new List<TargetType> { TargetType.Character, TargetType.Car }, config.targetPriority);
				// With Character ranked first, near wins over the closer baggy. With only cars
				// offered, the nearer baggy wins.
				Assert.Same(near, config.TargetByPriority(all, bot));
				Assert.Same(baggy, config.TargetByPriority(new List<ITarget> { jeep, baggy }, bot));
				config.targetPriority = new List<TargetType> { TargetType.Car };
				Assert.Same(baggy, config.TargetByPriority(all, bot));
				// Types that are not listed still count. When no listed type is present, the
				// nearest target wins.
				Assert.Same(near, config.TargetByPriority(new List<ITarget> { far, near }, bot));
				config.targetPriority = new List<TargetType>();
				// An empty priority list picks the nearest of all targets, the baggy at 3. An
				// empty target list gives null.
				Assert.Same(baggy, config.TargetByPriority(all, bot));
				Assert.Null(config.TargetByPriority(new List<ITarget>(), bot));
			}
		}

		[Fact]
		public void TheHackSucceedsByTheChanceOfTheProfilesLevelForThatVehicleType()
		{
			using (Player p = InMatch())
			{
				BrakerManager braker = Boot.BrakeManager;
				Boot.Data.Profile.slotsVehiclesUpgrade[braker.GetIndexByType(VehicleType.Baggy)] = 5;
				Func<BaseVehicle, int> successes = vehicle =>
				{
					int won = 0;
					for (int i = 0; i < 400; i++)
					{
						// ResetHack between tries lets each Start draw a fresh outcome. Out of 400
						// tries, the baggy at level 5 must win 71–86% of the time. The jeep, at
						// whatever level the profile already holds, must win 21–38%.
						won += braker.Start(vehicle) ? 1 : 0;
						braker.ResetHack();
					}
					return won;
				};
				Assert.InRange(successes(MapVehicle(VehicleType.Baggy)), 285, 345);
				Assert.InRange(successes(MapVehicle(VehicleType.Jeep)), 85, 150);
				// Start called directly neither seats the user nor leaves the hack menu open.
				p.Run("wait 5");
				Assert.False(Self.InCar);
				Assert.DoesNotContain("UIMenuHack", p.Show());
			}
		}

		[Fact]
		public void ABotSeesAnEnemyStandingAheadBeyondItsAwarenessDistanceAndAttacks()
		{
			using (Player p = OnFoot(new Vector3(-300f, 0f, -110f)))
			{
				Until(p, () => Bots.Any(b => b.BotState == BotState.GoToNode && b.HasWeapon), 30f);
				BotPlayer hunter = Bots.First(b => b.BotState == BotState.GoToNode && b.HasWeapon);
				Character bot = hunter.Character;
				// The bot is moved far from the user, so it still walks when the next check runs.
				bot.transform.position = new Vector3(300f, 0f, 130f);
				p.Run("wait 0.5");
				Assert.Equal(BotState.GoToNode, hunter.BotState);

				// Twenty metres ahead, a little aside: beyond its awareness distance, well in its view.
				Self.transform.position = bot.transform.position + Quaternion.Euler(0f, 30f, 0f) * bot.transform.forward * 20f;
				p.Run("wait 1");
				Assert.Equal(BotState.Attack, hunter.BotState);
				Assert.True(Vector3.Angle(hunter.TargetDir(), Self.transform.position - bot.transform.position) < 1f);
			}
		}

		[Fact]
		public void AJeepsTurretFollowsTheCameraOfItsDriverOnlyOnTheDriversOwnDevice()
		{
			using (Player p = OnFoot(new Vector3(-25f, 0f, 40f)))
			{
				BaseVehicle jeep = MapVehicle(VehicleType.Jeep);
				Transform turret = jeep.transform.Find("_turret");
				Self.transform.position = jeep.GetOutPos.position;
				p.Run("wait 1");
				GetIn(p, jeep);
				p.Run("drag UIRotate 100 0 0.5", "wait 0.2");
				// Dragging the view control for 0.5 s must leave the turret within 1° of the
				// camera's forward.
				Assert.True(Vector3.Angle(turret.forward, Boot.CommonCamera.Forward) < 1f);
				p.Run("click btnGetOut", "wait 1");

				// Another's character drives it: this device's camera leaves the turret alone.
				jeep.RpcCarSetChar(Bots.First().Character.ViewId);
				// A horizontal direction at right angles to the camera's forward. The turret can
				// only still point this way after 0.5 s if the local camera no longer steers it.
				Vector3 aside = Vector3.Cross(Vector3.up, Boot.CommonCamera.Forward).normalized;
				turret.forward = aside;
				p.Run("wait 0.5");
				Assert.True(Vector3.Angle(turret.forward, aside) < 1f);
			}
		}

		[Fact]
		public void AnotherCharactersViewFollowsTheWeaponStateAndTheWeaponsTheNetworkSends()
		{
			using (Player p = InMatch())
			{
				Character first = Bots[0].Character;
				Character second = Bots[1].Character;

				// A reload that ends without a shot takes the upper body out of the reload.
				first.Skin.SetWeaponState(WeaponState.Reload);
				first.Skin.UpdateSkin(0f, 0f, true);
				// After UpdateSkin the animator holds 2 for Reload. Setting None must bring it
				// back to 0.
				Assert.Equal(2, first.Skin.Animator.GetInteger(AnimHash.WeaponState));
				first.Skin.SetWeaponState(WeaponState.None);
				first.Skin.UpdateSkin(0f, 0f, true);
				Assert.Equal(0, first.Skin.Animator.GetInteger(AnimHash.WeaponState));

				// Both put their weapons away and draw them again: each holds a view of its own, the
				// second's not taken back by the first.
				int pistol = Boot.Data.Weapons.GetWeapon("Pistol").weaponID;
				// Both characters put their weapons away, and the first draws its pistol last. If
				// both shared one view, the first would take it from the second and the second
				// would show no weapon.
				second.Weapon.SetWeapon(-1);
				first.Weapon.SetWeapon(-1);
				second.Weapon.SetWeapon(pistol);
				first.Weapon.SetWeapon(pistol);
				Func<Character, IEnumerable<Assets.Battle_Royale.Scripts.Weapon.ThirdPersonWeapon>> shown = c =>
					c.Skin.GunHolder.GetComponentsInChildren<Assets.Battle_Royale.Scripts.Weapon.ThirdPersonWeapon>(true).Where(w => w.gameObject.activeSelf);
				Assert.Single(shown(first));
				Assert.Single(shown(second));
			}
		}
	}
}
