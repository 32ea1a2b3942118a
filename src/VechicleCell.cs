/*
 * Holds the state of one vehicle slot, including its transform, id, lanes and decision flags.
 * AddBlinker attaches Blinker and Turner to the vehicle and messages them to start signalling and
 * turning toward tLan. MakeReady stops the blink. cellVechicle must be set before either of these
 * is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class VechicleCell : MonoBehaviour
{
	public Transform cellVechicle;
	public int vechicleId;
	public int toLan;
	public int curLan;
	public bool isDesided;
	public bool isAdded,isAllowed;
	public bool isDiverted;
	/// <summary>
	/// AtPosition is created once in the constructor and emptied by Clear, never replaced.
	/// </summary>
	public LinkedList<float> AtPosition;
	public VechicleCell ()
	{
		AtPosition = new LinkedList<float>();
		Clear ();
	}
	public void Clear ()
	{
		cellVechicle = null;
		// -1 marks an empty slot with no vehicle or lane.
		vechicleId = -1;
		this.curLan = -1;
		this.isDesided = false;
		this.isAdded = false;
		this.isAllowed=false;
		this.isDiverted = false;
		this.AtPosition.Clear();
	}
	public void AddBlinker (int tLan)
	{
		toLan = tLan;
		cellVechicle.gameObject.AddComponent<Blinker>();
		// The right-hand light is chosen when the target lane is higher. Blinker's Awake has
		// already run inside AddComponent, so its materials are ready.
		cellVechicle.gameObject.SendMessage("StartBlink", (curLan < toLan) ? true : false);
		cellVechicle.gameObject.AddComponent<Turner>();
		// TurnTo enables Turner; Turner's Start fetches the Blinker before its first Update.
		cellVechicle.gameObject.SendMessage("TurnTo", toLan);
	}
	public void AddTurner()
	{
	}
	public void MakeReady()
	{
		// DontRequireReceiver avoids an error when the vehicle has no Blinker.
		cellVechicle.gameObject.SendMessage("StopBlink",null,SendMessageOptions.DontRequireReceiver);
		this.isDesided = false;
	}
}
