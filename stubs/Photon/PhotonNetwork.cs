// Stand-in for Photon PUN (classic API): PhotonNetwork offline on this machine (no server is contacted, this player is the master client), its room, players and property tables.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using UnityEngine;

namespace ExitGames.Client.Photon
{
	/// <summary>Photon's property table: a dictionary whose indexer gives null for a missing key.</summary>
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get
			{
				object value;
				return key != null && TryGetValue(key, out value) ? value : null;
			}
			set { base[key] = value; }
		}
	}
}

public enum PhotonTargets
{
	All,
	Others,
	MasterClient,
	AllBuffered,
	OthersBuffered,
	AllViaServer,
	AllBufferedViaServer
}

public class RoomOptions
{
	public byte MaxPlayers;

	public bool IsOpen = true;

	public bool IsVisible = true;

	public Hashtable CustomRoomProperties;
}

/// <summary>The lobby a room is listed in; offline there is only the default one.</summary>
public class TypedLobby
{
	public static readonly TypedLobby Default = new TypedLobby();
}

public class Room
{
	internal Room(string roomName, RoomOptions options)
	{
		name = roomName;
		MaxPlayers = options != null ? options.MaxPlayers : 0;
		IsOpen = options == null || options.IsOpen;
		IsVisible = options == null || options.IsVisible;
		CustomProperties = new Hashtable();
		if (options != null && options.CustomRoomProperties != null)
		{
			foreach (KeyValuePair<object, object> pair in options.CustomRoomProperties)
			{
				CustomProperties[pair.Key] = pair.Value;
			}
		}
	}

	public string name { get; private set; }

	public int playerCount
	{
		get { return PhotonNetwork.room == this ? PhotonNetwork.playerList.Length : 0; }
	}

	public int MaxPlayers { get; set; }

	public bool IsOpen { get; set; }

	public bool IsVisible { get; set; }

	public Hashtable CustomProperties { get; private set; }
}

public class PhotonPlayer
{
	internal PhotonPlayer(int id, bool isLocal)
	{
		ID = id;
		IsLocal = isLocal;
		NickName = string.Empty;
		CustomProperties = new Hashtable();
	}

	public int ID { get; private set; }

	public string NickName { get; set; }

	public bool IsLocal { get; private set; }

	public bool IsMasterClient
	{
		get { return IsLocal && PhotonNetwork.isMasterClient; }
	}

	public Hashtable CustomProperties { get; private set; }

	/// <summary>Merges the given properties (a null value removes its key); in a room every script hears of it.</summary>
	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		if (propertiesToSet == null)
		{
			return;
		}
		Hashtable changed = new Hashtable();
		foreach (KeyValuePair<object, object> pair in propertiesToSet)
		{
			if (pair.Value == null)
			{
				CustomProperties.Remove(pair.Key);
			}
			else
			{
				CustomProperties[pair.Key] = pair.Value;
			}
			changed[pair.Key] = pair.Value;
		}
		if (PhotonNetwork.inRoom)
		{
			PhotonNetwork.Callback("OnPhotonPlayerPropertiesChanged", new object[] { this, changed });
		}
	}

	public override string ToString()
	{
		return "#" + ID + " '" + NickName + "'";
	}
}

/// <summary>The client's view bookkeeping, as far as the scripts reach into it.</summary>
public class NetworkingPeer
{
	internal NetworkingPeer()
	{
	}

	public PhotonView GetPhotonView(int viewID)
	{
		return PhotonView.Find(viewID);
	}

	/// <summary>Forgets the view on this client only; its id stays taken until UnAllocateViewID.</summary>
	public void LocalCleanPhotonView(PhotonView view)
	{
		if (!ReferenceEquals(view, null))
		{
			PhotonNetwork.Unregister(view, view.viewID);
		}
	}
}

public static class PhotonNetwork
{
	/// <summary>View ids per owner: scene views take 1..999, the player with ID n takes n*1000+1 ...</summary>
	internal const int MaxViewIds = 1000;

	private const string DefaultRoomName = "OfflineRoom";

	private static readonly PhotonPlayer localPlayer = new PhotonPlayer(1, true);

