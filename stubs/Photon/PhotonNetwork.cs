// Replacement for PUN's client classes: the link to the stand-in game server, rooms, players, RPCs, network
// instantiation, view updates and the server's clock.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;

/// <summary>Address and port of the game server (Resources/PhotonServerSettings).</summary>
public class ServerSettings : Object
{
	public string ServerAddress;
	public int ServerPort;
}

public class NetworkingPeer
{
	internal int offset;

	/// <summary>The server's clock in ms, as fetched last, plus the time since.</summary>
	public int ServerTimeInMilliSeconds => System.Environment.TickCount + offset;
	public void FetchServerTimestamp() => PhotonNetwork.Send("time");
}

/// <summary>Messages are lists of tagged values in length-prefixed frames. A background thread reads them into a
/// queue that each frame handles on the main thread, unless isMessageQueueRunning is false.</summary>
public static class PhotonNetwork
{
	static ConcurrentQueue<object[]> queue = new ConcurrentQueue<object[]>();
	static NetworkStream stream;
	static bool linking;
	static int lastView;
	static List<PhotonPlayer> players = new List<PhotonPlayer>();
	static RoomInfo[] rooms = new RoomInfo[0];
	internal static PhotonPlayer me = new PhotonPlayer { isLocal = true };

	public static bool isMessageQueueRunning = true, autoJoinLobby = true;
	public static bool connected { get; private set; }
	public static Room room { get; private set; }
	public static NetworkingPeer networkingPeer = new NetworkingPeer();
	/// <summary>The players of the room in the order they joined (the first is the master client), self included.</summary>
	public static PhotonPlayer[] playerList => room == null ? new[] { me } : players.ToArray();
	internal static PhotonPlayer masterClient => playerList[0];
	public static bool isMasterClient => masterClient.isLocal;

	static PhotonNetwork()
	{
		Engine.BeforeFrame += Dispatch;
		Engine.AfterFrame += Serialize;
	}

	public static string playerName
	{
		get { return me.name; }
		set
		{
			me.name = value;
			Send("name", value);
		}
	}

	public static void ConnectUsingSettings(string version = "")
	{
		if (linking)
			return;
		linking = true;
		ServerSettings s = Resources.Load("PhotonServerSettings") as ServerSettings;
		new Thread(() => Read(s.ServerAddress, s.ServerPort)) { IsBackground = true }.Start();
	}

