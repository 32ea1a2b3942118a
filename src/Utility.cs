/*
 * Holds three kinds of shared helpers. ScoreCard is a name and score pair. Preference keeps static
 * game settings and run counters, which its Start resets, plus a linear mapping and by-tag volume
 * and mute helpers. Utility offers recursive activation, floor-to-precision, a bounded random int,
 * conversion between three lanes and x positions, and lookup of objects by name.
 */
using UnityEngine;

public class ScoreCard
{
	public string PlayerName;
	public int PlayerScore;
	public ScoreCard(string PName, int PScore)
	{
		this.PlayerName=PName;
		this.PlayerScore=PScore;
	}
}

public class Preference: MonoBehaviour 
{
	private void Start()
	{
		GameState=GameStates.Ready;
		// Start overrides the 18.0 initializer, so speed is 14 after any Preference component
		// starts.
		VechileSpeed = 14f;
		FinalPoints=GainedPoints=0;
		DistanceTravelled=KilometerPerHour=0;
		NoofLives=3;
	}
	
	public static GameStates GameState;
	public static GameModes GameMode;
	
	public static string PlayerName;
	public static string SelectorRM="MotoSelector";
	public static string PlayerRM="Default";
	public static float VechileSpeed=18.0f;
	
	public static float DistanceTravelled;
	public static float KilometerPerHour;
	public static float MusicVolume=1.0f;
	public static float SoundVolume=1.0f;
	public static int GainedPoints;
	public static int FinalPoints;
	public static int NoofLives=3;
	public static int MaxDistance=230;

	/// <summary>
	/// Linearly maps z from the range [x, y] onto [i, j]. For example, -0.7 in [-0.7, 0.7] maps
	/// onto [10, 100] as 10, and 0 maps as 55. If x equals y, the float division yields infinity or
	/// NaN instead of throwing.
	/// </summary>
	public static float MapK(float x,float y,float z,float i,float j)
	{
		float MK = (j-i)/(y-x);
		float Mv = ((z-x)*MK)+i;
		return Mv;
	}
	
	public static void SetVolumeTo(string tagName,float volume)
	{
		GameObject[] Audios = GameObject.FindGameObjectsWithTag(tagName);
		foreach(GameObject A in Audios)
		{
			// Tagged objects without an AudioSource are skipped.
			if(A.audio)
			{
				A.audio.volume=volume;
			}
		}
	}
	public static void MuteAS(string tagName,bool mute)
	{
		GameObject[] Audios = GameObject.FindGameObjectsWithTag(tagName);
		foreach(GameObject A in Audios)
		{
			if(A.audio)
			{
				A.audio.mute=mute;
			}
		}
	}
}

public class Utility : MonoBehaviour
{
	void Start()
	{
	}
	void Update()
	{
	}
	/// <summary>
	/// Sets active on the object and then recurses into every descendant; a null object returns
	/// without doing anything.
	/// </summary>
	public static void SetVisibility(GameObject parentObj, bool vis)
	{
		if(parentObj)
		{
			parentObj.active = vis;
			foreach(Transform child in parentObj.transform)
			{
				SetVisibility(child.gameObject, vis);
			}
		}
	}
	public static float RoundPrecision(float val, float Prec)
	{
		// Prec is a power of ten and the value is floored, not rounded. RoundPrecision(2.567, 2)
		// gives 2.56, and RoundPrecision(-0.37, 1) gives -0.4.
		float factor = Mathf.Pow(10.0f, Prec);
		float rounded = Mathf.Floor(val*factor)/factor;
		return rounded;
	}
	public static int GetRandom(int max)
	{
		// For max = 2, range is 29; the int Random.Range excludes 29, so it yields 0..28, and
		// integer division by 10 returns 0, 1 or 2.
		int range = (max+1)*10-1;
		return Mathf.FloorToInt(Random.Range(0, range)/10);
	}
	public static int PositionToTrack(float pos)
	{
		// Clamps x to [-1.4, 1.4], then shifts and scales it to lanes 0..2. For example, x 0.8
		// gives 2.2 / 1.4 = 1.57, which rounds to lane 2.
		return Mathf.RoundToInt((Mathf.Clamp(pos,-1.4f,1.4f)+1.4f)/1.4f);
	}
	public static float TrackToPosition(int Indx)
	{
		// Inverse of PositionToTrack: lanes 0, 1 and 2 give x -1.4, 0 and 1.4.
		return Indx*1.4f-1.4f;
	}
	/// <summary>
	/// Null input gives null; names with no match are left out, so callers can message every entry.
	/// </summary>
	public static GameObject[] GetGameObjects(string[] ObjectsName)
	{
		GameObject[] objs = (ObjectsName != null) ? new GameObject[ObjectsName.Length] : null;
		for(int i=0; objs != null && i<ObjectsName.Length; i++)
		{
			objs[i] = GameObject.Find(ObjectsName[i]);
		}
		// The returned array can be shorter than the input.
		return (objs != null) ? System.Array.FindAll(objs, obj => obj != null) : null;
	}
}