	private static readonly Dictionary<int, PhotonView> views = new Dictionary<int, PhotonView>();

	private static readonly HashSet<int> allocated = new HashSet<int>();

	private static readonly Dictionary<int, List<BufferedRpc>> buffered = new Dictionary<int, List<BufferedRpc>>();

	private static readonly List<PhotonView> awaitingReplay = new List<PhotonView>();

	private static readonly Dictionary<(Type, string), MethodInfo[]> rpcMethods = new Dictionary<(Type, string), MethodInfo[]>();

	private static bool offline;

	private static Room currentRoom;

	private static int lastSceneId;

	private static int lastPlayerId;

	public static readonly NetworkingPeer networkingPeer = new NetworkingPeer();

	/// <summary>When set, Instantiate and Destroy go through it instead of Resources and Object.</summary>
	public static IPunPrefabPool prefabPool;

	/// <summary>Turning it on "connects" at once (OnConnectedToMaster); off drops the room quietly.</summary>
	public static bool offlineMode
	{
		get { return offline; }
		set
		{
			if (value == offline)
			{
				return;
			}
			offline = value;
			if (value)
			{
				Callback("OnConnectedToMaster");
			}
			else
			{
				ClearRoom();
			}
		}
	}

	public static bool connected
	{
		get { return offline; }
	}

	public static bool inRoom
	{
		get { return currentRoom != null; }
	}

	public static Room room
	{
		get { return currentRoom; }
	}

	public static PhotonPlayer player
	{
		get { return localPlayer; }
	}

	public static PhotonPlayer[] playerList
	{
		get { return inRoom ? new[] { localPlayer } : new PhotonPlayer[0]; }
	}

	public static PhotonPlayer[] otherPlayers
	{
		get { return new PhotonPlayer[0]; }
	}

	/// <summary>This machine is alone, so it is always the master client.</summary>
	public static bool isMasterClient
	{
		get { return true; }
	}

	/// <summary>The shared clock: the engine's game time.</summary>
	public static double time
	{
		get { return Time.time; }
	}

	// ---- rooms ----

