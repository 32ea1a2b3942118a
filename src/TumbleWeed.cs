using UnityEngine;

/// <summary>
/// This script is for weed object
/// </summary>

public class TumbleWeed : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	}
	// Update is called once per frame
	void Update () {
		// Applied every frame in Update, so the push and spin grow with frame rate.
		rigidbody.AddForce(new Vector3(0,0,0.125f));
		rigidbody.AddTorque(new Vector3(0.05f,0,0));
	}
}
