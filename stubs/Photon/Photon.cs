// Stand-in for Photon Unity Networking 1.x (no Photon cloud here): an in-process room server with this one
// client. Connecting joins the lobby; rooms live in memory; RPCs to targets that include this player run here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object> { }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }
}

public enum ConnectionState { Disconnected, Connecting, Connected, Disconnecting, InitializingApplication }

public enum PeerState { Uninitialized, PeerCreated, Connecting, Connected, JoinedLobby, Joined, Leaving, Disconnected }

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

[AttributeUsage(AttributeTargets.Method)]
public sealed class RPC : Attribute { }

public class PhotonPlayer
{
    public int ID { get; internal set; }
    public string name { get { return PhotonNetwork.playerName; } }
    public bool isMasterClient { get { return PhotonNetwork.isMasterClient; } }
}

public class PhotonMessageInfo
{
    public PhotonPlayer sender { get; internal set; }
    public double timestamp { get; internal set; }
}

public class PhotonStream
{
    public bool isWriting { get; internal set; }
    /// <summary>
    /// Serialize does nothing in this stub, so the value is left as it was whether writing or
    /// reading, while PUN writes it to the stream or reads it from the stream.
    /// </summary>
    public void Serialize(ref int value) { }
    public void Serialize(ref float value) { }
}

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}

public class RoomOptions
{
    public bool isOpen = true;
    public bool isVisible = true;
    public int maxPlayers;
    public Hashtable customRoomProperties;
    public string[] customRoomPropertiesForLobby;
}

public class Room
{
    public string name { get; internal set; }
    public int playerCount { get; internal set; }
    public int maxPlayers { get; internal set; }
    public bool open { get; set; } = true;
    public bool visible { get; set; } = true;
    internal Hashtable properties = new Hashtable();
}

public class ServerSettings
{
    public int ServerPort = 5055;
    public string AppID = "";
}

public static class PhotonNetwork
{
    static readonly List<Room> rooms = new List<Room>();
    static readonly List<GameObject> instantiated = new List<GameObject>();
    static PeerState peer = PeerState.PeerCreated;
    static int nextViewId = 1;

    public static ServerSettings PhotonServerSettings { get; } = new ServerSettings();
    public static string ServerAddress { get { return connected ? "127.0.0.1:" + PhotonServerSettings.ServerPort : ""; } }
    public static string playerName { get; set; } = "";
    public static PhotonPlayer player { get; } = new PhotonPlayer { ID = 1 };
    public static Room room { get; private set; }
    public static bool inRoom { get { return room != null; } }
    public static bool insideLobby { get { return peer == PeerState.JoinedLobby; } }
    public static bool connected { get { return connectionState == ConnectionState.Connected; } }
    /// <summary>
    /// With one client, being in a room is enough to be master client here, whereas in PUN one
    /// chosen player of the room is master.
    /// </summary>
    public static bool isMasterClient { get { return inRoom; } }
    public static PeerState connectionStateDetailed { get { return peer; } }
    public static int countOfPlayers { get { return connected ? 1 : 0; } }
    public static PhotonPlayer[] playerList { get { return inRoom ? new[] { player } : new PhotonPlayer[0]; } }
    /// <summary>
    /// This is local time since start-up, not the server time that PUN keeps in step across
    /// clients.
    /// </summary>
    public static double time { get { return Time.realtimeSinceStartup; } }

    public static ConnectionState connectionState
    {
        get
        {
            switch (peer)
            {
                case PeerState.Connecting: return ConnectionState.Connecting;
                case PeerState.Connected:
                case PeerState.JoinedLobby:
                case PeerState.Joined: return ConnectionState.Connected;
                case PeerState.Leaving: return ConnectionState.Disconnecting;
                default: return ConnectionState.Disconnected;
            }
        }
    }

    /// <summary>Callbacks go to every script by name.</summary>
    static void Callback(string name)
    {
        foreach (var b in UnityEngine.Player.Behaviours())
            Messages.Send(b, name, null);
    }

