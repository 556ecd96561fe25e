using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Battle_Royale
{
	/// <summary>
	/// The game's texts in each language, read from Resources/Localization (one table of key to text
	/// per language). Get answers in the current language, falling back to English, then to the key.
	/// InitLang switches the language, keeps it in the profile and tells the screens through
	/// OnLanguageChanged.
	/// </summary>
	public class Localization
	{
		public delegate void LocalizationHandler();

		/// <summary>The languages, in the settings menu's order; each value is that language's option id in UISettings.</summary>
		public enum PseudoLanguage
		{
			English = 1,
			Russian = 2,
			SpanishUA = 4,
			SpanishLAT = 3,
			PortugueseEU = 5,
			PortugueseBR = 6,
			French = 7,
			German = 8,
			Japanese = 9,
			Korean = 10,
			ChineseCN = 12,
			ChineseTW = 11
		}

		private readonly Dictionary<PseudoLanguage, Dictionary<string, string>> texts = new Dictionary<PseudoLanguage, Dictionary<string, string>>();

		private readonly HashSet<string> warned = new HashSet<string>();

		public event LocalizationHandler OnLanguageChanged;

		public PseudoLanguage CurrentLang { get; private set; }

		/// <summary>Loads the texts; the profile's language is the current one from the start.</summary>
		public Localization()
		{
			CurrentLang = Boot.Data.Profile.lang;
			string json = Resources.Load<TextAsset>("Localization").text;
			var tables = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(json);
			if (tables == null)
			{
				Debug.LogError("Localization: no texts in Resources/Localization");
				return;
			}
			foreach (var table in tables)
			{
				PseudoLanguage lang;
				if (Enum.TryParse(table.Key, out lang) && Enum.IsDefined(typeof(PseudoLanguage), lang))
				{
					texts[lang] = table.Value;
				}
				else
				{
					Debug.LogWarning("Localization: unknown language " + table.Key);
				}
			}
		}

		/// <summary>The text of key in the current language, else in English, else the key itself.</summary>
		public string Get(string key)
		{
			string text;
			Dictionary<string, string> table;
			if (key != null && texts.TryGetValue(CurrentLang, out table) && table.TryGetValue(key, out text))
			{
				return text;
			}
			if (key != null && texts.TryGetValue(PseudoLanguage.English, out table) && table.TryGetValue(key, out text))
			{
				return text;
			}
			if (warned.Add(key ?? string.Empty))
			{
				Debug.LogWarning("Localization: no text for key \"" + key + "\"");
			}
			return key;
		}

		/// <summary>
		/// Switches to lang, keeps it in the profile (saved when it changes) and raises
		/// OnLanguageChanged.
		/// </summary>
		public void InitLang(PseudoLanguage lang)
		{
			CurrentLang = lang;
			Profile profile = Boot.Data.Profile;
			if (profile.lang != lang)
			{
				profile.lang = lang;
				profile.SaveRequest();
			}
			if (OnLanguageChanged != null)
			{
				OnLanguageChanged();
			}
		}
	}
}
