using UnityEngine;

public class TutorialManager : MonoBehaviour
{
	public GUIText HowToDriveText;
	public GUIText HowToOpenPhoneText;
	public GUIText HowToTextText;
	public DrivingManager DriveController;
	public TextingInterface Phone;
	public PhoneAlert Alert;
	private int state;  // A private variable acessible only within this script.
	private bool advancing;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Every hint is turned off each frame, so only the current state's hint shows.
		HowToDriveText.enabled = false;
		HowToOpenPhoneText.enabled = false;
		HowToTextText.enabled = false;
		switch(state)
		{
			case 0:
				HowToDriveText.enabled = true;
				// Any sideways movement starts the timer; the advancing flag stops the Invoke from
				// being queued again every frame.
				if(DriveController.playerXPosition != 0 && !advancing)
				{
					Invoke ("AdvanceState", 3);
					advancing = true;
				}
				break;
			case 1:
				HowToOpenPhoneText.enabled = true;
				if(Phone.IsShowing() && !advancing)
				{
					Invoke ("AdvanceState", 1f);
					advancing = true;
				}
				break;
			case 2:
				HowToTextText.enabled = true;
				// This step moves on after 5 s regardless of player input.
				if(!advancing)
				{
					Invoke ("AdvanceState", 5f);
					advancing = true;
				}
				break;
			// Past state 2 the tutorial shows nothing.
			default:
				break;
		}	
	}
  
  // Move on to the next tutorial step
	void AdvanceState()
	{
		state ++;
		advancing = false;
		if(state == 1)
		{
			// The phone alert appears only when the step that asks the player to open the phone
			// begins.
			Alert.ShowAlert();
		}
	}
}
