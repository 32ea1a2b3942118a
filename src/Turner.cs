/*
 * Steers a vehicle into another lane. TurnTo picks the target lane's x and a yaw direction, then
 * enables Update. Steer eases the yaw toward that angle; once x reaches a point 0.4 short of the
 * target lane, it eases back to straight. When the yaw velocity settles, it zeroes the yaw, stops
 * the Blinker on the same object, and removes itself. A Blinker component must be present, because
 * Start fetches it.
 */
using UnityEngine;

public class Turner : MonoBehaviour 
{
	float toReach,
		  vIndx,
		  backUpPos,
		  curPos;
	bool rotationOver;
	Blinker blinker;
	
	float steerVelocity,
		  steerTargetRotation = 5.0f,
		  steerSmoothSync = 0.4f;
	// Use this for initialization
	void Awake ()
	{
		// Stays idle until TurnTo enables it.
		enabled=false;
	}
	void Start()
	{
		blinker = GetComponent<Blinker>();
	}
	void TurnTo (int bIndx)
	{
		curPos = transform.position.x;
		vIndx = Utility.PositionToTrack (curPos);
		toReach = Utility.TrackToPosition (bIndx);
		// A higher lane gives +5 degrees and any other lane gives -5. For example, moving from
		// lane 0 at x -1.4 to lane 1 gives +5, toReach 0 and backUpPos -0.4.
		steerTargetRotation = (bIndx > vIndx) ? steerTargetRotation : -steerTargetRotation;
		backUpPos = toReach + ((vIndx < bIndx) ? -0.4f : 0.4f);
		enabled = true;
	}
	void Update ()
	{
		Steer ();
	}
	void Steer ()
	{
		Vector3 ey = transform.eulerAngles;
		ey.y = Mathf.SmoothDampAngle (ey.y, steerTargetRotation, ref steerVelocity, steerSmoothSync);
		// Truncates the angle to hundredths, so 4.567 becomes 4.56.
		ey.y = Mathf.FloorToInt (ey.y * 100) / 100f;
		transform.eulerAngles = ey;
		curPos = Utility.RoundPrecision(transform.position.x,1.0f);
		// diff is zero when curPos and backUpPos fall into the same tenth after flooring.
		float diff = Mathf.Floor(curPos*10.0f)-Mathf.Floor(backUpPos*10);
		if (diff == 0 && !rotationOver) 
		{
			steerTargetRotation = 0;
			rotationOver = true;
		}
		// Flooring to thousandths counts a velocity in [0, 0.001) as settled, while a slightly
		// negative one such as -0.0005 floors to -0.001.
		if (rotationOver && Utility.RoundPrecision (steerVelocity, 3) == 0.0f) 
		{
			ey.y = 0;
			transform.eulerAngles = ey;
			blinker.StopBlink();
			enabled = false;
			// Update stops at once through enabled = false; the component itself is removed two
			// seconds later.
			Destroy (this, 2.0f);
		}
	}
}
