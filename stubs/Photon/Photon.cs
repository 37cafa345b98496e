// Replacement of the Photon PUN client API over an in-process stand-in of the game server. Answers
// go out at a later frame, by message to every active MonoBehaviour, as PUN's callbacks do. The
// server side (PhotonServer) lets the host play the other players.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
        public Hashtable() { }
        public Hashtable(IDictionary<object, object> from) : base(from) { }
        public new object this[object key]
        {
            get { object v; return TryGetValue(key, out v) ? v : null; }
            set { base[key] = value; }
        }
    }
}

public enum ConnectionState { Disconnected, Connecting, Connected }
public enum PhotonTargets { All, AllBuffered, AllViaServer }
public enum CloudRegionCode { none }

public static class PhotonHandler
{
    public static CloudRegionCode BestRegionCodeInPreferences { get; set; }
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public class RoomOptions { public int maxPlayers; }
public class PhotonMessageInfo { public PhotonPlayer sender; }
public class PhotonStream { }

public class PhotonPlayer
{
    public string name = string.Empty;
    public int ID;
    public bool isLocal;
    public Hashtable customProperties = new Hashtable();

    /// <summary>Merges a copy, so the very table that customProperties returned may be handed in.</summary>
    public void SetCustomProperties(Hashtable properties)
    {
        // Keys set to null are stored with a null value, and no properties-changed message is
        // broadcast; PUN drops null-valued keys and announces the change by callback.
        foreach (KeyValuePair<object, object> p in new Hashtable(properties)) customProperties[p.Key] = p.Value;
    }

    public PhotonPlayer Get(int id) { return PhotonNetwork.playerList.FirstOrDefault(p => p.ID == id); }
}

public class Room
{
    public string name;
    public bool open = true, visible = true;
    public int maxPlayers;
    public Hashtable customProperties = new Hashtable();
    internal List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal int lastId;

    public void SetCustomProperties(Hashtable properties)
    {
        foreach (KeyValuePair<object, object> p in new Hashtable(properties)) customProperties[p.Key] = p.Value;
    }

    internal void Enter(PhotonPlayer p)
    {
        p.ID = ++lastId;
        players.Add(p);
    }
}

public class PhotonView : MonoBehaviour
{
    public PhotonPlayer owner;

    /// <summary>
    /// Only the components of this one view run the method; in PUN the same view on every player's
    /// client receives the call.
    /// </summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (target == PhotonTargets.AllViaServer)
            Engine.Later(() => Receive(methodName, parameters));
        else
            Receive(methodName, parameters);
    }

    internal static MethodInfo RpcMethod(MonoBehaviour b, string methodName)
    {
        return b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .FirstOrDefault(m => m.Name == methodName && m.IsDefined(typeof(PunRPC), true));
    }

    internal bool Receive(string methodName, object[] parameters)
    {
        if (!this) return false;
        foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
        {
            MethodInfo m = RpcMethod(b, methodName);
            if (m == null) continue;
            try { m.Invoke(b, parameters); }
            catch (TargetInvocationException e) { Console.WriteLine("Exception in RPC " + methodName + ": " + e.InnerException); }
            return true;
        }
        return false;
    }
}

public static class PhotonNetwork
{
    public static PhotonPlayer player = new PhotonPlayer { isLocal = true };
    public static ConnectionState connectionState;
    public static Room room;
    internal static List<Room> rooms = new List<Room>();
    internal static List<KeyValuePair<GameObject, PhotonPlayer>> spawned = new List<KeyValuePair<GameObject, PhotonPlayer>>();

