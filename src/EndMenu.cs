using UnityEngine;

public class EndMenu : MonoBehaviour {
	
	GameObject scorePart;
	GUIText scoreTxt, userTxt;
	float noofNoPerSec;
	
	float score;
	int finalScore;
	float noofSec = 2;
	

	// Use this for initialization
	void Awake () {
		
		gameObject.name="EndMenu";	
		scoreTxt = transform.FindChild("OtherPart/ScoreText").guiText;
		userTxt = transform.FindChild("OtherPart/UserName").guiText;
		scorePart = transform.FindChild("ScorePart").gameObject;
		
		if(SystemInfo.deviceModel.StartsWith("iPad"))
		{
			scoreTxt.transform.Translate(0,-0.01f,0);	
		}
		
		// hide score list for single player	
		if(Preference.GameMode==GameModes.Single)
		{
		
			Object.Destroy(scorePart);
		}
		//hide pauseButton
		if(Game.pButton)
		{
		Game.pButton.active=false;
		}
	}
	
	// Use this for initialization
	void Start () {

		// Time.time is clamped to 1..300 seconds, so the multiplier runs from 300 down to 1; at
		// 150 s it is 2, and at 300 s or later it is 1.
		float editDistance =300.0f/ Mathf.Clamp(Time.time, 1, 300);
		finalScore=Mathf.RoundToInt( editDistance * (Preference.DistanceTravelled + Preference.GainedPoints));
		//round down to the nearest ten
		finalScore=((int) (finalScore/10))*10;
		
		// The shown score counts up to finalScore in noofSec seconds; a final score of 1200 climbs
		// at 600 per second.
		noofNoPerSec = finalScore/noofSec;
		Preference.FinalPoints =finalScore;
		score=0;
		string userStr= Preference.PlayerName;
		// Names longer than 9 characters are cut to 9.
		userTxt.text =(userStr.Length<=9)?userStr:userStr.Substring(0,9);
		
		//send player score to master client for uploading
		if(Preference.GameMode==GameModes.Multiple)
		{
			Game.Obj.SendMessage("SendPlayerScore");
		}
		
		Preference.GameState= GameStates.Won;
	}
	
	// Open Up the Score pan
	void ShowScoreList()
	{
		// scorePart is destroyed in single player, so only multiplayer may message it.
		if(Preference.GameMode==GameModes.Multiple)
		{
			scorePart.SendMessage("ShowList");
		}
	}
	
	// Hide the Score List
	void HideScoreList()
	{
		if(Preference.GameMode==GameModes.Multiple)
		{
			scorePart.SendMessage("HideList");
		}
	}
	
	// Hide the Score List
	void OnScoreListClose()
	{
		animation.Play("ScoreListClose");
	}
	
	//Show the ScoreList
	void OnScoreListOpen()
	{
		animation.Play("ScoreListOpen");
	}
	
	// Update is called once per frame
	void Update () {
		
		//update score text mesh
		if(score<finalScore)
		{
			score+=Time.deltaTime * noofNoPerSec;
			// The clamp stops the counter from passing finalScore, which also ends the count-up;
			// only the shown score is rounded, so small steps still add up.
			score=Mathf.Clamp(score, 0, finalScore);
			scoreTxt.text=Mathf.Round(score).ToString();
		}
		
	}
}
