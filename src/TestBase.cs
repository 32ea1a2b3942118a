using UnityEngine;

public class TestBase : Photon.MonoBehaviour
{
    public bool AutoConnect;
    public int GuiSpace;
    /// <summary>
    /// Cleared on the first connecting frame so ConnectUsingSettings runs at most once, even if
    /// AutoConnect stays true.
    /// </summary>
    bool ConnectInUpdate = true;

    public virtual void Start()
    {
        // Note PhotonNetwork.autoJoinLobby must be false when random matchmaking should work (do not use lobby first!)
        PhotonNetwork.autoJoinLobby = false;
    }
    void Update()
    {
        if (ConnectInUpdate && AutoConnect)
        {
            ConnectInUpdate = false;
            // Players only meet in the same rooms when they pass the same version string, "1"
            // here.
            PhotonNetwork.ConnectUsingSettings("1");
        }


    }
    public virtual void OnConnectedToMaster()
    {
        // If no room is open this fails and OnPhotonRandomJoinFailed creates one, so the first
        // player always ends up hosting.
        PhotonNetwork.JoinRandomRoom();
    }
    public virtual void OnPhotonRandomJoinFailed()
    {
        // Create a room (null as name means "not specified") with maxPlayers = 4 but keep the room open, visible and available
        PhotonNetwork.CreateRoom(null, true, true, 4);
    }
}
