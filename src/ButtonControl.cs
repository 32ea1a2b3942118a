/*
 * Turns a GUITexture into a clickable button driven by the left mouse button. Each frame Update
 * reads the press, release and hit-test flags into shared fields, then runs either the press or
 * the toggle logic depending on ButtonType. Events go out with SendMessage to the objects resolved
 * by name in Start, so Start must run before any click reaches SendMessages. Press buttons call
 * FunctionName and ReleaseFunctionName according to EventDeliverMode, while toggle buttons flip
 * ButtonState and send it as a bool. An optional effect object receives EffectFunction with the
 * button's position on each accepted press.
 */
using UnityEngine;

public class ButtonControl : MonoBehaviour {
	
	public ButtonTypes ButtonType;
	public EventDeliverModes EventDeliverMode;
	
	public string[] TargetNames;
	public string FunctionName;
	public string ReleaseFunctionName;
	private GameObject[] TargetGameObjects;
	public string EffectName;
	public string EffectFunction;
	private GameObject EffectObject;
	public int ButtonValue;
	
	public Texture2D NormalTexture;
	public Texture2D PressedTexture;
	public Texture2D iPhoneNormal;
	public Texture2D iPhonePressed;
	public Texture2D iPadNormal;
	public Texture2D iPadPressed;
	public Texture2D LabelImage;
	
	public bool ButtonState = false;
	public bool AdjustTextures = false;
	public bool SendObject = false;
	
	public bool isDevice;
	
	//private variables for input conditions
	private bool 	pressCondition;
	private bool		releaseCondition;
	private bool		hit;
	
	public enum ButtonTypes{
		Press,
		Toggle,
	}	
	
	public enum EventDeliverModes{
		OnPress,
		OnRelease,
		OnPressRelease,
		OnHold,
	}
	
	void Awake () {
		if (AdjustTextures && iPhoneNormal != null && iPadNormal != null && iPhonePressed != null && iPadPressed != null ) {
			InitTextures();
		}
		// isDevice is false only when the device model reads exactly "UnityEditor"; any other
		// model counts as a device.
		isDevice = SystemInfo.deviceModel == "UnityEditor" ? false : true;
	}
	
	void InitTextures() {
		// iPad models take the iPad texture pair and every other device falls back to the iPhone
		// pair; a scale of 1f multiplies each inset field by one, so the rectangle keeps its size.
		if (SystemInfo.deviceModel.StartsWith("iPad")) {
			PressedTexture = iPadPressed;
			NormalTexture = iPadNormal;
			AdjustGUITexture(1f);
		}
		else {
			PressedTexture = iPhonePressed;
			NormalTexture = iPhoneNormal;
		}
	}
	
	/// <summary>
	/// Scales position and size together; for example an inset at (10,20) sized 100x50 with Scale
	/// 2f becomes (20,40) sized 200x100.
	/// </summary>
	void AdjustGUITexture(float Scale) {
		guiTexture.pixelInset = new Rect(guiTexture.pixelInset.x * Scale,guiTexture.pixelInset.y * Scale, guiTexture.pixelInset.width * Scale, guiTexture.pixelInset.height * Scale);
	}
	
	void Start () {
		
		
		
		// Toggle buttons show the texture matching the initial ButtonState before any input
		// arrives.
		if (ButtonType == ButtonTypes.Toggle) {
			SetToogleTextureState();
		}
		
		TargetGameObjects = Utility.GetGameObjects(TargetNames);
		EffectObject = GameObject.Find(EffectName);
		
	}
	
	void SetToogleTextureState() {
		
		if (ButtonState) {
			guiTexture.texture = PressedTexture;
		}
		else {
			guiTexture.texture = NormalTexture;
		}
		
	}
	/// <summary>
	/// Lets other objects force the toggle state and its texture without sending any message to the
	/// targets; Game uses it to keep the pause button in step with the pause state.
	/// </summary>
	public void SetToogleTextureState(bool state)
	{
		print("Got");
		ButtonState = state;
		SetToogleTextureState();
	}
	void Update () {
		
		GetInput();
		
		if (ButtonType == ButtonTypes.Press) {
			UpdatePressButton();
		}
		
		else {
			UpdateToggleButton();
		}
		
	}
	
	TouchStates GetTouch () {
		
		foreach(Touch T in Input.touches) {
			if (guiTexture.HitTest(T.position)) {
				// Only the first touch over the texture decides the result: Began maps to Begin,
				// Ended or Canceled to End, and any other phase to Hold.
				return (T.phase == TouchPhase.Began) ? TouchStates.Begin : ((T.phase == TouchPhase.Ended || T.phase == TouchPhase.Canceled) ? TouchStates.End : TouchStates.Hold);
			}
		}
		return TouchStates.No;
	}
	
	
	void GetInput() {
		
		#region Generic Input
		
		hit = guiTexture.HitTest(Input.mousePosition);
		
		
		// Both flags are true only in the single frame the button goes down or up, so each click
		// is handled once.
		pressCondition = Input.GetMouseButtonDown(0);
		releaseCondition = Input.GetMouseButtonUp(0);
		
		#endregion Generic Input
		
	}
	
	void UpdatePressButton() {
		
		// ButtonState records that a press started on this button; a later release fires only if
		// the press was recorded and the release is also over the button.
		if (pressCondition && hit) {
			guiTexture.texture = PressedTexture;
			if (EventDeliverMode == EventDeliverModes.OnPress || EventDeliverMode == EventDeliverModes.OnPressRelease) {
				SendMessages(FunctionName);
			}			
			if (EffectObject != null) {
				EffectObject.SendMessage(EffectFunction, transform.position);
			}
			ButtonState = true;
			
		}
		else if (releaseCondition) {
			// The texture resets on any release, even one away from the button.
			guiTexture.texture = NormalTexture;
			if (hit && ButtonState) {
				// OnPressRelease sends FunctionName on press and ReleaseFunctionName here;
				// OnRelease sends FunctionName only here; OnHold sends nothing from this method.
				switch(EventDeliverMode) {
					case EventDeliverModes.OnRelease:
						SendMessages(FunctionName);
						break;
					case EventDeliverModes.OnPressRelease:
						SendMessages(ReleaseFunctionName);
						break;
				}
				ButtonState = false;
			}
		}
		
	}
	
	void UpdateToggleButton() {
		
		
		if (pressCondition && hit) {
			
			// With OnPress the toggle flips at press time and with OnRelease on a release over the
			// button; in other modes it never flips, though the effect still plays on press.
			if (EventDeliverMode == EventDeliverModes.OnPress) {
				UpdateToggle();
			}
			
			if (EffectObject != null) {
				EffectObject.SendMessage(EffectFunction, transform.position);
			}
		}
		
		else if (releaseCondition && hit && EventDeliverMode == EventDeliverModes.OnRelease) {
			UpdateToggle();
		}
		
		
	}
	
	void UpdateToggle() {
		ButtonState = !ButtonState;
		// The new state goes as the argument to FunctionName; SendObject and ButtonValue do not
		// apply to toggles.
		SendMessages(ButtonState);
			
		SetToogleTextureState();
	}
	
	void SendMessages(string fnName) {
		foreach(GameObject OBJ in TargetGameObjects) {
			// SendObject decides whether ButtonValue travels as the message argument.
			if (SendObject)	
			{
				OBJ.SendMessage(fnName, ButtonValue);
			}
			else
			{
				OBJ.SendMessage(fnName);
			}
				
		}
	}
	
	void SendMessages(bool state) {

		foreach(GameObject OBJ in TargetGameObjects) {
			OBJ.SendMessage(FunctionName, state);
		}		
	}
}
