using UnityEngine;

public class Starter : MonoBehaviour {

	// Controls only visible during the gamestart
	
	void StartGame () {
	
		// SendMessage reports an error if Game.Obj has no StartGame receiver.
		Game.Obj.SendMessage("StartGame");
		
	}
		
	
	void DestroyStarter()
	{
		// The entire starter object is removed.
		Destroy(gameObject);
	}
	
	
}
