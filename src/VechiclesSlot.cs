/*
 * Holds a block of one to three rows of three lanes, storing a vehicle id per cell at a z
 * position. A slot is either filled at random from the distance level through FillSlot, or rebuilt
 * from Vector3 rows received over the network. GiveLive spawns prefabs for valid ids and gives
 * each vehicle its own list of swerve thresholds. MakeDead destroys the spawned objects but keeps
 * the ids, so the same slot can be spawned again later.
 */
using UnityEngine;
using System.Collections.Generic;

public class VechiclesSlot
{
	public Vector3 position;	
	public int noofDivisions;
	public VechicleCell[,] slotCells;
	public AtStatergies AtStatergy;
	public bool live;
	
	/// <summary>
	/// noofDivisions stays 0 and slotCells null until FillSlot runs.
	/// </summary>
	public VechiclesSlot(float zVal)
	{
		position.z = zVal;
		live = false;
	}
	
	public VechiclesSlot(float zVal, Vector3[] vArray)
	{
		position.z = zVal;
		live = false;
		noofDivisions = vArray.Length;
		InitSlotCells();
		FillFromVectors(vArray);
	}
	
	public void InitSlotCells()
	{
		slotCells = new VechicleCell[noofDivisions, 3];
		for(int i=0;i<noofDivisions;i++)
		{
			for(int j=0;j<3;j++)
			{
				slotCells[i,j] = new VechicleCell();
			}
		}
	}
	
	int MaxDivisionRule(int kTravelled)
	{
		// kTravelled 9 gives 9/4 = 2, so one row; 20 or more clamps to index 5, giving three rows.
		int maxDivisionRule = Mathf.Clamp(kTravelled/4, 0, 5);
		int[] numberDic = new int[6] {1,2,1,2,2,3};
		return numberDic[maxDivisionRule];
	}
	
	LinkedList<float> GetAtRules(float kTravelled)
	{
		//Dic holds AtRule base on level
		LinkedList<float> linked;
		
		// These are z distances to the bike, consumed from the front as each one is reached.
		float[] rule1 = new float [3] {15, 0, -15};
		float[] rule2 = new float [4] {16f, 12f, -12f, -16f};
		float[] rule3 = new float [5] {12f, 8f, 0, -8f, -12f};
		float[] rule4 = new float [7] {16f, 12f, 6f, 0, -6f, -12f, -16f};
		
		// For example, kTravelled 10 falls in the second band and gets the four-value rule.
		if(kTravelled < 6f)
		{
			linked = new LinkedList<float>(rule1);
		}
		else if(kTravelled < 12f)
		{
			linked = new LinkedList<float>(rule2);
		}
		else if(kTravelled < 18f)
		{
			linked = new LinkedList<float>(rule3);
		}
		else
		{
			linked = new LinkedList<float>(rule4);
		}
		
		return linked;
	}
	
	public void FillSlot(int kTravelled)
	{
		//giving max no of divisions
		noofDivisions = MaxDivisionRule(kTravelled);
		
		//initialize cells
		InitSlotCells();
		
		//fill cell vechicle
		FillCellsVechicle(kTravelled);
	}
	
	public void FillCellsVechicle(int kTravelled)
	{
		//filling left vechicle
		for(int i=0;i<noofDivisions;i++)
		{
			int id = Utility.GetRandom(2); //0, 1, 2
			slotCells[i, id].vechicleId = Utility.GetRandom(4); //0, 1, 2, 3, 4
			int pass = Utility.GetRandom(1);
			//make second colomn if level passed and 50% chance passed
			if(kTravelled > 8 && System.Convert.ToBoolean(Utility.GetRandom(1)))
			{
				// Random.Range on ints excludes the upper bound, so this always adds 1, moving one
				// lane right and wrapping: lane 2 goes to 0.
				id = (id + Random.Range(1, 2))%3;
				slotCells[i, id].vechicleId = Utility.GetRandom(4); //0, 1, 2, 3, 4
			}
		}
	}
	
	public Vector3[] ToVectorArray()
	{
		//returns vector array base on column 3 fills, 1 fill, 2 fills, 3 fills rows
		Vector3[] vArray = new Vector3[noofDivisions];
		for (int i=0;i<noofDivisions;i++)
		{
			// Ids travel as floats so a row fits one Vector3 in an RPC; FillFromVectors casts them
			// back.
			vArray[i].x = slotCells[i,0].vechicleId;
			vArray[i].y = slotCells[i,1].vechicleId;
			vArray[i].z = slotCells[i,2].vechicleId;
		}
		return vArray;
	}
	
	public void FillFromVectors(Vector3[] vArray)
	{
		for(int i=0;i<noofDivisions;i++)
		{
			slotCells[i,0].vechicleId = (int)vArray[i].x;
			slotCells[i,1].vechicleId = (int)vArray[i].y;
			slotCells[i,2].vechicleId = (int)vArray[i].z;
		}
	}
	
	public void SwapColumn(int row, int col, int newCol)		//src col, dest col
	{
		// Only the transform, id and lane move; the destination cell keeps its own AtPosition
		// list.
		slotCells[row, newCol].cellVechicle = slotCells[row, col].cellVechicle;
		slotCells[row, newCol].vechicleId = slotCells[row, col].vechicleId;
		slotCells[row, newCol].curLan = newCol;
		slotCells[row, col].Clear();
	}
	
	public void MakeDead()
	{
		// Ids are left in the cells so GiveLive can spawn the same vehicles again.
		live = false;
		for(int i=0;i<noofDivisions;i++)
		{
			for(int j=0;j<3;j++)
			{
				if(slotCells[i,j].cellVechicle)
				{
					Object.Destroy(slotCells[i,j].cellVechicle.gameObject);
					slotCells[i,j].cellVechicle = null;
					slotCells[i,j].AtPosition.Clear();
				}
			}
		}
	}
	
	public void GiveLive(float dist, float kTravelled)
	{
		live = true;
		float YDistance = 0;
		
		float zDivission = 9f;
		//any interval i want
		
		AtStatergy = (dist > 0) ? AtStatergies.FromFront : AtStatergies.FromBack;
		
		for(int i=0;i<noofDivisions;i++)
		{
			for(int j=0;j<3;j++)
			{
				// Skips empty cells with negative ids and ids outside the prefab pool.
				if(slotCells[i,j].vechicleId >= 0 && slotCells[i,j].vechicleId < VechiclesManager.Vechicles.Length)
				{
					//clamp x = pos , -1.4 , 0 , 1.4 
					int cVid = slotCells[i, j].vechicleId;
					// Each row sits 9 further along z, so the third row is placed at position.z +
					// 18.
					Vector3 position = new Vector3((j * 1.4f - 1.4f), 0, this.position.z + YDistance);
					
					GameObject vechFab = Object.Instantiate(VechiclesManager.Vechicles[cVid]) as GameObject;
					
					vechFab.transform.position = position;
					
					slotCells[i,j].cellVechicle = vechFab.transform;
					slotCells[i,j].curLan = j;
					// Each vehicle gets a fresh list, because the manager removes thresholds from
					// it as they pass.
					slotCells[i,j].AtPosition = GetAtRules(kTravelled);
				}
			}
			
			YDistance += zDivission;
		}
		
	}
}
