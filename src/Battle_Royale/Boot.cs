/*
 * Keeps every service in a static property and in three static tables. created maps a script type
 * to the object Create made of it; pools maps a key to idle copies; spawned maps each copy that is
 * out of its pool to that key. Awake must run before any Create, Spawn or PreSpawn, because it
 * empties the tables and builds the inactive Pool root that new copies are made under. Take hands
 * out a pooled or new copy, calling each BaseObj's Spawned, and Despawn puts it back after calling
 * Despawned. The timers are coroutines on the Boot object itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Battle_Royale.Scripts.InApp;
using UnityEngine;

namespace Battle_Royale
{
	/// <summary>
	/// The start object: the one script the engine player creates. Start sets up, in the order
	/// their users need, every service the scripts reach through Boot, then loads the menu map
	/// and leaves the black screen for the main menu. It also owns the pools behind Spawn and
	/// Despawn, and runs the timers of WaitTime and WaitFrames.
	/// </summary>
	public class Boot : MonoBehaviour
	{
		/// <summary>What a match starts with; MapsConfig fills in the map's part.</summary>
		public class StartDesc
		{
			public string mapBattleName = "Map_Battle";
			public bool quickTesting;
			public int heliHeight;
			public int heliSpeed;
			public int zoneRadius;
			public int zoneSpawn;
			public int zoneSpeed;
			public int zoneUpSpeed;
			public int zoneUpSpeedRadius;
		}

		/// <summary>
		/// A second Create of the same type replaces the entry, so Get returns the newest object.
		/// </summary>
		private static readonly Dictionary<Type, MonoBehaviour> created = new Dictionary<Type, MonoBehaviour>();

		/// <summary>
		/// Keys are a script type name, a resource name, or "#" plus a prefab's instance id. The
		/// overloads that pass the same name share one pool.
		/// </summary>
		private static readonly Dictionary<string, Stack<GameObject>> pools = new Dictionary<string, Stack<GameObject>>();

		/// <summary>
		/// Holds only copies that are currently out of their pool. Despawn reads the key here to
		/// find the pool a copy goes back to.
		/// </summary>
		private static readonly Dictionary<GameObject, string> spawned = new Dictionary<GameObject, string>();

		/// <summary>
		/// Kept inactive, so copies built or parked under it stay off.
		/// </summary>
		private static Transform poolRoot;

		public static Boot Instance { get; private set; }

		public static bool NotOk
		{
			// Unity's == compares a destroyed object as null, so this is also true once the Boot
			// object is gone.
			get { return Instance == null; }
		}

		public static Transform Transform
		{
			// Throws before Awake has set Instance.
			get { return Instance.transform; }
		}

		public static int LayersGround
		{
			// This is a layer index, not a mask, and it is -1 when no layer is named Ground.
			get { return LayerMask.NameToLayer("Ground"); }
		}

		public static StartDesc Starter { get; private set; }

		public static Data Data { get; private set; }

		public static Localization Localization { get; private set; }

		public static UIRoot UIRoot { get; private set; }

		public static Purchaser Purchaser { get; private set; }

		public static InAppsConfig InappConfig { get; private set; }

		public static AdsManager AdsManager { get; private set; }

		public static Analytics Analytics { get; private set; }

		public static AchievementsController Achievements { get; private set; }

		public static BrakerManager BrakeManager { get; private set; }

		public static QualityManager QualityManager { get; private set; }

		public static IVibrator Vibrator { get; private set; }

		public static PlayFabClient PlayFabClient { get; private set; }

		public static LeaderboardManager LeaderboardManager { get; private set; }

		public static NetGame NetGame { get; private set; }

		public static Game Game { get; private set; }

		public static GameModeHandler GameModeHandler { get; private set; }

		public static IDCreator IDCreator { get; private set; }

		public static ResourcesManager ResourcesManager { get; private set; }

		public static CommonCamera CommonCamera { get; private set; }

		public static CamMain CamMain { get; private set; }

		public static ICameraConfig CameraCharConfig { get; private set; }

		public static ICameraConfig CameraFPConfig { get; private set; }

		public static ICameraConfig CameraHeliConfig { get; private set; }

		public static ICameraConfig CameraCarConfig { get; private set; }

		public static ICameraConfig CameraTankConfig { get; private set; }

		public static ICameraConfig CameraTrooperCarConfig { get; private set; }

		/// <summary>The map that is loaded: the menu map, or the battle map in a match.</summary>
		public static BaseMap Map { get; internal set; }

		public static MapMenu MapMenu { get; internal set; }

		public static MapBattle MapBattle { get; internal set; }

		public static StageController Stager { get; internal set; }

		private void Awake()
		{
			Instance = this;
			// Everything Start creates under this transform, the Pool root included, survives map
			// loads with it.
			DontDestroyOnLoad(gameObject);
			// The tables are static, so without this entries left from an earlier Boot would point
			// at destroyed objects.
			created.Clear();
			pools.Clear();
			spawned.Clear();
			poolRoot = new GameObject("Pool").transform;
			poolRoot.SetParent(transform, false);
			// Under an inactive root a fresh copy does not get Awake until Take activates it.
			poolRoot.gameObject.SetActive(false);
		}

		private void Start()
		{
			// Starter must exist before FillDefaultMap writes the map's values into it.
			Starter = new StartDesc();
			MapsConfig maps = Resources.Load<MapsConfig>("MapsConfig");
			maps.Initialize();
			maps.FillDefaultMap(Starter);
			ResourcesManager = new ResourcesManager();
			Data = new Data();
			Localization = new Localization();
			IDCreator = new IDCreator();
			// Any platform other than Android and iOS, the editor included, gets
			// OtherPlatformsVibrator.
			Vibrator = Application.platform == RuntimePlatform.Android ? new AndroidVibrator()
				: Application.platform == RuntimePlatform.IPhonePlayer ? new IOSVibrator() : (IVibrator)new OtherPlatformsVibrator();
			InappConfig = Resources.Load<InAppsConfig>("InAppsConfig");
			CamMain = Create<CamMain>(transform);
			CommonCamera = Create<CommonCamera>(transform);
			CameraCharConfig = Resources.Load<CameraConfig>("CameraCharConfig");
			CameraFPConfig = Resources.Load<CameraConfig>("CameraFPConfig");
			CameraHeliConfig = Resources.Load<CameraConfig>("CameraHeliConfig");
			CameraCarConfig = Resources.Load<CameraConfig>("CameraCarConfig");
			CameraTankConfig = Resources.Load<CameraConfig>("CameraTankConfig");
			CameraTrooperCarConfig = Resources.Load<CameraConfig>("CameraTrooperCarConfig");
			Analytics = Create<Analytics>(transform);
			Analytics.Init();
			Analytics.AddService(Create<UnityAnalyticsService>(transform));
			Analytics.AddService(Create<AppsFlyerAnalyticsService>(transform));
			AdsManager = new AdsManager();
			Purchaser = new Purchaser();
			PlayFabClient = new PlayFabClient();
			LeaderboardManager = new LeaderboardManager();
			BrakeManager = new BrakerManager();
			Game = new Game();
			GameModeHandler = new GameModeHandler();
			Data.LoadWeapons();
			Achievements = new AchievementsController();
			Achievements.Init();
			UIRoot = Create<UIRoot>(transform);
			UIRoot.Init();
			// Reads the saved language from Data's profile, so it can only follow the creation of
			// Data.
			Localization.InitLang(Data.Profile.lang);
			// The screen stays black until the timer below hides it and shows the main menu.
			UIRoot.SetBlack(true);
			QualityManager = Create<QualityManager>(transform);
			NetGame = Create<NetGame>(transform);
			MapLobby lobby = Create<MapLobby>(transform);
			// The lobby serves as both the current map and the menu map.
			Map = lobby;
			MapMenu = lobby;
			lobby.Load();
			// The wait is in scaled game time. Get<UIMain> finds an object only if Create<UIMain>
			// ran before the timer fires; otherwise it gives null.
			WaitTime(1f, () =>
			{
				UIRoot.BlackHideGints();
				UIRoot.SetMenuMain();
				Get<UIMain>().SetLoad(false);
			});
		}

		/// <summary>Makes the one object of a script from its resource, under parent, and spawns it.</summary>
		public static T Create<T>(Transform parent) where T : MonoBehaviour
		{
			// The resource must be named exactly as the type. For example, Create<CamMain> loads
			// "CamMain", and the copy is renamed to drop Unity's "(Clone)" suffix.
			T obj = Instantiate(Resources.Load<T>(typeof(T).Name), parent, false);
			obj.name = typeof(T).Name;
			created[typeof(T)] = obj;
			// Only the root component is checked here, whereas Take calls Spawned on every BaseObj
			// of the copy.
			BaseObj baseObj = obj as BaseObj;
			if (baseObj != null)
			{
				baseObj.Spawned();
			}
			return obj;
		}

		/// <summary>The object Create made of that script.</summary>
		public static T Get<T>() where T : MonoBehaviour
		{
			MonoBehaviour obj;
			// Null when Create never ran for T.
			return created.TryGetValue(typeof(T), out obj) ? (T)obj : null;
		}

		public static T Spawn<T>(Transform parent) where T : BaseObj
		{
			// The loading lambda runs only when the pool has no usable copy, so the resource is
			// not loaded on each spawn.
			return Take(typeof(T).Name, () => Resources.Load<T>(typeof(T).Name).gameObject, parent, false).GetComponent<T>();
		}

		public static T Spawn<T>(string resName) where T : BaseObj
		{
			// A null parent leaves the copy at the scene root.
			return Take(resName, () => Resources.Load<T>(resName).gameObject, null, false).GetComponent<T>();
		}

		public static GameObject Spawn(string resName)
		{
			return Spawn(null, resName);
		}

		public static GameObject Spawn(Transform parent, string resName)
		{
			return Take(resName, () => Resources.Load<GameObject>(resName), parent, false);
		}

		public static GameObject Spawn(Transform parent, GameObject prefab, bool worldPositionStays = true)
		{
			// Keyed by instance id, so two prefab assets with the same name never share a pool.
			// Unlike the name overloads, this one keeps world position by default.
			return Take(PrefabKey(prefab), () => prefab, parent, worldPositionStays);
		}

		private static string PrefabKey(GameObject prefab)
		{
			// For example, a prefab with instance id 512 gets the key "#512".
			return "#" + prefab.GetInstanceID();
		}

		private static GameObject Take(string key, Func<GameObject> prefab, Transform parent, bool worldPositionStays)
		{
			Stack<GameObject> pool;
			GameObject obj = null;
			if (pools.TryGetValue(key, out pool))
			{
				// A pooled copy destroyed meanwhile, for instance with a parent it was left under,
				// compares as null. It is dropped here until a live one turns up.
				while (obj == null && pool.Count > 0)
				{
					obj = pool.Pop();
				}
			}
			if (obj == null)
			{
				// A new copy is made under the inactive root first, so it is placed before any of
				// its scripts wake.
				obj = Instantiate(prefab(), poolRoot, false);
			}
			spawned[obj] = key;
			// Parenting comes before activation, so OnEnable and Spawned see the final place.
			obj.transform.SetParent(parent, worldPositionStays);
			obj.SetActive(true);
			// Only BaseObj components on the copy's root object get Spawned, not those on its
			// children.
			foreach (BaseObj baseObj in obj.GetComponents<BaseObj>())
			{
				baseObj.Spawned();
			}
			return obj;
		}

		/// <summary>Makes ready as many copies as the script's PreSpawn asks for.</summary>
		public static void PreSpawn<T>() where T : BaseObj
		{
			Fill(typeof(T).Name, Resources.Load<T>(typeof(T).Name).gameObject);
		}

		public static void PreSpawn(string resName)
		{
			Fill(resName, Resources.Load<GameObject>(resName));
		}

		public static void PreSpawn(GameObject prefab)
		{
			Fill(PrefabKey(prefab), prefab);
		}

		private static void Fill(string key, GameObject prefab)
		{
			BaseObj baseObj = prefab.GetComponent<BaseObj>();
			// A prefab without BaseObj gives 0, which still leaves an empty pool entry.
			int count = baseObj != null ? baseObj.PreSpawn : 0;
			Stack<GameObject> pool;
			if (!pools.TryGetValue(key, out pool))
			{
				pool = new Stack<GameObject>();
				pools[key] = pool;
			}
			// Tops the pool up only to count, and copies that are out do not count. With PreSpawn
			// 5 and 3 idle copies, 2 are built; after all 5 are taken, another Fill builds 5 more.
			while (pool.Count < count)
			{
				GameObject obj = Instantiate(prefab, poolRoot, false);
				// Turned off themselves, like copies back from Despawn, so every idle copy is in
				// the same state.
				obj.SetActive(false);
				pool.Push(obj);
			}
		}

		/// <summary>Whether the object came from a pool and can go back to it.</summary>
		public static bool CanDespawn(GameObject obj)
		{
			// False for a destroyed object and for one made without Take.
			return obj != null && spawned.ContainsKey(obj);
		}

		/// <summary>Gives the object back to its pool; releaseUntouched leaves it where it stands
		/// in the hierarchy, else it goes under the pool.</summary>
		public static void Despawn(GameObject obj, bool releaseUntouched = true)
		{
			string key;
			// A second Despawn of the same copy does nothing, since its entry is removed below.
			if (obj == null || !spawned.TryGetValue(obj, out key))
			{
				return;
			}
			spawned.Remove(obj);
			foreach (BaseObj baseObj in obj.GetComponents<BaseObj>())
			{
				// Despawned runs while the copy is still active, before it is turned off.
				baseObj.Despawned();
			}
			obj.SetActive(false);
			// By default the copy stays under its current parent, only inactive. If that parent is
			// destroyed, the copy goes with it, and Take later skips it as null.
			if (!releaseUntouched)
			{
				obj.transform.SetParent(poolRoot, false);
			}
			Stack<GameObject> pool;
			// A key spawned without PreSpawn first gets its pool here.
			if (!pools.TryGetValue(key, out pool))
			{
				pool = new Stack<GameObject>();
				pools[key] = pool;
			}
			pool.Push(obj);
		}

		public static Coroutine WaitTime(float seconds, Action action)
		{
			// Scaled game time, measured on the Boot instance, so it needs Awake to have run.
			return Instance.StartCoroutine(Wait(new WaitForSeconds(seconds), 1, action));
		}

		public static Coroutine WaitFrames(int frames, Action action)
		{
			// With 0 frames the loop never yields, and the action runs at once inside
			// StartCoroutine. With 2, it runs after two frames.
			return Instance.StartCoroutine(Wait(null, frames, action));
		}

		private static IEnumerator Wait(object instruction, int times, Action action)
		{
			for (int i = 0; i < times; i++)
			{
				yield return instruction;
			}
			action();
		}

		public static void CameraSetTarget(Transform target, ICameraConfig config)
		{
			// CommonCamera is set only once Start has run.
			CommonCamera.SetTarget(target, config);
		}

		public static void CreateGameMode(GameMode mode)
		{
			GameModeHandler.Set(mode);
		}
	}
}
