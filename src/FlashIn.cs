using UnityEngine;

public class FlashIn : TitleScreenEvent
{
	public float flashTime;
	public float delay;
	// Use this for initialization
	void Start ()
	{
		// Hidden until the flash, so the text appears at the same moment the white screen fades
		// away.
		guiText.enabled = false;
		Invoke ("Begin", delay);
	}
	
	public override void End()
	{
		
	}

	public void Begin()
	{
		// Depth 100 sets where the white fade overlay is layered relative to other GUI.
		iTween.CameraFadeAdd(iTween.CameraTexture(Color.white), 100);
		iTween.CameraFadeFrom(iTween.Hash("amount", 1f, "time", flashTime));
		guiText.enabled = true;
	}

	// Update is called once per frame
	void Update ()
	{	
	}
}
