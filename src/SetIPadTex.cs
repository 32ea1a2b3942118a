using UnityEngine;

public class SetIPadTex : MonoBehaviour {
	public Texture2D iPadTexture;
	// Use this for initialization
	void Awake () 
	{
		if( SystemInfo.deviceModel.StartsWith("iPad") )
		{
			this.guiTexture.texture=iPadTexture;
			// Centers a full-screen inset on the GUITexture's anchor point.
			Rect r=new Rect(-Screen.width/2f,-(Screen.height/2),Screen.width,Screen.height);
			this.guiTexture.pixelInset=r;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
