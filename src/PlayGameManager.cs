/*
 * Spawns the networked bike in multiplayer games and relays pause and score events to every player
 * through Photon RPCs; in single-player Awake does nothing, since Game spawns the player.
 */
using UnityEngine;

public class PlayGameManager : Photon.MonoBehaviour {
	#region Reference
	public Transform BikerPrefab;
	#endregion Reference
	
	
	void Awake()
	{
		if (Preference.GameMode == GameModes.Multiple)
		{
			if(!PhotonNetwork.connected)
			{
				Application.LoadLevel(0);
				return;
			}
			
			// PositionID 0, the room creator, spawns at x -1.4 and the joiner at 1.4.
			Vector3 position = new Vector3((Game.PositionID!=0) ? 1.4f : -1.4f,0f,3.0f);

			// Re-enables the queue LevelGameManager held before loading, so buffered messages are
			// handled now that this scene's receivers exist.
			PhotonNetwork.isMessageQueueRunning = true;
			Game.bTrans = PhotonNetwork.Instantiate(BikerPrefab.name, position, Quaternion.identity, 0).transform;		
		}
	}
	
	
	void Update()
	{
	}
	
	void SendPlayerScore()
	{
		photonView.RPC("AddPlayerScore", PhotonTargets.All, Preference.PlayerName, Preference.FinalPoints);
	}
	
	void PauseAll (bool val)
	{
		photonView.RPC("GamePause", PhotonTargets.All, val);
	}
	
	#region RPC
	
	[RPC]
	void GamePause (bool val)
	{
		SendMessage("PauseState", val);	
	}
	
	[RPC]
	void AddPlayerScore(string pName, int score)
	{
		Game.ScoreList.Add(new ScoreCard(pName, score));
	}
	#endregion RPC
}
