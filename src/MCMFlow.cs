/*
 * Makes the camera root trail this object: each frame it sits 3 units behind on z, and its x eases
 * from 0 toward the object's x over about 0.2 s, cut to hundredths.
 */
using UnityEngine;

public class MCMFlow : MonoBehaviour {
	
	private Transform CameraPivot;
	private float cameraSeek=0;
	private float targetCameraSeek =0;	
	private float xVelocity = 0.0F;
	
	private float smoothCameraTime = 0.2F;	
	// Use this for initialization
	void Start () {

	CameraPivot = GameObject.Find("CameraRoot").transform;
	CameraPivot.position = new Vector3(transform.position.x,0,transform.position.z - 3);
	
	}
	
	// Update is called once per frame
	void LateUpdate () {
		
		Vector3 temp = CameraPivot.position;

		targetCameraSeek=transform.position.x;
		
		cameraSeek=Mathf.SmoothDamp(cameraSeek,targetCameraSeek,ref xVelocity,smoothCameraTime);
		
		temp.x= Mathf.FloorToInt(cameraSeek*100)/100f;
		temp.z=transform.position.z - 3f;
		
		CameraPivot.position=temp;
	}
}
