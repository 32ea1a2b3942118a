/*
 * Sets up the gameplay scene. Awake caches scene objects and prefabs in static fields that other
 * scripts read, and in single-player mode spawns the player and stores its transform in bTrans.
 * Start plays the starter animation; StartGame then marks the game running, shows the pause button
 * and tells the player to start. Pausing goes through OnPause, which handles it locally or, in
 * multiplayer, hands it to PauseAll; resuming waits three seconds before ResumeGame restores the
 * running state. OnGUI draws the score until GameEnd arrives.
 */
using UnityEngine;
using System.Collections.Generic;

public class Game : MonoBehaviour {
	#region Reference
	public static GameObject Obj;
	public GameObject nPlayer;
	public static GameObject CameraObj;
	private GameObject pausePf;
	private GameObject pauseObj;
	public static GameObject stEnvi;
	private GameObject starter;
	private GameObject resumer;
	private Texture2D playerLife;
	private GUIText gpScore; 
	
	public static Transform bTrans;
	public static int PositionID = 0;
	public static GameObject pButton;
	public static ButtonControl pauseButton;
	public static List<ScoreCard> ScoreList;
	#endregion Reference
	
	public GUIStyle style;
	
	bool isEnded;
	
	void Awake () {
		
		Resources.UnloadUnusedAssets();
		
		InitValues();
		InitReferences();
		
		// In multiplayer, bTrans is set by PlayGameManager when it spawns the networked bike.
		if (Preference.GameMode == GameModes.Single) {
			GameObject player = (GameObject)Instantiate(nPlayer);
			bTrans = player.transform;
		}		
			
				
	}
	
	void InitValues() {
	
	}
	
	void InitReferences() {
		
		Obj = gameObject;
		
		ScoreList = new List<ScoreCard>();
		
		pButton = GameObject.Find("PauseButton");
		pauseButton = pButton.GetComponent<ButtonControl>();
		// The pause button stays hidden until StartGame, so it cannot be used during the intro.
		pButton.active = false;
		CameraObj = GameObject.Find("CHolder");
		starter = GameObject.Find("Starter");
		resumer = GameObject.Find("Resumer");
		gpScore = GameObject.Find("GPScoreText").guiText;
		
		
		stEnvi = Resources.Load("Prefabs/Environments/StraightLand") as GameObject;
		pausePf = Resources.Load("Prefabs/Game/PauseMenu") as GameObject;
	
	}	
	
	void Start () {
		Preference.SetVolumeTo("SoundAS", Preference.SoundVolume);
		Preference.SetVolumeTo("MusicAS", Preference.MusicVolume);
		isEnded = false;
		starter.animation.Play();
	}
	
	void StartGame() {
		
		Preference.GameState = GameStates.Running;
		pButton.active = true;
		
		bTrans.SendMessage("StartGame", SendMessageOptions.DontRequireReceiver);
	}
	
	void OnPause (bool state) {
		
		if (Preference.GameMode == GameModes.Single) {
			PauseState(state);	
		}else {
			// "PauseAll" reaches components on this GameObject; PlayGameManager's PauseAll relays
			// it as an RPC so every player runs PauseState.
			SendMessage("PauseAll", state);
		}
			
	}		
	
	void PauseState(bool state) {
		if (state) {
			Preference.GameState = GameStates.Paused;
			pauseObj = Instantiate(pausePf) as GameObject;
			Preference.MuteAS("SoundAS", state);
		}
		else {
			// Time runs again at once, but the state stays Ready for three seconds while the
			// resumer animation plays; pauseObj must exist from an earlier pause.
			Time.timeScale = 1;
			pauseObj.animation.Play("PauseClose");
			resumer.animation.Play();
			Preference.GameState = GameStates.Ready;
			Invoke("ResumeGame", 3);
		}
		// Keeps the pause button's texture matching the state even when the pause came from the
		// network.
		pauseButton.SetToogleTextureState(state);
	}
	
	void PauseGame() {
		Time.timeScale = 0;
	}
	
	void ResumeGame() {
		Destroy(pauseObj);
		Preference.MuteAS("SoundAS", false);
		Preference.GameState = GameStates.Running;
	}
	
	void OnReplay () {
		Application.LoadLevel(Application.loadedLevel);
	}
	
	void OnResume() {
		OnPause(false);
	}
	
	/// <summary>
	/// Only a running game is paused, so a countdown or an existing pause is left alone.
	/// </summary>
	void OnApplicationForeground(string error)
	{
		if (Preference.GameState == GameStates.Running)
		{
			OnPause(true);
		}
		
	}
	
	
	void OnQuit () {
		Application.LoadLevel(0);
	}
	
	void OnGUI () {
	if (!isEnded) {
		// For example, 123.4 distance plus 50 points floors to 173 and formats as "0173".
		gpScore.text = string.Format("{0:0000}", Mathf.FloorToInt(Preference.DistanceTravelled + Preference.GainedPoints));
		gpScore.text.PadLeft(4, '0');
	}else {
		gpScore.text = string.Empty;
	}
	}
	
	void GameEnd () {
		isEnded = true;
	}
}