	public static void CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers) => Send("create", roomName, isVisible, isOpen, maxPlayers);
	public static void JoinRoom(string roomName) => Send("join", roomName);
	public static void JoinRandomRoom() => Send("random");
	public static RoomInfo[] GetRoomList() => rooms;

	public static void LeaveRoom()
	{
		Send("leave");
		room = null;
	}

	/// <summary>Creates the Resources prefab here and on the others in the room; its view is owned by this player.</summary>
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		int id = me.ID * 1000 + ++lastView;
		Send("to", 0, "inst", prefabName, position, rotation, id);
		return Spawn(prefabName, position, rotation, id);
	}

	static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, int id)
	{
		GameObject go = (GameObject)Object.Instantiate(Resources.Load(prefabName), position, rotation);
		PhotonView view = go.GetPhotonView();
		view.viewID = view.instantiationId = id;
		return go;
	}

	static void Read(string host, int port)
	{
		NetworkStream s = null;
		try
		{
			s = stream = new TcpClient(host, port) { NoDelay = true }.GetStream();
			BinaryReader r = new BinaryReader(s);
			while (true)
				queue.Enqueue(Decode(r.ReadBytes(r.ReadInt32())));
		}
		catch
		{
			queue.Enqueue(new object[] { s == null ? "fail" : "drop" });
		}
	}

	static object[] Decode(byte[] frame)
	{
		BinaryReader r = new BinaryReader(new MemoryStream(frame));
		List<object> values = new List<object>();
		while (r.BaseStream.Position < frame.Length)
			switch ((char)r.ReadByte())
			{
				case 'i': values.Add(r.ReadInt32()); break;
				case 'f': values.Add(r.ReadSingle()); break;
				case 'b': values.Add(r.ReadBoolean()); break;
				case 's': values.Add(r.ReadString()); break;
				case 'v': values.Add(new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle())); break;
				case 'q': values.Add(new Quaternion(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle())); break;
				default: values.Add(null); break;
			}
		return values.ToArray();
	}

	internal static void Send(params object[] values)
	{
		if (!connected)
			return;
		MemoryStream m = new MemoryStream();
		BinaryWriter w = new BinaryWriter(m);
		w.Write(0);
		foreach (object v in values)
			switch (v)
			{
				case int i: w.Write((byte)'i'); w.Write(i); break;
				case float f: w.Write((byte)'f'); w.Write(f); break;
				case bool b: w.Write((byte)'b'); w.Write(b); break;
				case string s: w.Write((byte)'s'); w.Write(s); break;
				case Vector3 p: w.Write((byte)'v'); w.Write(p.x); w.Write(p.y); w.Write(p.z); break;
				case Quaternion q: w.Write((byte)'q'); w.Write(q.x); w.Write(q.y); w.Write(q.z); w.Write(q.w); break;
				default: w.Write((byte)'n'); break;
			}
		m.Position = 0;
		w.Write((int)m.Length - 4);
		try
		{
			stream.Write(m.ToArray());
		}
		catch (IOException)
		{
		}
	}

	/// <summary>Handles the messages that came in, up to one that runs scripts: the rest wait for the next frame, so
	/// that a script may first stop the queue or load a level.</summary>
	static void Dispatch()
	{
		while (isMessageQueueRunning && queue.TryDequeue(out object[] m) && Handle(m))
		{
		}
	}

	static bool Handle(object[] m)
	{
		if (room == null && m[0] is "in" or "out" or "name" or "rpc" or "inst" or "ser")
			return true;
		PhotonPlayer p = m.Length > 1 && m[1] is int id ? players.FirstOrDefault(x => x.ID == id) : null;
		switch ((string)m[0])
		{
			case "time":
				networkingPeer.offset = (int)m[1] - System.Environment.TickCount;
				return true;
			case "rooms":
				rooms = new RoomInfo[m.Length / 3];
				for (int i = 0; i < rooms.Length; i++)
					rooms[i] = new RoomInfo { name = (string)m[3 * i + 1], maxPlayers = (int)m[3 * i + 2], playerCount = (int)m[3 * i + 3] };
				return true;
			case "name":
				p.name = (string)m[2];
				return true;
			case "ser":
				PhotonView view = View((int)m[1]);
				if (view != null && view.observed)
					Observe(view, new PhotonStream { values = m.Skip(2).ToList() });
				return true;
			case "hi":
				me.ID = (int)m[1];
				connected = true;
				Send("name", me.name);
				Engine.SendToAll("OnConnectedToPhoton");
				Engine.SendToAll("OnConnectedToMaster");
				break;
			case "fail":
				linking = false;
				Engine.SendToAll("OnFailedToConnectToPhoton", DisconnectCause.ExceptionOnConnect);
				break;
			case "drop":
				linking = connected = false;
				room = null;
				rooms = new RoomInfo[0];
				Engine.SendToAll("OnDisconnectedFromPhoton");
				break;
			case "cb":
				Engine.SendToAll((string)m[1]);
				break;
			case "joined":
				room = new Room { name = (string)m[2], maxPlayers = (int)m[3] };
				players = new List<PhotonPlayer>();
				for (int i = 4; i < m.Length; i += 2)
					players.Add((int)m[i] == me.ID ? me : new PhotonPlayer { ID = (int)m[i], name = (string)m[i + 1] });
				room.playerCount = players.Count;
				if ((bool)m[1])
					Engine.SendToAll("OnCreatedRoom");
				Engine.SendToAll("OnJoinedRoom");
				break;
			case "in":
				players.Add(p = new PhotonPlayer { ID = (int)m[1], name = (string)m[2] });
				room.playerCount++;
				Engine.SendToAll("OnPhotonPlayerConnected", p);
				break;
			case "out":
				players.Remove(p);
				room.playerCount--;
				foreach (PhotonView v in Views())
					if (v.viewID / 1000 == p.ID)
						Object.Destroy(v.gameObject);
				Engine.SendToAll("OnPhotonPlayerDisconnected", p);
				break;
			case "rpc":
				Call(View((int)m[1]), (string)m[2], m.Skip(3).ToArray());
				break;
			case "inst":
				Spawn((string)m[1], (Vector3)m[2], (Quaternion)m[3], (int)m[4]);
				break;
		}
		return false;
	}

	static List<PhotonView> Views() => Engine.Objects.Where(o => o.active).Select(o => o.GetPhotonView()).Where(v => v != null).ToList();
	static PhotonView View(int id) => Views().FirstOrDefault(v => v.viewID == id);

	/// <summary>Calls the [RPC] methods of that name and argument count on the view's object.</summary>
	internal static void Call(PhotonView view, string method, object[] args)
	{
		if (view == null)
			return;
		foreach (Component c in view.gameObject.GetComponents<Component>())
			foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (m.Name == method && m.IsDefined(typeof(RPC)) && m.GetParameters().Length == args.Length)
					Engine.Call(c, m, args);
	}

	static void Observe(PhotonView view, PhotonStream stream) => Engine.Call(view.observed,
		view.observed.GetType().GetMethod("OnPhotonSerializeView", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic),
		new object[] { stream, new PhotonMessageInfo() });

	/// <summary>Every third frame (10 a second) the views this player owns send what their observed component writes.</summary>
	static void Serialize()
	{
		if (room == null || Time.frameCount % 3 != 0)
			return;
		foreach (PhotonView v in Views())
			if (v.isMine && v.observed)
			{
				PhotonStream s = new PhotonStream { isWriting = true };
				Observe(v, s);
				Send(new object[] { "to", 0, "ser", v.viewID }.Concat(s.values).ToArray());
			}
	}
}