    /// <summary>Connects and joins the lobby on the next frame.</summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (peer != PeerState.PeerCreated && peer != PeerState.Disconnected)
            return false;
        peer = PeerState.Connecting;
        UnityEngine.Player.Schedule(0f, () =>
        {
            peer = PeerState.JoinedLobby;
            // Only OnJoinedLobby is sent here, while PUN also sends OnConnectedToPhoton on
            // connecting.
            Callback("OnJoinedLobby");
        });
        return true;
    }

    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
    {
        if (!insideLobby)
            return false;
        UnityEngine.Player.Schedule(0f, () =>
        {
            // Expected properties are matched against every custom property of the room, while
            // Photon matches only those listed in customRoomPropertiesForLobby.
            var match = rooms.FirstOrDefault(r => r.open && r.visible && r.playerCount < r.maxPlayers
                && (expectedMaxPlayers == 0 || r.maxPlayers == expectedMaxPlayers)
                && (expectedCustomRoomProperties == null || expectedCustomRoomProperties.All(p => r.properties.TryGetValue(p.Key, out var v) && Equals(v, p.Value))));
            if (match == null)
                Callback("OnPhotonRandomJoinFailed");
            else
                Join(match);
        });
        return true;
    }

    public static bool CreateRoom(string roomName, RoomOptions options, TypedLobby typedLobby)
    {
        if (!insideLobby)
            return false;
        UnityEngine.Player.Schedule(0f, () =>
        {
            if (rooms.Any(r => r.name == roomName))
            {
                Callback("OnPhotonCreateGameFailed");
                return;
            }
            var created = new Room { name = roomName, maxPlayers = options.maxPlayers, open = options.isOpen, visible = options.isVisible };
            if (options.customRoomProperties != null)
                foreach (var p in options.customRoomProperties)
                    created.properties[p.Key] = p.Value;
            rooms.Add(created);
            // Only OnJoinedRoom is sent, through Join, whereas PUN sends OnCreatedRoom before it.
            Join(created);
        });
        return true;
    }

    static void Join(Room joined)
    {
        room = joined;
        joined.playerCount++;
        peer = PeerState.Joined;
        Callback("OnJoinedRoom");
    }

    /// <summary>Leaves the room (an empty room is closed) and goes back to the lobby; the room's objects go.</summary>
    public static bool LeaveRoom()
    {
        if (room == null)
            return false;
        if (--room.playerCount <= 0)
            rooms.Remove(room);
        // No OnLeftRoom callback is sent here, unlike PUN.
        room = null;
        peer = PeerState.JoinedLobby;
        foreach (var go in instantiated)
            if (go != null)
                UnityEngine.Object.Destroy(go);
        instantiated.Clear();
        return true;
    }

    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
    {
        if (!inRoom || !isMasterClient)
            return null;
        var prefab = Resources.Load(prefabName) as GameObject;
        if (prefab == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". It is not in a Resources folder.");
            return null;
        }
        var go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
        foreach (var view in go.GetComponentsInChildren<PhotonView>(true))
            view.viewID = nextViewId++;
        instantiated.Add(go);
        return go;
    }

    internal static void Reset()
    {
        rooms.Clear();
        instantiated.Clear();
        room = null;
        playerName = "";
        peer = PeerState.PeerCreated;
    }
}

/// <summary>Calls [RPC] methods of its object by name for the targets that include this player.</summary>
public class PhotonView : UnityEngine.MonoBehaviour
{
    public int viewID;

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        switch (target)
        {
            // Buffering is ignored, so buffered RPCs are not kept for players who join later as
            // PUN keeps them. With no other players, Others and OthersBuffered reach no one.
            case PhotonTargets.Others:
            case PhotonTargets.OthersBuffered:
                return;
            case PhotonTargets.MasterClient:
                if (PhotonNetwork.isMasterClient)
                    Execute(methodName, parameters);
                return;
            case PhotonTargets.AllViaServer:
            case PhotonTargets.AllBufferedViaServer:
                UnityEngine.Player.Schedule(0f, () => Execute(methodName, parameters));
                return;
            default:
                Execute(methodName, parameters);
                return;
        }
    }

    public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
    {
        if (targetPlayer == PhotonNetwork.player)
            Execute(methodName, parameters);
    }

    void Execute(string methodName, object[] parameters)
    {
        if (this == null)
            return;
        parameters = parameters ?? new object[0];
        foreach (var script in GetComponents<UnityEngine.MonoBehaviour>())
        {
            var method = Messages.Find(script.GetType(), methodName).FirstOrDefault(m => m.IsDefined(typeof(RPC), false));
            if (method == null)
                continue;
            var args = parameters;
            var ps = method.GetParameters();
            if (ps.Length == parameters.Length + 1 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo))
                args = parameters.Concat(new object[] { new PhotonMessageInfo { sender = PhotonNetwork.player, timestamp = PhotonNetwork.time } }).ToArray();
            try
            {
                method.Invoke(script, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return;
        }
        Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [RPC] attribute!");
    }
}
