/*
 * Runs an endless-road driving level. Road tiles ahead of the player sit in roads, with the tile
 * being driven at index 0 and the next at index 1. Update moves the player along the current tile.
 * When the player passes its length, advanceRoad retires that tile, appends a new one angled by
 * the current RoadType behavior, and may spawn a car or tunnel. Position and camera are blended
 * between the current and next tile by the fraction travelled. Gates, power-downs, car hits and
 * leaving the road change speed, score or lives. Passing GoalDistance fades out and loads the
 * results scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class DrivingManager : MonoBehaviour
{

	public string NextScene;
    public float GoalDistance;
    public float TravelDistance;
    public float Intensity;
    /// <summary>
    /// Set once the goal is passed; it stops onGoalPassed from starting a second transition and
    /// freezes UpdateFlash.
    /// </summary>
    protected bool inTransition = false;

    /// <summary>
    /// Divides the gap between cars in checkForItem: with 2, Range(10,20) gives 10..19, halved and
    /// truncated to 5..9 tiles.
    /// </summary>
    public float CarFrequency = 2f;
	public int Lives = 5;

    public GameObject DashboardObject;

    public GameObject GameOverObject;
	public XPositionTween PlayerBumper;

	public MouseLook mouseLook;

	public Camera gameCamera;
	public Light gameLight;
	public Light secondaryGameLight;
	public float seperation;

	public NPCCar carPreFab;
	public Road roadPreFab;
	public Gate gatePreFab;
	public Tunnel tunnelPrefab;
	public PowerDown powerdownPreFab;
	
	public MeshRenderer roadRenderer;
	public Collider sphereCollider;
	
	public int initialRoadLength;

	//Player
	public float playerXDrift;
	private float roadXDrift = 0;
	public float playerXPosition;
	public float playerHeight;
	public float playerBaseSpeed;
	public float playerSpeedPerGate;
	public float playerAccelerationPerSecond;
	public float playerMaxSpeed;
	public float playerSpeedBoostPerGate;

	public float speedBoostDecay;
	/// <summary>
	/// Extra speed on top of playerCurrentSpeed. Gates raise it and a power-down sets it negative,
	/// and Update multiplies it by speedBoostDecay every frame.
	/// </summary>
	private float speedBoost = 0;

	public float cameraTween;
	public float cameraPositionTween;

	public Font guiFont;

	public AudioClip CrashClip;
	public	AudioClip jumpSound;
	public AudioClip diveSound;
	public AudioClip enterGateSound;
	public AudioClip powerDownSound;
	private bool muted = false;

	/// <summary>
	/// New tiles are appended at the end and the driven tile is removed from the front, so roads
	/// must always hold at least two tiles for currentRoad and nextRoad.
	/// </summary>
	protected List<Road> roads;
	private List<Road> trailingRoads;

	public float playerLocalPosition;
	public float playerCurrentSpeed;
	private Vector3 desiredPlayerPosition;
	
	public List<RoadBehavior> RoadBehaviors;
	
	/// <summary>
	/// Tiles left in the current behavior. Reverse and Funnel also read it as a countdown to
	/// compute their phase.
	/// </summary>
	private int roadBehaviorLength;
	private RoadType currentBehavior;
	private Vector3 nextRotation;
	/// <summary>
	/// For Reverse and Funnel, x and y hold the pitch and yaw amplitude, while z holds the
	/// behavior's starting length, not an angle.
	/// </summary>
	private Vector3 storedRotationBehavior;
	
	private GUIStyle guiStyle;
	
	private GUITexture flash;
	private float flashAlpha;
	/// <summary>
	/// Applied to flashAlpha once per frame, so after 10 frames alpha is 0.8^10, about 0.11.
	/// </summary>
	private float flashDecay = 0.8f;
	private Color flashColor = Color.white;
	
	private float backgroundSpeedAdjust = 2f;
	
	private float backgroundHue = 0f;
	/// <summary>
	/// Tiles left before the next car; checkForItem decrements it on each advance.
	/// </summary>
	protected int nextItem;
	
	private float shakeDecay;
	private float shakeIntensity;
	
	/// <summary>
	/// While set, createRoadTile zeroes each new tile's z angle, so the z parts of nextRotation do
	/// not reach the tile rotation.
	/// </summary>
	private bool ClampFlat = true;
	
	private int score = 0;
	
	private bool isGameOver = false;
	
	public bool zenMode;
	
	void Start () {
		SoundManager.Dead = false;

		OnStart ();

        TravelDistance = 0;
		playerLocalPosition = 0;
        playerCurrentSpeed = playerBaseSpeed;
		
		zenMode = false;

		//Prepare our roads
		roads = new List<Road>();
		trailingRoads = new List<Road>();
		
		//Create roads
		for (int i = 0; i < initialRoadLength; i ++)
        {
			// No behavior has been picked yet, so these tiles use whatever currentBehavior and
			// nextRotation hold at this point.
			Road road = createRoadTile ();
			road.SetAlpha(1f);
		}

		// Aligns the camera with the first tile so the first slerp in updateCamera starts from the
		// road's orientation.
		gameCamera.transform.rotation = Quaternion.LookRotation(currentRoad.transform.forward, currentRoad.transform.up);

		//GUI Stuff
		guiStyle = new GUIStyle();
		// The font is 6% of screen width, for example 76 px at 1280 px wide.
		guiStyle.fontSize = (int)(Screen.width * 0.06);
		guiStyle.normal.textColor = Color.white;
		guiStyle.font = guiFont;

		//Flash
		Texture2D tex = new Texture2D(1,1);
		tex.SetPixel(0,0, Color.white);
		tex.Apply();
		
		GameObject flashObj = new GameObject("Flash");
		flashObj.transform.localScale = new Vector3(2f,2f,0f);
		flash = (GUITexture)flashObj.AddComponent("GUITexture");
		// The flash stays hidden until Flash() enables it; UpdateFlash then rewrites its color
		// every frame.
		flash.color = Color.green;
		flash.texture = tex;
		flash.enabled = false;
	}

    protected virtual void OnStart()
    {
        StatManager.Reset();
    }

    /// <summary>
    /// Checks whether the player has left the road
    /// </summary>
    protected virtual void CheckRoadBounds()
    {
        //are we on the road?
        if (Mathf.Abs(playerXPosition) > roadWidth / 2 && !PlayerBumper.isActive)
        {
            if (Lives == 0)
            {
                DoGameOver(true, currentRoad.transform.position, 100f);
            }
            else
            {
                this.PlayerBumper.DoBump(null);
            }
        }
    }
	
	void Update()
    {
		// Pausing or game over skips everything below, including the time-scale reset.
		if (isGameOver || PauseController.Paused) return;

        //Are we at the end of the road?
        if (playerLocalPosition > roadLength)
        {
		    //Go to the next road
		    playerLocalPosition -= roadLength;
		    advanceRoad ();
        }

		// Decay is per frame, not scaled by deltaTime; a factor of 0.98 leaves about 30% after 60
		// frames.
		speedBoost *= speedBoostDecay;

        playerCurrentSpeed += playerAccelerationPerSecond * Time.deltaTime;
        // The clamp bounds only the base speed. speedBoost is added after it, so the effective
        // speed can exceed playerMaxSpeed or fall below playerBaseSpeed.
        playerCurrentSpeed = Mathf.Clamp(playerCurrentSpeed, playerBaseSpeed, playerMaxSpeed);
		float newSpeed = playerCurrentSpeed + speedBoost;
        playerLocalPosition += newSpeed * Time.deltaTime;
        TravelDistance += newSpeed * Time.deltaTime;

		playerXPosition += playerXDrift * Time.deltaTime;

        // On a tile that turns, the player is pushed sideways against the sign of its yaw change.
        // The push scales with speed, road length and the sine of rotationDelta.y.
        playerXPosition -= (2f * newSpeed * Time.deltaTime * Mathf.Sin(currentRoad.rotationDelta.y * Mathf.Deg2Rad)) * roadLength;


		     this.CheckRoadBounds();


		//Completed road lev?
		if (TravelDistance > GoalDistance)
        {
			onGoalPassed();
		}
		
		//Anything we need to move
		if (Input.GetButton("Fire2") && !isGameOver) {
			//Slow down
			Time.timeScale = 0.1f;
		} else {
			Time.timeScale = 1f;
		}
		
		if (Input.GetKeyDown("m")) {
			muted = !muted;
		}

		//
		//Position and rotation
		//
		float a = playerLocalPosition / roadLength;

		//Up Vector
		Vector3 u1 = currentRoad.transform.up;
		Vector3 u2 = nextRoad.transform.up;
		Vector3 desiredRoadUp = Vector3.Slerp(u1, u2, a);
		desiredRoadUp.Normalize();
		desiredRoadUp *= playerHeight;

		//Right
		Vector3 r1 = currentRoad.transform.right;
		Vector3 r2 = nextRoad.transform.right;
		Vector3 desiredRoadRight = Vector3.Slerp(r1, r2, a);
		desiredRoadRight.Normalize();
		desiredRoadRight *= playerXPosition;
		          
		//Final Position
		desiredPlayerPosition = Vector3.Lerp(currentRoad.transform.position, nextRoad.transform.position, a);
		desiredPlayerPosition += desiredRoadUp + desiredRoadRight;
		
		updateCamera();
		
		
		//Car collider positioning
		sphereCollider.transform.position = gameCamera.transform.position;
		
		PlayerBumper.transform.position = sphereCollider.transform.position + currentRoad.transform.forward * 1f;

		UpdateFlash();
		UpdateBackground();

		// Subclass hook, run after all built-in per-frame work.
		UpdateAdditional();
	}

	protected virtual void onGoalPassed()
	{
		
		// Requires a scene object named SpriteFlash. It fades in over 2 s after a 1 s delay, and
		// the scene change fires at 3.5 s, after the fade ends.
		if (!inTransition && NextScene != string.Empty)
		{
			inTransition = true;

			GameObject flashObj = GameObject.Find("SpriteFlash");
            flashObj.GetComponent<SpriteRenderer>().enabled = true;
            iTween.FadeFrom(flashObj, iTween.Hash("amount", 0, "time", 2, "delay", 1, "easetype", iTween.EaseType.easeInCubic));
			

			Invoke ("transition", 3.5f);

		}
	}

	/// <summary>
	/// Passes the remaining lives and the next scene to StatManager before the results screen
	/// loads.
	/// </summary>
	protected virtual void transition()
	{
		StatManager.nextScene = this.NextScene;
		StatManager.lives = this.Lives;
		Application.LoadLevel("ResultsScreen");
	}

    /// <summary>
    /// Phase of the shake sine; shakeCamera resets it so each shake starts at sin(0) = 0.
    /// </summary>
    private float _wobble = 0;

	public void updateCamera()
    {
	    _wobble += Time.deltaTime * 12;

		//Processing Screen shake
		Vector2 shakeOffset = Vector2.zero;
		// Intensity falls linearly to zero; shakeCamera(10, 40) lasts 0.25 s. The offset swings as
		// yaw degrees; shakeOffset.x stays zero here.
		if (shakeIntensity > 0) {
			//Decayus
			shakeIntensity -= shakeDecay * Time.deltaTime;
			if (shakeIntensity < 0) {
				shakeIntensity = 0;
			}
            shakeOffset.y = shakeIntensity * Mathf.Sin(_wobble);
		}

		
		//
		// Position and rotation
		//
		gameCamera.transform.position = desiredPlayerPosition;
		
		//Rotation
		Quaternion q0 = gameCamera.transform.rotation;
		float a = playerLocalPosition / roadLength;
		
		//Forward Vector - need to lerp rotated values, so to get our forward and right vector's we do this
		Vector3 f1 = currentRoad.transform.forward;
		Vector3 f2 = nextRoad.transform.forward;
		Vector3 desiredRoadForward = Vector3.Slerp(f1, f2, a);
		
		//Up Vector
		Vector3 u1 = currentRoad.transform.up;
		Vector3 u2 = nextRoad.transform.up;
		Vector3 desiredRoadUp = Vector3.Slerp(u1, u2, a);
		
		//Right
		Vector3 r1 = currentRoad.transform.right;
		Vector3 r2 = nextRoad.transform.right;
		Vector3 desiredRoadRight = Vector3.Slerp(r1, r2, a);
		
		//Normalize
		desiredRoadForward.Normalize();
		desiredRoadUp.Normalize();
		desiredRoadRight.Normalize();
		
		//Final Rotation
		Transform cTransform = gameCamera.transform;
		cTransform.rotation = Quaternion.LookRotation(desiredRoadForward, desiredRoadUp);
		// A fixed 9.62° pitch about the blended right axis is applied after aligning with the
		// road.
		cTransform.RotateAround(cTransform.position, desiredRoadRight, 9.62f + shakeOffset.x);
		cTransform.RotateAround(cTransform.position, desiredRoadUp, shakeOffset.y);

		// cameraTween is the fraction moved toward the target rotation each frame: 1 snaps,
		// smaller values lag.
		gameCamera.transform.rotation = Quaternion.Slerp(q0, gameCamera.transform.rotation, cameraTween);

		gameLight.transform.rotation = gameCamera.transform.rotation;
		secondaryGameLight.transform.rotation = gameCamera.transform.rotation;
	}
	
	/// <summary>
	/// Only rigidbodies carrying an NPCCar count as car hits.
	/// </summary>
	void OnCollisionEnter(Collision col) {
		if (col.rigidbody && col.rigidbody.GetComponent<NPCCar>())
			onCarEnter(col);
	}
	
	void OnTriggerEnter(Collider col)
    {
        Debug.Log("trigger entered");
		if (!isGameOver) {
			// Pickups are matched by their instantiated name, which Unity forms by appending
			// "(Clone)", so renamed objects are ignored.
			if (col.gameObject.name == "Gate(Clone)"){
				onGateEnter(col);
			}
			else if (col.gameObject.name == "PowerDown(Clone)") {
				onPowerDownEnter(col);
			}
		}
	}
	
	void onGateEnter(Collider col) {		
		Flash(new Color(1f,1f,1f));
		PlaySound(enterGateSound);
		
		// Each gate shifts the background hue 30° on top of its speed-driven drift.
		backgroundHue += 30f;
		
		playerCurrentSpeed += playerSpeedPerGate;
		speedBoost += playerSpeedBoostPerGate;
		
		Destroy(col.gameObject);
		score ++;
	}
	
	void onPowerDownEnter(Collider col) {
		Flash(new Color(0f,0f,0f,0.5f));
		PlaySound(powerDownSound);
		
		// The effective speed starts at a quarter of base speed and recovers as the negative boost
		// decays toward zero.
		speedBoost = -playerBaseSpeed * 0.75f;
		playerCurrentSpeed = playerBaseSpeed;
		
		shakeCamera(10,40);
		
		Destroy(col.gameObject);
		score = 0;
	}
	
	/// <summary>
	/// Same rule as leaving the road: with lives left the bumper takes the hit; with none the crash
	/// ends the game.
	/// </summary>
	protected virtual void onCarEnter(Collision col) {
		if (!PlayerBumper.isActive)
		{
			if (this.Lives == 0)
			{
				CrashIntoCar(col);
			}
			else
			{
				PlayerBumper.DoBump(col);
			}
		}
    }

    public void CrashIntoCar(Collision col)
    {
        if (this.CrashClip != null)
            SoundManager.PlaySound(this.CrashClip);
        Rigidbody rigidBody = col.rigidbody;
        // Disables the car's own NPCCar behaviour so the explosion force alone moves it.
        rigidBody.GetComponent<NPCCar>().enabled = false;
        rigidBody.AddExplosionForce(100, col.transform.position, 0, 25);

        // Uses the first contact point, so the collision must report at least one contact.
        this.DoGameOver(true, col.contacts[0].point, 75f);
    }
	
	public Gate createGate(Road parentRoad) {
		Gate gate = (Gate)(GameObject.Instantiate(gatePreFab));
		gate.transform.rotation = parentRoad.transform.rotation;
		gate.transform.position = parentRoad.transform.position 
			+ (parentRoad.transform.forward * roadLength / 2)
			+ (parentRoad.transform.up * UnityEngine.Random.Range(0, 3.5f));
		return gate;
	}

    public PowerDown createPowerDown(Road parentRoad)
    {
        PowerDown powerDown = (PowerDown)(GameObject.Instantiate(powerdownPreFab));
        powerDown.transform.rotation = parentRoad.transform.rotation;
        powerDown.transform.position = parentRoad.transform.position
            + (parentRoad.transform.forward * roadLength / 2)
            + (parentRoad.transform.up * UnityEngine.Random.Range(1, 3.5f));
        return powerDown;
    }
	
	public virtual Tunnel CreateTunnel(Road parentRoad) {
		Tunnel tunnel = (Tunnel)(GameObject.Instantiate(tunnelPrefab));
		tunnel.transform.localEulerAngles = new Vector3(0, 90, 0);
		tunnel.transform.parent = parentRoad.transform;
		// The tunnel is parented to the tile, so it moves and dies with it.
		tunnel.transform.localPosition = new Vector3(0, -0.25f, 0.5f);
		return tunnel;
	}

	public virtual NPCCar CreateRobotCar(Road parentRoad) 
	{
		NPCCar robotCar = (NPCCar)(GameObject.Instantiate(carPreFab));
        // The int overload yields -1, 0 or 1, giving lanes at -2.25, 0 or 2.25.
        float xOffset = UnityEngine.Random.Range(-1, 2);
        xOffset *= 2.25f;
		robotCar.transform.rotation = parentRoad.transform.rotation;
		robotCar.transform.position = parentRoad.transform.position 
			+ (parentRoad.transform.forward * roadLength / 2)
			+ (parentRoad.transform.right * xOffset);

        robotCar.xOffset = xOffset;
		return robotCar;
	}
	
	public Road createRoadTile () 
	{
		// The first tile sits at the origin. Each later tile starts at the previous tile's end,
		// one roadLength along its forward, so tiles join end to end.
		Road road = (Road)GameObject.Instantiate(roadPreFab);
		
		if (roads.Count == 0) {
			road.transform.position = new Vector3(0, 0, 0);
		} else {
			
			//Need to get the next position based on the last road position and rotation
			Road previousRoad = roads[roads.Count-1];
			Vector3 previousRoadPosition = previousRoad.transform.position;
			
			//Get the vector forwards
			Vector3 previousRoadForward = previousRoad.transform.forward;
			//Scale by the road length
			previousRoadForward.x *= roadLength;
			previousRoadForward.y *= roadLength;
			previousRoadForward.z *= roadLength;
			
			//And modify the set the next road at the end
			previousRoadPosition += previousRoadForward;
			
			road.transform.position = previousRoadPosition;
			
			//Now we need to play around with a rotation
			Vector3 currentR = previousRoad.GetEulerAngle();
			
			Vector3 previousR = currentR;
			
			switch (currentBehavior) {
				case RoadType.Flat:
				case RoadType.Gradual:
				case RoadType.Sharp:
				case RoadType.Spin:
					currentR += nextRotation;
					break;
					
				case RoadType.Increasing:
					// Moves 20% of the remaining way toward nextRotation on each tile.
					currentR += (nextRotation - currentR) * 0.2f;
					break;
				case RoadType.Reverse:
					// f is the fraction of the behavior already laid. With length 4, f is 0, 0.25,
					// 0.5, 0.75, and sine gives 0, 1, 0, -1, so the pitch and yaw steps sum to
					// zero over one full wave.
					float f = ((storedRotationBehavior.z - roadBehaviorLength) / storedRotationBehavior.z);
					f = Mathf.Sin(f * 2 * Mathf.PI);
					currentR.x += storedRotationBehavior.x * f;
					currentR.y += storedRotationBehavior.y * f;
					currentR.z += nextRotation.z;
					break;
				case RoadType.Loop:
					currentR += nextRotation;
					break;
				case RoadType.Funnel:
					float f1 = ((storedRotationBehavior.z - roadBehaviorLength) / storedRotationBehavior.z);
					// Half a sine wave, so the angle keeps bending one way, rising then easing
					// off.
					f1 = Mathf.Sin(f1 * Mathf.PI);
					currentR.x += storedRotationBehavior.x * f1;
					currentR.y += storedRotationBehavior.y * f1;
					currentR.z += nextRotation.z;
					break;
			}
			
			//Clamp between 0 and 360
			currentR.x %= 360;
			currentR.y %= 360;
			currentR.z %= 360;
			
			//Clamp to the road
			if (ClampFlat) {
				currentR.z = 0;
			}
			road.transform.rotation = Quaternion.Euler(currentR);
			road.SetInitialEulerAngle(currentR);
			// Update reads this per-tile change to apply the sideways curve push.
			road.rotationDelta = currentR - previousR;
		}
		
		roads.Add(road);
		return road;
	}
	
	public void advanceRoad () 
	{
		//Current road?
		Road previousRoad = currentRoad;

        // The tile just left moves to trailingRoads, which keeps up to 8 tiles before marking the
        // oldest for death.
        roads.Remove(previousRoad);
        trailingRoads.Add(previousRoad);

		if (previousRoad.GetAttachedGameObject () != null)
        {
			if (previousRoad.GetAttachedGameObject ().GetComponent<NPCCar> () != null)
            {
				NPCCar car = previousRoad.GetAttachedGameObject().GetComponent<NPCCar>();
				if (!car.crashed)
                {
					StatManager.IncrementCarsPassed();
				}
			}
		}

        if (trailingRoads.Count > 8)
        {
            Road first = trailingRoads[0];
            trailingRoads.Remove(first);
            first.MarkForDeath();
        }
		
		//Create a new road
		Road nextRoad = createRoadTile ();

        // Once the tiles still ahead reach past the goal, every advance forces Flat with zero
        // rotation.
        if ((roads.Count * roadLength) + TravelDistance > GoalDistance)
        {
			//End of the line, so we should flatten stuff out
			currentBehavior = RoadType.Flat;
			nextRotation = Vector3.zero;
			roadBehaviorLength = 5;
		} else {
			//Road Behaviors
			roadBehaviorLength--;
			if (roadBehaviorLength <= 0) {
				GetNewEffect();
			}
		}

		//Items
		checkForItem(nextRoad);
	}
	
	public virtual void checkForItem(Road nextRoad) {
		// No items appear during Loop or Funnel, or in zen mode. Near the goal every new tile gets
		// a tunnel instead of cars.
		if (currentBehavior == RoadType.Loop || currentBehavior == RoadType.Funnel) {
			return;
		}
		
		if (zenMode) {
			return;
		}

        if (roads.Count * roadLength + TravelDistance > GoalDistance)
        {
			//Add a tunnel
			CreateTunnel(nextRoad);
		} else {
        	
			//Items
            nextItem--;
			if (nextItem < 0) {
				NPCCar car = CreateRobotCar(nextRoad);
				car.BindToRoad(nextRoad);
                car.manager = this;
                this.nextItem = (int)(UnityEngine.Random.Range(10, 20) / this.CarFrequency);
			} 
		} 
	}
	
	public void GetNewEffect() {
		roadBehaviorLength = 0;
		// After the weighted pick, each case sets roadBehaviorLength and nextRotation. Gradual,
		// for example, lasts 8 to 16 tiles.
		currentBehavior = WeightedRandomPicker.PickFromList(RoadBehaviors).type;
		
		switch (currentBehavior) {
			case RoadType.Flat:
				//Length of flat
				roadBehaviorLength = 5 + UnityEngine.Random.Range(0, 5);
				nextRotation = Vector3.zero;
				break;
				
			case RoadType.Gradual:
				//Length of gradual
				roadBehaviorLength = 12 + UnityEngine.Random.Range(0, 5) - UnityEngine.Random.Range(0, 5);
				nextRotation = new Vector3(
					RandomLargeNumber(0, 3) * Intensity,
					RandomLargeNumber(0, 3) * Intensity,
					RandomPseudoGaussian(0, 5)
				);
				break;
				
			case RoadType.Sharp:
				//Sharp's just for 1 tile
				currentBehavior = RoadType.Sharp;
				roadBehaviorLength = 1;
				
				// A Sharp tile pitches a full 90° up or down in one step.
				if (UnityEngine.Random.Range(0,2) == 1) {
					nextRotation = new Vector3(90, 0, 0);
				} else {
					nextRotation = new Vector3(-90, 0, 0);
				}
				break;
				
			case RoadType.Increasing:
				roadBehaviorLength = RandomPseudoGaussian(6, 2);
				nextRotation = new Vector3(
				RandomLargeNumber(30, 60),
				RandomLargeNumber(30, 60),
				RandomLargeNumber(3, 60)
				);
				break;
			case RoadType.Reverse:
				roadBehaviorLength = RandomPseudoGaussian(15, 5);
				nextRotation = new Vector3(
					RandomLargeNumber(0, 5) * Intensity,
					RandomLargeNumber(0, 5) * Intensity,
					RandomPseudoGaussian(0, 15)
				);
				storedRotationBehavior.x = nextRotation.x;
				storedRotationBehavior.y = nextRotation.y;
				storedRotationBehavior.z = roadBehaviorLength;
				break;
				
			case RoadType.Spin:
				roadBehaviorLength = 6 + UnityEngine.Random.Range(0, 5) - UnityEngine.Random.Range(0, 5);
				nextRotation = new Vector3(
					0,
					0,
					RandomLargeNumber(5,20)
				);
				break;
				
			case RoadType.Loop:
				roadBehaviorLength = UnityEngine.Random.Range(13, 20);
				nextRotation = new Vector3(
					(360 / (roadBehaviorLength - RandomPseudoGaussian(0,3))),
					RandomLargeNumber(5,3),
					RandomPseudoGaussian(0,5)
				);
				if (UnityEngine.Random.Range(0,2) == 1) {
					nextRotation.x *= -1;
				}
				break;
			
			case RoadType.Funnel:
				float factor = UnityEngine.Random.Range(2.5f, 4.5f);
				// Length is 12 to 14 times a factor of 2.5 to 4.5, truncated. The pitch amplitude
				// is spread over length minus one tiles.
				roadBehaviorLength = (int)((12 + UnityEngine.Random.Range(0, 3)) * factor);
				storedRotationBehavior = new Vector3(
					360 * factor / (roadBehaviorLength - 1),
					RandomLargeNumber(5, 10),
					RandomPseudoGaussian(0,5)
				);
				// The roll is copied into nextRotation before z is overwritten with the length.
				nextRotation.z = storedRotationBehavior.z;
				storedRotationBehavior.z = roadBehaviorLength;
				break;
		}
	}
	
	public void shakeCamera(float intensity = 5, float decay = 40) {
        _wobble = 0;
		shakeIntensity = intensity;
		shakeDecay = decay;
	}
	
	/* Below here are some random functions */
	
	public int RandomPseudoGaussian(int base_value, int spread) {
		// The result ranges from base - (spread - 1) to base + (spread - 1), peaking at base.
		return base_value + UnityEngine.Random.Range(0, spread) - UnityEngine.Random.Range(0, spread);
	}
	
	/// <summary>
	/// The magnitude is base to base + addition - 1, with a random sign.
	/// </summary>
	public int RandomLargeNumber(int base_value, int addition) {
		if (UnityEngine.Random.Range(0,2) == 1) {
			return base_value + UnityEngine.Random.Range(0, addition);
		} else {
			return -(base_value + UnityEngine.Random.Range(0, addition));
		}
	}
	
	public float AngleDifference(float targetAngle, float sourceAngle) {
		float angle = targetAngle - sourceAngle;
		// Wraps the difference into -180..180 for these inputs: 350 minus 10 gives 340, then 520 %
		// 360 - 180 = -20.
		return (angle + 180) % 360 - 180;
	}
	
	public void Flash(Color color) {
		flash.enabled = true;
		flashAlpha = 1f;
		flashColor = color;
	}

	public virtual void UpdateAdditional()
	{
	}
	
	public void UpdateFlash() 
	{
		if (!inTransition)
		{
			// Alpha fades geometrically from 1 after each Flash call.
			flash.color = new Color(flashColor.r, flashColor.g, flashColor.b, flashColor.a * flashAlpha);
			flashAlpha = flashAlpha * flashDecay;
		}
	}
	
	public void UpdateBackground() {
		backgroundHue = backgroundHue + (playerCurrentSpeed * backgroundSpeedAdjust * Time.deltaTime);
		backgroundHue = backgroundHue % 360;
		float speedRatio = Mathf.Clamp(playerCurrentSpeed / playerMaxSpeed, 0f, 1f);
		// Saturation is 0 below about 59% of max speed and full from about 92%. At 80% it is 2 ×
		// (0.64 - 0.35) = 0.58, with brightness rising from 0.3 to 1.
		float saturation = Mathf.Clamp(2 * (speedRatio*speedRatio - 0.35f), 0f, 1f);   
		gameCamera.backgroundColor = HSBColor.ToColor(backgroundHue,saturation,0.3f+(0.7f*speedRatio));
	}
	
	public void PlaySound(AudioClip sound) {
		// The m key in Update toggles muting.
		if (!muted) {
			AudioSource.PlayClipAtPoint(sound, transform.position);
		}
	}
	
	public void DoGameOver(bool explode, Vector3 explosionPoint, float force = 75)
    {
		isGameOver = true;
		// Update stops after this frame, so the slow motion that it set is undone now.
		Time.timeScale = 1f;
		
		GameOverObject.SetActive(true);
		GameOverObject.transform.position = this.transform.position;
		// Turning off the player and bumper colliders stops further hits from re-triggering
		// game-over logic.
		collider.enabled = false;
		
		if (PlayerBumper != null) {
			PlayerBumper.collider.enabled = false;
		}


        if (explode)
        {
            // Needs a scene object named car_mesh with a rigidbody.
            GameObject.Find("car_mesh").rigidbody.AddExplosionForce(force, explosionPoint, 0, 15);
		}
		gameLight.gameObject.SetActive(false);
		secondaryGameLight.gameObject.SetActive(false);
		DashboardObject.SetActive(false);
	}
	
	public Road currentRoad 
	{
		get {
			return roads[0];	
		}
	}
	
	public Road GetRoadInFront(Road road) {
		
		int indexOfRoad = roads.IndexOf(road);
		// Returns null for a road not in the list or for the last one; GetRoadBehind does the same
		// for the first.
		if (indexOfRoad > -1 && indexOfRoad != roads.Count - 1) {
			return roads[indexOfRoad+1];
		}
		return null;
	}
	
	public Road GetRoadBehind(Road road) {
		
		int indexOfRoad = roads.IndexOf(road);
		if (indexOfRoad > -1 && indexOfRoad != 0) {
			return roads[indexOfRoad-1];
		}
		return null;
	}

    public void ReduceLives()
    {
        // Losing a life also clears the cars-passed tally.
        StatManager.ResetCarsPassed();
        this.Lives--;
    }
	
	public Road nextRoad
	{
		get {
			return roads[1];	
		}
	}

	public float roadLength
	{
		get {
			// Taken from the renderer's world-space bounds, so it reflects that renderer's current
			// orientation.
			return roadRenderer.bounds.size.z;
		}
	}

	public float roadWidth
	{
		get {
			return roadRenderer.bounds.size.x;
		}
	}
}
