using UnityEngine;
using System;

public class PointsGained : MonoBehaviour {

	// Show the gained points and add them to the total
	void ShowResult (string Val) {
	
		// Val holds two integers joined by '+'. The second is shown and added only while the
		// primary button is held.
		string[] Points = Val.Split('+');
		TextMesh Pts = transform.FindChild("PointsText").gameObject.GetComponent<TextMesh>();	
		TextMesh Spts = transform.FindChild("SPointsText").gameObject.GetComponent<TextMesh>();
		bool sAction = Input.GetMouseButton(0) ;
		Pts.text = "+" + Points[0];
		Spts.text = (sAction) ? "+" + Points[1]:string.Empty;
		
		Preference.GainedPoints += Convert.ToInt32(Points[0])+ ((sAction) ? Convert.ToInt32(Points[1]):0);
		// play points animation
		animation.Play();
		
	}	
}
