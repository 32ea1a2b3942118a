using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The rider of the bike this player owns: speed, steering by tilt, wheelies while a touch is held,
/// points for passing traffic and the crash that ends the ride. Biker shows the states set here.
/// </summary>
public class BikerUI : MonoBehaviour
{
	public float topSpeed = 28f;
	public float acceleration = 7f;
	public float steerSpeed = 4f;
	public float leanAngle = 30f;
	public float wheelAngle = 25f;
	public float hitLength = 2.5f;
	public int passPoints = 10;
	public int wheelBonus = 20;

	private Biker biker;
	private GameObject endMenu;
	private GameObject pointsObj;
	private List<Transform> aheadList;
	private float speed;
	private float startZ;
	private bool isWheeling;

	void Awake()
	{
		InitReference();
		InitValues();
	}

	void InitReference()
	{
		biker = GetComponent<Biker>();
		endMenu = Resources.Load("Prefabs/Game/EndMenu") as GameObject;
		pointsObj = Instantiate(Resources.Load("Prefabs/Game/PointsGained"), transform.position, Quaternion.identity) as GameObject;
		pointsObj.transform.parent = transform;
	}

	void InitValues()
	{
		aheadList = new List<Transform>();
		speed = 0;
		startZ = transform.position.z;
		isWheeling = false;
	}

	void StartGame()
	{
		biker.BikerState = BikerStates.Started;
		biker.BikeAudioState = BikeAudioStates.Start;
		biker.BikeSmokeState = BikeSmokeStates.White;
	}

	void Update()
	{
		if (Preference.GameState != GameStates.Running)
			return;

		Ride();
		Steer();
		Wheel();
		CheckTraffic();
	}

	void Ride()
	{
		// The bike gains speed up to topSpeed, faster than the traffic it passes.
		speed = Mathf.MoveTowards(speed, topSpeed, acceleration * Time.deltaTime);
		Preference.KilometerPerHour = speed * 3.6f;
		transform.Translate(0, 0, speed * Time.deltaTime, Space.World);
		Preference.DistanceTravelled = transform.position.z - startZ;
	}

	void Steer()
	{
		// The tilt moves the bike across the road within the map's range and leans it.
		float tilt = Input.acceleration.x;
		Vector3 pos = transform.position;
		pos.x = Mathf.Clamp(pos.x + tilt * steerSpeed * Time.deltaTime, -3f, 3f);
		transform.position = pos;
		biker.SteerPivot.localEulerAngles = new Vector3(0, 0, -tilt * leanAngle);
	}

	void Wheel()
	{
		bool hold = Input.GetMouseButton(0);
		if (hold == isWheeling)
			return;

		isWheeling = hold;
		biker.WheelingPivot.localEulerAngles = new Vector3(hold ? -wheelAngle : 0, 0, 0);
		biker.BikeAudioState = hold ? BikeAudioStates.Wheel : BikeAudioStates.Normal;
		biker.BikeSmokeState = hold ? BikeSmokeStates.Colour : BikeSmokeStates.White;
	}

	void CheckTraffic()
	{
		foreach (VechiclesSlot slot in VechiclesManager.SlotList)
		{
			for (int r = 0; r < slot.noofDivisions; r++)
			{
				for (int c = 0; c < 3; c++)
				{
					Transform vechicle = slot.slotCells[r, c].cellVechicle;
					if (!vechicle)
						continue;

					float zDist = vechicle.position.z - transform.position.z;
					if (Utility.PositionToTrack(vechicle.position.x) == Utility.PositionToTrack(transform.position.x) && Mathf.Abs(zDist) < hitLength)
					{
						Crash(vechicle);
						return;
					}

					// A vehicle seen ahead and now behind has been passed.
					if (zDist > 0)
					{
						if (!aheadList.Contains(vechicle))
							aheadList.Add(vechicle);
					}
					else if (aheadList.Remove(vechicle))
					{
						pointsObj.SendMessage("ShowResult", passPoints + "+" + wheelBonus);
					}
				}
			}
		}
	}

	void Crash(Transform vechicle)
	{
		// The bike falls away from the vehicle it touched.
		biker.BikerState = (vechicle.position.x > transform.position.x) ? BikerStates.FallLeft : BikerStates.FallRight;
		biker.BikeAudioState = BikeAudioStates.Fall;
		biker.BikeSmokeState = BikeSmokeStates.Nothing;
		biker.breakColor = 1;
		speed = Preference.KilometerPerHour = 0;
		Preference.GameState = GameStates.Lost;
		Game.Obj.SendMessage("GameEnd");
		Instantiate(endMenu);
	}
}
