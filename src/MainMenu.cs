/*
 * Runs the main menu scene: it swaps menu prefabs in and out in response to menu messages, keeps
 * CurrObj pointing at the open page, and keeps the Photon connection alive. Start connects,
 * OnConnectedToPhoton waits five seconds and joins or creates the shared lobby room, and
 * disconnects or failures retry every fifteen seconds. Statics such as StatusText, loadingStatus,
 * CurrObj and TogglerEnabled are read by LevelGameManager and others. OnPlayRequest starts a match
 * against the player selected in TScroller by sending InitiatePlay to components on this object.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
	
	public static GameObject loadingStatus;
	public static GameObject CurrObj;
	private GameObject playerSel;
	private GameObject playerSelObj;
	private GameObject optionMen;
	private GameObject optionMenObj;
	private GameObject creditPage;
	private GameObject creditPageObj;
	private GameObject helpPage;
	private GameObject helpPageObj;
	
	private GameObject mainMenu;
	private GameObject mainMenuObj;
	
	// Multi Player
	private GameObject mulpMenu;
	public GameObject mulpMenuObj;
	
	public static bool offed = false;
	public static bool TogglerEnabled = false;
	
	public static GUIText StatusText;
	
	void Awake()
	{
		InitReference();
		Screen.sleepTimeout = 0;
	
		// When the stored "BkerBlk" preference equals "Blaker", no menu is created and CurrObj
		// stays null; LevelGameManager's Linker RPC writes this preference and reloads level 0.
		if (PlayerPrefs.GetString("BkerBlk") != "Blaker") {
			mainMenuObj = Instantiate(mainMenu) as GameObject;
		}
		CurrObj = mainMenuObj;
		
		loadingStatus.guiText.text = "";	
	}	
	
	void InitReference()
	{
		string loadPath = "Prefabs/MainMenu/";
		loadingStatus = GameObject.Find("LoadingStatus");
		StatusText = GameObject.Find("StatusText").guiText;
		
		mainMenu = Resources.Load(loadPath + "MainMenu") as GameObject;
		playerSel = Resources.Load(loadPath + "PlayerSelect") as GameObject;
		optionMen = Resources.Load(loadPath + "OptionMenu") as GameObject;
		creditPage = Resources.Load(loadPath + "CreditsPage") as GameObject;
		helpPage = Resources.Load(loadPath + "Help") as GameObject;
		
		mulpMenu = Resources.Load(loadPath + "Multiplayers") as GameObject;
		
		// The integer range gives 999 to 99998; the generated name is stored only when no
		// "PlayerName" exists yet, since GetString returns its default only for a missing key.
		string playerName =  "Player" + Random.Range(999, 99999) ;
		PlayerPrefs.SetString("PlayerName", PlayerPrefs.GetString("PlayerName", playerName));
		Preference.PlayerName = PlayerPrefs.GetString("PlayerName");
	}
	
	void Start()
	{
		Valvano.start();
		
		// Replaces the field's initial "Connected..." before any room callback can show it.
		readyMsg = "Ready...";
		
		ConnectToPN();
	}
	
	void MyNotificationHandler(string userId){
		PhotonNetwork.playerName = Preference.PlayerName;
		
	}
	string readyMsg = "Connected...";
	#region Menu Delegate
	/// <summary>
	/// Each handler destroys the open page, instantiates the next and points CurrObj at it, so
	/// LevelGameManager can destroy whichever page is showing.
	/// </summary>
	void OnStartGame() 
	{
		Destroy(mainMenuObj);
		CurrObj = playerSelObj = Instantiate(playerSel) as GameObject;
	}
	
	void OnOption()
	{
		Destroy(mainMenuObj);
		CurrObj = optionMenObj = Instantiate(optionMen) as GameObject;
		optionMenObj.name = "OptionMenu";
	}
	
	void OnOptionBack()
	{
		Destroy(optionMenObj);
		CurrObj = mainMenuObj = Instantiate(mainMenu) as GameObject;
		// Frees assets left by the destroyed page.
		Resources.UnloadUnusedAssets();
	}
	
	void OnHelp()
	{
		Destroy(mainMenuObj);
		CurrObj = helpPageObj = Instantiate(helpPage) as GameObject;
	}
	
	void OnHelpBack()
	{
		Destroy(helpPageObj);
		CurrObj = mainMenuObj = Instantiate(mainMenu) as GameObject;
		Resources.UnloadUnusedAssets();
	}
	
	void OnSinglePlayer()
	{
		Destroy(playerSelObj);
		loadingStatus.guiText.text = "Loading...";
		Preference.GameMode = GameModes.Single;
		Game.PositionID = 1;
		Application.LoadLevel(1);
		
	}
	
	void OnMultiPlayer()
	{
		Destroy(playerSelObj);
		CurrObj = mulpMenuObj = Instantiate(mulpMenu) as GameObject;
		// While true, LevelGameManager forwards players joining or leaving to the open multiplayer
		// menu.
		TogglerEnabled = true;
	}
	
	void OnMultiPlayerBack()
	{
		TogglerEnabled = false;
		Destroy(mulpMenuObj);
		CurrObj = mainMenuObj = Instantiate(mainMenu) as GameObject;
		Resources.UnloadUnusedAssets();
	}
	
	void OnPlayerSelectBack()
	{
		Destroy(playerSelObj);
		CurrObj = mainMenuObj = Instantiate(mainMenu) as GameObject;
		Resources.UnloadUnusedAssets();
	}
	
	void OnInfo()
	{
		Destroy(mainMenuObj);
		CurrObj = creditPageObj = Instantiate(creditPage) as GameObject;
		creditPageObj.name = "CreditsPage";
	}
	
	void OnInfoBack()
	{
		Destroy(creditPageObj);
		CurrObj = mainMenuObj = Instantiate(mainMenu) as GameObject;
	}
	#endregion Menu Delegate
	
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
            Valvano.exit();
        }
	}
	
	#region Photon
	void ConnectToPN()
	{
		// Not connected starts a connection; connected in another room leaves it and returns to
		// the lobby after five seconds; already in the lobby only refreshes the status and name.
		if (!PhotonNetwork.connected)
		{
			PhotonNetwork.ConnectUsingSettings();
		}
		else if (PhotonNetwork.room.name != Preference.SelectorRM)
		{
			PhotonNetwork.LeaveRoom();
			Invoke("ConnectToRM", 5f);
		}
		
		StatusText.text = "Connecting...";
		PhotonNetwork.playerName = Preference.PlayerName;
	}
	void OnDisconnectedFromPhoton()
	{
		StatusText.text = "\n Discont. Retry in 15Sec";
		Invoke("ConnectToPN", 15f);
	}
	
	
	void OnFailedToConnectToPhoton(object parameters)
	{
		StatusText.text = "\n Failed Retry in 15Sec";
		Invoke("ConnectToPN", 15f);
	}
	
	void ConnectToRM()
	{
		if (RoomFound(Preference.SelectorRM))
		{
			PhotonNetwork.JoinRoom(Preference.SelectorRM);
		}
		else
		{
			// The lobby room holds up to 100 players.
			PhotonNetwork.CreateRoom(Preference.SelectorRM, true, true, 100);
		}
	}
	
	bool RoomFound(string roomName)
	{
		bool ret = false;
		RoomInfo[] rl = PhotonNetwork.GetRoomList();
		// Searches the room list for the first room with a matching name.
		foreach(RoomInfo ri in rl)
		{
			if (ri.name == roomName)
			{
				ret = true;
				break;
			}
				
		}
		return ret;
		
	}
	void OnConnectedToPhoton()
	{
		StatusText.text = "\n Connected...";
		
		Invoke("ConnectToRM", 5f);
	}
	
	void OnJoinedRoom()
	{
		
		// During the private-room flow playerRMMode is set, so the loading text is not overwritten
		// with the ready message.
		if (!LevelGameManager.playerRMMode)
		{
			StatusText.text = readyMsg;
		}
	}
		
	void OnCreatedRoom()
	{
		if (!LevelGameManager.playerRMMode)
		{
			StatusText.text = readyMsg;
		}
	}
	
	void OnPlayRequest()
	{	
		// An empty selection means no opponent has been chosen, so nothing happens.
		if (TScroller.selString != "")
		{
			TogglerEnabled = false;
			
			Destroy(CurrObj);
		
			StatusText.text = "";
			loadingStatus.guiText.text = "Processing...";
			
			// For example "Player1234RM57"; LevelGameManager.InitiatePlay sends this name to the
			// opponent and later creates the room with it.
			Preference.PlayerRM = Preference.PlayerName + "RM" + Random.Range(99, 9999);
			SendMessage("InitiatePlay");
			Preference.GameMode = GameModes.Multiple;
		}
	}
	
	void OnApplicationQuit()
	{
		if (PhotonNetwork.connected)
		{
			PhotonNetwork.LeaveRoom();
			print("DisConnecting..");
		}
		print("Leaving..");
	}
	#endregion Photon
	
	void OnNameEdit(string pName)
	{
		// Name edits are ignored while disconnected.
		if (PhotonNetwork.connected)
		{
			Preference.PlayerName = pName;
			PlayerPrefs.SetString("PlayerName", pName);
			PhotonNetwork.playerName = pName;
		}
	}

}
