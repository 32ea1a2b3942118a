/*
 * An empty component: its Start and Update hooks have no bodies.
 */
using UnityEngine;

public class GUIFixer : MonoBehaviour {
	void Start()
	{
	}
	void Update()
	{
	}
}
