/*
 * Pins this GUI texture 10 pixels in from the left and 10 below the screen top, then fills the
 * static start point, at its bottom edge, and per-unit scale: width/6, height/250.
 */
using UnityEngine;

public class Map : MonoBehaviour {

	public static Vector2 StartPt;
	public static Vector2 EndPt;
	public static Vector2 Unit;
	private Rect needlePixelInset;
	private GUITexture needleGUI;
	private float xOffset;
	private float yOffset;
	
	
	void Awake ()
	{
		float offset = 10;
		float distOffset = 10;	

		Rect pixFrame = guiTexture.pixelInset;
		pixFrame.x += offset;
		pixFrame.y= Screen.height- distOffset - pixFrame.height;
		guiTexture.pixelInset=pixFrame;

		StartPt.x= offset + (pixFrame.width / 2.0f);
		StartPt.y= Screen.height- distOffset - pixFrame.height;
		
		Unit.x = pixFrame.width / 6.0f;
		Unit.y = pixFrame.height / 250.0f;
	}
}
