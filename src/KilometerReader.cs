/*
 * Rolls four odometer wheels to show the travelled distance divided by 20, easing each wheel
 * toward its digit every frame; on iPads the meter first moves to a set local position.
 */
using UnityEngine;

public class KilometerReader : MonoBehaviour {
	
	public Transform[] Digits;
	private float meterReading;
	private float[] target = new float[5];
	private float[] rotateAngle = new float[5];
	
	private float smoothTime = 0.65f;
	private float[] rVelocity = new float[5];

	void Awake()
	{
		AdjustPos();
	}

	void AdjustPos()
	{
		switch(SystemInfo.deviceModel)
		{
			case string model when model.StartsWith("iPad"):
			transform.localPosition=new Vector3(0.04839f,0.06214f,0.256f);
			break;
			
			case "iPhone":
			break;
			case "iPod":			
			break;	
		}
		
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		//Metre reading
		meterReading=Mathf.Round(Preference.DistanceTravelled/20);
		
		// Wheel i shows the i-th digit from the right at 36 degrees per step: distance 2460 reads
		// 123, giving angles 108, 72, 36 and 0.
		for(int i=0;i<4;i++)
		{
			//Getting individual digit
			float digit= meterReading % 10;
			meterReading /= 10;
			meterReading=Mathf.Floor(meterReading);
			
			target[i] = Mathf.Round(digit * 36);
			rotateAngle[i] = Mathf.SmoothDampAngle (rotateAngle[i], -target[i], ref rVelocity[i], smoothTime);
			rotateAngle[i]= Mathf.Floor(rotateAngle[i]*100)/100;
			if(Digits[i].localEulerAngles.x!=rotateAngle[i])
			{
				Digits[i].localEulerAngles= new Vector3(rotateAngle[i],0.0f,0.0f);
			}
	
		}
	}
}
