// Stand-in for the Unity engine: the desktop player's Application, Screen, PlayerPrefs (kept in a file), TextAsset and the Input the start program feeds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		LinuxPlayer,
		IPhonePlayer,
		Android
	}

	public static class Application
	{
		public const string PersistentDataPathVariable = "UNITY_PERSISTENT_DATA_PATH";

		/// <summary>
		/// The platform is always LinuxPlayer in this stub, unlike Unity, which reports the
		/// platform the player actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		public static string version { get { return "1.0.0"; } }

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable(PersistentDataPathVariable);
				if (string.IsNullOrEmpty(path))
				{
					path = Path.Combine(Directory.GetCurrentDirectory(), "persistent");
				}
				path = Path.GetFullPath(path);
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>
		/// Only logs the URL in this stub, unlike Unity, which opens it in the system's browser.
		/// </summary>
		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL " + url);
		}
	}

	public struct Resolution
	{
		public int width;
		public int height;
	}

	public static class Screen
	{
		private const int DisplayWidth = 1920;
		private const int DisplayHeight = 1080;

		public static int width { get; private set; } = DisplayWidth;
		public static int height { get; private set; } = DisplayHeight;

		public static Resolution currentResolution
		{
			get { return new Resolution { width = DisplayWidth, height = DisplayHeight }; }
		}

		/// <summary>
		/// The fullscreen argument is ignored in this stub, and the new size applies at once, while
		/// currentResolution keeps the fixed display size.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	// Kept in PlayerPrefs.json in Application.persistentDataPath, written on every change; read
	// again whenever that folder changes.
	public static class PlayerPrefs
	{
		private const string FileName = "PlayerPrefs.json";

		private static JObject store;
		private static string loadedFrom;

		private static JObject Store
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, FileName);
				if (store == null || file != loadedFrom)
				{
					store = new JObject();
					loadedFrom = file;
					if (File.Exists(file))
					{
						try
						{
							store = JObject.Parse(File.ReadAllText(file));
						}
						catch (JsonException e)
						{
							Debug.LogWarning("PlayerPrefs: " + file + " is not readable, starting empty: " + e.Message);
						}
					}
				}
				return store;
			}
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			JToken token = Store[key];
			return token != null && token.Type == JTokenType.Integer ? (int)token : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, new JValue(value));
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			JToken token = Store[key];
			return token != null && token.Type == JTokenType.Float ? (float)token : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, new JValue(value));
		}

		public static string GetString(string key)
		{
			return GetString(key, string.Empty);
		}

		public static string GetString(string key, string defaultValue)
		{
			JToken token = Store[key];
			return token != null && token.Type == JTokenType.String ? (string)token : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Set(key, new JValue(value ?? string.Empty));
		}

		public static bool HasKey(string key)
		{
			return Store[key] != null;
		}

		public static void DeleteKey(string key)
		{
			if (Store.Remove(key))
			{
				Save();
			}
		}

		public static void DeleteAll()
		{
			Store.RemoveAll();
			Save();
		}

		public static void Save()
		{
			JObject data = Store;
			File.WriteAllText(loadedFrom, data.ToString(Formatting.Indented));
		}

		private static void Set(string key, JValue value)
		{
			Store[key] = value;
			Save();
		}
	}

	public class TextAsset : Object
	{
		[SerializeField]
		private string m_Text = string.Empty;

		public TextAsset()
		{
		}

		public TextAsset(string text)
		{
			m_Text = text ?? string.Empty;
		}

		public string text
		{
			get { return m_Text; }
			internal set { m_Text = value ?? string.Empty; }
		}

		public byte[] bytes
		{
			// In this stub the bytes are the UTF-8 encoding of the text, unlike Unity, which gives
			// the asset's raw file bytes.
			get { return Encoding.UTF8.GetBytes(m_Text ?? string.Empty); }
		}
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		I = 105,
		O = 111,
		T = 116,
		U = 117
	}

	// Reads the state the start program sets; a key's down and up last until the end of the frame.
	public static class Input
	{
		private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();

		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed)
			{
				if (held.Add(key))
				{
					down.Add(key);
				}
			}
			else if (held.Remove(key))
			{
				up.Add(key);
			}
		}

		public static bool GetKey(KeyCode key)
		{
			return held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return up.Contains(key);
		}

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
		}
	}
}
