// Stand-in for Photon PUN's client (PhotonNetwork) with an in-process server: one client, rooms held in a static list.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PhotonNetwork
{
	enum State { Disconnected, Connecting, Ready, Busy }
	static State state;
	static bool offline;
	static int epoch, lastViewSub;
	static readonly List<GameObject> instantiated = new List<GameObject>();
	internal static Action<PhotonView> spawning; // set while Object.Instantiate runs, so the clone's views get their ids in Awake

	public static Dictionary<string, GameObject> PrefabCache = new Dictionary<string, GameObject>();
	public static readonly PhotonPlayer player = new PhotonPlayer();
	public static Room room { get; private set; }
	public static bool inRoom => room != null;
	public static bool connectedAndReady => state == State.Ready;
	/// <summary>
	/// Any client in a room counts as master here, while in PUN only one client of a room is
	/// master.
	/// </summary>
	public static bool isMasterClient => offline || room != null;
	/// <summary>
	/// This is local game time, not the server-synchronized clock that PUN gives.
	/// </summary>
	public static double time => Time.time;

	public static bool offlineMode
	{
		get => offline;
		set
		{
			if (value == offline) return;
			if (value && state != State.Disconnected) { Debug.LogError("Can't start OFFLINE mode while connected!"); return; }
			if (room != null) LeaveRoomNow();
			offline = value;
			epoch++;
			state = value ? State.Ready : State.Disconnected;
			if (!value) return;
			Console.WriteLine("[photon] offline mode: connected without a server");
			Engine.SendToAll("OnConnectedToMaster");
		}
	}

	// Online answers come back a frame later, as from a server; a disconnect drops the ones still on the way.
	static void Later(Action answer)
	{
		int e = epoch;
		Engine.NextFrame(() => { if (e == epoch) answer(); });
	}

	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (state != State.Disconnected) { Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while disconnected. State: " + state); return false; }
		state = State.Connecting;
		Console.WriteLine("[photon] connecting to the in-process server, game version " + gameVersion);
		Later(() => { state = State.Ready; Engine.SendToAll("OnConnectedToMaster"); });
		return true;
	}

	static bool CanJoin(string op)
	{
		if (state == State.Ready && room == null) return true;
		Debug.LogError(op + " failed. Client is not on the master server or not ready. State: " + state);
		return false;
	}

	public static bool JoinRandomRoom()
	{
		if (!CanJoin("JoinRandomRoom")) return false;
		if (offline) { Enter(new Room("offline room"), false); return true; }
		state = State.Busy;
		Later(() =>
		{
			state = State.Ready;
			Room r = PhotonServer.FindOpenRoom();
			// Any open room is joined whatever its player count, with no check for a full room as
			// PUN has.
			if (r != null) Enter(r, false);
			else { Console.WriteLine("[photon] no open room to join"); Engine.SendToAll("OnPhotonRandomJoinFailed", (object)new object[] { (short)32760, "No match found" }); }
		});
		return true;
	}

	public static bool CreateRoom(string roomName)
	{
		if (!CanJoin("CreateRoom")) return false;
		if (offline) { Enter(new Room(roomName ?? "offline room"), true); return true; }
		state = State.Busy;
		Later(() => { state = State.Ready; Enter(PhotonServer.CreateRoom(roomName), true); });
		return true;
	}

	static void Enter(Room r, bool created)
	{
		room = r;
		r.players.Add(player);
		player.ID = r.players.Count; // actor number in the room
		lastViewSub = 0;
		Console.WriteLine("[photon] " + (created ? "created room " : "joined room ") + r.name);
		Engine.SendToAll("OnJoinedRoom");
	}

	static void LeaveRoomNow()
	{
		DestroyPlayerObjects(player);
		Console.WriteLine("[photon] left room " + room.name);
		PhotonServer.Leave(room, player);
		room = null;
		player.ID = -1;
	}

	public static bool LeaveRoom()
	{
		if (room == null) { Debug.LogWarning("PhotonNetwork.room is null. You don't have to call LeaveRoom() when you're not in one."); return false; }
		LeaveRoomNow();
		if (offline) return true;
		// Online, the client goes back from the room to the master server.
		state = State.Busy;
		Later(() => { state = State.Ready; Engine.SendToAll("OnConnectedToMaster"); });
		return true;
	}

	public static void Disconnect()
	{
		if (state == State.Disconnected) return;
		if (room != null) LeaveRoomNow();
		offline = false;
		state = State.Disconnected;
		epoch++;
		Console.WriteLine("[photon] disconnected");
		Engine.SendToAll("OnDisconnectedFromPhoton");
	}

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data = null)
	{
		if (room == null) { Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room."); return null; }
		if (!PrefabCache.TryGetValue(prefabName, out GameObject prefab)) prefab = Resources.Load<GameObject>(prefabName);
		if (prefab == null) { Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the prefab is in a Resources folder."); return null; }
		spawning = v => Own(v, data);
		GameObject go;
		try { go = UnityEngine.Object.Instantiate(prefab, position, rotation); }
		finally { spawning = null; }
		foreach (PhotonView v in go.GetComponentsInChildren<PhotonView>(true))
			if (v.viewID == 0) Own(v, data);
		instantiated.Add(go);
		return go;
	}

	static void Own(PhotonView v, object[] data)
	{
		v.viewID = player.ID * 1000 + ++lastViewSub;
		v.owner = player;
		v.instantiationData = data;
	}

	public static void Destroy(PhotonView view) => Destroy(view.gameObject);

	public static void Destroy(GameObject go)
	{
		instantiated.Remove(go);
		UnityEngine.Object.Destroy(go);
	}

	// Every networked object here belongs to the local player.
	public static void DestroyPlayerObjects(PhotonPlayer owner)
	{
		// The owner argument is ignored and every tracked object is destroyed, whereas PUN
		// destroys only the objects of the given player.
		foreach (GameObject go in instantiated)
			if (go) UnityEngine.Object.Destroy(go);
		instantiated.Clear();
	}

	// Round trip of one request to the in-process server, in whole milliseconds.
	public static int GetPing()
	{
		if (offline || state == State.Disconnected || state == State.Connecting) return 0;
		long start = System.Diagnostics.Stopwatch.GetTimestamp();
		PhotonServer.Ping();
		return Math.Max(1, (int)Math.Ceiling(System.Diagnostics.Stopwatch.GetElapsedTime(start).TotalMilliseconds));
	}
}

// The server side: its rooms, in this process. An empty room is closed, as Photon's cloud does.
static class PhotonServer
{
	static readonly List<Room> rooms = new List<Room>();
	static int made;

	internal static double Ping() => Time.time;
	internal static Room FindOpenRoom() => rooms.Find(r => r.open);

	internal static Room CreateRoom(string name)
	{
		Room r = new Room(name ?? "room-" + ++made);
		rooms.Add(r);
		return r;
	}

	internal static void Leave(Room r, PhotonPlayer p)
	{
		r.players.Remove(p);
		// A room that empties disappears, so a later JoinRandomRoom cannot find it and fails
		// unless another room is open.
		if (r.players.Count == 0) rooms.Remove(r);
	}
}
