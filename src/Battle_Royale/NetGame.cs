using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Battle_Royale
{
	/// <summary>
	/// The match over the network. StartGame swaps the lobby map for the battle map, opens an
	/// offline room (this player is its master), spawns the player's character and the bots',
	/// and starts the stages; each character that comes up is joined to its player (PlayerSelf
	/// for this one, BotPlayer for a bot the master runs, Player for anyone else). It keeps the
	/// players, counts what the match screen shows, tells who killed whom, turns a killed
	/// character into a zombie, and decides the match: the player's death is a defeat, and being
	/// left with only its own side alive a victory, paid through the character's reward. Leave
	/// goes back to the menu.
	/// </summary>
	public class NetGame : BaseObj, INetGame
	{
		[SerializeField] private string characterPrefab = "Character";

		[SerializeField] private string botCharacterPrefab = "CharacterBot";

		[SerializeField] private int botsCount = 9;

		/// <summary>How far apart the characters stand around a lobby waypoint.</summary>
		[SerializeField] private float lobbySpread = 3f;

		private readonly List<Player> players = new List<Player>();

		private readonly List<Character> characters = new List<Character>();

		private PlayerSelf selfPlayer;

		private bool inMatch;

		private bool decided;

		private int targets;

		/// <summary>Raised when the match's connection ends.</summary>
		public event EventHandler Disconnected;

		public PlayerSelf SelfPlayer
		{
			get { return selfPlayer; }
		}

		public List<Player> Players
		{
			get { return players; }
		}

		public bool IsOfflineBotGame
		{
			get { return PhotonNetwork.offlineMode; }
		}

		/// <summary>How many others joined the match.</summary>
		public int Targets
		{
			get { return targets; }
		}

		/// <summary>The living characters on the player's side, the player left out.</summary>
		public int AlliesCount
		{
			get
			{
				Character self = selfPlayer.Character;
				return self == null ? 0 : characters.Count(c => c != self && c.GroupID == self.GroupID);
			}
		}

		protected override void OnSpawn()
		{
			PhotonNetwork.prefabPool = Boot.Create<PhotonPrefabPool>(transform);
			selfPlayer = Boot.Spawn<PlayerSelf>(transform);
			Boot.UIRoot.Battle.BtnParachute.OnClick += button => DropSelf();
		}

		/// <summary>The stick hears of the connection's end once Boot hands this object out.</summary>
		private void Start()
		{
			Boot.UIRoot.Stick.SetDependencies(this);
		}

		/// <summary>Leaves the menu for a new match; see the class summary.</summary>
		public void StartGame()
		{
			if (inMatch)
			{
				return;
			}
			inMatch = true;
			decided = false;
			targets = 0;
			Boot.UIRoot.SetBlack(true);
			Boot.Map.Unload();
			Destroy(Boot.Map.gameObject);
			Boot.Map = null;
			Boot.MapMenu = null;

			PhotonNetwork.offlineMode = true;
			PhotonNetwork.player.NickName = Boot.Data.Profile.nick;
			PhotonNetwork.CreateRoom(Boot.Starter.mapBattleName);

			MapBattle map = Boot.Create<MapBattle>(Boot.Transform);
			Boot.Map = map;
			Boot.MapBattle = map;
			map.Load();

			Boot.IDCreator.Reset();
			Boot.Stager = Boot.Create<StageController>(Boot.Transform);
			Boot.Stager.Begin(Boot.Starter, map);

			Spawn(characterPrefab);
			for (int i = 0; i < botsCount; i++)
			{
				Spawn(botCharacterPrefab);
			}
		}

		/// <summary>Back to the menu: the characters, the battle map with its vehicles and items, and
		/// whatever else the room put on the map (the drops) go; the lobby map comes back.</summary>
		public void Leave()
		{
			if (!inMatch)
			{
				return;
			}
			inMatch = false;
			Boot.Achievements.SaveAchievements();
			Boot.Stager.Stop();
			Destroy(Boot.Stager.gameObject);
			Boot.Stager = null;
			foreach (Character character in players.Select(p => p.Character).Where(c => c != null).ToArray())
			{
				PhotonNetwork.Destroy(character.PhotonView);
			}
			Boot.MapBattle.Unload();
			Destroy(Boot.MapBattle.gameObject);
			Boot.MapBattle = null;
			foreach (PhotonObj left in FindObjectsOfType<PhotonObj>())
			{
				if (left.PhotonView != null)
				{
					PhotonNetwork.Destroy(left.PhotonView);
				}
			}
			PhotonNetwork.LeaveRoom();
			if (Disconnected != null)
			{
				Disconnected(this, EventArgs.Empty);
			}

			MapLobby lobby = Boot.Create<MapLobby>(Boot.Transform);
			Boot.Map = lobby;
			Boot.MapMenu = lobby;
			lobby.Load();
			Boot.UIRoot.SetMenuMain();
		}

		private void Spawn(string prefab)
		{
			Vector3 position = Boot.MapBattle.RandomLobbyWaypoint().position;
			Vector3 offset = new Vector3(UnityEngine.Random.Range(-lobbySpread, lobbySpread), 0f, UnityEngine.Random.Range(-lobbySpread, lobbySpread));
			PhotonNetwork.Instantiate(prefab, position + offset, Quaternion.identity, 0);
		}

		/// <summary>The player, with a character, known by id: a bot by its character's view id,
		/// anyone else by its owner id.</summary>
		public Player Get(int id)
		{
			return players.FirstOrDefault(p => p.Character != null && (p.Character.IsBot ? p.Character.ViewId : p.OwnerId) == id);
		}

		public int GetSelfPlayerKills()
		{
			return selfPlayer.Kills;
		}

		public void ResetSelfKills()
		{
			selfPlayer.ResetKills();
			Boot.UIRoot.Match.SetVictims(selfPlayer.Kills);
		}

		/// <summary>Joins a character that came up to its player.</summary>
		public void OnCharSpawned(Character character)
		{
			Player player;
			if (character.IsBot)
			{
				player = character.IsMaster ? (Player)Boot.Spawn<BotPlayer>(transform) : Boot.Spawn<Player>(transform);
			}
			else if (character.PhotonView.isMine)
			{
				player = selfPlayer;
			}
			else
			{
				player = Boot.Spawn<Player>(transform);
			}
			if (player != selfPlayer)
			{
				targets++;
			}
			players.Add(player);
			player.SetChar(character);
			UpdateCharacterArray();
		}

		/// <summary>Parts a character that goes from its player; the player's own object stays
		/// for the next character.</summary>
		public void OnCharDespawned(Character character)
		{
			Player player = players.FirstOrDefault(p => p.Character == character);
			if (player != null)
			{
				players.Remove(player);
				if (player == selfPlayer)
				{
					selfPlayer.Deinit();
					selfPlayer.transform.SetParent(transform, false);
				}
				else
				{
					Boot.Despawn(player.gameObject, false);
				}
			}
			UpdateCharacterArray();
		}

		public void OnCharDeath(Character character, int killer, bool isHeadshot)
		{
			Player victim = players.FirstOrDefault(p => p.Character == character);
			Boot.UIRoot.Match.AddKillMessage(killer >= 0 ? Get(killer) : null, victim, isHeadshot);
			UpdateCharacterArray();
			if (victim == selfPlayer && inMatch && !decided)
			{
				decided = true;
				Boot.Achievements.SetAchievements(AchievementType.Rounds);
				Boot.UIRoot.Defeat.Show(characters.Count + 1, selfPlayer.Kills);
			}
			CheckVictory();
		}

		/// <summary>Takes a dead character's body off the map.</summary>
		public void RemoveBody(Character character)
		{
			if (character.gameObject.activeSelf && character.IsDead && (character.IsMine || character.IsMasterBot))
			{
				PhotonNetwork.Destroy(character.PhotonView);
			}
		}

		/// <summary>A character (by its view id) is on the side id now.</summary>
		public void UpdateGroupID(int viewId, int id)
		{
			Player player = players.FirstOrDefault(p => p.Character != null && p.Character.ViewId == viewId);
			if (player != null)
			{
				player.Character.GroupID = id;
			}
			foreach (Player p in players)
			{
				if (p.Character != null)
				{
					p.Character.UpdateGroup();
				}
			}
		}

		/// <summary>Recounts the living characters and shows the counts: the targets left, or in
		/// the side modes the enemies and allies.</summary>
		public void UpdateCharacterArray()
		{
			characters.Clear();
			characters.AddRange(players.Select(p => p.Character).Where(c => c != null && !c.IsDead));
			Character self = selfPlayer.Character;
			int allies = self == null ? 0 : characters.Count(c => c != self && c.GroupID == self.GroupID);
			int enemies = characters.Count(c => c != self) - allies;
			if (Boot.GameModeHandler.GameMode == GameMode.PlayAlone)
			{
				Boot.UIRoot.Match.SetTargets(enemies);
			}
			else
			{
				Boot.UIRoot.Match.SetGroup(enemies, allies);
			}
		}

		/// <summary>A character (by its view id) went over to the side id.</summary>
		public void SwitchSide(int viewId, int id)
		{
			UpdateGroupID(viewId, id);
			UpdateCharacterArray();
			CheckVictory();
		}

		/// <summary>A killed character comes back as a zombie.</summary>
		public void Reincarnation(Character character)
		{
			character.SetZombi();
			Boot.GameModeHandler.UpdateSkin(character);
			UpdateCharacterArray();
		}

		public void ShowVictory(int reward)
		{
			Boot.Achievements.SetAchievements(AchievementType.Wins);
			Boot.Achievements.SetAchievements(AchievementType.Rounds);
			Boot.UIRoot.Victory.Show(reward, selfPlayer.Kills, selfPlayer.Kills);
		}

		/// <summary>The player jumps from the helicopter.</summary>
		public void DropSelf()
		{
			Character self = selfPlayer.Character;
			Helicopter heli = Boot.Stager != null ? Boot.Stager.Heli : null;
			if (self == null || heli == null || !heli.CanParachute || !self.Boarded || self.Dropped || self.IsDead)
			{
				return;
			}
			selfPlayer.HeliDrop(heli.CharSlot);
			if (!self.IsZombi)
			{
				Boot.UIRoot.SetDrop();
			}
		}

		/// <summary>On the master, in the battle: when the player lives and everyone living is on
		/// its side, the match is won and the player's character is rewarded.</summary>
		private void CheckVictory()
		{
			Character self = selfPlayer.Character;
			if (decided || !PhotonNetwork.isMasterClient || self == null || self.IsDead
				|| Boot.Stager == null || Boot.Stager.Stage != BattleStage.Battle)
			{
				return;
			}
			if (characters.Any(c => c.GroupID != self.GroupID))
			{
				return;
			}
			decided = true;
			Boot.Stager.Finish();
			self.Reward();
		}
	}
}
