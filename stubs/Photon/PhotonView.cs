// Replacement for PUN's client classes: views, players, rooms, the view update stream and the pointer helper.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PhotonPlayer
{
	public string name = "";
	public int ID;
	public bool isLocal;
}

public class RoomInfo
{
	public string name;
	public int maxPlayers, playerCount;
}

public class Room : RoomInfo
{
}

public class PhotonMessageInfo
{
}

/// <summary>The values of one view update: the owner writes them, the others read them in the same order.</summary>
public class PhotonStream
{
	public bool isWriting;
	internal List<object> values = new List<object>();
	int next;

	public void SendNext(object value) => values.Add(value);
	public object ReceiveNext() => values[next++];
}

/// <summary>A view placed in a scene has a viewID below 1000 and no owner; an instantiated one gets the owner's ID
/// x 1000 + n, the same on every client, and is mine only on its owner.</summary>
public class PhotonView : Photon.MonoBehaviour
{
	public int viewID, instantiationId, prefix;
	public Component observed;
	public bool isSceneView => viewID < 1000;
	public bool isMine => !isSceneView && viewID / 1000 == PhotonNetwork.me.ID;

	/// <summary>All runs here at once and goes to the others; the buffered targets act as the plain ones.</summary>
	public void RPC(string method, PhotonTargets target, params object[] args)
	{
		if (target == PhotonTargets.MasterClient)
			RPC(method, PhotonNetwork.masterClient, args);
		else
		{
			if (target == PhotonTargets.All || target == PhotonTargets.AllBuffered)
				PhotonNetwork.Call(this, method, args);
			Relay(0, method, args);
		}
	}

	public void RPC(string method, PhotonPlayer target, params object[] args)
	{
		if (target.isLocal)
			PhotonNetwork.Call(this, method, args);
		else
			Relay(target.ID, method, args);
	}

	void Relay(int to, string method, object[] args) => PhotonNetwork.Send(new object[] { "to", to, "rpc", viewID, method }.Concat(args).ToArray());
}

public static class PhotonExtensions
{
	public static PhotonView GetPhotonView(this GameObject go) => go.GetComponent<PhotonView>();
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView => GetComponent<PhotonView>();
	}
}

/// <summary>While the pointer is pressed, goPointedAt is the active object whose GUITexture, else GUIText, is under it.</summary>
public class InputToEvent : MonoBehaviour
{
	public static GameObject goPointedAt;

	void Update()
	{
		Vector3 p = Input.mousePosition;
		goPointedAt = !Input.GetMouseButton(0) ? null
			: Engine.Objects.FirstOrDefault(o => o.guiTexture && o.guiTexture.HitTest(p)) ?? Engine.Objects.FirstOrDefault(o => o.guiText && o.guiText.HitTest(p));
	}
}
