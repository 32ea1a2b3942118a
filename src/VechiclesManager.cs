using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds, moves, spawns and removes traffic in slots ahead of the bike. Inherits
/// Photon.MonoBehaviour for photonView, which the RPC calls use.
/// </summary>
public class VechiclesManager : Photon.MonoBehaviour {

	public static GameObject[] Vechicles;
	//Pool of Vechicles
	public static List<VechiclesSlot> SlotList;
	//Collection of launched slots used to random generate and spawn vechicles on (spawn vechicles behind and infront of player)
	
	void Awake()
	{
		InitValues();
		InitReference();
	}
	
	//InitReference
	void InitReference()
	{
		string[] names = {
			"Car",
			"Cab",
			"Van",
			"UtilityTruck",
			"Truck"
		};
		
		string prefabPath = "Prefabs/Vechicles/";
		Vechicles = new GameObject[names.Length];
		for(int i=0;i<names.Length;i++)
		{
			Vechicles[i] = Resources.Load(prefabPath + names[i]) as GameObject;
		}
		
		// Network games never create SlotList here, so it must be assigned before InsertSlot or
		// Update run.
		if(Preference.GameMode == GameModes.Single) //initialize list if single game
			SlotList = new List<VechiclesSlot>();
	}
	
	void InitValues()
	{
		
	}
	
	void Start()
	{
	
	}
	
	void StartGame()
	{
		if(Preference.GameMode == GameModes.Single)
			CreateSlot(40f);
	}
	
	void CreateSlot(float frontVal)
	{
		float position = Game.bTrans.position.z + frontVal;
		VechiclesSlot tSlot = new VechiclesSlot(position);
		
		//giving level base on distance travelled
		int kTravelled = Mathf.FloorToInt(Preference.DistanceTravelled/200);
				
		tSlot.FillSlot(kTravelled);
		Vector3[] vArray = tSlot.ToVectorArray();
		
		if(Preference.GameMode == GameModes.Single)
		{
			// Newest slot goes to index 0 because CreateSlotInNeed only looks at SlotList[0].
			SlotList.Insert(0, tSlot);
		}
		else
		{
			// MaxDivisionRule yields 1 to 3 rows, one InsertSlot overload each. PhotonTargets.All
			// includes the sender, so it inserts its own slot through the RPC as well.
			switch(vArray.Length)
			{
			case 1:
				photonView.RPC("InsertSlot", PhotonTargets.All, position, vArray[0]);
				break;
			case 2:
				photonView.RPC("InsertSlot", PhotonTargets.All, position, vArray[0], vArray[1]);
				break;
			case 3:
				photonView.RPC("InsertSlot", PhotonTargets.All, position, vArray[0], vArray[1], vArray[2]);
				break;
			}
		}
		
	}
	
	void CreateSlotInNeed()
	{
		if(SlotList.Count > 0)
		{
			float distFront = SlotList[0].position.z - Game.bTrans.position.z;
			float disBehind = -10f; 
			// New slot once the newest is over 10 behind the bike, e.g. bike z 100, slot z 89
			// gives -11, new slot at z 135. In a network game one peer makes the shared slots: the
			// master client, or the one still riding once a score has come in.
			if(distFront < disBehind && (Preference.GameMode == GameModes.Single || PhotonNetwork.isMasterClient || Game.ScoreList.Count > 0)) //create new slot if player too close to end on slot
				CreateSlot(35f);
		}
	}
	
	void Update()
	{
		if(Preference.GameState == GameStates.Running)
		{
			CreateSlotInNeed();
			
			UpdateSlotPos();
			UpdateSlotVechiclesInNeed();
		}
	}
	
	void UpdateSlotPos()
	{
		foreach(VechiclesSlot slot in SlotList)
		{
			// Assigning a field of position works only because VechiclesSlot is a class. Live
			// vehicles move by the same amount in UpdateSlotVechilesPos, so they keep pace with
			// their slot.
			slot.position.z += Preference.VechileSpeed * Time.deltaTime;
		}
	}
	
	void UpdateSlotVechiclesInNeed()
	{
		//make live
		float disBehind = -45f;
		float distFront = 45f; 
		
		int kTravelled = Mathf.FloorToInt(Preference.DistanceTravelled/200);
		
		for(int i=0;i<SlotList.Count;i++)
		{
			float dist = SlotList[i].position.z - Game.bTrans.position.z;
			// Vehicles exist only while their slot is within 45 units of the bike, either side.
			// Leaving the window destroys them, re-entering spawns them again.
			if(dist > disBehind && dist < distFront)
			{
				if(!SlotList[i].live)
				{
					SlotList[i].GiveLive(dist, kTravelled);
				}
				
				UpdateSlotVechilesPos(i, kTravelled);
			}
			else
			{
				if(SlotList[i].live)
					SlotList[i].MakeDead();
			}
		}
	}
	
