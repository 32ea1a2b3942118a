/*
 * Awake calls Adjust, whose body is empty, so nothing changes.
 */
using UnityEngine;
public class TextureFitter : MonoBehaviour 
{
	
	void Awake () 
	{
		Adjust();
	}
	void Adjust()
	{
	}
	void Update () 
	{
	}
}
