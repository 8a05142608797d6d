using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scrolls TargetText through a window Width characters wide, pausing at both ends, and switches
/// between the charge readout and a random warning.
/// </summary>
public class LifeCounter : MonoBehaviour
{
	public DrivingManager manager;
	public int Width;
	public string TargetText;
	public float ScrollSpeed;
	private float scrollTimer;
	public float AltTextWaitDuration;
	private float altTexttimer;
	private bool isAltText;
	public int ScrollPause;
	private int scrollPauseCounter;
	private int index;
	private List<string> warnings;
	private float _showsurprise;
	private int lastLives;

	// Use this for initialization
	void Start ()
	{
		warnings = new List<string>();
		warnings.Add("BE CAREFUL");
		warnings.Add("DONT SQUANDER YOUR LIFE");
		warnings.Add("WATCH THE ROAD");
		warnings.Add("DRIVE SAFE");
		warnings.Add("BE SAFE");
		warnings.Add("VIGILANCE SAVES LIVES");
		warnings.Add("SAFETY FIRST");
		isAltText = false;
		lastLives = manager.Lives;
		_showsurprise = 0;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// A warning that fits the window still runs the cycle, pausing at both ends, so it ends.
		if(TargetText.Length > Width || isAltText)
		{
			scrollTimer += Time.deltaTime;
			if(scrollTimer > ScrollSpeed)
			{
				// Each end pauses for ScrollPause+1 ticks of ScrollSpeed seconds before the scroll
				// moves on or wraps to the start.
				if(index == 0)
				{
					scrollPauseCounter ++;
					if(scrollPauseCounter > ScrollPause)
					{
						index ++;
						scrollPauseCounter = 0;
					}
				}
				else if(TargetText.Length - index > Width)
				{
					index ++;
				}
				else
				{
					scrollPauseCounter ++;
					if(scrollPauseCounter > ScrollPause)
					{
						index = 0;
						scrollPauseCounter = 0;
						if(isAltText)
						{
							// A warning is shown for one full scroll cycle before the charge text
							// returns.
							isAltText = false;
						}
					}
				}
				// Subtracting instead of zeroing keeps time left over, so the step rate holds
				// steady across uneven frames.
				scrollTimer -= ScrollSpeed;
			}
		}
		
		if(index > TargetText.Length)
		{
			Debug.Log("this is buggy :" + TargetText);
		}
		else if(_showsurprise > 0)
		{
			this.GetComponent<TextMesh>().text = "!%!@#!@!";
			_showsurprise -= Time.deltaTime;
		}
		else if(index + Width > TargetText.Length)
		{	
			GetComponent<TextMesh>().text = TargetText;
		}
		else
		{
			GetComponent<TextMesh>().text = TargetText.Substring(index, Width);
		}
		
		// Any change in lives, up or down, flashes the surprise text for one second and restarts
		// the scroll.
		if(manager.Lives != lastLives) // Reset the scrolling and flash the surprise text when the lives change
		{
			isAltText = false;
			altTexttimer = 0f;
			index = 0;
			scrollPauseCounter = 0;
			_showsurprise = 1;
		}
		lastLives = manager.Lives;

   // Update the target text
		UpdateText();
	}
  
  // Show the charge, switching to a random warning after a while
	void UpdateText()
	{
		if(!isAltText)
		{
			TargetText = "CHARGE:" + manager.Lives;
			altTexttimer += Time.deltaTime;
			if(altTexttimer > AltTextWaitDuration)
			{
				TargetText = warnings[Random.Range(0, warnings.Count)];
				altTexttimer = 0f;
				isAltText = true;
			}
		}
	}
}
