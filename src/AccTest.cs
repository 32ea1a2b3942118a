using UnityEngine;

public class AccTest : MonoBehaviour {

	public GUIText txt;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		Vector3 acc = Vector3.zero;
		// Adds up acceleration weighted by each event's time slice to compare against the raw
		// Input.acceleration reading.
		foreach (AccelerationEvent evnt in Input.accelerationEvents) {
			acc += evnt.acceleration * evnt.deltaTime;
		}
		guiText.text = "Proc " + acc.ToString();
		txt.text = "Acc " + Input.acceleration.ToString();
	}
}
