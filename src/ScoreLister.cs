/*
 * Keeps a scrolling score list in step with Game.ScoreList: each frame, entries past those already
 * listed are appended as numbered lines, while ShowList and HideList toggle its visibility.
 */
using UnityEngine;

public class ScoreLister : MonoBehaviour {

	GameObject scoreLister;
	TScroller scoreList;
	
	
	// Use this for initialization
	void Awake () {
		
		scoreLister = transform.FindChild("ScoreLister").gameObject;
		scoreList = scoreLister.GetComponent<TScroller>();
		
	}
	void Start () {
		
	}
	
	void ShowList()
	{
		Utility.SetVisibility(scoreLister,true);
		// Showing the list also resets its scroll position to zero.
		scoreList.SetXtoZero();
	}
	
	void HideList()
	{
		Utility.SetVisibility(scoreLister,false);
	}
	
	// Update is called once per frame
	void Update () {

		//Load scores into the scorelist
		if(scoreList.slist.Count < Game.ScoreList.Count)
		{
			
			for(int i=scoreList.slist.Count;i <Game.ScoreList.Count;i++)
			{
				string playername= Game.ScoreList[i].PlayerName;
				
				// Padding or cutting each name to exactly 10 characters keeps the scores lined up.
				playername= (playername.Length<=10)? playername.PadRight(10,' ') : playername.Substring(0,10);
				
				string setdata="  " + (i+1).ToString() + ".  " + playername + " - "+Game.ScoreList[i].PlayerScore.ToString();
				
				scoreList.AddItem(setdata);
				
			}			
		}
		
	}
}
