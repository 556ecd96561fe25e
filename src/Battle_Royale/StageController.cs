using System;
using UnityEngine;

namespace Battle_Royale
{
	/// <summary>
	/// Runs a match's stages. Lobby: once a player's character is ready, the lobby counts down
	/// lobbyTime seconds. Heli: the helicopter is launched across the zone and every character
	/// boards it. Battle: from when the helicopter reaches the zone the players can jump; the
	/// zone waits the map's zoneSpawn seconds, then shrinks from zoneRadius at zoneSpeed, and at
	/// zoneUpSpeed once it is down to zoneUpSpeedRadius, until nothing is left. Outside the zone
	/// a character loses ZHealth a second. End: the match is decided and the zone stops. The
	/// match screen shows the lobby countdown, the battle's clock and the zone's timer.
	/// </summary>
	public class StageController : MonoBehaviour
	{
		[SerializeField] private float lobbyTime = 10f;

		[SerializeField] private int zoneDamage = 5;

		private Boot.StartDesc desc;

		private MapBattle map;

		private Helicopter heli;

		private float lobbyLeft = -1f;

		private float zoneWait;

		private float radius;

		private float battleTime;

		private int shownClock = -1;

		private int shownZone = -1;

		private bool shrinking;

		public BattleStage Stage { get; private set; }

		public Helicopter Heli
		{
			get { return heli; }
		}

		/// <summary>The zone's centre on the ground plane (x, z).</summary>
		public Vector2 ZCenter
		{
			get { return map.ZoneCenter.GetXZ(); }
		}

		public float ZRadius
		{
			get { return radius; }
		}

		/// <summary>The damage a second outside the zone.</summary>
		public int ZHealth
		{
			get { return zoneDamage; }
		}

		/// <summary>Starts the lobby of a match on the map, with the map's numbers.</summary>
		public void Begin(Boot.StartDesc startDesc, MapBattle battleMap)
		{
			desc = startDesc;
			map = battleMap;
			radius = desc.zoneRadius;
			zoneWait = desc.zoneSpawn;
			lobbyLeft = -1f;
			battleTime = 0f;
			shrinking = false;
			Stage = BattleStage.Lobby;
		}

		/// <summary>Whether a position is safe: everywhere until the battle, then inside the zone.</summary>
		public bool IsInZone(Vector3 position)
		{
			if (Stage != BattleStage.Battle && Stage != BattleStage.End)
			{
				return true;
			}
			return Utils.PlaneDistSquared(position, map.ZoneCenter) <= radius * radius;
		}

		/// <summary>A player's character is in the lobby: the countdown starts with the first one.</summary>
		public void OnCharacterReady(Character character)
		{
			if (Stage == BattleStage.Lobby && lobbyLeft < 0f)
			{
				lobbyLeft = lobbyTime;
			}
		}

		/// <summary>The match is decided: the zone stops where it is.</summary>
		public void Finish()
		{
			Stage = BattleStage.End;
		}

		/// <summary>Ends the match's stages and takes the helicopter away.</summary>
		public void Stop()
		{
			Stage = BattleStage.None;
			if (heli != null)
			{
				heli.Despawn();
				heli = null;
			}
		}

		private void Update()
		{
			switch (Stage)
			{
				case BattleStage.Lobby:
					UpdateLobby();
					break;
				case BattleStage.Heli:
					if (heli.CanParachute)
					{
						StartBattle();
					}
					break;
				case BattleStage.Battle:
					UpdateBattle();
					break;
			}
		}

		private void UpdateLobby()
		{
			if (lobbyLeft < 0f)
			{
				return;
			}
			lobbyLeft -= Time.deltaTime;
			Boot.UIRoot.Match.SetMatch(Utils.FormatSeconds(Math.Max(0, (int)Math.Ceiling(lobbyLeft))));
			if (lobbyLeft <= 0f)
			{
				LaunchHeli();
			}
		}

		/// <summary>The helicopter sets off and every living character boards it.</summary>
		private void LaunchHeli()
		{
			Stage = BattleStage.Heli;
			Boot.UIRoot.Match.SetMatch(string.Empty);
			heli = Boot.Spawn<Helicopter>(Boot.Transform);
			heli.Launch(map.ZoneCenter, radius, desc.heliHeight, desc.heliSpeed);
			foreach (Player player in Boot.NetGame.Players.ToArray())
			{
				Character character = player.Character;
				if (character == null || character.IsDead)
				{
					continue;
				}
				if (player == Boot.NetGame.SelfPlayer)
				{
					Boot.NetGame.SelfPlayer.EnterHeli(heli.transform, heli.Seat);
				}
				else
				{
					character.EnterHeli(heli.Seat);
				}
				player.OnHeliLaunched();
			}
		}

		/// <summary>The helicopter is over the zone: the players may jump and the zone's clock runs.</summary>
		private void StartBattle()
		{
			Stage = BattleStage.Battle;
			Boot.UIRoot.Match.ActiveBtnMap(true);
			Boot.UIRoot.Match.ShowRingTimer(true);
			Boot.UIRoot.Match.SetStateTimer(false);
			if (IsSelfAboard())
			{
				Boot.UIRoot.SetParachute();
			}
		}

		private void UpdateBattle()
		{
			battleTime += Time.deltaTime;
			if ((int)battleTime != shownClock)
			{
				shownClock = (int)battleTime;
				Boot.UIRoot.Match.SetTime(Utils.FormatSeconds(shownClock));
			}
			if (heli != null && heli.DropDue && IsSelfAboard())
			{
				Boot.NetGame.DropSelf();
			}
			UpdateZone();
		}

		private void UpdateZone()
		{
			int left;
			if (zoneWait > 0f)
			{
				zoneWait -= Time.deltaTime;
				left = (int)Math.Ceiling(Math.Max(0f, zoneWait));
			}
			else
			{
				if (!shrinking)
				{
					shrinking = true;
					Boot.UIRoot.Match.SetStateTimer(true);
				}
				float speed = radius > desc.zoneUpSpeedRadius ? desc.zoneSpeed : desc.zoneUpSpeed;
				radius = Math.Max(0f, radius - speed * Time.deltaTime);
				left = (int)Math.Ceiling(TimeToClose());
			}
			if (left != shownZone)
			{
				shownZone = left;
				Boot.UIRoot.Match.SetTimeTimer(left);
			}
		}

		/// <summary>Seconds until the shrinking zone is gone.</summary>
		private float TimeToClose()
		{
			float upSpeed = Math.Max(desc.zoneUpSpeed, 1);
			if (radius <= desc.zoneUpSpeedRadius)
			{
				return radius / upSpeed;
			}
			return (radius - desc.zoneUpSpeedRadius) / Math.Max(desc.zoneSpeed, 1) + desc.zoneUpSpeedRadius / upSpeed;
		}

		private static bool IsSelfAboard()
		{
			Character self = Boot.NetGame.SelfPlayer.Character;
			return self != null && self.Boarded && !self.Dropped && !self.IsDead;
		}

		private void OnDestroy()
		{
			Stop();
		}
	}
}
