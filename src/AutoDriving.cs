using UnityEngine;

public class AutoDriving : MonoBehaviour {
	public DrivingManager Manager;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Every frame this holds the player centred, at zero distance and with one life.
		Manager.playerXPosition = 0.0f;
		Manager.TravelDistance = 0.0f;
		Manager.Lives = 1;
	}
}