	public static bool CreateRoom(string roomName)
	{
		return CreateRoom(roomName, null, null);
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!CanEnterRoom("CreateRoom"))
		{
			return false;
		}
		EnterRoom(roomName, roomOptions);
		return true;
	}

	public static bool JoinRandomRoom()
	{
		return JoinRandomRoom(null, 0);
	}

	/// <summary>Offline there is no room to find, so a room with the expected properties is made here.</summary>
	public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
	{
		if (!CanEnterRoom("JoinRandomRoom"))
		{
			return false;
		}
		EnterRoom(null, new RoomOptions { MaxPlayers = expectedMaxPlayers, CustomRoomProperties = expectedCustomRoomProperties });
		return true;
	}

	public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!CanEnterRoom("JoinOrCreateRoom"))
		{
			return false;
		}
		EnterRoom(roomName, roomOptions);
		return true;
	}

	/// <summary>Leaves the room: its buffered RPCs are gone; the objects stay for the game to put away.</summary>
	public static bool LeaveRoom()
	{
		if (!inRoom)
		{
			Debug.LogError("PhotonNetwork.LeaveRoom() failed: not in a room.");
			return false;
		}
		ClearRoom();
		Callback("OnLeftRoom");
		return true;
	}

	public static void Disconnect()
	{
		if (!offline)
		{
			return;
		}
		if (inRoom)
		{
			ClearRoom();
			Callback("OnLeftRoom");
		}
		offline = false;
		Callback("OnDisconnectedFromPhoton");
	}

	/// <summary>Only this player is in the room, and it is already the master.</summary>
	public static bool SetMasterClient(PhotonPlayer masterClientPlayer)
	{
		return inRoom && masterClientPlayer == localPlayer;
	}

	private static bool CanEnterRoom(string operation)
	{
		if (!offline)
		{
			Debug.LogError(operation + " failed: not connected. This client never contacts a server: set PhotonNetwork.offlineMode = true first.");
			return false;
		}
		if (inRoom)
		{
			Debug.LogError(operation + " failed: already in room '" + currentRoom.name + "'.");
			return false;
		}
		return true;
	}

	private static void EnterRoom(string roomName, RoomOptions options)
	{
		currentRoom = new Room(string.IsNullOrEmpty(roomName) ? DefaultRoomName : roomName, options);
		Hook();
		Callback("OnCreatedRoom");
		Callback("OnJoinedRoom");
	}

	private static void ClearRoom()
	{
		currentRoom = null;
		buffered.Clear();
		awaitingReplay.Clear();
	}

	/// <summary>Sends a network callback to every live script that has it, as the library sends its messages.</summary>
	internal static void Callback(string message, object argument = null)
	{
		foreach (UnityEngine.MonoBehaviour behaviour in UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.MonoBehaviour)).Cast<UnityEngine.MonoBehaviour>().ToList())
		{
			if (behaviour != null)
			{
				behaviour.Send(message, argument);
			}
		}
	}

	internal static PhotonPlayer FindPlayer(int id)
	{
		return id == localPlayer.ID ? localPlayer : null;
	}

	// ---- objects ----

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
	{
		return Instantiate(prefabName, position, rotation, group, null);
	}

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
	{
		return InstantiateFor(localPlayer.ID, prefabName, position, rotation, data);
	}

	/// <summary>An object of the room rather than of a player: its views have owner 0, which the master client controls.</summary>
	public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
	{
		return InstantiateFor(0, prefabName, position, rotation, data);
	}

	private static GameObject InstantiateFor(int owner, string prefabName, Vector3 position, Quaternion rotation, object[] data)
	{
		if (!inRoom)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room.");
			return null;
		}
		GameObject go;
		if (prefabPool != null)
		{
			go = prefabPool.Instantiate(prefabName, position, rotation);
		}
		else
		{
			GameObject prefab = Resources.Load<GameObject>(prefabName);
			go = prefab != null ? UnityEngine.Object.Instantiate(prefab, position, rotation) : null;
		}
		if (go == null)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". It could not be made.");
			return null;
		}
		PhotonView[] found = go.GetComponentsInChildren<PhotonView>(true);
		if (found.Length == 0)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Prefab must have a PhotonView component.");
			PutAway(go);
			return null;
		}
		foreach (PhotonView view in found)
		{
			view.ownerIdValue = owner;
			view.instantiationData = data;
			view.viewID = AllocateViewID(owner);
		}
		PhotonMessageInfo info = new PhotonMessageInfo(localPlayer, time, go.GetComponent<PhotonView>() ?? found[0]);
		foreach (UnityEngine.MonoBehaviour behaviour in go.GetComponents<UnityEngine.MonoBehaviour>())
		{
			behaviour.Send("OnPhotonInstantiate", info);
		}
		return go;
	}

	public static void Destroy(PhotonView targetView)
	{
		if (targetView == null)
		{
			Debug.LogError("PhotonNetwork.Destroy(targetView) failed: the view is null or destroyed.");
			return;
		}
		DestroyObject(targetView.gameObject);
	}

	public static void Destroy(GameObject targetGo)
	{
		if (targetGo == null || targetGo.GetComponent<PhotonView>() == null)
		{
			Debug.LogError("PhotonNetwork.Destroy(targetGo) failed: the object is null, destroyed or has no PhotonView.");
			return;
		}
		DestroyObject(targetGo);
	}

	/// <summary>Puts the object away and frees its views' ids with their buffered RPCs.</summary>
	private static void DestroyObject(GameObject go)
	{
		PhotonView[] found = go.GetComponentsInChildren<PhotonView>(true);
		PutAway(go);
		foreach (PhotonView view in found)
		{
			int id = view.viewID;
			Unregister(view, id);
			allocated.Remove(id);
			buffered.Remove(id);
		}
	}

	private static void PutAway(GameObject go)
	{
		if (prefabPool != null)
		{
			prefabPool.Destroy(go);
		}
		else
		{
			UnityEngine.Object.Destroy(go);
		}
	}

	// ---- view ids ----

	public static int AllocateSceneViewID()
	{
		return AllocateViewID(0);
	}

	/// <summary>Frees the id for a later allocation; its buffered RPCs go with it.</summary>
	public static void UnAllocateViewID(int viewID)
	{
		allocated.Remove(viewID);
		buffered.Remove(viewID);
	}

	/// <summary>Counts up in the owner's range, wrapping round, past every id still taken.</summary>
	private static int AllocateViewID(int owner)
	{
		int last = owner == 0 ? lastSceneId : lastPlayerId;
		for (int step = 1; step < MaxViewIds; step++)
		{
			int n = (last + step - 1) % (MaxViewIds - 1) + 1;
			int id = owner * MaxViewIds + n;
			if (!IsTaken(id))
			{
				allocated.Add(id);
				if (owner == 0)
				{
					lastSceneId = n;
				}
				else
				{
					lastPlayerId = n;
				}
				return id;
			}
		}
		throw new InvalidOperationException("No free view id left for owner " + owner + ".");
	}

	private static bool IsTaken(int id)
	{
		PhotonView view;
		return allocated.Contains(id) || buffered.ContainsKey(id) || (views.TryGetValue(id, out view) && view != null);
	}

	internal static PhotonView FindView(int viewID)
	{
		PhotonView view;
		if (!views.TryGetValue(viewID, out view))
		{
			return null;
		}
		if (view == null)
		{
			views.Remove(viewID);
			return null;
		}
		return view;
	}

	internal static void Register(PhotonView view)
	{
		int id = view.viewID;
		PhotonView held;
		if (views.TryGetValue(id, out held) && held != null && !ReferenceEquals(held, view))
		{
			Debug.LogWarning("PhotonView ID duplicate found: " + id + ". " + view.gameObject.name + " takes it over from " + held.gameObject.name + ".");
		}
		views[id] = view;
		if (buffered.ContainsKey(id) && !awaitingReplay.Contains(view))
		{
			awaitingReplay.Add(view);
		}
		Hook();
	}

	internal static void Unregister(PhotonView view, int id)
	{
		PhotonView held;
		if (views.TryGetValue(id, out held) && ReferenceEquals(held, view))
		{
			views.Remove(id);
		}
		awaitingReplay.Remove(view);
	}

	/// <summary>A view that is gone without PhotonNetwork.Destroy frees its id; its buffered RPCs stay with the room.</summary>
	internal static void Forget(PhotonView view)
	{
		int id = view.viewID;
		PhotonView held;
		if (views.TryGetValue(id, out held) && ReferenceEquals(held, view))
		{
			views.Remove(id);
			allocated.Remove(id);
		}
		awaitingReplay.Remove(view);
	}

	// ---- RPCs ----

	/// <summary>
	/// Runs the call here at once when this machine is among the targets (all but Others and
	/// OthersBuffered: there is no other player); calls buffered for everyone are kept with the
	/// room and replayed on a view that takes this id later.
	/// </summary>
	internal static void Rpc(PhotonView view, string methodName, PhotonTargets target, object[] parameters)
	{
		if (view == null)
		{
			Debug.LogError("RPC " + methodName + " failed: the PhotonView is destroyed.");
			return;
		}
		if (parameters == null)
		{
			parameters = new object[0];
		}
		if (inRoom && view.viewID != 0 && (target == PhotonTargets.AllBuffered || target == PhotonTargets.AllBufferedViaServer))
		{
			BufferedRpc call = new BufferedRpc { method = methodName, parameters = parameters };
			call.reached.Add(view);
			List<BufferedRpc> calls;
			if (!buffered.TryGetValue(view.viewID, out calls))
			{
				calls = new List<BufferedRpc>();
				buffered[view.viewID] = calls;
			}
			calls.Add(call);
		}
		if (target != PhotonTargets.Others && target != PhotonTargets.OthersBuffered)
		{
			ExecuteRpc(view, methodName, parameters);
		}
	}

	/// <summary>Calls the [PunRPC] method of that name on each script of the view's object, with the message info last if it asks for it.</summary>
	private static void ExecuteRpc(PhotonView view, string methodName, object[] parameters)
	{
		PhotonMessageInfo info = new PhotonMessageInfo(localPlayer, time, view);
		bool found = false;
		foreach (UnityEngine.MonoBehaviour behaviour in view.GetComponents<UnityEngine.MonoBehaviour>())
		{
			MethodInfo[] candidates = RpcMethods(behaviour.GetType(), methodName);
			if (candidates.Length == 0)
			{
				continue;
			}
			found = true;
			MethodInfo method = candidates.FirstOrDefault(m => Fits(m, parameters));
			if (method == null)
			{
				Debug.LogError("PhotonView with ID " + view.viewID + ": RPC method '" + methodName + "' of " + behaviour.GetType().Name
					+ " does not take (" + string.Join(", ", parameters.Select(p => p == null ? "null" : p.GetType().Name)) + ").");
				continue;
			}
			object[] arguments = method.GetParameters().Length == parameters.Length ? parameters : parameters.Concat(new object[] { info }).ToArray();
			try
			{
				method.Invoke(behaviour, arguments);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}
		if (!found)
		{
			Debug.LogError("PhotonView with ID " + view.viewID + " on " + view.gameObject.name + ": no [PunRPC] method '" + methodName + "' found.");
		}
	}

	private static MethodInfo[] RpcMethods(Type type, string methodName)
	{
		MethodInfo[] methods;
		if (!rpcMethods.TryGetValue((type, methodName), out methods))
		{
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
			{
				list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == methodName && Attribute.IsDefined(m, typeof(PunRPC), true)));
			}
			methods = list.ToArray();
			rpcMethods[(type, methodName)] = methods;
		}
		return methods;
	}

	private static bool Fits(MethodInfo method, object[] parameters)
	{
		ParameterInfo[] declared = method.GetParameters();
		bool takesInfo = declared.Length == parameters.Length + 1 && declared[declared.Length - 1].ParameterType == typeof(PhotonMessageInfo);
		if (declared.Length != parameters.Length && !takesInfo)
		{
			return false;
		}
		for (int i = 0; i < parameters.Length; i++)
		{
			Type type = declared[i].ParameterType;
			if (parameters[i] == null ? type.IsValueType && Nullable.GetUnderlyingType(type) == null : !type.IsInstanceOfType(parameters[i]))
			{
				return false;
			}
		}
		return true;
	}

	private class BufferedRpc
	{
		public string method;
		public object[] parameters;
		public readonly List<PhotonView> reached = new List<PhotonView>();
	}

	// ---- the network tick ----

	private static void Hook()
	{
		EnginePlayer.AfterUpdate -= Tick;
		EnginePlayer.AfterUpdate += Tick;
	}

	/// <summary>Once a frame: buffered calls reach views that took their id since, then each of my views writes its observed state.</summary>
	private static void Tick()
	{
		ReplayBuffered();
		if (!inRoom)
		{
			return;
		}
		foreach (KeyValuePair<int, PhotonView> pair in views.OrderBy(p => p.Key).ToList())
		{
			PhotonView view = pair.Value;
			if (view == null)
			{
				views.Remove(pair.Key);
				continue;
			}
			if (!view.gameObject.activeInHierarchy || !view.isMine)
			{
				continue;
			}
			PhotonStream stream = new PhotonStream(true, null);
			PhotonMessageInfo info = new PhotonMessageInfo(localPlayer, time, view);
			foreach (IPunObservable observed in view.GetComponents<IPunObservable>())
			{
				Behaviour behaviour = observed as Behaviour;
				if (behaviour != null && !behaviour.enabled)
				{
					continue;
				}
				try
				{
					observed.OnPhotonSerializeView(stream, info);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}
	}

	private static void ReplayBuffered()
	{
		List<PhotonView> due = awaitingReplay.ToList();
		awaitingReplay.Clear();
		foreach (PhotonView view in due)
		{
			List<BufferedRpc> calls;
			if (view == null || !buffered.TryGetValue(view.viewID, out calls) || FindView(view.viewID) != view)
			{
				continue;
			}
			foreach (BufferedRpc call in calls.ToList())
			{
				if (call.reached.Any(v => ReferenceEquals(v, view)))
				{
					continue;
				}
				call.reached.Add(view);
				ExecuteRpc(view, call.method, call.parameters);
			}
		}
	}
}
