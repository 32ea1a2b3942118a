using UnityEngine;

public class MappingTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		// An input equal to the lower input bound maps to the lower output bound, so this prints
		// 10.
		float rIn1 = -0.7f;
		float rIn2 = 0.7f;
		float vIn = -0.7f;
		float rOut1 = 10;
		float rOut2 = 100;
		float output = 0;
		output = Preference.MapK(rIn1,rIn2,vIn,rOut1,rOut2);
		print (output.ToString());
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
