using UnityEngine;

/// <summary>
/// Marker component only; gates are recognised by object name in DrivingManager.
/// </summary>
public class Gate : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
