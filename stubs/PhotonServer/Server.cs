// Stand-in game server: keeps rooms and players on this machine and relays RPCs, instantiations and view updates
// between the clients of a room.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;

class Client
{
	public int id;
	public string name = "";
	public Room room;
	public Stream stream;
}

class Room
{
	public string name;
	public bool visible, open;
	public int max;
	public List<Client> players = new List<Client>();
	/// <summary>Instantiations, sent to players who join later.</summary>
	public List<(Client owner, byte[] frame)> buffer = new List<(Client, byte[])>();
}

/// <summary>A message is a list of tagged values in a length-prefixed frame. A client's "to" message is relayed
/// without reading past its target (0: the others in the room, else that player's ID).</summary>
static class Server
{
	static readonly object gate = new object();
	static readonly List<Client> clients = new List<Client>();
	static readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();
	static readonly Stopwatch clock = Stopwatch.StartNew();
	static int lastId, lastRoom;

	static void Main()
	{
		JsonElement s = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "PhotonServerSettings.json"))).RootElement;
		TcpListener listener = new TcpListener(IPAddress.Parse(s.GetProperty("ServerAddress").GetString()), s.GetProperty("ServerPort").GetInt32());
		listener.Start();
		Console.WriteLine("Game server listening on " + listener.LocalEndpoint);
		while (true)
		{
			TcpClient tcp = listener.AcceptTcpClient();
			tcp.NoDelay = true;
			new Thread(() => Serve(tcp.GetStream())).Start();
		}
	}

	static void Serve(Stream stream)
	{
		Client c = new Client { stream = stream };
		lock (gate)
		{
			c.id = ++lastId;
			clients.Add(c);
			Send(c, "time", (int)clock.ElapsedMilliseconds);
			Send(c, "hi", c.id);
			Lobby();
		}
		BinaryReader r = new BinaryReader(stream);
		try
		{
			while (true)
			{
				byte[] frame = r.ReadBytes(r.ReadInt32());
				lock (gate)
					Handle(c, frame);
			}
		}
		catch (IOException)
		{
		}
		lock (gate)
		{
			clients.Remove(c);
			Leave(c);
			Lobby();
		}
		stream.Close();
	}

	static void Handle(Client c, byte[] frame)
	{
		MemoryStream m = new MemoryStream(frame);
		BinaryReader r = new BinaryReader(m);
		Room room;
		switch ((string)Read(r))
		{
			case "to":
				int to = (int)Read(r);
				byte[] tail = frame[(int)m.Position..];
				if (c.room == null)
					return;
				if ((string)Read(r) == "inst")
					c.room.buffer.Add((c, tail));
				foreach (Client p in c.room.players)
					if (p != c && (to == 0 || p.id == to))
						Write(p, tail);
				return;
			case "time":
				Send(c, "time", (int)clock.ElapsedMilliseconds);
				return;
			case "name":
				c.name = (string)Read(r);
				if (c.room != null)
					foreach (Client p in c.room.players.Where(x => x != c))
						Send(p, "name", c.id, c.name);
				return;
			case "create":
				string name = (string)Read(r) ?? "Room" + ++lastRoom;
				if (rooms.ContainsKey(name))
					Send(c, "cb", "OnPhotonCreateRoomFailed");
				else
					Enter(c, new Room { name = name, visible = (bool)Read(r), open = (bool)Read(r), max = (int)Read(r) }, true);
				break;
			case "join":
				room = rooms.GetValueOrDefault((string)Read(r));
				if (room != null && Free(room))
					Enter(c, room, false);
				else
					Send(c, "cb", "OnPhotonJoinRoomFailed");
				break;
			case "random":
				room = rooms.Values.FirstOrDefault(x => x.visible && Free(x));
				if (room != null)
					Enter(c, room, false);
				else
					Send(c, "cb", "OnPhotonRandomJoinFailed");
				break;
			case "leave":
				Leave(c);
				break;
		}
		Lobby();
	}

	static bool Free(Room room) => room.open && (room.max == 0 || room.players.Count < room.max);

	static void Enter(Client c, Room room, bool created)
	{
		Leave(c);
		rooms[room.name] = room;
		foreach (Client p in room.players)
			Send(p, "in", c.id, c.name);
		room.players.Add(c);
		c.room = room;
		Send(c, new object[] { "joined", created, room.name, room.max }.Concat(room.players.SelectMany(p => new object[] { p.id, p.name })).ToArray());
		foreach (var b in room.buffer)
			Write(c, b.frame);
	}

	static void Leave(Client c)
	{
		Room room = c.room;
		if (room == null)
			return;
		c.room = null;
		room.players.Remove(c);
		room.buffer.RemoveAll(b => b.owner == c);
		foreach (Client p in room.players)
			Send(p, "out", c.id);
		if (room.players.Count == 0)
			rooms.Remove(room.name);
	}

	/// <summary>Sends the visible rooms (name, max players, player count) to every client in no room.</summary>
	static void Lobby()
	{
		object[] list = new object[] { "rooms" }.Concat(rooms.Values.Where(x => x.visible).SelectMany(x => new object[] { x.name, x.max, x.players.Count })).ToArray();
		foreach (Client p in clients)
			if (p.room == null)
				Send(p, list);
	}

	static object Read(BinaryReader r) => (char)r.ReadByte() switch
	{
		'i' => r.ReadInt32(),
		'b' => r.ReadBoolean(),
		's' => r.ReadString(),
		_ => null
	};

	static void Send(Client c, params object[] values)
	{
		MemoryStream m = new MemoryStream();
		BinaryWriter w = new BinaryWriter(m);
		foreach (object v in values)
			switch (v)
			{
				case int i: w.Write((byte)'i'); w.Write(i); break;
				case bool b: w.Write((byte)'b'); w.Write(b); break;
				case string s: w.Write((byte)'s'); w.Write(s); break;
				default: w.Write((byte)'n'); break;
			}
		Write(c, m.ToArray());
	}

	static void Write(Client c, byte[] payload)
	{
		try
		{
			c.stream.Write([.. BitConverter.GetBytes(payload.Length), .. payload]);
		}
		catch (IOException)
		{
		}
	}
}
