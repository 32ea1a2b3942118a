/*
 * Fills the multiplayer menu's player list: Start copies each connected player other than the
 * local name into the TScroller child, and AddNewPlayer and RemovePlayer, sent by
 * LevelGameManager, keep the list current. It also shows the player name in the TextField child.
 */
using UnityEngine;

public class Multiplayer : MonoBehaviour {
	
	private TScroller tScroller;
	private TextFieldControl textField;
	private bool multiplayerMenudisabled = false;
	private GameObject multiplayerObj;
	private bool isSelectorMode = true;
	void Awake () 
	{
		InitReference();
	}
	
	void Start()
	{
		InitValue();
		
		// InitValue runs first, so the text field and name filter use the name held before this
		// overwrite.
		Preference.PlayerName = "your name " + Random.Range(99, 9999);
	}
	
	void InitReference()
	{
		tScroller = transform.FindChild("TScroller").gameObject.GetComponent<TScroller>();
		textField = transform.FindChild("TextField").gameObject.GetComponent<TextFieldControl>();	
	}
	
	void InitValue() 
	{
		if (PhotonNetwork.connected)
		{
			textField.stringToEdit = Preference.PlayerName;
	
			foreach (PhotonPlayer player in PhotonNetwork.playerList)
			{
				if (player.name != Preference.PlayerName)
				{
					tScroller.AddItem(player.name);
				}
			}
			isSelectorMode = true;
		}
	}
	
	void AddNewPlayer(string pName)
	{
		tScroller.AddItem(pName);
	}
	
	void RemovePlayer(string pName)
	{
		tScroller.RemoveItem(pName);
	}
	
	
	void Update()
	{
	}
}