    public static bool connected { get { return connectionState == ConnectionState.Connected; } }
    public static bool isMasterClient { get { return room != null && room.players.Min(p => p.ID) == player.ID; } }
    public static PhotonPlayer[] playerList { get { return room == null ? new[] { player } : room.players.OrderBy(p => p.ID).ToArray(); } }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        connectionState = ConnectionState.Connecting;
        Engine.Later(() =>
        {
            connectionState = ConnectionState.Connected;
            Engine.Broadcast("OnJoinedLobby");
        });
        return true;
    }

    /// <summary>
    /// No region is pinged here; it connects exactly as ConnectUsingSettings does.
    /// </summary>
    public static bool ConnectToBestCloudServer(string gameVersion) { return ConnectUsingSettings(gameVersion); }

    public static void Disconnect()
    {
        if (connectionState == ConnectionState.Disconnected) return;
        Leave();
        connectionState = ConnectionState.Disconnected;
        Engine.Later(() => Engine.Broadcast("OnDisconnectedFromPhoton"));
    }

    static void Leave()
    {
        if (room == null) return;
        room.players.Remove(player);
        if (room.players.Count == 0) rooms.Remove(room);
        foreach (KeyValuePair<GameObject, PhotonPlayer> s in spawned) UnityEngine.Object.Destroy(s.Key);
        spawned.Clear();
        room = null;
    }

    static void Join(Room r)
    {
        room = r;
        r.Enter(player);
        Engine.Broadcast("OnJoinedRoom");
    }

    /// <summary>
    /// A room with maxPlayers 0 admits no one through this check, whereas in PUN 0 means no player
    /// limit.
    /// </summary>
    static bool Open(Room r) { return r.open && r.players.Count < r.maxPlayers; }

    /// <summary>
    /// The attempt is queued for the next frame even when not connected, and only the return value
    /// reports that state; PUN refuses the call outright and tries nothing. JoinRoom and CreateRoom
    /// below behave the same way.
    /// </summary>
    public static bool JoinRandomRoom()
    {
        Engine.Later(() =>
        {
            Room r = rooms.FirstOrDefault(x => x.visible && Open(x));
            if (r != null) Join(r);
            else Engine.Broadcast("OnPhotonRandomJoinFailed", new object[] { (short)32760, "No match found" });
        });
        return connected;
    }

    public static bool JoinRoom(string roomName)
    {
        Engine.Later(() =>
        {
            Room r = rooms.FirstOrDefault(x => x.name == roomName);
            if (r != null && Open(r)) Join(r);
            else Engine.Broadcast("OnPhotonJoinRoomFailed", new object[] { (short)32758, r == null ? "Game does not exist" : "Game closed or full" });
        });
        return connected;
    }

    /// <summary>
    /// propsToListInLobby is ignored here; in PUN it names the room properties that are shown in
    /// the lobby's room list.
    /// </summary>
    public static bool CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers, Hashtable customRoomProperties, string[] propsToListInLobby)
    {
        Engine.Later(() =>
        {
            string n = string.IsNullOrEmpty(roomName) ? Guid.NewGuid().ToString() : roomName;
            if (rooms.Any(x => x.name == n)) { Engine.Broadcast("OnPhotonCreateRoomFailed"); return; }
            Room r = new Room { name = n, visible = isVisible, open = isOpen, maxPlayers = maxPlayers, customProperties = new Hashtable(customRoomProperties) };
            rooms.Add(r);
            Join(r);
        });
        return connected;
    }

    public static bool LeaveRoom()
    {
        Engine.Later(() =>
        {
            Leave();
            Engine.Broadcast("OnLeftRoom");
            Engine.Broadcast("OnJoinedLobby");
        });
        return room != null;
    }

    public static void SetPlayerCustomProperties(Hashtable properties) { player.SetCustomProperties(properties); }

    /// <summary>Buffered RPCs are replayed only to players who join later, and the other players here run no
    /// game code, so the server keeps none to remove.</summary>
    public static void RemoveRPCs(PhotonPlayer p) { }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
    {
        // The group argument is ignored here; PUN uses it as the new object's interest group.
        return Spawn(player, prefabName, position, rotation);
    }

    internal static GameObject Spawn(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation)
    {
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefabName), position, rotation);
        go.GetComponent<PhotonView>().owner = owner;
        spawned.Add(new KeyValuePair<GameObject, PhotonPlayer>(go, owner));
        go.SendMessage("OnPhotonInstantiate", new PhotonMessageInfo { sender = owner });
        return go;
    }

    public static void Destroy(GameObject go)
    {
        spawned.RemoveAll(s => s.Key == go);
        UnityEngine.Object.Destroy(go);
    }
}

/// <summary>The server side, for the host: the other players and what they do.</summary>
public static class PhotonServer
{
    static Dictionary<string, PhotonPlayer> others = new Dictionary<string, PhotonPlayer>();

    public static void CreateRoom(string roomName, string playerName, Hashtable roomProperties)
    {
        Room r = new Room { name = roomName, maxPlayers = 4, customProperties = roomProperties };
        PhotonNetwork.rooms.Add(r);
        r.Enter(Player(playerName, new Hashtable()));
    }

    static PhotonPlayer Player(string playerName, Hashtable properties)
    {
        PhotonPlayer p = new PhotonPlayer { name = playerName };
        p.SetCustomProperties(properties);
        others[playerName] = p;
        return p;
    }

    /// <summary>Another player joins the local player's room; its ID, or 0 when there is none open with a seat.</summary>
    public static int Join(string playerName, Hashtable properties)
    {
        Room r = PhotonNetwork.room;
        if (r == null || !r.open || r.players.Count >= r.maxPlayers) return 0;
        PhotonPlayer p = Player(playerName, properties);
        r.Enter(p);
        Engine.Later(() => Engine.Broadcast("OnPhotonPlayerConnected", p));
        return p.ID;
    }

    public static bool Set(string playerName, Hashtable properties)
    {
        if (!others.ContainsKey(playerName)) return false;
        others[playerName].SetCustomProperties(properties);
        return true;
    }

    /// <summary>An RPC from another player reaches the views that have that method.</summary>
    public static void Rpc(string playerName, string method, object[] parameters)
    {
        Engine.Later(() =>
        {
            foreach (PhotonView v in UnityEngine.Object.FindObjectsOfType<PhotonView>())
                if (v.Receive(method, parameters)) return;
        });
    }

    public static bool Spawn(string playerName, string prefabName)
    {
        if (!others.ContainsKey(playerName)) return false;
        Engine.Later(() => PhotonNetwork.Spawn(others[playerName], prefabName, Vector3.zero, Quaternion.identity));
        return true;
    }

    public static bool Leave(string playerName)
    {
        PhotonPlayer p;
        if (!others.TryGetValue(playerName, out p)) return false;
        others.Remove(playerName);
        bool mine = PhotonNetwork.room != null && PhotonNetwork.room.players.Contains(p);
        foreach (Room r in PhotonNetwork.rooms.ToArray())
            if (r.players.Remove(p) && r.players.Count == 0) PhotonNetwork.rooms.Remove(r);
        foreach (KeyValuePair<GameObject, PhotonPlayer> s in PhotonNetwork.spawned.Where(s => s.Value == p).ToArray()) PhotonNetwork.Destroy(s.Key);
        if (mine) Engine.Later(() => Engine.Broadcast("OnPhotonPlayerDisconnected", p));
        return true;
    }
}
