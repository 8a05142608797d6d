using UnityEngine;

public class HideAfterDelay : MonoBehaviour
{
	public float Delay;
	// Use this for initialization
	void Start ()
	{
		// Slides the object up to y = 1.25 after Delay seconds.
		iTween.MoveTo(gameObject, iTween.Hash("y", 1.25f, "time", 1f, "delay", Delay));
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
