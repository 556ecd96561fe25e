using System;
using System.Globalization;
using UnityEngine;

namespace Battle_Royale
{
	/// <summary>
	/// One player setting kept in PlayerPrefs under its key, so it lasts across starts. OnChanged
	/// runs after every set.
	/// </summary>
	public class SettingVar
	{
		private readonly string key;

		private readonly string defaultValue;

		public event Action OnChanged;

		public SettingVar(string key, string defaultValue)
		{
			this.key = key;
			this.defaultValue = defaultValue;
		}

		private string Value
		{
			get { return PlayerPrefs.GetString(key, defaultValue); }
			set
			{
				PlayerPrefs.SetString(key, value);
				OnChanged?.Invoke();
			}
		}

		public bool Bool
		{
			get { return Int != 0; }
		}

		public int Int
		{
			get { return (int)Float; }
		}

		public float Float
		{
			get { return float.Parse(Value, CultureInfo.InvariantCulture); }
		}

		public void SetBool(bool value)
		{
			SetInt(value ? 1 : 0);
		}

		public void SetInt(int value)
		{
			Value = value.ToString(CultureInfo.InvariantCulture);
		}

		public void SetFloat(float value)
		{
			Value = value.ToString(CultureInfo.InvariantCulture);
		}
	}

	/// <summary>
	/// The player's settings: music, quality (0 low, 1 medium, 2 high), the look sensitivity,
	/// the controller layout, and the counters of the periodic ads.
	/// </summary>
	public class Settings
	{
		private static Settings inst;

		public static Settings Inst
		{
			get { return inst ?? (inst = new Settings()); }
		}

		public readonly SettingVar MusicActive = new SettingVar("Settings.MusicActive", "1");

		public readonly SettingVar Quality = new SettingVar("Settings.Quality", "2");

		public readonly SettingVar Sensitivity = new SettingVar("Settings.Sensitivity", "0.5");

		public readonly SettingVar Controller = new SettingVar("Settings.Controller", "0");

		public readonly SettingVar AdShows = new SettingVar("Settings.AdShows", "0");

		public readonly SettingVar CustomAdShows = new SettingVar("Settings.CustomAdShows", "0");
	}
}
