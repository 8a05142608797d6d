using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds a Width by Height grid of buttons, picks a random path through them for each message, and
/// advances the conversation when the path is tapped in order.
/// </summary>
public class TextingInterface : MonoBehaviour
{

	// Explicit references
	public DrivingManager Manager;

	// These are variables that can be setup in the Inspector before the game is run
	public GUISkin customSkin;
	public TouchTarget TouchTargetPrefab;	// Prefabs are templates that can be instantiated on multiple occasions to help make objects
	public SpriteRenderer LinePrefab;
	public int Width;                    // How many buttons across
	public int Height;                   // How many buttons deep.
	public GameObject FightMode;
	public GameObject MechButton;
	public float yOffset;
	public float xOffset;
	public float ySpacer;
	public float xSpacer;
	public AudioClip SuccesSound;
	public AudioClip FriendSound;
	public Vector2 guiPivotOffset = new Vector2(0, 0);
	public Rect guiBounds = new Rect(0, 0, 405, 394);

	public bool _hasNewMessage;
	private bool _isShowing;
	public Texture McCain;

	// These are variables that don't show in the inspector. They are ONLY accessible to the programmer and are sometimes useful in the scripts we're writing.
	private List<SpriteRenderer> LineObjects;  // Private variables are (usually) accessible only by this script, not other ones.
	private List<TouchTarget> TouchTargets;             // A list is sort of like an array, but is a little easier to use.
	private List<TouchTarget> CurrentTargets;
	private List<string> Texts;

	public bool mechMode;
	public bool mextingMode;
	public AlertOnSuccess SuccessListener;

	private int numTargets;
	private int failureAllowance;
	private int conversationIndex;

	public bool HideAfterSuccess;
	public float HideAfterSuccessDelay;
	public PhoneAlert Alert;

	private bool _queuedSorry;
	public GameObject BatterySprite;
	public GameObject CompleteSprite;

	/// <summary>
	/// A leading "*" marks an incoming message, "%" ends the conversation and starts mech mode, and
	/// "w!" after "*" adds five seconds of delay each.
	/// </summary>
	string[] currentConversation = new string[] { "*where are you???", "i'm on the bridge", "*awesome! :D", "*are you sure you should be txting me", "PLEASE, this was my job", "*but it's the least safe bridge in the world", "i'm a strong independent woman", "who don't need no guardrails", "*just slotting this into", "*the i told you so column", "bring it" };
	string[] messUpWords = new string[] { "pancake", "potato", "handful", "as", "I", "blomp", "head", "Malaysia", "Donphan", "collapse", "friend", "maps", "ear", "orwellian", "races", "hat", "horse racing", "thumb", "cylinder", "chord", "dollar", "pants", "revolting", "drink", "tip", "soda", "Obama", "Double Gulp", "dreamy", "cloud", "stew", "broccoli", "quark", "hit", "bag", "integer", "hugs", "bag", "lurch", "ing"};
	string[] apologies = new string[] {"whups", "sorry", "whoops", "err", "gdi", "dang", "dangit", "crap"};
	private Vector2 scrollPosition = Vector2.zero;

	// Use this for initialization
	void Start()
	{
		TouchTargets = new List<TouchTarget>();
		CurrentTargets = new List<TouchTarget>();
		LineObjects = new List<SpriteRenderer>();
		Texts = new List<string>();
    
    // Load a conversation if none is set.
		if (currentConversation.Length == 0)
		{
			// Only reached if the inline array is emptied, since it is never empty as written.
			currentConversation = ConversationReader.GetConversation();
		}
    
    // This code generates the cell phone buttons based on their position.
		for(int x = 0; x < Width; x++)
		{
			// Buttons are added column by column, so index = x*Height + y, which GetTouchTarget
			// and GetPosition rely on.
			for(int y = 0; y < Height; y++)
			{
				TouchTarget newTouchTarget = (TouchTarget)Instantiate(TouchTargetPrefab);
				newTouchTarget.parent = this;
				newTouchTarget.transform.parent = transform;
				newTouchTarget.transform.localPosition = new Vector3(xOffset + x*xSpacer, yOffset + y*ySpacer, 0);
				newTouchTarget.transform.localRotation = Quaternion.identity;
				newTouchTarget.Reinitialize();
				TouchTargets.Add(newTouchTarget);
			}
		}		
		AddText();
	}

