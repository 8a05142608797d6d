using UnityEngine;

public class ProgressMeter : MonoBehaviour
{
	public DrivingManager manager;
	public GameObject Player;
	public GameObject Goal;
	private Vector3 finalPosition;
	private Vector3 startPosition;
	// Use this for initialization
	void Start ()
	{
		finalPosition = Goal.transform.position;
		startPosition = Player.transform.position;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Progress is TravelDistance/GoalDistance and is not clamped here, so going past the goal
		// puts the marker beyond it.
		Player.transform.position = Vector3.Lerp(startPosition, finalPosition, manager.TravelDistance/manager.GoalDistance);
	}
}
