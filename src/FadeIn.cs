using UnityEngine;

public class FadeIn : MonoBehaviour
{
	public float time;
	public float delay;
	// Use this for initialization
	void Start ()
	{
		// Starts invisible and fades in to the object's current alpha.
		iTween.FadeFrom(gameObject, iTween.Hash("alpha", 0, "time", time, "delay", delay));
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
