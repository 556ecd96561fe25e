/*
 * Plays offline matches through a Player that takes text commands (click, drag, hold, wait) and
 * returns the visible screen as text, then checks that text and live game objects reached through
 * Boot. Begin opens a mode from the main menu, Until advances simulated time in small waits until
 * a condition holds or a deadline passes, Land waits for the parachute and for touchdown, and
 * Value pulls one "name: value" line out of the shown text. Self and LivingBots read Boot.NetGame
 * on every call, so they always reflect the match the current Player is running. Each test owns
 * its Player in a using block; several set up cases by calling game methods such as TakeDamage or
 * NetPlayerDrop directly instead of playing them out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Assets.Battle_Royale.Scripts.Player;
using Battle_Royale;
using UnityEngine;
using Xunit;

namespace BattleRoyale.Tests
{
	/// <summary>The match as a user plays it from the main menu, and the rules it rests on.</summary>
	public class MatchTests
	{
		/// <summary>Play, then a mode, and the match's first screen.</summary>
		private static void Begin(Player p, string mode)
		{
			// The three commands go in one Run call and run in order; the closing one-second wait
			// lets the match's first screen appear before a caller shows it.
			p.Run("click UIMain/btnPlay", "click UIGameModes/" + mode, "wait 1");
		}

		/// <summary>Runs frames until the condition holds, at most that long.</summary>
		private static void Until(Player p, Func<bool> condition, float seconds, float step = 0.2f)
		{
			// The condition is tested before every wait, so no frame runs when it already holds;
			// waited counts simulated seconds, so seconds 15 with step 0.2 allows about 75 waits
			// before the assert below fails.
			for (float waited = 0f; !condition(); waited += step)
			{
				Assert.True(waited < seconds, "waited " + seconds + " s in vain");
				// Invariant formatting writes the step with a dot in any culture, so the command
				// text reads the same everywhere.
				p.Run(FormattableString.Invariant($"wait {step}"));
			}
		}

		/// <summary>Jumps as soon as the helicopter lets the player (or, with nearCentre, once it is
		/// over the map's centre) and waits for the landing.</summary>
		private static void Land(Player p, bool nearCentre = false)
		{
			Until(p, () => p.Show().Contains("btnParachute"), 15f);
			if (nearCentre)
			{
				// The squared plane distance below 25 means within 5 units of the zone centre; the
				// 0.03 s step polls finely because the helicopter keeps moving between checks.
				Until(p, () => Utils.PlaneDistSquared(Boot.Stager.Heli.transform.position, Boot.MapBattle.ZoneCenter) < 25f, 15f, 0.03f);
			}
			p.Run("click UIBattle/btnParachute");
			// Touchdown is taken as the equipment panel being shown together with the character's
			// height below 0.01.
			Until(p, () => p.Show().Contains("UIEquipment") && Self.transform.position.y < 0.01f, 10f);
		}

		/// <summary>The text a shown line of that name carries.</summary>
		private static string Value(string shown, string name)
		{
			// The name goes into the pattern unescaped, so it must be a plain identifier;
			// Multiline lets ^ match at every shown line and leading spaces cover indentation, and
			// only the first match counts, so "  textClip: 12" yields "12".
			Match found = Regex.Match(shown, "^ *" + name + ": (.*)$", RegexOptions.Multiline);
			Assert.True(found.Success, name + " is not shown");
			return found.Groups[1].Value;
		}

		private static Character Self
		{
			// Read fresh on every use, so it follows the current match and may turn null once the
			// player's body is gone, as the last test checks.
			get { return Boot.NetGame.SelfPlayer.Character; }
		}

		private static Character[] LivingBots()
		{
			// Players without a character are skipped, and the array is a snapshot taken at the
			// moment of the call.
			return Boot.NetGame.Players.Select(x => x.Character).Where(c => c != null && c.IsBot && !c.IsDead).ToArray();
		}

		/// <summary>Drags the stick toward a point on the ground until the character stands on it.</summary>
		internal static void WalkTo(Player p, Vector3 target)
		{
			// At most 60 drags, each lasting the distance over ten capped at 0.5 s: 12 units away
			// gives a 0.5 s drag, 2 units away 0.2 s; the loop stops within 0.3 units on the
			// plane.
			for (int i = 0; i < 60; i++)
			{
				Vector3 to = target - Self.transform.position;
				to.y = 0f;
				if (to.magnitude < 0.3f)
				{
					return;
				}
				// Stick input is relative to the character's facing, so the world direction is
				// turned into local space; its x drives sideways and its z forward, scaled to the
				// stick's range of 100.
				Vector3 local = Self.transform.InverseTransformDirection(to).normalized;
				p.Run(FormattableString.Invariant($"drag UIStick {local.x * 100f} {local.z * 100f} {Mathf.Min(to.magnitude / 10f, 0.5f)}"));
			}
			Assert.Fail("could not walk to " + target);
		}

		/// <summary>A shot of that weapon by the shooter at a body part, from two metres before it.</summary>
		private static void ShootAt(Character shooter, string weapon, Character target, string part)
		{
			// Single throws unless the model has exactly one body part of that name.
			BodyPart hit = target.Skin.ModelController.bodyParts.Single(b => b.name == part);
			// The origin lies two units in front of the target along its forward axis, so the
			// unnormalised direction points back at the aim point with length 2.
			Vector3 origin = hit.AimPoint + target.transform.forward * 2f;
			new Bullet(shooter, Boot.Data.Weapons.GetWeapon(weapon)).Shoot(origin, hit.AimPoint - origin);
		}

		/// <summary>Someone who killed, for the mode's death rule.</summary>
		private class Attacker : IAttacker
		{
			/// <summary>
			/// Fixed values let HandleDeath be called with an attacker that is not a live
			/// character; transform is null.
			/// </summary>
			public int GroupID { get { return 2; } }

			public Vector3 Pos { get { return Vector3.zero; } }

			public int ViewId { get { return 7; } }

			public int OwnerId { get { return 1; } }

			public bool IsBot { get { return true; } }

			public Transform transform { get { return null; } }
		}

		[Fact]
		public void PlayThenAModeStartsAnOfflineMatchWhoseScreensFollowTheStages()
		{
			using (Player p = new Player().Accepted())
			{
				Begin(p, "btnBattleGround");
				string wait = p.Show();
				// Right after Begin the waiting screen shows nine targets and a countdown still at
				// 0:08 or 0:09.
				Assert.True(Boot.NetGame.IsOfflineBotGame);
				Assert.DoesNotContain("btnPlay", wait);
				Assert.Contains("textTargets: 9", wait);
				Assert.Matches("textMatch: 0:0[89]", wait);
				Assert.Contains("btnEmodji", wait);

				// After 9.5 s the countdown screen and emoji button are gone and the player is
				// boarded, yet cannot jump yet.
				p.Run("wait 9.5");
				string chopper = p.Show();
				Assert.DoesNotContain("textMatch:", chopper);
				Assert.DoesNotContain("btnEmodji", chopper);
				Assert.DoesNotContain("btnParachute", chopper);
				Assert.True(Self.Boarded);

				Until(p, () => p.Show().Contains("btnParachute"), 5f);
				Assert.Contains("Storm shrinks in", p.Show());
				p.Run("click UIBattle/btnParachute", "wait 1");
				string drop = p.Show();
				Assert.DoesNotContain("btnParachute", drop);
				Assert.DoesNotContain("btnFire", drop);
				// One second after jumping the character is still above 10 units, so the fire
				// button stays hidden during the fall.
				Assert.True(Self.transform.position.y > 10f);

				Until(p, () => p.Show().Contains("UIEquipment"), 10f);
				string battle = p.Show();
				Assert.Contains("btnFire", battle);
				Assert.Contains("btnJump", battle);
				// The landed player starts with a clip of 12 and 24 rounds in reserve; the height
				// is compared to one decimal.
				Assert.Equal("12", Value(battle, "textClip"));
				Assert.Equal("24", Value(battle, "textAmmo"));
				Assert.Equal(0f, Self.transform.position.y, 1);
			}
		}

		[Fact]
		public void InBattleTheStickMovesJumpSwitchesViewAndOutsideTheZoneHurts()
		{
			using (Player p = new Player().Accepted())
			{
				Begin(p, "btnBattleGround");
				Land(p);
				// The player lands by the zone's edge and walks two seconds toward its centre.
				Vector3 at = Self.transform.position;
				Vector3 inward = Self.transform.InverseTransformDirection(Boot.MapBattle.ZoneCenter - at);
				inward = new Vector3(inward.x, 0f, inward.z).normalized;
				p.Run(FormattableString.Invariant($"drag UIStick {inward.x * 100f} {inward.z * 100f} 2"));
				// A full-stick two-second drag toward the centre must bring the player 15 to 25
				// units closer, about 7.5 to 12.5 units per second.
				Assert.InRange(Vector3.Distance(at, Boot.MapBattle.ZoneCenter) - Vector3.Distance(Self.transform.position, Boot.MapBattle.ZoneCenter), 15f, 25f);

				p.Run("click UIBattle/btnJump", "wait 0.2");
				Assert.True(Self.transform.position.y > 1f);
				p.Run("wait 1.5");
				Assert.Equal(0f, Self.transform.position.y, 1);

				float thirdPerson = Vector3.Distance(Boot.CamMain.Cam.transform.position, Self.transform.position);
				p.Run("click UIBattle/btnZoom", "wait 0.1");
				Assert.True(Boot.NetGame.SelfPlayer.IsFirstPersonMode);
				// First-person view moves the camera at least one unit closer to the character
				// than the third-person view measured just before.
				Assert.True(Vector3.Distance(Boot.CamMain.Cam.transform.position, Self.transform.position) < thirdPerson - 1f);
				p.Run("click UIBattle/btnZoom", "wait 0.1");
				Assert.False(Boot.NetGame.SelfPlayer.IsFirstPersonMode);

				// Inside the zone nothing hurts; the player walks out over its edge.
				Assert.Equal("100", Value(p.Show(), "currentHealthText"));
				Vector3 centre = Boot.MapBattle.ZoneCenter;
				Vector3 outward = Self.transform.position - centre;
				outward.y = 0f;
				// The distance still needed to stand 10 units past the edge; at 40 units from the
				// centre with a radius of 100 it is 70, a 7 s drag at the ten units per second the
				// drag duration assumes.
				float beyond = Boot.Stager.ZRadius + 10f - outward.magnitude;
				Vector3 local = Self.transform.InverseTransformDirection(outward).normalized;
				p.Run(FormattableString.Invariant($"drag UIStick {local.x * 100f} {local.z * 100f} {beyond / 10f}"));
				Assert.False(Boot.Stager.IsInZone(Self.transform.position));
				p.Run("wait 2.1");
				int health = int.Parse(Value(p.Show(), "currentHealthText"));
				// After 2.1 s outside, between one and three ZHealth ticks are lost: with ZHealth
				// 5 the health lies from 85 to 95.
				Assert.InRange(health, 100 - 3 * Boot.Stager.ZHealth, 100 - Boot.Stager.ZHealth);
			}
		}

		[Fact]
		public void WeaponsArePickedUpFromTheGroundSelectedFiredReloadedAndAHeadshotShows()
		{
			using (Player p = new Player().Accepted())
			{
				// The profile gains a Shotguns slot before the match starts.
				Boot.Data.Profile.AddSlot((int)SlotType.Shotguns);
				Begin(p, "btnBattleGround");
				// Jumping over the centre lands the player among the map's items.
				Land(p, true);

				// The map's items lie around its centre; the player walks over five of them.
				string[] names = { "MapItemShotgun", "MapItemPistol", "MapItemMedkit", "MapItemJacket", "MapItemOptic" };
				foreach (string name in names)
				{
					Vector3 spot = Boot.MapBattle.ItemSpawner.spawnPoints.Single(s => s.mapItemName == name).transform.position;
					WalkTo(p, new Vector3(spot.x, 0f, spot.z));
				}
				p.Run("wait 0.1");
				string picked = p.Show();
				// Cutting the text at "Shotguns" makes the first textSlot found the shotgun's;
				// without the cut the first one on screen reads 60.
				Assert.Equal("12", Value(picked.Substring(picked.IndexOf("Shotguns")), "textSlot"));
				Assert.Equal("60", Value(picked, "textSlot"));
				Assert.Equal("1", Value(picked, "textMedkits"));
				Assert.Contains("btnMedkit", picked);
				Assert.InRange(int.Parse(Value(picked, "currentArmor")), 1, 50);
				Assert.Contains("moduleSlot", picked);
				// The first four items are gone from the ground, while the optic stays there and
				// is offered through moduleSlot instead.
				string[] left = UnityEngine.Object.FindObjectsOfType<MapItem>().Select(m => m.name).ToArray();
				Assert.DoesNotContain(left, n => names.Take(4).Any(n.StartsWith));
				Assert.Contains(left, n => n.StartsWith("MapItemOptic"));

				// The pistol's 20 at the body of the nearest bot standing alone, then twice at its head,
				// each twice as much and shown in another colour: the third shot kills.
				Character bot = LivingBots()
					.Where(b => !LivingBots().Any(o => o != b && Vector3.Distance(o.transform.position, b.transform.position) < 3f))
					.OrderBy(b => Vector3.Distance(b.transform.position, Self.transform.position)).First();
				ShootAt(Self, "Pistol", bot, "Body");
				p.Run("wait 0.1");
				// The pistol deals 20 to the body and 40 to the head, so health goes 100, 80, 40
				// and then 0.
				Assert.Equal(80, bot.Health);
				ShootAt(Self, "Pistol", bot, "Head");
				p.Run("wait 0.1");
				Assert.Equal(40, bot.Health);
				ShootAt(Self, "Pistol", bot, "Head");
				p.Run("wait 0.1");
				string shown = p.Show();
				UnityEngine.UI.Text[] numbers = Boot.UIRoot.DamageNumbers.GetComponentsInChildren<UnityEngine.UI.Text>();
				// Single demands exactly one plain 20 among the floating damage numbers.
				UnityEngine.UI.Text plain = numbers.Single(t => t.text == "20");
				UnityEngine.UI.Text[] headshots = numbers.Where(t => t.text == "40").ToArray();
				Assert.Equal(2, headshots.Length);
				Assert.All(headshots, t => Assert.NotEqual(plain.color, t.color));
				Assert.True(bot.IsDead);
				Assert.Contains("Headshot!", shown);
				Assert.Equal("1", Value(shown, "textVictims"));

				p.Run("click Pistols/playerSlot/btnSlot", "wait 1");
				Assert.Equal("12", Value(p.Show(), "textClip"));
				int ammo = int.Parse(Value(p.Show(), "textAmmo"));
				p.Run("hold UIBattle/btnFire 1");
				int clip = int.Parse(Value(p.Show(), "textClip"));
				Assert.InRange(clip, 8, 10);
				p.Run("wait 0.5", "click _ammoView/btnReload", "wait 2");
				Assert.Equal("12", Value(p.Show(), "textClip"));
				// A reload refills the clip from reserve: with 24 in reserve and 9 left in the
				// clip, 3 rounds move and 21 remain.
				Assert.Equal((ammo - 12 + clip).ToString(), Value(p.Show(), "textAmmo"));
			}
		}

		[Fact]
		public void ThePlayersDeathDropsItsItemsAndShowsTheDefeat()
		{
			using (Player p = new Player().Accepted())
			{
				Begin(p, "btnBattleGround");
				Land(p);
				Self.AddMedKits(2);
				Vector3 at = Self.transform.position;
				Character bot = LivingBots().First();
				// 1000 damage is more than any health plus jacket here, so the hit kills.
				Self.TakeDamage(bot, 1000);
				p.Run("wait 1");

				string shown = p.Show();
				Assert.Contains("UIDefeat", shown);
				// Place 10 of ten participants, the player and the nine bots counted as targets.
				Assert.Equal("#10", Value(shown, "textPlace"));
				Assert.Equal("0", Value(shown, "textKills"));
				Assert.DoesNotContain("UIEquipment", shown);
				Assert.DoesNotContain("UIPlayer", shown);
				Assert.Contains(Boot.NetGame.Players.Single(x => x.Character == bot).PlayerName + " killed", shown);
				PlayerDrop drop = UnityEngine.Object.FindObjectsOfType<PlayerDrop>().Single();
				Assert.True(Utils.PlaneDistSquared(drop.transform.position, at) < 1f);
				// The dropped pistol carries 36 rounds, the starting clip of 12 plus 24 in
				// reserve.
				Assert.Contains(drop.Data, d => d.type == ItemType.Weapon && d.weapon == "Pistol" && d.amount == 36);
				Assert.Contains(drop.Data, d => d.type == ItemType.Medkit && d.amount == 2);

				p.Run("click UIDefeat/btnLeave", "wait 1");
				Assert.Contains("btnPlay", p.Show());
				// The Rounds achievement is counted by the time the main menu shows again.
				Assert.Equal(1, Boot.Data.Profile.achievements[(int)AchievementType.Rounds]);
			}
		}

		[Fact]
		public void TheLastOneStandingWinsItsRewardKeptAndCountsTheAchievements()
		{
			using (Player p = new Player().Accepted())
			{
				Begin(p, "btnBattleGround");
				Land(p);
				foreach (Character bot in LivingBots())
				{
					bot.TakeDamage(Self, 1000);
				}
				p.Run("wait 1");

				string shown = p.Show();
				// Nine targets and nine kills, each paid at its handler constant.
				int reward = 9 * GameModeHandler.RewardPerTarget + 9 * GameModeHandler.RewardPerKill;
				Assert.Equal("Victory!", Value(shown, "TextTitle"));
				Assert.Equal(reward.ToString(), Value(shown, "textReward"));
				Assert.Equal("9", Value(shown, "killsCounts"));
				Assert.Equal("0", Value(shown, "textTargets"));
				Assert.Equal(reward, (int)Boot.Data.Profile.money);

				p.Run("click UIVictory/btnLeave", "wait 1");
				Assert.Equal(reward.ToString(), Value(p.Show(), "textMoney"));
				// After a restart the money and achievements are read back, so they must have been
				// saved.
				p.Restart();
				p.Run("wait 2");
				Assert.Equal(reward, (int)Boot.Data.Profile.money);
				Assert.Equal(1, Boot.Data.Profile.achievements[(int)AchievementType.Wins]);
				Assert.Equal(9, Boot.Data.Profile.achievements[(int)AchievementType.Kills]);
				Assert.Equal(1, Boot.Data.Profile.achievements[(int)AchievementType.Rounds]);
			}
		}

		[Fact]
		public void InZombiesAKilledPlayerComesBackAsAZombie()
		{
			using (Player p = new Player().Accepted())
			{
				Begin(p, "btnZombies");
				Land(p);
				Character bot = LivingBots().First();
				Self.TakeDamage(bot, 1000);
				p.Run("wait 1");

				string shown = p.Show();
				// The killed player comes back as a zombie on a different group from its killer,
				// with full health and the Zombi weapon.
				Assert.True(Self.IsZombi);
				Assert.False(Self.IsDead);
				Assert.DoesNotContain("UIDefeat", shown);
				Assert.DoesNotContain("UIEquipment", shown);
				Assert.DoesNotContain("btnZoom", shown);
				Assert.Equal("100", Value(shown, "currentHealthText"));
				Assert.Equal("Zombi", Self.Weapon.CurrentWeapon.name);
				Assert.NotEqual(bot.GroupID, Self.GroupID);
				Assert.Equal("0", Value(shown, "textTargets"));
				Assert.Equal("9", Value(shown, "textVictims"));
			}
		}

		[Fact]
		public void PauseThenQuitReturnsToTheMainMenu()
		{
			using (Player p = new Player().Accepted())
			{
				Begin(p, "btnBattleGround");
				p.Run("click UIPause/btnPause");
				Assert.Contains("pauseObj", p.Show());
				p.Run("click UIPause/pauseObj/btnQuit");
				Assert.Contains("UIMessageBox", p.Show());
				p.Run("click UIMessageBox/btnYes", "wait 1");

				string menu = p.Show();
				Assert.Contains("btnPlay", menu);
				Assert.DoesNotContain("UIMatch", menu);
				// Quitting destroys the stage controller and every character.
				Assert.Null(Boot.Stager);
				Assert.Empty(UnityEngine.Object.FindObjectsOfType<Character>());
			}
		}

		[Fact]
		public void SquadPutsThePlayerWithThreeAlliesAgainstTheOtherBots()
		{
			using (Player p = new Player().Accepted())
			{
				Begin(p, "btnSquad");
				string shown = p.Show();
				// Three allies leave three targets and six enemies among the nine bots.
				Assert.Equal("3", Value(shown, "textTargets"));
				Assert.Equal("6", Value(shown, "textVictims"));
				Assert.Equal(3, Boot.NetGame.AlliesCount);
			}
		}

		[Fact]
		public void DamageGoesToTheJacketFirstIsScaledByTheBodyPartAndAMedkitHeals()
		{
			using (Player p = new Player().Accepted())
			{
				Begin(p, "btnBattleGround");
				Character bot = LivingBots().First();
				Self.AddJacket(50);
				ShootAt(bot, "Pistol", Self, "Body");
				// A 20 body hit on a 50 jacket takes 20 from the jacket and none from health.
				Assert.Equal(("30", "100"), (Value(p.Show(), "currentArmor"), Value(p.Show(), "currentHealthText")));
				ShootAt(bot, "Pistol", Self, "Head");
				// A 40 head hit empties the remaining 30 of jacket and the last 10 reach health.
				Assert.Equal(("0", "90"), (Value(p.Show(), "currentArmor"), Value(p.Show(), "currentHealthText")));
				ShootAt(bot, "Pistol", Self, "Legs");
				// With no jacket left, a leg hit takes 15 of the pistol's 20.
				Assert.Equal("75", Value(p.Show(), "currentHealthText"));

				Self.AddMedKits(1);
				p.Run("click UIPlayer/btnMedkit");
				string healed = p.Show();
				Assert.Equal("100", Value(healed, "currentHealthText"));
				Assert.Equal("0", Value(healed, "textMedkits"));
				Assert.DoesNotContain("btnMedkit", healed);
			}
		}

		[Fact]
		public void TheZoneIsEverywhereUntilTheBattleThenShrinksAsTheMapSays()
		{
			using (Player p = new Player().Accepted())
			{
				MapBattle map = Resources.Load<MapBattle>("MapBattle");
				StageController stager = new GameObject("zone").AddComponent<StageController>();
				// The zone starts at radius 100, waits 2 s, shrinks 20 per second down to 40, then
				// 10 per second.
				Boot.StartDesc desc = new Boot.StartDesc { zoneRadius = 100, zoneSpawn = 2, zoneSpeed = 20, zoneUpSpeedRadius = 40, zoneUpSpeed = 10, heliHeight = 60, heliSpeed = 100 };
				stager.Begin(desc, map);
				Vector3 far = map.ZoneCenter + new Vector3(500f, 0f, 0f);
				Vector3 near = map.ZoneCenter + new Vector3(35f, 50f, 0f);
				// Before the battle stage every point, however far, counts as inside the zone.
				Assert.True(stager.IsInZone(far));
				// Called with null, OnCharacterReady lets the stages run without a player
				// character.
				stager.OnCharacterReady(null);
				Until(p, () => stager.Stage == BattleStage.Battle, 15f, 0.1f);
				Assert.False(stager.IsInZone(far));
				Assert.True(stager.IsInZone(near));
				Assert.Equal(100f, stager.ZRadius);

				p.Run("wait 2.5");
				// At 2.5 s it has shrunk for about 0.5 s at 20, so the radius lies near 90,
				// between 88 and 92.
				Assert.InRange(stager.ZRadius, 100f - 20f * 0.6f, 100f - 20f * 0.4f);
				p.Run("wait 3.5");
				// 100 to 40 takes until 5 s, then one second at 10 gives about 30, so the point 35
				// units beside the centre lies outside.
				Assert.InRange(stager.ZRadius, 40f - 10f * 1.1f, 40f - 10f * 0.9f);
				Assert.False(stager.IsInZone(near));
				p.Run("wait 4");
				// The last 30 units at 10 per second end at 9 s, so by 10 s the radius is 0 and no
				// point is inside.
				Assert.Equal(0f, stager.ZRadius);
				Assert.False(stager.IsInZone(map.ZoneCenter + Vector3.right));
			}
		}

		[Fact]
		public void PickupTakesWhatFitsAndLeavesTheRestOnTheGround()
		{
			using (Player p = new Player().Accepted())
			{
				Begin(p, "btnBattleGround");
				// A full jacket leaves the dropped jacket on the ground.
				Self.AddJacket(Self.MaxJacket);
				Self.NetPlayerDrop(new List<ItemData>
				{
					new ItemData { type = ItemType.Jacket, amount = 40, name = "Jacket", weapon = string.Empty },
					new ItemData { type = ItemType.Medkit, amount = 2, name = "Medkits", weapon = string.Empty },
					new ItemData { type = ItemType.Weapon, amount = 30, name = "AK", weapon = "AK" },
					new ItemData { type = ItemType.Weapon, amount = 980, name = "Pistol", weapon = "Pistol" },
					new ItemData { type = ItemType.WeaponModule, amount = 1, name = "Optic", weapon = string.Empty, modules = { WeaponModule.OpticAim } }
				});
				p.Run("wait 0.1");

				PlayerDrop drop = UnityEngine.Object.FindObjectsOfType<PlayerDrop>().Single();
				Assert.Contains(drop.Data, d => d.type == ItemType.Jacket && d.amount == 40);
				Assert.Contains(drop.Data, d => d.type == ItemType.Weapon && d.weapon == "AK" && d.amount == 30);
				// The pistol's reserve tops out at 999: from 24 it takes 975 of the 980 and leaves
				// 5.
				Assert.Contains(drop.Data, d => d.type == ItemType.Weapon && d.weapon == "Pistol" && d.amount == 5);
				Assert.Contains(drop.Data, d => d.type == ItemType.WeaponModule);
				Assert.DoesNotContain(drop.Data, d => d.type == ItemType.Medkit);
				string shown = p.Show();
				Assert.Equal("2", Value(shown, "textMedkits"));
				Assert.Equal(999, Self.Data.slots[(int)SlotType.Pistols].Ammo);

				// A slot's sights: an optic takes a collimator's place, and a module is never fitted twice.
				PlayerSlot slot = new PlayerSlot { modules = new List<WeaponModule>() };
				// AddModule returns the module it replaced, or Unknown when none was replaced or
				// the module was already fitted.
				Assert.Equal(WeaponModule.Unknown, slot.AddModule(WeaponModule.ColimatorAim));
				Assert.Equal(WeaponModule.ColimatorAim, slot.AddModule(WeaponModule.OpticAim));
				Assert.Equal(WeaponModule.Unknown, slot.AddModule(WeaponModule.OpticAim));
				Assert.Equal(new[] { WeaponModule.OpticAim }, slot.modules);
			}
		}

		[Fact]
		public void TheModeDecidesTheRewardAndWhetherADeathIsFinal()
		{
			GameModeHandler handler = new GameModeHandler();
			string handled = null;
			handler.Set((a, d, h) => handled = "dead", (a, d, h) => handled = "back");

			handler.Set(GameMode.PlayAlone);
			// 9 at 10 each plus 2 at 25 each makes 140 alone.
			Assert.Equal(9 * 10 + 2 * 25, handler.GetReward(9, 3, 2));
			handler.HandleDeath(new Attacker(), null, false);
			Assert.Equal("dead", handled);

			handler.Set(GameMode.Group);
			// With 3 as the second argument the first term is 90 split by 4, 22 in integer
			// division; with 0 it stays 90.
			Assert.Equal(9 * 10 / 4 + 2 * 25, handler.GetReward(9, 3, 2));
			Assert.Equal(9 * 10 + 2 * 25, handler.GetReward(9, 0, 2));

			handler.Set(GameMode.Zombies);
			// Zombies sends a death flagged true to the return handler, while a null attacker
			// still means a final death.
			handler.HandleDeath(new Attacker(), null, true);
			Assert.Equal("back", handled);
			handler.HandleDeath(null, null, false);
			Assert.Equal("dead", handled);
		}

		[Fact]
		public void AModuleStaysOfferedWhenAnotherItemUnderThePlayerIsTakenBySomeoneElse()
		{
			using (Player p = new Player().Accepted())
			{
				Begin(p, "btnBattleGround");
				Self.AddJacket(Self.MaxJacket);
				Vector3 at = Self.transform.position;
				ItemData jacket = new ItemData { type = ItemType.Jacket, amount = 40, name = "Jacket", weapon = string.Empty };
				Self.NetPlayerDrop(new List<ItemData> { jacket });
				p.Run("wait 0.1");
				Self.NetPlayerDrop(new List<ItemData> { new ItemData { type = ItemType.WeaponModule, amount = 1, name = "Optic", weapon = string.Empty, modules = { WeaponModule.OpticAim } } });
				p.Run("wait 0.1");
				// Stepping one unit right puts the player over both the optic and the second
				// jacket.
				Self.transform.position = at + Vector3.right;
				p.Run("wait 0.1");
				Self.NetPlayerDrop(new List<ItemData> { jacket });
				p.Run("wait 0.1");
				GameObject offer = Boot.UIRoot.Equipment.GetModuleSlot(SlotType.Pistols).gameObject;
				Assert.True(offer.activeSelf);

				// A bot takes the first jacket, then the player steps off the second, still by the optic.
				PlayerDrop first = UnityEngine.Object.FindObjectsOfType<PlayerDrop>().Where(d => d.Data.Any(i => i.type == ItemType.Jacket))
					.OrderBy(d => Vector3.Distance(d.transform.position, at)).First();
				// An empty item list from a bot empties the first jacket's drop, as if it were
				// taken.
				LivingBots().First().NetUpdateWorldItem(first.ViewId, new List<ItemData>());
				Self.transform.position = at - Vector3.right;
				p.Run("wait 0.1");
				// The optic's offer must survive both the bot's take and the player stepping off
				// the other jacket.
				Assert.True(offer.activeSelf);
			}
		}

		[Fact]
		public void BotsStillHurtEachOtherOnceThePlayersBodyIsTakenOffTheMap()
		{
			using (Player p = new Player().Accepted())
			{
				Begin(p, "btnBattleGround");
				Land(p);
				Character self = Self;
				self.TakeDamage(LivingBots().First(), 1000);
				p.Run("wait 1");
				Assert.Contains("UIDefeat", p.Show());
				// What the body's own timer does a minute after the death.
				Boot.NetGame.RemoveBody(self);
				p.Run("wait 0.1");
				Assert.Null(Self);

				// A bot without a jacket is picked, so the 10 damage lands on its health.
				Character hit = LivingBots().First(b => b.Jacket == 0);
				hit.TakeDamage(LivingBots().First(b => b != hit), 10);
				Assert.InRange(hit.Health, 0, 90);
			}
		}
	}
}
