/*
 * Draws a speedometer in OnGUI: a background texture, then a needle rotated about its own centre
 * by the current km/h plus Offset degrees. Both rectangles are centred on the transform's local
 * position, moved first on iPads; the GUI matrix is saved before the rotation and restored after,
 * so later GUI drawing stays unrotated.
 */
using UnityEngine;




public class SpeedOMeter : MonoBehaviour
{
  // Texture to rotate
  public Texture2D texture;
  public Texture2D BGTexture;
  public float angle;
  public Transform TargetTransform;
  private Rect rect;
  private Rect bRect;

	
  // rotation center
  private Vector2 pivot;
  public Vector2 size = new Vector2(128, 128);
  public Vector2 bSize = new Vector2(256, 256);
  public Vector2 BGOff= new Vector2(0, 0);
  public float Offset=-100;
  private Vector2 pos=new Vector2(0,0);

	void Awake()
	{
		AdjustPos();
	}

	void AdjustPos()
	{
		switch(SystemInfo.deviceModel)
		{
			case string model when model.StartsWith("iPad"):
			transform.localPosition=new Vector3(669.89f,97f,0);
			break;
			
			case "iPhone":
			break;
			case "iPod":			
			break;	
		}
		
	}


  void Start()
  {
		UpdateSettings();

  }

  void UpdateSettings()
  {
	pos = new Vector2(transform.localPosition.x, transform.localPosition.y);
    rect = new Rect(pos.x - size.x * .5f, pos.y - size.y * .5f, size.x, size.y);
    bRect = new Rect(BGOff.x+pos.x - bSize.x * .5f, BGOff.y+pos.y - bSize.y * .5f, bSize.x, bSize.y);
    pivot = new Vector2(rect.xMin + rect.width * 0.5f, rect.yMin + rect.height * 0.5f);
  }

  void OnGUI()
  {
	UpdateSettings();

    // One km/h turns the needle one degree; with Offset at -100, a speed of 100 km/h gives a
    // rotation of 0 degrees.
    angle = Preference.KilometerPerHour;
    //Set to update at real time.
    if (Application.isEditor) UpdateSettings();

    GUI.DrawTexture(bRect, BGTexture);
    // Save the current matrix
    Matrix4x4 matrixBackup = GUI.matrix;
    // Rotate around pivot
    GUIUtility.RotateAroundPivot((angle+Offset)%360, pivot);
    // Draw the texture
    GUI.DrawTexture(rect, texture);

    // Restore the matrix
    GUI.matrix = matrixBackup;
  }
}
