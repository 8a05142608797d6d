/*
 * Runs the endless-road game. A list of Road tiles forms the track, and the player sits at a
 * distance along the first tile, heading toward the second. Each frame Update integrates speed and
 * jump height, and when that distance passes a tile's length it calls advanceRoad. advanceRoad
 * retires the first tile, builds one more at the end with createRoadTile, counts down the road
 * behavior chosen by GetNewEffect, and lets checkForItem place gates or power-downs. The camera is
 * interpolated between the first two tiles, and trigger hits change speed, score, the flash and
 * the background.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
using System.Collections.Generic;


public class RoadManager : MonoBehaviour
{
    public MouseLook mouseLook;
    public Camera gameCamera;
    public Light gameLight;
    public Road roadPreFab;
    public Gate gatePreFab;
    public PowerDown powerdownPreFab;
    public MeshRenderer roadRenderer;
    public Collider sphereCollider;

    public int initialRoadLength;
    public float playerHeight;
    public float playerJumpImpulse;
    public float playerDiveImpulse;
    public float playerBounceImpulse;
    public float playerGravity;
    public float playerBaseSpeed;
    public float playerSpeedPerGate;
    public float playerAccelerationPerSecond;
    public float playerMaxSpeed;
    public float playerSpeedBoostPerGate;
    public float speedBoostDecay;
    /// <summary>
    /// Temporary speed added on top of playerCurrentSpeed. Gates add to it, power-downs set it
    /// negative, and Update shrinks it by speedBoostDecay every frame.
    /// </summary>
    private float speedBoost;
    public float cameraTween;
    public float cameraPositionTween;
    public Font guiFont;

    //AUDIO
    public AudioClip jumpSound;
    public AudioClip diveSound;
    public AudioClip enterGateSound;
    public AudioClip powerDownSound;
    private bool muted;
    
    private List<Road> roads;
    /// <summary>
    /// Distance travelled along currentRoad, from 0 up to about roadLength, at which point
    /// advanceRoad is triggered.
    /// </summary>
    private float playerLocalPosition;
    private float playerJumpVelocity;
    private float playerJumpHeight;
    private bool isDiving;
    public float playerCurrentSpeed;
    private Vector3 desiredPlayerPosition;

    // Road behaviors. Tied to roadBehaviors, controls effects
    public List<RoadBehavior> RoadBehaviors;
    /// <summary>
    /// Tiles left in the current behavior. advanceRoad decrements it after each new tile and picks
    /// a new behavior when it reaches zero.
    /// </summary>
    private int roadBehaviorLength;
    private RoadType currentBehavior;
    private Vector3 nextRotation;
    /// <summary>
    /// For Reverse and Funnel, x and y hold the per-tile bend amplitudes and z holds the behavior's
    /// total tile count.
    /// </summary>
    private Vector3 storedRotationBehavior; // stores values we don't want to update every frame. Like funnel, reverse, loop

    // gui stuff
    private GUIStyle guiStyle;
    private GUITexture flash;
    private float flashAlpha;
    private Color flashColor = Color.white;
    private float flashDecay = 0.8f; // needs to be less than 1
    private float backgroundHue = 0;
    private float backgroundSpeedAdjust = 2;

    /// <summary>
    /// Tiles to create before the next item. checkForItem counts it down and places an item once it
    /// goes below zero.
    /// </summary>
    private int nextItem;
    private bool itemIsGate;

    // camera shake
    private float shakeDecay;
    private float shakeIntensity;

    private int score;
    private bool freeRun; // invincibility
    private bool zenMode;

    void Start()
    {
        playerLocalPosition = 0;
        playerJumpVelocity = 0;
        playerJumpHeight = 0;
        playerCurrentSpeed = playerBaseSpeed;
        isDiving = false;
        freeRun = false;
        zenMode = false;

        //InitializeRoads
        roads = new List<Road>();
        // Builds the opening track. SetAlpha(1) runs before each tile's Start, so these tiles
        // appear opaque instead of fading in. initialRoadLength must be at least 2, because
        // currentRoad and nextRoad read the first two tiles.
        for (int i = 0; i < initialRoadLength; i++)
        {
            Road road = createRoadTile();
            road.SetAlpha(1);
        }

        //Position player on road
        gameCamera.transform.rotation = Quaternion.LookRotation(currentRoad.transform.forward, currentRoad.transform.up);

        guiStyle = new GUIStyle();
        // The font size is 6% of screen width, so 64 pixels on a 1080-wide screen.
        guiStyle.fontSize = (int)(Screen.width * 0.060);
        guiStyle.normal.textColor = Color.white;
        guiStyle.font = guiFont;

        //initial gate
        nextItem = 17;
        // With nextItem at 17, checkForItem places the first item, a gate, on the 18th tile it
        // sees, because it decrements before testing for below zero.
        itemIsGate = true;

        // craete the flash element
        Texture2D white = new Texture2D(1, 1);
        // A 1×1 white texture, tinted through GUITexture.color, serves as the full-screen flash
        // overlay.
        white.SetPixel(0, 0, Color.white);
        white.Apply();

        GameObject flashObject = new GameObject("Flash");
        flashObject.transform.localScale = new Vector3(2, 2, 0);
        flash = (GUITexture)flashObject.AddComponent("GUITexture");
        flash.color = Color.green;
        flash.texture = white;
        // Stays hidden until the first Flash call enables it.
        flash.enabled = false;
    }

    void OnGUI()
    {
        // The score is drawn only in normal mode; both free run and zen hide it.
        if (!freeRun && !zenMode)
            GUI.Label(new Rect(10, 40, 100, 20), score.ToString(), guiStyle);
    }

    void Update()
    {
        //Advance player on the current road tile
        if (playerLocalPosition > roadLength)
        {
            // Subtracting instead of zeroing keeps the overshoot, so no distance is lost when
            // crossing into the next tile.
            playerLocalPosition -= roadLength;
            advanceRoad();
        }

        //Update current position
        speedBoost *= speedBoostDecay;
        // The lasting speed rises by playerAccelerationPerSecond and is clamped between base and
        // max, while the boost above shrinks by a fixed factor each frame.
        playerCurrentSpeed += playerAccelerationPerSecond * Time.deltaTime;
        playerCurrentSpeed = Mathf.Clamp(playerCurrentSpeed, playerBaseSpeed, playerMaxSpeed);
        // The boost is added after the clamp, so the effective speed can exceed playerMaxSpeed
        // after gates or drop below base after a power-down.
        float adjustedSpeed = playerCurrentSpeed + speedBoost;
        playerLocalPosition += adjustedSpeed * Time.deltaTime;
        
        
        //Calculate jump offset
        bool inAir = playerJumpHeight > 0;
        // inAir is read before integrating, so a landing is the frame where height was above zero
        // and is now at or below it; that frame shakes the camera.
        playerJumpVelocity -= playerGravity * Time.deltaTime;
        playerJumpHeight += playerJumpVelocity * Time.deltaTime;

        //Landing on ground
        if (playerJumpHeight <= 0)
        {
            if (inAir)
            {
                shakeCamera(5, 40);
            }

            playerJumpHeight = 0;
            if (isDiving)
            {
                // While Fire1 is held, a dive stays pinned to the ground. Releasing it bounces the
                // player up with playerBounceImpulse and ends the dive.
                if (!Input.GetButton("Fire1"))
                {
                    PlaySound(jumpSound);
                    playerJumpVelocity = playerBounceImpulse;
                    isDiving = false;
                }
            }
        }

        //Determine player jump and slide action
        if (Input.GetButtonDown("Fire1"))
        {
            // Height is exactly 0 only when grounded, because landing clamps it. In the air, the
            // same button starts a dive by forcing the velocity downward.
            if (playerJumpHeight == 0)
            {
                playerJumpVelocity = playerJumpImpulse;
                PlaySound(jumpSound);
            }
            else
            {
                PlaySound(diveSound);
                playerJumpVelocity = -playerDiveImpulse;
                isDiving = true;
            }
        }

        //Slow motion
        if (Input.GetButton("Fire2"))
        {
            // Holding Fire2 runs the game at a tenth of normal time scale, which also scales
            // Time.deltaTime for all the motion below.
            Time.timeScale = 0.1f;        
        }
        else
        {
            Time.timeScale = 1f;        
        }

        //Toggle Free Run
        if (Input.GetKeyDown("r"))
        {
            freeRun = !freeRun;
            if (zenMode)
            {
                // Leaving zen through free run restores the speed cap that zen divided by 3.
                playerMaxSpeed *= 3f;
            }
            zenMode = false;
            score = 0;
        }

        //Toggle Zen Mode
        if (Input.GetKeyDown("z"))
        {
            zenMode = !zenMode;
            freeRun = false;
            score = 0;

            if (zenMode)
            {
                // Zen divides the speed cap by 3 while active, and both toggles reset the score.
                playerMaxSpeed /= 3f;
            }
            else
            {
                playerMaxSpeed *= 3f;
            }
        }

        //Mute
        if (Input.GetKeyDown("m"))
        {
            muted = !muted;
        }

        //Calculate player position
        float percentComplete = playerLocalPosition / (roadLength);
        // percentComplete runs from 0 to 1 across the tile. The player's up is slerped between the
        // two tiles' up axes and lengthened by eye height plus jump height, then added to the
        // lerped tile origin.
        Vector3 axisA = currentRoad.transform.up;
        Vector3 axisB = nextRoad.transform.up;
        Vector3 up = Vector3.Slerp(axisA, axisB, percentComplete);
        up.Normalize();
        up *= playerHeight + playerJumpHeight;
        desiredPlayerPosition = Vector3.Lerp(currentRoad.transform.position, nextRoad.transform.position, percentComplete) + up;
        updateCamera();
        
        //update the lighting element
        gameLight.transform.position = gameCamera.transform.position;
        // The light and sphere collider follow the camera, so trigger hits with gates and
        // power-downs happen at the smoothed camera position.
        sphereCollider.transform.position = gameCamera.transform.position;
        
        UpdateFlash();
        UpdateBackground();
    }

    //Update camera so player is looking stright down at the ground
    public void updateCamera()
    {
        Vector2 shakeModifier = Vector2.zero;
        if (shakeIntensity > 0)
        {
            // Shake fades linearly, so intensity 10 with decay 40 lasts a quarter second.
            shakeIntensity -= shakeDecay * Time.deltaTime;
            if (shakeIntensity < 0)
            {
                shakeIntensity = 0;
            }

            // Only x and y of the random offset are used, as degrees added to the two mouse-look
            // rotations.
            shakeModifier = Random.insideUnitSphere * shakeIntensity;
        }

        //Calculate camera position
        gameCamera.transform.position = desiredPlayerPosition * cameraPositionTween + gameCamera.transform.position * (1 - cameraPositionTween);

        //Calculate desired camera rotation and tween to it
        Quaternion oldRotation = gameCamera.transform.rotation;

        // The camera has already been eased toward desiredPlayerPosition by cameraPositionTween
        // this frame, so 0.5 halves the gap each frame. Its target rotation uses forward, up and
        // right axes interpolated across the tile in the same way as the position.
        float percentComplete = playerLocalPosition / (roadLength);
        Vector3 headAxisA = currentRoad.transform.forward;
        Vector3 headAxisB = nextRoad.transform.forward;

        Vector3 pitchAxisA = currentRoad.transform.up;
        Vector3 pitchAxisB = nextRoad.transform.up;

        Vector3 yawAxisA = currentRoad.transform.right;
        Vector3 yawAxisB = nextRoad.transform.right;

        Vector3 head = Vector3.Slerp(headAxisA, headAxisB, percentComplete);
        Vector3 pitch = Vector3.Slerp(pitchAxisA, pitchAxisB, percentComplete);
        Vector3 yaw = Vector3.Slerp(yawAxisA, yawAxisB, percentComplete);

        head.Normalize();
        pitch.Normalize();
        yaw.Normalize();

        Transform T = gameCamera.transform;

        // Looks along the blended forward with the blended up. Mouse pitch is then applied about
        // the blended right axis and mouse turn about the blended up axis, each with its shake
        // offset.
        T.rotation = Quaternion.LookRotation(head, pitch);
        T.RotateAround(T.position, yaw, -mouseLook.rotationY + shakeModifier.y);
        T.RotateAround(T.position, pitch, mouseLook.rotationX + shakeModifier.x);

        // Eases from last frame's rotation by cameraTween: 1 snaps to the target, and smaller
        // values lag behind the track.
        gameCamera.transform.rotation = Quaternion.Slerp(oldRotation, gameCamera.transform.rotation, cameraTween);
    }

    void OnTriggerEnter(Collider col)
    {
        // Matches by object name. Instantiate appends (Clone) to the source name, so these match
        // objects spawned from prefabs named Gate and PowerDown.
        if (col.gameObject.name == "Gate(Clone)")
        {
            onGateEnter(col);
        }
        else if (col.gameObject.name == "PowerDown(Clone)")
        {
            onPowerDownEnter(col);
        }
    }

    void onGateEnter(Collider col)
    {
        Flash(Color.white);
        PlaySound(enterGateSound);
        // Each gate shifts the background hue by 30 degrees, raises the lasting speed, adds a
        // decaying boost and removes the gate.
        backgroundHue += 30;
        playerCurrentSpeed += playerSpeedPerGate;
        speedBoost += playerSpeedBoostPerGate;
        Destroy(col.gameObject);
        score += 1;
    }

    void onPowerDownEnter(Collider col)
    {
        Flash(new Color(0, 0, 0, 0.5f));
        PlaySound(powerDownSound);
        // The negative boost cuts the effective speed to a quarter of base, so base 20 gives 20 -
        // 15 = 5, recovering as the boost decays toward zero.
        speedBoost = -playerBaseSpeed * 0.75f;
        playerCurrentSpeed = playerBaseSpeed;
        shakeCamera(10, 40);
        Destroy(col.gameObject);
        score = 0;
    }

    //Provide procedural Road creation
    public Gate createGate(Road parentRoad)
    {
        Gate gate = (Gate)Instantiate(gatePreFab);
        gate.transform.rotation = parentRoad.transform.rotation;
        // Gates sit at mid-tile, raised 0 to 3.5 units along the tile's up axis; power-downs below
        // use 1 to 3.5.
        gate.transform.position = parentRoad.transform.position
            + parentRoad.transform.forward * roadLength / 2
            + parentRoad.transform.up * UnityEngine.Random.Range(0, 3.5f);
        return gate;
    }

    public PowerDown createPowerDown(Road parentRoad)
    {
        PowerDown powerDown = (PowerDown)Instantiate(powerdownPreFab);
        powerDown.transform.rotation = parentRoad.transform.rotation;
        powerDown.transform.position = parentRoad.transform.position
            + parentRoad.transform.forward * roadLength / 2
            + parentRoad.transform.up * UnityEngine.Random.Range(1, 3.5f);
        return powerDown;
    }

    //Provide procedural Road creation
    public Road createRoadTile()
    {
        Road road = (Road)Instantiate(roadPreFab);

        if (roads.Count == 0)
        {
            // The first tile sits at the origin with the prefab's rotation, and its stored Euler
            // angle stays zero.
            road.transform.position = new Vector3(0, 0, 0);
        }
        else
        {
            Road lastRoad = roads[roads.Count - 1];
            Vector3 newPosition = lastRoad.transform.position;
            Vector3 roadForward = lastRoad.transform.forward;
            // Each tile starts one tile length along the previous tile's forward, so tiles chain
            // end to end.
            roadForward.x *= roadLength;
            roadForward.y *= roadLength;
            roadForward.z *= roadLength;
            newPosition += roadForward;
            road.transform.position = newPosition;

            // Builds on the angle this method stored on the previous tile, not on one read back
            // from its rotation.
            Vector3 roadEuler = lastRoad.GetEulerAngle();

            switch (currentBehavior)
            {
                case RoadType.Flat:
                case RoadType.Gradual:
                case RoadType.Sharp:
                case RoadType.Spin:

                    // A constant per-tile delta. Flat adds nothing, Sharp turns 90 degrees for its
                    // single tile, and Gradual and Spin keep bending by the same amount each tile.
                    roadEuler += nextRotation;
                    break;

                case RoadType.Increasing:
                    // lerp up to target rotation
                    roadEuler += (nextRotation - roadEuler) * 0.2f;
                    break;

                case RoadType.Reverse:

                    // mod is the fraction of the behavior already done, because this runs before
                    // advanceRoad decrements the count. One full sine period bends the road one
                    // way and then back: with 4 tiles, mod is 0, 0.25, 0.5, 0.75 and the factor is
                    // 0, 1, 0, -1.
                    float mod = (storedRotationBehavior.z - roadBehaviorLength) / storedRotationBehavior.z;
                    mod = Mathf.Sin(mod * 2.0f * Mathf.PI);

                    roadEuler.x += storedRotationBehavior.x * mod;
                    roadEuler.y += storedRotationBehavior.y * mod;

                    // Roll keeps a constant per-tile rate during Reverse and Funnel.
                    roadEuler.z += nextRotation.z;
                    break;

                case RoadType.Loop:

                    // Adds the same pitch on each tile, which over the behavior's tiles sums to
                    // roughly a full turn.
                    roadEuler += nextRotation;
                    break;

                case RoadType.Funnel:

                    float modY = (storedRotationBehavior.z - roadBehaviorLength) / storedRotationBehavior.z;
                    // Half a sine period, so Funnel bends only one way, rising to full strength
                    // midway and easing back to none.
                    modY = Mathf.Sin(modY *  Mathf.PI);

                    roadEuler.x += storedRotationBehavior.x * modY;
                    roadEuler.y += storedRotationBehavior.y * modY;

                    roadEuler.z += nextRotation.z;
                    break;
            }

            // The % operator keeps the sign, so each angle stays within -360 to 360 instead of 0
            // to 360.
            roadEuler.x = roadEuler.x % 360;
            roadEuler.y = roadEuler.y % 360;
            roadEuler.z = roadEuler.z % 360;

            road.transform.rotation = Quaternion.Euler(roadEuler);
            road.SetInitialEulerAngle(roadEuler);
        }

        roads.Add(road);
        
        return road;
    }

    //Advance Road
    public void advanceRoad()
    {
        //Remove first old tile and create another road tile
        Road oldTile = currentRoad;

        // The first tile leaves the list before the new one is built, so nextRoad becomes
        // currentRoad. MarkForDeath lets the old tile fade and destroy itself later.
        roads.Remove(oldTile);
        oldTile.MarkForDeath();

        Road newRoad = createRoadTile();
        
        // Decremented after the new tile is built, so a behavior of length L shapes exactly L
        // tiles.
        roadBehaviorLength -= 1;
        if (roadBehaviorLength <= 0)
        {
            GetNewEffect();
        }

        // Runs after any behavior change, so the tile on which a Loop or Funnel begins gets no
        // item.
        checkForItem(newRoad);
    }

    public void checkForItem(Road nextRoad)
    {
        // we don't want anything to generate for loops, funnels, or zen mode
        if (currentBehavior == RoadType.Loop || currentBehavior == RoadType.Funnel)
        {
            return;
        }

        if (zenMode)
        {
            return;
        }

        // Returning early also pauses this countdown, so items resume where they stopped after
        // loops, funnels or zen mode.
        nextItem -= 1;

        if (nextItem < 0)
        {
            //Instantiate Item
            if (itemIsGate)
            {
                Gate gate = createGate(nextRoad);
                // Attaching the item lets the tile destroy it when the tile dies.
                nextRoad.SetAttachedGameObject(gate.gameObject);
            }
            else
            {
                PowerDown powerDown = createPowerDown(nextRoad);
                nextRoad.SetAttachedGameObject(powerDown.gameObject);
            }

            //Next Gate
            nextItem = (int)(UnityEngine.Random.Range(5, 10) * (1d + (playerCurrentSpeed * 0.2)));

            //Change Gate Type              
            float speedPercentage = (playerCurrentSpeed - playerBaseSpeed) / (playerMaxSpeed - playerBaseSpeed);
            // The next gap is 5 to 9 tiles scaled by 1 + 0.2 × speed, so 7 at speed 10 gives 21
            // tiles. The item is a gate when a random 0..1 exceeds half the speed's progress from
            // base to max: almost always at base speed, about half the time at max.
            itemIsGate = UnityEngine.Random.Range(0.0f, 1.0f) > speedPercentage * 0.5f;
            
            if (freeRun)
            {
                // Free run turns every item into a gate.
                itemIsGate = true;
            }
        }
    }

    public void GetNewEffect()
    {
        roadBehaviorLength = 0;

        // The picked type fixes how many tiles the behavior lasts and the rotation createRoadTile
        // applies on each tile.
        currentBehavior = WeightedRandomPicker.PickFromList(RoadBehaviors).type;
        switch (currentBehavior)
        {
            case RoadType.Flat:
                // 5 to 9 tiles with no turn.
                roadBehaviorLength = 5 + UnityEngine.Random.Range(0, 5);
                nextRotation = Vector3.zero;
                break;

            case RoadType.Gradual:
                // 8 to 16 tiles. Pitch is ±5..14, yaw ±5..19 and roll -4..4 degrees per tile.
                roadBehaviorLength = 12 + UnityEngine.Random.Range(0, 5) - UnityEngine.Random.Range(0, 5);
                nextRotation = new Vector3(
                    RandomLargeNumber(5, 10),
                    RandomLargeNumber(5, 15),
                    RandomPseudoGaussian(0, 5)
                );
                break;

            case RoadType.Sharp:
                currentBehavior = RoadType.Sharp;
                // A single tile pitched 90 degrees up or down.
                roadBehaviorLength = 1;

                if (UnityEngine.Random.Range(0, 2) == 1)
                {
                    nextRotation = new Vector3(90, 0, 0);
                }
                else
                {
                    nextRotation = new Vector3(-90, 0, 0);
                }
                break;

            case RoadType.Increasing:
                // 5 to 7 tiles easing toward a target of ±30..89 pitch and yaw and ±3..62 roll.
                roadBehaviorLength = RandomPseudoGaussian(6, 2);

                nextRotation = new Vector3(
                    RandomLargeNumber(30, 60),
                    RandomLargeNumber(30, 60),
                    RandomLargeNumber(3, 60)
                );
                break;

            case RoadType.Reverse:
                // 11 to 19 tiles. x and y become the amplitudes and z the length in
                // storedRotationBehavior, while roll advances by nextRotation.z, which is -14..14.
                roadBehaviorLength = RandomPseudoGaussian(15, 5);
                nextRotation = new Vector3(
                    RandomLargeNumber(10, 15),
                    RandomLargeNumber(10, 15),
                    RandomPseudoGaussian(0, 15)
                );

                storedRotationBehavior.x = nextRotation.x;
                storedRotationBehavior.y = nextRotation.y;
                storedRotationBehavior.z = roadBehaviorLength;
                break;

            case RoadType.Spin:
                // 2 to 10 tiles of pure roll at ±5..24 degrees per tile.
                roadBehaviorLength = 6 + UnityEngine.Random.Range(0, 5) - UnityEngine.Random.Range(0, 5);
                nextRotation = new Vector3(
                    0, 0, RandomLargeNumber(5, 20));
                break;

            case RoadType.Loop:
                roadBehaviorLength = UnityEngine.Random.Range(13, 20); //amount of roads we did before it reaches to full 360
                // 13 to 19 tiles. Integer division sets the pitch step to 360 over the length
                // shifted by -2..2: 360 / 15 = 24, so the loop totals near 360 but not always
                // exactly.
                nextRotation = new Vector3(
                    360 / (roadBehaviorLength - RandomPseudoGaussian(0, 3)), //So the final loop rotation will not be 360 every time
                    RandomLargeNumber(5, 3),
                    RandomPseudoGaussian(0, 5));

                // Flips the loop's pitch direction half the time.
                if (UnityEngine.Random.Range(0, 2) == 1)
                {
                    nextRotation.x *= -1;
                }
                break;

            case RoadType.Funnel:
                float modAmount = UnityEngine.Random.Range(2.5f, 4.5f);
                roadBehaviorLength = (int)((12 + UnityEngine.Random.Range(0, 3)) * modAmount);

                // The peak pitch step spreads 360 × modAmount over the tiles. modAmount 3 with 12
                // gives 36 tiles and a step of 360 × 3 / 35 ≈ 30.9 degrees.
                storedRotationBehavior = new Vector3(
                    360.0f * modAmount / (roadBehaviorLength - 1),
                    RandomLargeNumber(5, 10),
                    RandomPseudoGaussian(0, 5)
                );
                // The roll moves to nextRotation.z before z is reused to hold the tile count; the
                // x and y of nextRotation are left unchanged and Funnel does not read them.
                nextRotation.z = storedRotationBehavior.z;
                storedRotationBehavior.z = roadBehaviorLength;
                break;
        }
    }

    public void shakeCamera(float intensity = 5, float decay= 40)
    {
        shakeIntensity = intensity;
        shakeDecay = decay;
    }

    /// <summary>
    /// The difference of two uniform draws from 0..spread-1 gives a triangular spread around
    /// base_value, so spread 5 yields -4..4 with 0 most likely.
    /// </summary>
    public int RandomPseudoGaussian(int base_value, int spread)
    {
        return base_value + UnityEngine.Random.Range(0, spread) - UnityEngine.Random.Range(0, spread);
    }

    public int RandomLargeNumber(int base_value, int  addition)
    {
        // Returns a magnitude from base_value to base_value + addition - 1 with a random sign, so
        // values strictly between -base_value and base_value never occur.
        if (UnityEngine.Random.Range(0, 2) == 1)
        {
            return base_value + UnityEngine.Random.Range(0, addition);
        }
        else
        {
            return -(base_value + UnityEngine.Random.Range(0, addition));
        }
    }

    public float AngleDifference(float targetAngle, float sourceAngle)
    {
        float differenceAngle = targetAngle - sourceAngle;
        
        // Target 350 and source 10 give (340 + 180) % 360 - 180 = -20.
        return (differenceAngle + 180) % 360 - 180;
    }

    // Effects
    public void Flash(Color color)
    {
        flash.enabled = true;
        flashAlpha = 1;
        flashColor = color;
    }

    public void UpdateFlash()
    {
        // The flash alpha is multiplied by flashDecay every frame, so at 0.8 it falls to about
        // 0.11 after 10 frames. The colour's own alpha scales it further, so a power-down flash
        // peaks at half opacity.
        flash.color = new Color(flashColor.r, flashColor.g, flashColor.b, flashColor.a * flashAlpha);
        flashAlpha *= flashDecay;
    }

    public void UpdateBackground()
    {
        // Hue drifts faster with speed and wraps at 360.
        backgroundHue += playerCurrentSpeed * backgroundSpeedAdjust * Time.deltaTime;
        backgroundHue = backgroundHue % 360;

        float speedRatio = Mathf.Clamp(playerCurrentSpeed / playerMaxSpeed, 0, 1);
        // Saturation stays 0 until the speed ratio passes about 0.59 and reaches 1 near 0.92: a
        // ratio of 0.8 gives 2 × (0.64 - 0.35) = 0.58. Brightness rises from 0.3 at rest to 1 at
        // max.
        float saturation = Mathf.Clamp(2 * (speedRatio * speedRatio - 0.35f) , 0, 1);
        float brightness = 0.3f + 0.7f * speedRatio;
        gameCamera.backgroundColor = HSBColor.ToColor(backgroundHue, saturation, brightness);
    }

    public void PlaySound(AudioClip sound)
    {
        if (!muted)
        {
            // Clips play at this object's position.
            AudioSource.PlayClipAtPoint(sound, transform.position);
        }
    }

    //Convenience methods
    public Road currentRoad
    {
        // Needs at least two tiles in the list; advanceRoad keeps the count steady by adding one
        // tile for each tile it removes.
        get { return roads[0]; }
    }

    public Road nextRoad
    {
        get { return roads[1]; }
    }

    public float roadLength
    {
        // Tile length is taken from the road renderer's world-space bounds along z.
        get { return roadRenderer.bounds.size.z; }
    }
}
