/*
 * An on-screen tool for nudging this object along X, Y or Z by a step size. The step can be reset
 * to 1 or scaled by factors of ten, and each axis row shows the current local coordinate.
 */
using UnityEngine;

public class Positioner : MonoBehaviour {

	public Vector2 offset;
	/// <summary>
	/// upVal is the distance moved per press.
	/// </summary>
	float upVal = 1.0f;
	// Use this for initialization
	void Start () {
	}
	
	void OnGUI()
	{
		// All controls sit in a 180 by 500 pixel area placed at offset.
		GUILayout.BeginArea(new Rect(offset.x,offset.y,180f,500));
			GUILayout.Height(40);
			if(GUILayout.Button("Clear",GUILayout.Height(40)))
			{
				upVal = 1.0f;
			}
			GUILayout.BeginHorizontal();
			if(GUILayout.Button("<<Val",GUILayout.Height(40),GUILayout.Width(60)))
			{
				// Each press divides the step by ten: 1 becomes 0.1, then 0.01.
				upVal/=10.0f;
			}
			GUILayout.Label(upVal.ToString(),GUILayout.Width(50));
			if(GUILayout.Button("Val>>",GUILayout.Height(40),GUILayout.Width(60)))
			{
				upVal*=10.0f;
			}
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			if(GUILayout.Button("<<X",GUILayout.Height(40),GUILayout.Width(60)))
			{
				// Moves along the object's own X axis.
				transform.Translate(-upVal,0.0f,0.0f,Space.Self);
			}
			// Reading the position after the button means the label already shows this pass's
			// move.
			Vector3 pos = transform.localPosition;
			GUILayout.Label(pos.x.ToString(),GUILayout.Width(50));
			if(GUILayout.Button("X>>",GUILayout.Height(40),GUILayout.Width(60)))
			{
				// Translate with no Space argument also uses the object's own axes, matching the
				// other buttons.
				transform.Translate(upVal,0.0f,0.0f);
			}
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
			if(GUILayout.Button("<<Y",GUILayout.Height(40),GUILayout.Width(60)))
			{
				transform.Translate(0.0f,-upVal,0.0f,Space.Self);
			}
			// Each row reads localPosition again so that its label reflects the move just made in
			// that row.
			Vector3 opos = transform.localPosition;
			GUILayout.Label(opos.y.ToString(),GUILayout.Width(50));
			if(GUILayout.Button("Y>>",GUILayout.Height(40),GUILayout.Width(60)))
			{
				transform.Translate(0.0f,upVal,0.0f,Space.Self);
			}
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
			if(GUILayout.Button("<<Z",GUILayout.Height(40),GUILayout.Width(60)))
			{
				transform.Translate(0.0f,0.0f,-upVal,Space.Self);
			}
			Vector3 Zpos = transform.localPosition;
			GUILayout.Label(Zpos.z.ToString(),GUILayout.Width(50));
			if(GUILayout.Button("Z>>",GUILayout.Height(40),GUILayout.Width(60)))
			{
				transform.Translate(0.0f,0.0f,upVal,Space.Self);
			}
			GUILayout.EndHorizontal();
			
		GUILayout.EndArea();
	}
	// Update is called once per frame
	void Update () {
	
	}
}
