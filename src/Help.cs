using UnityEngine;


/// <summary>
/// Help Page for the Game.
/// </summary>

public class Help : MonoBehaviour
{

	private Transform scroller;
	private float xUnit;
	private float hitTime;
	private float holdTime;
	private float xSeekTarget;
	private float xSeekSmoothSync = 0.3f;
	private float xSeekVelocity = 0.0f;
	private float preMouseX;
	private float currMouseX;
	private float hitMouseX;
	private float seekXLen;
	private bool mouseDown = false;
	private bool mouseUp = false;
	private bool mouseHold = false;

	void Awake ()
	{
		InitReference ();
	}

	void Start ()
	{
		InitValues ();
	}

	void InitReference()
	{
		scroller = transform.FindChild ("Scroller");
	}

	void InitValues ()
	{
		xUnit = 1.0f / Screen.width;
	}

	void Update ()
	{
		GetInput ();
		ManualScrollWindow ();
		AutoScrollWindow ();
	}

	void ManualScrollWindow ()
	{
		if (mouseDown) {
			InitData ();
		} else if (mouseUp) {
			SetupAData ();
		} else if (mouseHold) {
			SeekPage ();
		}
	}

	void GetInput ()
	{
		mouseDown = Input.GetMouseButtonDown (0);
		mouseUp = Input.GetMouseButtonUp (0);
		mouseHold = Input.GetMouseButton (0);
	}

	void InitData ()
	{
		hitMouseX = preMouseX = Input.mousePosition.x;
		hitTime = Time.time;
	}

	void SetupAData ()
	{
		holdTime = Time.time - hitTime;
		seekXLen = Input.mousePosition.x - hitMouseX;

		// A release within 0.5 s or after more than 300 pixels of travel turns the page the way
		// it moved, a tap with no travel not at all; otherwise the scroller eases back.
		if (holdTime < 0.5f || Mathf.Abs (seekXLen) > 300) {

			if (seekXLen < 0) {
				xSeekTarget--;
			} else if (seekXLen > 0) {
				xSeekTarget++;
			}
			// Pages sit at x 0, -1 and -2; a leftward swipe moves to the next page.
			xSeekTarget = Mathf.Clamp (xSeekTarget, -2, 0);
		}
	}

	void SeekPage ()
	{
		// Seeking current position for the scroller
		currMouseX = Input.mousePosition.x;

		float xSeek = currMouseX - preMouseX;
		Vector3 destPos = scroller.position;
		// xUnit is 1/Screen.width, so dragging across the full screen moves one page.
		destPos.x += xSeek * xUnit;
		destPos.x = Mathf.Clamp (destPos.x, -2, 0);

		scroller.position = destPos;
		preMouseX = currMouseX;
	}


	void AutoScrollWindow ()
	{
		// Easing runs only while the button is up, so it never fights a drag.
		if (!mouseHold) {
			scroller.position = new Vector3 (Mathf.SmoothDamp (scroller.position.x, xSeekTarget, ref xSeekVelocity, xSeekSmoothSync), 0, 0);
		}
	}

}