  // This is a gui thing, and operates every frame
	void OnGUI()
	{
		// Scales against a 960x600 reference, taking the smaller ratio so the phone fits both
		// axes; a 1920x1080 screen gives min(2, 1.8) = 1.8.
		float scaleFactor = Mathf.Min(Screen.width/960f, Screen.height/600f);
		// Can only make the text bigger, not smaller
		if(scaleFactor > 1)
		{
			// Font sizes are only raised; on screens smaller than 960x600 the skin keeps its last
			// sizes.
			customSkin.customStyles[1].fontSize = (int) (20 * scaleFactor);
			customSkin.customStyles[0].fontSize = (int) (20 * scaleFactor);
		}
    
    // This is where the phone is actually drawn
		Rect drawBounds = new Rect(guiBounds.x, guiBounds.y, guiBounds.width * scaleFactor, guiBounds.height * scaleFactor);
		// The pivot uses the unscaled guiBounds.y, so it does not move with scaleFactor.
		Vector2 pivot = new Vector2(0, Mathf.Abs(guiBounds.y)/2f);
		GUI.skin = customSkin;
    
		// The y is negated because GUI coordinates grow downward while world and screen space grow
		// upward.
		Vector3 offsetVector = Camera.main.WorldToScreenPoint(new Vector3(transform.position.x, -transform.position.y, transform.position.z));
    Vector2 offset = new Vector2(offsetVector.x, offsetVector.y);
    
    // Rotate the GUI to match the tilt of the phone
		GUIUtility.RotateAroundPivot (-transform.localEulerAngles.z, new Vector3(offsetVector.x + pivot.x, offsetVector.y + pivot.y));
		drawBounds.x = guiBounds.x * scaleFactor + offset.x;
		drawBounds.y = guiBounds.y * scaleFactor + offset.y;
    
    // This code draws the power meter.
		if(mechMode || mextingMode)
		{
			if(mextingMode && !mechMode)
			{
				GUI.Label(drawBounds, Mathf.CeilToInt(StatManager.powerUp) + "%", customSkin.customStyles[2]);
			}
			// In mech or mexting mode the message list is never drawn, and mech mode also hides
			// the power percentage.
			return;
		}
    
    // This is the code that makes the scroll bar scroll
		GUILayout.BeginArea(drawBounds);
		scrollPosition = GUILayout.BeginScrollView(scrollPosition);
		foreach(string text in Texts)
		{
      // This line of code controls the visual appearance of the text
			DrawConversation(text);
		}
		GUILayout.EndScrollView();
		GUILayout.EndArea();
	}

  // Draws a single message of the conversation
	void DrawConversation(string text)
	{
		// A "%" message is the mech-mode marker and is shown as an empty line.
		if(text.StartsWith("%"))
			text = string.Empty;
		if(text.StartsWith("*"))
		{
			// Incoming messages are left-aligned; sent ones get flexible space in front so they
			// sit on the right.
			GUILayout.Label(text.TrimStart(new char[] { '*' }),customSkin.customStyles[1] , GUILayout.ExpandHeight(false), GUILayout.ExpandWidth(false));
		}
		else
		{
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			if(text.StartsWith(":mccain:"))
			{
				GUILayout.Label(McCain, GUILayout.ExpandHeight(false), GUILayout.ExpandWidth(false));
			}
			else
			{
				GUILayout.Label(text, customSkin.customStyles[0], GUILayout.ExpandHeight(false), GUILayout.ExpandWidth(false));
			}
			GUILayout.EndHorizontal();
		}
	}

  // This is a flexibility thing that makes the overall length and breadth of the cell phone adjustable by designers
	void Update()
	{
		// Runs every frame so spacing and offset edits in the Inspector move the buttons live; it
		// requires the grid built in Start with the same Width and Height.
		for(int x = 0; x < Width; x++)
		{
			for(int y = 0; y < Height; y++)
			{
				TouchTarget tt = GetTouchTarget(x,y);
				tt.transform.localPosition = new Vector3(xOffset + x*xSpacer, yOffset + y*ySpacer, 0);
			}
		}
	}
  
  // This is functionality that's used by other objects
	public bool HasNewMessage()
	{
		return _hasNewMessage;
	}
  
  // This is more functionality
	public bool IsShowing()
	{
		return _isShowing;
	}

  // This determines whether the phone is currently being shown, then elegantly transitions to hide, or to show
	public void ToggleShowing()
	{
		if(_isShowing)
		{
			Hide();
		}
		else
		{
			Show();
		}
	}

	public void Hide()
	{
		_isShowing = false;
		// Hidden and shown states differ in x and z rotation; SnapToShow sets the same 4.8 and 6.8
		// values without animating.
		iTween.MoveTo(gameObject, iTween.Hash("x", 8.60f, "time", 0.75f, "ease", "easeOutCubic", "isLocal", true));
		iTween.RotateTo(gameObject, iTween.Hash("z", -10, "time", 0.75f, "ease", "easeOutCubic", "isLocal", true));
	}

