using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Battle_Royale
{
	/// <summary>
	/// The player's profile and the game's data. The profile is loaded at start from a file in
	/// the persistent data folder, or made new from the game data, and saved whenever it asks
	/// (Profile.SaveRequest) and on every change made here.
	/// </summary>
	public class Data
	{
		private const string ProfileFile = "profile.save";

		private readonly SaveMaster saveMaster = new SaveMaster();

		public event Action OnMoneyChanged;

		public event Action OnRadiosChanged;

		public event Action OnUpgardeSlotsChanged;

		public Profile Profile { get; private set; }

		public GameData Game { get; private set; }

		public WeaponsData Weapons { get; private set; }

		private static string ProfilePath
		{
			get { return Path.Combine(Application.persistentDataPath, ProfileFile); }
		}

		public Data()
		{
			Game = Resources.Load<GameData>("GameData");
			saveMaster.Init(typeof(ProfileData), SaveFormat.Binary);
			ProfileData saved = saveMaster.Load(ProfilePath) as ProfileData;
			Profile = saved != null ? new Profile().ToProfile(saved) : NewProfile();
			Profile.SetSaveRequestedListener(Save);
		}

		/// <summary>The weapons need Boot's pools, so they load once Boot has its services.</summary>
		public void LoadWeapons()
		{
			Weapons = Boot.Create<WeaponsData>(Boot.Transform);
			Weapons.Init();
		}

		private Profile NewProfile()
		{
			return new Profile
			{
				guid = Guid.NewGuid(),
				nick = string.Empty,
				skin = Game.SkinsConfig.defaultSkin,
				emodji = Game.EmodjiConfig.defaultEmodji,
				money = 0,
				daily = new DailyData(),
				dailyChristmas = new DailyData(),
				skins = new List<int> { Game.SkinsConfig.defaultSkin },
				emodjis = new List<int> { Game.EmodjiConfig.defaultEmodji },
				slots = new List<int>(Game.defaultSlots),
				radios = 0,
				lang = Localization.PseudoLanguage.English,
				slotsUpgrade = Enumerable.Repeat(0, Game.startPlayer.slots.Count).ToList(),
				slotsVehiclesUpgrade = Enumerable.Repeat(0, Enum.GetValues(typeof(VehicleType)).Length).ToList(),
				adsOff = false,
				achievements = Enumerable.Repeat(0, Enum.GetValues(typeof(AchievementType)).Length).ToList()
			};
		}

		public void Save()
		{
			saveMaster.Save(ProfilePath, Profile.ToProfileData());
		}

		public void AddMoney(int amount)
		{
			SetMoney(Profile.money + amount);
		}

		public void SetMoney(int amount)
		{
			Profile.money = amount;
			Save();
			OnMoneyChanged?.Invoke();
		}

		public void SetSkin(int id)
		{
			Profile.skin = id;
			Save();
		}

		public void AddRadios(int amount)
		{
			Profile.radios = Profile.radios + amount;
			Save();
			OnRadiosChanged?.Invoke();
		}

		public void UpgradeSlot(int index)
		{
			Profile.slotsUpgrade[index]++;
			Save();
			OnUpgardeSlotsChanged?.Invoke();
		}

		public void UpgradeVehiclesSlot(int index)
		{
			Profile.slotsVehiclesUpgrade[index]++;
			Save();
			OnUpgardeSlotsChanged?.Invoke();
		}

		/// <summary>Saves here and sends the profile to the cloud service.</summary>
		public void SavePlayFab()
		{
			Save();
			Boot.PlayFabClient.SaveProfile(Profile.ToJson());
		}

		public void GetMessages()
		{
			Boot.PlayFabClient.GetMessages();
		}
	}
}
