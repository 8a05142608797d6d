/*
 * After Delay seconds, tints SpriteFlash black and fades it in over 2 s after a 1 s delay, then
 * loads GameOverScreen 4 s later.
 */
using UnityEngine;

public class GameOverTransition : MonoBehaviour 
{
	public float Delay;
	
	void Start ()
	{
		Invoke("Transition", Delay);
	}

	void Transition()
	{
		GameObject flashObj = GameObject.Find("SpriteFlash");
        flashObj.GetComponent<SpriteRenderer>().enabled = true;
		flashObj.GetComponent<SpriteRenderer>().color = Color.black;
		flashObj.renderer.material.color = Color.black;
        iTween.FadeFrom(flashObj, iTween.Hash("amount", 0, "time", 2, "delay", 1, "easetype", iTween.EaseType.easeInCubic));
		
		Invoke ("Restart", 4);
	}
	
	void Restart()
	{
		Application.LoadLevel("GameOverScreen");
	}
}
