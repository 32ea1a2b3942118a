using UnityEngine;

/// <summary>
/// Moves this object by Offset once at Awake, only on an iPad model.
/// </summary>
public class SetIPadPos : MonoBehaviour {
	public Vector3 Offset=Vector3.zero;
	// Use this for initialization
	void Awake () 
	{
		if( SystemInfo.deviceModel.StartsWith("iPad") )
		{
			this.transform.Translate(Offset);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
