/*
 * Greys out and disables the Multiplayer child's button whenever the main menu status text is not
 * exactly "Ready...", and restores it when it is. The flag makes Update call EnableMultiplayer
 * only when that condition changes.
 */
using UnityEngine;

public class PlayerSelector : MonoBehaviour {

	bool multiplayerMenudisabled = false;
	ButtonControl multiplayerBtn;
	GameObject multiplayerObj;
	
	// Use this for initialization
	void Awake () {
		InitReference();
	}
	
	void Start()
	{
		InitValue();
	}
	void InitReference()
	{
		multiplayerObj = transform.FindChild("Multiplayer").gameObject;
		multiplayerBtn = multiplayerObj.GetComponent<ButtonControl>();
	}
	
	void InitValue()
	{
		// Starting false means the first Update with a non-ready status disables the button.
		multiplayerMenudisabled = false;
	}
	
	void EnableMultiplayer(bool bVal)
	{
		Color pc = multiplayerObj.guiTexture.color;
		// Alpha 0.3 shows the button dimmed; 1.0 shows it fully visible.
		pc.a = (bVal ? 1.0f : 0.3f);
		multiplayerObj.guiTexture.color = pc;
		multiplayerBtn.enabled = bVal ? true : false;
	}
	
	// Update is called once per frame
	void Update () {
		// The comparison is exact; any other text, including a different case, counts as not
		// ready.
		bool isReady = (MainMenu.StatusText.text == "Ready...");
		if((isReady) && (multiplayerMenudisabled))
		{
			EnableMultiplayer(true);
			multiplayerMenudisabled = false;
		}
		else if((!isReady) && (!multiplayerMenudisabled))
		{
			EnableMultiplayer(false);
			multiplayerMenudisabled = true;
		}
	}
}
