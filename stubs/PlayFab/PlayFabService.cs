// Stand-in for the PlayFab cloud service (sign-in, display names, player statistics and their
// leaderboards, player data, the player's inbox): nothing is sent anywhere. What the game sends is
// kept in PlayFab.json in Application.persistentDataPath, so it lasts across starts, and every
// answer is read from there. It holds no entries but those sent to it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace PlayFab
{
	/// <summary>One row of a leaderboard: Position counts from 0.</summary>
	public class PlayerLeaderboardEntry
	{
		public string PlayFabId;
		public string DisplayName;
		public int StatValue;
		public int Position;
	}

	/// <summary>A message in a player's inbox.</summary>
	public class PlayFabMessage
	{
		public string Title;
		public string Text;
	}

	public static class PlayFabService
	{
		private const string FileName = "PlayFab.json";

		private class Player
		{
			public string PlayFabId;
			public string CustomId;
			public string DisplayName;
			public Dictionary<string, int> Statistics = new Dictionary<string, int>();
			public Dictionary<string, string> Data = new Dictionary<string, string>();
			public List<PlayFabMessage> Inbox = new List<PlayFabMessage>();
		}

		private class Store
		{
			public List<Player> Players = new List<Player>();
		}

		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, FileName); }
		}

		private static Store Load()
		{
			return File.Exists(FilePath) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(FilePath)) ?? new Store() : new Store();
		}

		private static void Save(Store store)
		{
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(store, Formatting.Indented));
		}

		private static Player Find(Store store, string playFabId)
		{
			Player player = store.Players.FirstOrDefault(p => p.PlayFabId == playFabId);
			if (player == null)
			{
				throw new InvalidOperationException("PlayFab: no player " + playFabId + " has signed in");
			}
			return player;
		}

		/// <summary>Signs in the player of this custom id, making its account on the first sign-in; gives its PlayFab id.</summary>
		public static string LoginWithCustomId(string customId)
		{
			Store store = Load();
			Player player = store.Players.FirstOrDefault(p => p.CustomId == customId);
			if (player == null)
			{
				player = new Player { PlayFabId = (store.Players.Count + 1).ToString("X16"), CustomId = customId };
				store.Players.Add(player);
				Save(store);
			}
			Debug.Log("PlayFab: signed in " + player.PlayFabId);
			return player.PlayFabId;
		}

		/// <summary>Sets the player's display name; false, and nothing changes, when another player has that name.</summary>
		public static bool UpdateDisplayName(string playFabId, string displayName)
		{
			Store store = Load();
			Player player = Find(store, playFabId);
			if (store.Players.Any(p => p != player && string.Equals(p.DisplayName, displayName, StringComparison.OrdinalIgnoreCase)))
			{
				Debug.Log("PlayFab: the name " + displayName + " is not available");
				return false;
			}
			player.DisplayName = displayName;
			Save(store);
			return true;
		}

		/// <summary>Adds the value to the player's statistic: the statistics add up what is sent.</summary>
		public static void UpdatePlayerStatistic(string playFabId, string statisticName, int value)
		{
			Store store = Load();
			Player player = Find(store, playFabId);
			int old;
			player.Statistics.TryGetValue(statisticName, out old);
			player.Statistics[statisticName] = old + value;
			Save(store);
		}

		public static void UpdateUserData(string playFabId, string key, string value)
		{
			Store store = Load();
			Find(store, playFabId).Data[key] = value;
			Save(store);
		}

		/// <summary>Every player held, highest value of the statistic first (0 for a player without
		/// it), those of one value in the order they signed up.</summary>
		private static List<PlayerLeaderboardEntry> Board(Store store, string statisticName)
		{
			return store.Players
				.Select(p => new PlayerLeaderboardEntry { PlayFabId = p.PlayFabId, DisplayName = p.DisplayName, StatValue = p.Statistics.TryGetValue(statisticName, out int value) ? value : 0 })
				.OrderByDescending(e => e.StatValue)
				.Select((e, i) => { e.Position = i; return e; })
				.ToList();
		}

		/// <summary>The first maxResults rows of the statistic's leaderboard.</summary>
		public static List<PlayerLeaderboardEntry> GetLeaderboard(string statisticName, int maxResults)
		{
			return Board(Load(), statisticName).Take(maxResults).ToList();
		}

		/// <summary>The player's own row of the statistic's leaderboard.</summary>
		public static PlayerLeaderboardEntry GetLeaderboardEntry(string playFabId, string statisticName)
		{
			Store store = Load();
			Find(store, playFabId);
			return Board(store, statisticName).First(e => e.PlayFabId == playFabId);
		}

		/// <summary>Puts a message in the player's inbox. Nothing in the game sends one: a test does.</summary>
		public static void SendMessage(string playFabId, string title, string text)
		{
			Store store = Load();
			Find(store, playFabId).Inbox.Add(new PlayFabMessage { Title = title, Text = text });
			Save(store);
		}

		/// <summary>The messages in the player's inbox, oldest first; they leave the inbox.</summary>
		public static List<PlayFabMessage> TakeMessages(string playFabId)
		{
			Store store = Load();
			Player player = Find(store, playFabId);
			List<PlayFabMessage> messages = player.Inbox;
			player.Inbox = new List<PlayFabMessage>();
			Save(store);
			return messages;
		}
	}
}
