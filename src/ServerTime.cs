/*
 * Shows at the top centre the gap in milliseconds between Photon's server time and local
 * TickCount, with a button that asks for a fresh server timestamp.
 */
using UnityEngine;

public class ServerTime : MonoBehaviour
{
    void OnGUI()
    {
        GUILayout.BeginArea(new Rect((Screen.width/2)-100, 0, 200, 30));

        GUILayout.Label(string.Format("Time Offset: {0}", PhotonNetwork.networkingPeer.ServerTimeInMilliSeconds - System.Environment.TickCount));
        if (GUILayout.Button("fetch"))
        {
            PhotonNetwork.networkingPeer.FetchServerTimestamp();
        }

        GUILayout.EndArea();
    }
}