  // Hide the phone and its alert
	public void TotallyHide()
	{
		Hide ();
		Alert.HideAlert();
	}

  // This function shows the phone
	public void Show()
	{
		_isShowing = true;
		_hasNewMessage = false;
		iTween.MoveTo(gameObject, iTween.Hash("x", 4.80f, "time", 0.75f, "ease", "easeOutBack", "isLocal", true));
		iTween.RotateTo(gameObject, iTween.Hash("z", 6.8f, "time", 0.75f, "ease", "easeOutBack", "isLocal", true));
	}

	public void SnapToShow()
	{
		_isShowing = true;
		_hasNewMessage = false;
		transform.localPosition = new Vector3(4.8f, transform.localPosition.y, transform.localPosition.z);
		transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 6.8f);
	}

  // grid -> linear
	TouchTarget GetTouchTarget(int x, int y)
	{
		// Valid only for 0 <= x < Width and 0 <= y < Height; other values either throw or return
		// the wrong button.
		return TouchTargets[x*Height + y];
	}
  // Linear -> grid
	Vector2 GetPosition(TouchTarget target)
	{
		int index = TouchTargets.IndexOf(target);
		// IndexOf returns -1 for a target not in the grid, which gives a position of (0, -1).
		return new Vector2(index / Height, index % Height);
	}
	
  // This is the function that triggers whenever a button is touched. It is kind of the heart of the Texting mechanics
	public void ButtonClicked(TouchTarget target)
	{
    // No button touches should work if the game is paused.
		if(!enabled || PauseController.Paused)
		{
			return;
		}
    
    // If there are currently targetsed buttons, we have to do some stuff to them
		if(CurrentTargets.Count > 0)
		{
      // If the first target in the list of targets was the one that was clicked
			if(target == CurrentTargets[0])
			{
        // Light up the button
        target.TurnOn();
        // Targets must be hit in list order; only the head is compared, so any other button, even
        // a later target, counts as a miss.
        CurrentTargets.RemoveAt(0);
        
        // If this was the last button, then the texting was succesful
        if(CurrentTargets.Count == 0)
        {
          Success();
        }
			}
			else
			{
        // Retry the same text
				Retry();
			}
		}

	}
	
  // Game logic that determines what button should next be pressed, etc.
	public void GenerateText()
	{   
    // Destroy lines
		foreach(SpriteRenderer sr in LineObjects)
		{
			Destroy(sr.gameObject);
		}
		LineObjects.Clear();
    
    // Hide the buttons
		foreach(TouchTarget touchTarget in TouchTargets)
		{
			touchTarget.gameObject.SetActive(false);
		}
    
    // Create a list to chose from
		List<int> agenda = new List<int>();
		for(int index = 0; index < TouchTargets.Count; index++)
		{
			agenda.Add(index);
		}
    
    // Clear out the current targets
		CurrentTargets.Clear(); 
		
    // In mexting mode the length of the text is random
    if(mextingMode)
    {
    	// Gives 3 to 6 targets, since Random.Range with ints excludes its upper bound.
    	numTargets = 3 + UnityEngine.Random.Range(0, 4);
    }
    else
    {
    	string[] break_words = currentConversation[conversationIndex].Split(new char[]{' '});
    	if(break_words.Length <= 4)
      {
    		numTargets = break_words.Length;
      }
    	else
      {
    		// Words past four count half, rounded down; a 9-word message gives 4 + 5/2 = 6
    		// targets.
    		numTargets = 4 + ((break_words.Length-4)/2);
      }
    }

    
    // This is the difficulty function clamping calculations.
		numTargets = Mathf.Min(numTargets, Mathf.Clamp((numTargets - failureAllowance), 3, 10));
		// Keeps at least one target when a message has no usable words.
		numTargets = Mathf.Max(1, numTargets);

		for(int index = 0; index < numTargets; index ++)
		{
			// Drawing from agenda and removing each pick keeps the targets distinct; it requires
			// numTargets <= Width*Height or Random.Range(0,0) hits an empty list.
			int targetIndex = agenda[UnityEngine.Random.Range(0, agenda.Count)];
			agenda.Remove(targetIndex);
			CurrentTargets.Add (TouchTargets[targetIndex]);
			
      CurrentTargets[index].gameObject.SetActive(true);
			// Colors run from yellow at the first target toward red, never fully red because
			// index/numTargets < 1.
			CurrentTargets[index].GetComponent<Renderer>().material.color = Color.Lerp(Color.yellow, Color.red, index / ((float)numTargets));
      // Ends and begins
			CurrentTargets[index].Reinitialize(index == 0, index == numTargets-1);
			
      iTween.FadeFrom(CurrentTargets[index].gameObject, iTween.Hash("alpha", 0, "time", 0.25f));
			
			if(index > 0)
			{
				SpriteRenderer line = (SpriteRenderer) Instantiate(LinePrefab);
				line.transform.parent = transform;
        // Generate positions and compute rotation to put a line there.
				Vector3 a = CurrentTargets[index-1].transform.localPosition;
				// The sprite's y-scale is twice the distance, so the line prefab is assumed to be
				// half a unit tall at scale 1.
				line.transform.localScale = new Vector3(0.05f, Vector3.Distance(CurrentTargets[index].transform.localPosition, a) * 2f, 1);
				Vector3 dir = CurrentTargets[index].transform.localPosition - a;
				// Adds 90 degrees because the sprite is drawn vertically while Atan2 measures from
				// the x axis.
				line.transform.localEulerAngles = new Vector3(0, 0, 90 + Mathf.Rad2Deg * Mathf.Atan2(dir.y, dir.x));
				line.transform.localPosition = (CurrentTargets[index].transform.localPosition + a)/2.0f;
				LineObjects.Add(line);
			}
		}
	}
  
  // Function for failed texting attempts. You need to retry the text.
	void Retry()
	{
		failureAllowance++;
    // Animate to red
		foreach(TouchTarget tt in TouchTargets)
		{
			iTween.ColorTo(tt.gameObject, iTween.Hash("color", Color.red, "time", 0.125f));
		}
    
    // Send a garbled text for the failed attempt
		string result = string.Empty;
		// Writes one word per target hit so far plus one; CurrentTargets.Count is the number still
		// left.
		for(int index = 0; index <= numTargets-CurrentTargets.Count; index++)
		{
			result += messUpWords[UnityEngine.Random.Range(0, messUpWords.Length)] + " ";
		}
		Texts.Add(result);
    // Scroll to the bottom
		scrollPosition.y = 10000;
    
    // Apologize, maybe:
		if(!_queuedSorry)
		{
			// The flag lets several quick misses produce only one pending apology.
			_queuedSorry = true;
			Invoke("AddSorry", 0.85f);
		}
		Invoke("Restart", 0.25f);
	}
	
  // Say sorry for failing to text correctly
	void AddSorry()
	{
		if(_queuedSorry)
		{
			Texts.Add(apologies[UnityEngine.Random.Range(0, apologies.Length)]);
			scrollPosition.y = 10000;
			_queuedSorry = false;
		}
	}

  // The whole text was entered correctly
	void Success()
	{
    // Reset this attribute
		failureAllowance = 0;
    
    // Animate to green
		foreach(TouchTarget touchTarget in TouchTargets)
		{
			iTween.ColorTo(touchTarget.gameObject, iTween.Hash("color", Color.green, "time", 0.125f));
		}
    
    
    if(mextingMode)
    {
    	// Longer messages pay more than linearly; 4 targets add (4 + 2) * 1.25 = 7.5.
    	StatManager.powerUp += (numTargets + Mathf.Sqrt(numTargets)) * 1.25f;
    }else
    {
      StatManager.textsSent++;
    }
		
		// With a listener set, the next message is left to the listener and AddText is not
		// scheduled here.
		if(SuccessListener)
		{
			SuccessListener.Trigger();
		}
		else
		{
			Invoke("AddText", 0.25f);
		}
	}

  // Set up the next text, or hide the phone.
	void Restart()
	{
		// With HideAfterSuccess, a retry hides the phone instead of building a new path.
		if(HideAfterSuccess)
		{
			Invoke ("TotallyHide", HideAfterSuccessDelay);
			return;
		}
		foreach(TouchTarget touchTarget in TouchTargets)
		{
			iTween.FadeTo(touchTarget.gameObject, iTween.Hash("alpha", 0, "time", 0.125f));
		}
		// Starts just after the 0.125 s fade so new targets are not faded out by it.
		Invoke ("GenerateText", 0.13f);
	}

  // Clear the phone of all graphic effects
	public void FadeOutTargets()
	{
		Texts.Clear();
		foreach(TouchTarget tt in TouchTargets)
		{
			iTween.FadeTo(tt.gameObject, iTween.Hash("alpha", 0, "time", 0.25f));
			// The object is turned off at once, so the fade started above has no visible effect.
			tt.gameObject.SetActive(false);
		}
		CurrentTargets.Clear();
		foreach(SpriteRenderer sr in LineObjects)
		{
			Destroy(sr.gameObject);
		}
		LineObjects.Clear();
	}

  // Switch the texting into zen mode.
	void BeginMechMode()
	{
    // This is debug code
		Debug.Log("zen mode version");
    // Set a bunch of things turned on
		Manager.zenMode = true;
		mechMode = true;
    // Clear the texts
		FadeOutTargets();
    // Background to black
		iTween.ColorTo(gameObject, iTween.Hash("color", Color.black, "time", 0.25f, "includechildren", false));	
    // Buttons to appear smoothly
		Invoke ("FadeInButtons", 0.25f);
	}

	void FadeInButtons()
	{
		MechButton.SetActive(true);
		FightMode.SetActive(true);
		iTween.FadeFrom(FightMode, iTween.Hash("alpha", 0, "time", 0.75f));
		iTween.FadeFrom(MechButton, iTween.Hash("alpha", 0, "time", 1.0f));
	}
	void AddText()
	{
		foreach(TouchTarget touchTarget in TouchTargets)
		{
			iTween.FadeTo(touchTarget.gameObject, iTween.Hash("alpha", 0, "time", 0.125f));
		}
		
		foreach(SpriteRenderer sr in LineObjects)
		{
			iTween.FadeTo(sr.gameObject, iTween.Hash("alpha", 0, "time", 0.125f));
		}
    
    if(mextingMode)
    {
    	Invoke ("Restart", 0.5f);
    	return;
    }
    
		if(conversationIndex < currentConversation.Length)
		{    
			// Sent lines are pushed here right away, even before the player types them; typing
			// only gates when the next one arrives.
			Texts.Add(currentConversation[conversationIndex]);
      
      // Play the sound for an incoming or a sent text
			if(currentConversation[conversationIndex].StartsWith("*"))
			{
				if(FriendSound)
				{
					SoundManager.PlaySound(FriendSound);
				}
			}
			else
			{   if(SuccesSound)
				{
					SoundManager.PlaySound(SuccesSound);
				}
			}
      
      // Cut off the oldest text if there are too many.
			if(Texts.Count > 20)
			{
				// Keeps at most 20 messages on screen, dropping the oldest one.
				Texts.RemoveAt(0);
			}
      
      // Move on for next time
			conversationIndex++;
      
      // Scroll to the latest text
			scrollPosition.y = 10000;
			
      // At the end of the conversation, start mech mode or load a new conversation
			if(conversationIndex == currentConversation.Length)
			{
				// conversationIndex is past the end here, so the just-added last message decides
				// the path. Without a MechButton the conversation simply stops.
				if(currentConversation[conversationIndex-1].StartsWith("%"))
				{
					if(MechButton)
					{
						BeginMechMode();
					}
					return;
				}
				else
				{
					currentConversation = ConversationReader.GetConversation();
					conversationIndex = 0;
				}
			}
		
      // Incoming texts arrive after a delay; each "w!" prefix adds extra wait
			if(currentConversation[conversationIndex].StartsWith("*"))
			{
				float wait = 1.0f;
				// The "w!" prefixes are removed from the stored line so they are applied only
				// once. Each one adds 5 s, and the text length adds 0.03 s per character; "*w!hi"
				// waits 1 + 5 + 2*0.03 = 6.06 s.
				string less = currentConversation[conversationIndex].Substring(1);
				while(less.StartsWith("w!"))
				{
					wait += 5;
					less = less.Substring(2);
				}
				currentConversation[conversationIndex] = "*" + less;
				Invoke ("AddText", wait + less.Length * 0.03f);
			}
			else
			{
				// A sent message that is next gets a new button path instead of a delay.
				Invoke ("Restart", 0.5f);
			}
      
      // Flag a new message if the phone is hidden
			if(!_isShowing)
			{
				_hasNewMessage = true;
			}
		}
	}
  
	public void SaveConversation()
	{
		ConversationReader.SaveConversation(currentConversation, conversationIndex);
	}

	public void FadeOutBatterySprite()
	{
		// The complete sprite appears only after the battery sprite has faded out, through the
		// oncomplete callback.
		iTween.FadeTo(BatterySprite, iTween.Hash("alpha", 0, "time", 0.25, "oncompletetarget", gameObject, "oncomplete", "FadeInCompleteSprite"));
	}

	public void FadeInCompleteSprite()
	{
		CompleteSprite.SetActive(true);
		iTween.FadeFrom(CompleteSprite, iTween.Hash("alpha", 0, "time", 0.5f));
	}

}