	void UpdateSlotVechilesPos(int index, int kTravelled)
	{
		VechiclesSlot slot = SlotList[index];
		
		float YDistance = Preference.VechileSpeed * Time.deltaTime;
		
		for(int r=0;r<slot.noofDivisions;r++)
		{
			for(int c=0;c<3;c++)
			{
				if(slot.slotCells[r,c].cellVechicle)
				{
					slot.slotCells[r,c].cellVechicle.Translate(0,0,YDistance);
					
					Vector3 pos = slot.slotCells[r,c].cellVechicle.position;
					float zDist = pos.z - Game.bTrans.position.z;
					
					if(slot.slotCells[r,c].AtPosition.Count > 0)
					{
						// The list head is the next swerve threshold. E.g. with 15, a FromFront
						// vehicle acts once under 15 ahead, a FromBack one once past 15 behind.
						bool front = zDist < slot.slotCells[r,c].AtPosition.First.Value;
						bool back = zDist > -slot.slotCells[r,c].AtPosition.First.Value;
						
						if(((slot.AtStatergy == AtStatergies.FromFront) ? front : back))
						{
							// at position so divert track
							
							bool randBool = System.Convert.ToBoolean(Utility.GetRandom(1));
							int curLan = c;
							int bLan = Utility.PositionToTrack(Game.bTrans.position.x);
							
							if(randBool)
							{
								// Swerves only from a lane next to the bike, and only into a free
								// cell (vechicleId -1).
								if(curLan == bLan + 1 || curLan == bLan - 1)
								{
									if(slot.slotCells[r, bLan].vechicleId == -1)
									{
										if(Preference.GameMode == GameModes.Single)
										{
											slot.slotCells[r, c].AddBlinker(bLan);
											slot.SwapColumn(r, c, bLan);
										}
										else
										{
											// Sends the list index, so every peer must hold
											// SlotList in the same order.
											photonView.RPC("DivertTrack", PhotonTargets.All, index, r, c, bLan);
										}
										
										// continue skips RemoveFirst, so the threshold stays after
										// a swerve; a vehicle moved to a lane on the right is not
										// visited again this frame.
										c = Mathf.Max(c, bLan);
										continue;
									}
								}
							}
							
							// No swerve this time; drop this threshold so the next one applies.
							slot.slotCells[r,c].AtPosition.RemoveFirst();
						}
					}
				}
			}
		}
	}
	
	[RPC]
	void InsertSlot(float position, Vector3 vId)
	{
		Vector3[] vArray = new Vector3[1];
		vArray[0] = vId;
		VechiclesSlot tSlot = new VechiclesSlot(position, vArray);
		SlotList.Insert(0, tSlot);
		print("new R1 Slot Added");
	}
	
	[RPC]
	void InsertSlot(float position, Vector3 vId1, Vector3 vId2)
	{
		Vector3[] vArray = new Vector3[2];
		vArray[0] = vId1;
		vArray[1] = vId2;
		VechiclesSlot tSlot = new VechiclesSlot(position, vArray);
		SlotList.Insert(0, tSlot);
		print("new R2 Slot Added");
	}
	
	[RPC]
	void InsertSlot(float position, Vector3 vId1, Vector3 vId2, Vector3 vId3)
	{
		Vector3[] vArray = new Vector3[3];
		vArray[0] = vId1;
		vArray[1] = vId2;
		vArray[2] = vId3;
		VechiclesSlot tSlot = new VechiclesSlot(position, vArray);
		SlotList.Insert(0, tSlot);
		print("new R3 Slot Added");
	}
	
	[RPC]
	void DivertTrack(int index, int row, int cLan, int tLan)
	{
		// Network arguments are checked against this peer's list before use.
		if(index < 0 || index >= SlotList.Count)
			return;
		
		VechiclesSlot slot = SlotList[index];
		if(slot.slotCells == null || row < 0 || row >= slot.slotCells.GetLength(0))
			return;
		if(cLan < 0 || cLan >= slot.slotCells.GetLength(1) || tLan < 0 || tLan >= slot.slotCells.GetLength(1))
			return;
		
		// The other peer may have sent the same swerve, already made here.
		if(slot.slotCells[row, cLan].vechicleId == -1)
			return;
		
		// Blinker and threshold clearing need spawned vehicles. The lane move applies even to dead
		// slots, so ids stay in step across peers.
		if(SlotList[index].live)
		{
			SlotList[index].slotCells[row, cLan].AddBlinker(tLan);
			SlotList[index].slotCells[row, cLan].AtPosition.Clear();
		}
		
		SlotList[index].SwapColumn(row, cLan, tLan);
	}
}
