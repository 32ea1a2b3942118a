/*
 * Draws an IMGUI text field at a screen spot taken from the object's viewport position and sends
 * each change of its text to the named target objects. OnGUI compares the field with the last sent
 * string, so a message goes out once per edit, not on every repaint.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TextFieldControl : MonoBehaviour {
	
	public string stringToEdit = "Hello World";
	public string FunctionName;
	private GameObject[] TargetGameObjects;
	public string[] TargetsName;
	public GUISkin Skin; 
	
	public Vector2 Dimension;
	private  string preStr;
		
	Rect Position;
	
	void Awake () {
		preStr = stringToEdit;
	}
	
	void Start () {
		
		TargetGameObjects = Utility.GetGameObjects(TargetsName);
		
		Position.width = Dimension.x;
		Position.height = Dimension.y;
		
		// For example, a 1024x768 screen, position (0.5,0.25) and Dimension (200,30) give x 412
		// and y 576; y is flipped because GUI coordinates count from the top.
		Position.x = Screen.width*transform.position.x - Position.width/2;
		Position.y = (1-transform.position.y)*Screen.height;
		if (SystemInfo.deviceModel.StartsWith("iPad")) {
			Position.y += 15;
		}
		
	}
	
	void OnGUI() {
		GUI.skin = Skin;
		// Input is limited to 30 characters.
		stringToEdit = GUI.TextField(Position, stringToEdit, 30);
		if (preStr != stringToEdit)
		{
			SendMessages();
			preStr = stringToEdit;
		}
	}
	
	void TouchClear() {
		
		if (Input.touchCount > 0) { 
            // Cycle through all touches
            foreach (Touch T in Input.touches) {
                // Each touch inside the rectangle clears the text and notifies the targets.
                if (Position.Contains(T.position)) {
					stringToEdit = "";
					SendMessages();
				}
            }
		}
	}
	
	void SendMessages() {
		foreach(GameObject OBJ in TargetGameObjects) {
			OBJ.SendMessage(FunctionName, stringToEdit);
		}
	}
	
}
