/*
 * Cycles a hue from offset by oscillateFrequency per second at full brightness, tinting the first
 * enabled GUIText, else enabled SpriteRenderer, else any renderer's material.
 */
using UnityEngine;

public class OscillateColor : MonoBehaviour
{
	private float _hue;
	public float oscillateFrequency;
	public float offset;
	public float saturation;
	
	// Use this for initialization
	void Start ()
	{
		_hue = offset;
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Wraps before adding, so 358 plus 4 yields 362 for one frame.
		_hue %= 360;
		_hue += oscillateFrequency * Time.deltaTime;
		Color newC = HSBColor.ToColor(_hue, saturation, 1.0f);
		if(guiText && guiText.enabled)
		{
			guiText.color = newC;
		}
		else if(GetComponent<SpriteRenderer>() && GetComponent<SpriteRenderer>().enabled)
		{
			SpriteRenderer sr = GetComponent<SpriteRenderer>();
			sr.color = newC;
		}
		else if(renderer)
		{
			renderer.material.color = newC;
		}
	}	
}
