/*
 * Fades the object in while sliding it back from half a unit right, both lasting time after delay.
 */
using UnityEngine;

public class SlideIn : TitleScreenEvent
{
	public float time;
	public float delay;
	// Use this for initialization
	void Start ()
	{
		iTween.FadeFrom(gameObject, iTween.Hash("alpha", 0, "time", time, "delay", delay));
		iTween.MoveFrom(gameObject, iTween.Hash("position", transform.position + new Vector3(0.5f, 0, 0), "time", time, "delay", delay));
	}
	
	public override void End()
	{
	
	}
}
