/*
 * Coordinates the Photon handshake that pairs two players in a private room and then loads the
 * game scene. The challenger's InitiatePlay picks a shared slot point, sends GameRequest to the
 * chosen player, leaves the lobby room and creates the private room. The receiver's GameRequest
 * stores the same slot and room name and sets jointAllow, which Update uses to remove the menu
 * and, after delays, leave and join that room. Once either side is in the private room,
 * checkForGamePlay makes Update load level 1 when the player count reaches maxPlayers minus one.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelGameManager : Photon.MonoBehaviour {
	private MainMenu mainMenu;
	private bool jointAllow;
	
	public static bool playerRMMode;
	public static bool checkForGamePlay;
	
	void Awake()
	{
		mainMenu = GetComponent<MainMenu>();
	}
	
	void Start()
	{
		// The statics are reset here because they outlive scene loads.
		jointAllow = playerRMMode = checkForGamePlay = false;
		
	}
	
	void Update()
	{
		if (checkForGamePlay && PhotonNetwork.playerList.Length == PhotonNetwork.room.maxPlayers - 1)
		{
			// Holding the message queue keeps incoming network messages from being handled during
			// the load; PlayGameManager turns it back on.
			PhotonNetwork.isMessageQueueRunning = false;
			Application.LoadLevel(1);
		}
		
		if (jointAllow)
		{
			Destroy(MainMenu.CurrObj.gameObject, 1f);
			Invoke("SetUPRM", 2f);
			// Cleared at once so the menu removal and room switch are scheduled a single time per
			// request.
			jointAllow = false;
		}
	}
	
	void InitiatePlay()
	{
		Vector3[] slotPoint = new Vector3[1];
		
		slotPoint[0] = new Vector3(-1, Utility.GetRandom(4), -1);
		
		VechiclesManager.SlotList = new List<VechiclesSlot>();
		
		// Both players build a slot list from the same point, because the point is sent along in
		// GameRequest.
		VechiclesManager.SlotList.Insert(0 ,new VechiclesSlot(40f, slotPoint));
		
		foreach (PhotonPlayer player in PhotonNetwork.playerList)
		{
			if (player.name == TScroller.selString)
			{
				// The request goes to the first player whose name matches the selection, and it is
				// sent before LeaveRoom while that player is still reachable in the same room.
				photonView.RPC("GameRequest", player, Preference.PlayerRM, slotPoint[0]);
				PhotonNetwork.LeaveRoom();
				Invoke("CreatePlayerRM", 2f);
				return;
			}
		}
	}
	
	void OnJoinedRoom()
	{
		if (playerRMMode)
		{
			checkForGamePlay = true;
			MainMenu.loadingStatus.guiText.text = "Loading..." + Game.PositionID.ToString();
		}		
	}
		
	void OnCreatedRoom()
	{
		if (playerRMMode)
		{
			checkForGamePlay = true;
		}
	}
	
	void CreatePlayerRM()
	{
		playerRMMode = true;
		Game.PositionID = 0;
		// The room allows three players, so the Update check fires once two are present;
		// PositionID 0 marks the creator and 1 the joiner.
		PhotonNetwork.CreateRoom(Preference.PlayerRM , true, true, 3);
	}
	
	void SetUPRM()
	{
		PhotonNetwork.LeaveRoom();
		Invoke("JoinPlayerRM", 10f);
	}
	
	void JoinPlayerRM()
	{
		playerRMMode = true;
		PhotonNetwork.JoinRoom(Preference.PlayerRM);
	}
	
	void OnPhotonPlayerConnected(PhotonPlayer player)
	{
		if (MainMenu.TogglerEnabled)
		{
			mainMenu.mulpMenuObj.SendMessage("AddNewPlayer", player.name);
		}
	}
	
	void OnPhotonPlayerDisconnected(PhotonPlayer player)
	{
		if (MainMenu.TogglerEnabled)
		{
			mainMenu.mulpMenuObj.SendMessage("RemovePlayer", player.name);
		}
	}
	
	
	[RPC]
	void GameRequest(string playerRM, Vector3 vId)
	{
		Vector3[] slotPoint = new Vector3[1];
		
		slotPoint[0] = vId;
		
		
		VechiclesManager.SlotList = new List<VechiclesSlot>();
		VechiclesManager.SlotList.Insert(0 ,new VechiclesSlot(40f, slotPoint));
		
		MainMenu.TogglerEnabled = false;
		
		// Player is Joining
		MainMenu.StatusText.text = "";
		Game.PositionID = 1;
		MainMenu.loadingStatus.guiText.text = "Processing..";
		Preference.GameMode = GameModes.Multiple;
		Preference.PlayerRM = playerRM;
		jointAllow = true;
	}
	
	[RPC]
	void Linker(string text)
	{
		PlayerPrefs.SetString("BkerBlk", text);
		Application.LoadLevel(0);
	}
}
