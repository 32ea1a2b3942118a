using UnityEngine;

public class VechiclesController : MonoBehaviour 
{
	public bool Animatable;
	public float AnimationSpeed;
	public string AnimStr;
	// Use this for initialization
	void Start () {
		// Expects a child named EngineAS with an AudioSource; its volume is set only once here.
		Transform engineSound = transform.FindChild("EngineAS");
		engineSound.audio.volume = Preference.SoundVolume;
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	void DriveV ()
	{
	}
}
