/*
 * Draws the FPS label every GUI pass, sampled every 3 seconds.
 */
using UnityEngine;

public class GUIScript : MonoBehaviour {
	
	public void OnGUI ()
	{
		XGUI.xLabelFPS(3f);
	}	
	
	public void FixedUpdate()
	{
		// This increments by one fixed timestep, not by 1 (see the timePassed setter).
		XGUIAbstract.timePassed++;
	}
}
