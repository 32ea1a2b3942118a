// Replacement for PUN's client classes (declarations only for now).
using UnityEngine;

public class PhotonPlayer { public string name; public int ID; public bool isLocal; }
public class RoomInfo { public string name; public int maxPlayers; }
public class Room : RoomInfo { }
public class PhotonMessageInfo { }
public class PhotonStream
{
	public bool isWriting;
	public void SendNext(object o) { }
	public object ReceiveNext() => null;
}
public class NetworkingPeer
{
	public int ServerTimeInMilliSeconds;
	public void FetchServerTimestamp() { }
}
public class PhotonView : Photon.MonoBehaviour
{
	public int viewID, instantiationId, prefix;
	public bool isMine, isSceneView;
	public Component observed;
	public void RPC(string method, PhotonTargets target, params object[] args) { }
	public void RPC(string method, PhotonPlayer target, params object[] args) { }
}
public class InputToEvent : MonoBehaviour { public static GameObject goPointedAt; }
public static class PhotonExtensions { public static PhotonView GetPhotonView(this GameObject go) => go.GetComponent<PhotonView>(); }
public static class PhotonNetwork
{
	public static bool connected, isMessageQueueRunning, autoJoinLobby;
	public static string playerName;
	public static Room room;
	public static PhotonPlayer[] playerList = new PhotonPlayer[0];
	public static NetworkingPeer networkingPeer = new NetworkingPeer();
	public static void ConnectUsingSettings(string version = "") { }
	public static void LeaveRoom() { }
	public static void JoinRoom(string name) { }
	public static void JoinRandomRoom() { }
	public static void CreateRoom(string name, bool visible, bool open, int maxPlayers) { }
	public static RoomInfo[] GetRoomList() => new RoomInfo[0];
	public static GameObject Instantiate(string prefab, Vector3 position, Quaternion rotation, int group) => null;
}
namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour { public PhotonView photonView => GetComponent<PhotonView>(); }
}
