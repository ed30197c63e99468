// Stand-in for Photon PUN's client (players, rooms, custom properties) with an in-process server: one client.
using System.Collections.Generic;

public class PhotonPlayer
{
	internal int ID = -1; // actor number in the current room
	public string name { get; set; } = "";
	public string NickName { get => name; set => name = value; }
	public bool isLocal => this == PhotonNetwork.player;
	public ExitGames.Client.Photon.Hashtable customProperties { get; } = new ExitGames.Client.Photon.Hashtable();
	public void SetCustomProperties(ExitGames.Client.Photon.Hashtable props) => customProperties.Merge(props);
}

public class Room
{
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal Room(string name) { this.name = name; }
	public string name { get; }
	public bool open { get; set; } = true;
	public int playerCount => players.Count;
	public ExitGames.Client.Photon.Hashtable customProperties { get; } = new ExitGames.Client.Photon.Hashtable();
	public void SetCustomProperties(ExitGames.Client.Photon.Hashtable props) => customProperties.Merge(props);
}

namespace ExitGames.Client.Photon
{
	// Photon's Hashtable: a missing key reads as null.
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get => TryGetValue(key, out object v) ? v : null;
			set => base[key] = value;
		}

		// Setting properties merges them at once; a null value removes the key.
		internal void Merge(Hashtable props)
		{
			foreach (KeyValuePair<object, object> kv in props)
				if (kv.Value == null) Remove(kv.Key);
				else base[kv.Key] = kv.Value;
		}
	}
}
