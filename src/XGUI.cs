/*
 * Implements the frame-rate counter. GUIScript's FixedUpdate advances timePassed by one fixed
 * timestep. Each xLabelFPS call checks whether the interval has elapsed; if so, it divides the
 * frames since the last sample by the elapsed time and resets. It then draws the latest value at
 * the top left, which shows 0 until the first sample.
 */
using UnityEngine;

public abstract class XGUIAbstract
{
	private static float? _fixedDeltaTime;
	private static float _timePassed;
	protected static float framesPerSecond;
	protected static int framesPassed;

	protected static float fixedDeltaTime 
	{
		get
		{
			if (!_fixedDeltaTime.HasValue)
			{
				// Cached on first read, so later changes to Time.fixedDeltaTime are not seen here.
				_fixedDeltaTime = Time.fixedDeltaTime;
			}
			
			return _fixedDeltaTime.Value;
		}
	}
	
	public static float timePassed 
	{
		get { return _timePassed; }
		// Any nonzero assignment adds exactly one fixed timestep, whatever the value; assigning 0
		// resets the timer.
		set { _timePassed = (value != 0) ? _timePassed + fixedDeltaTime : 0; }
	}
}

public class XGUI : XGUIAbstract
{
	private static float _interval;
	private XGUI ()
	{
	}

	public static void xLabelFPS ()
	{
		xLabelFPS (1f);
	}
	
	public static void xLabelFPS (float interval)
	{
		_interval = interval;
		string fps = calculateFPS ();
		GUI.Label (new Rect(0,0,100,50), fps);
	}
	
	protected static string calculateFPS ()
	{
		if (timePassed >= _interval)
		{
			// With a 3-second interval and 180 frames since the last sample, this gives 180 / 3 =
			// 60. The first sample counts from frame 0.
			float frames = (Time.frameCount - framesPassed) / timePassed;
			framesPassed = Time.frameCount;
			framesPerSecond = frames;
			timePassed = 0;
		}
		
		return framesPerSecond.ToString ();
	}
}
