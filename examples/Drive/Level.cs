using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host's part: the scene of a texting-and-driving level, built from the game's own classes
/// as the level's scene holds them. Sprites, clips and fonts are blank placeholders.
/// </summary>
public static class Level
{
	/// <summary>
	/// The test uses the object's truth value, so a null or destroyed parent leaves the new object
	/// at the scene root.
	/// </summary>
	public static GameObject Make(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent)
		{
			go.transform.parent = parent;
		}
		return go;
	}

	public static T Add<T>(string name, Transform parent = null) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}

	// A blank placeholder for a sprite or a sound.
	public static T Blank<T>(string name) where T : Object, new()
	{
		T asset = new T();
		asset.name = name;
		return asset;
	}

	/// <summary>
	/// Every prefab gets a Collider, and Instantiate copies all components, so each copy has one as
	/// well.
	/// </summary>
	public static T Prefab<T>(string name) where T : Component
	{
		T component = Add<T>(name);
		component.gameObject.AddComponent<Collider>();
		Host.MarkPrefab(component.gameObject);
		return component;
	}

	// A road tile 6 wide and 10 long.
	public static Road RoadPrefab()
	{
		Road road = Prefab<Road>("Road");
		road.fadeInSpeed = 2;
		road.deathDelay = 0.5f;
		road.deathDuration = 0.5f;
		road.floatSpeed = 1;
		// The Mesh child is the road's only child; Build reads it back as GetChild(0) for the road
		// renderer.
		Add<MeshRenderer>("Mesh", road.transform).bounds = new Bounds(Vector3.zero, new Vector3(6, 0.2f, 10));
		Host.MarkPrefab(road.gameObject);
		return road;
	}

	public static TextingInterface Phone(DrivingManager manager)
	{
		TouchTarget button = Add<TouchTarget>("Button");
		button.gameObject.AddComponent<MeshRenderer>();
		button.gameObject.AddComponent<Collider>();
		button.image = Add<ButtonImage>("Image", button.transform);
		button.image.TargetRenderer = button.image.gameObject.AddComponent<SpriteRenderer>();
		button.image.Images = new List<Sprite> { Blank<Sprite>("letters"), Blank<Sprite>("emoji") };
		button.beginImage = Blank<Sprite>("begin");
		button.endImage = Blank<Sprite>("end");
		Host.MarkPrefab(button.gameObject);

		// Program finds this object by the name Phone and takes the TouchTarget components of its
		// direct children as the buttons.
		TextingInterface phone = Add<TextingInterface>("Phone");
		phone.Manager = manager;
		phone.TouchTargetPrefab = button;
		phone.LinePrefab = Add<SpriteRenderer>("Line");
		Host.MarkPrefab(phone.LinePrefab.gameObject);
		phone.customSkin = new GUISkin();
		phone.customSkin.customStyles = new GUIStyle[] { new GUIStyle(), new GUIStyle(), new GUIStyle() };
		phone.Width = 3;
		phone.Height = 4;
		phone.xOffset = -1;
		phone.yOffset = -1.5f;
		phone.xSpacer = 1;
		phone.ySpacer = 1;
		phone.FriendSound = Blank<AudioClip>("friend");
		phone.SuccesSound = Blank<AudioClip>("sent");

		PhoneAlert alert = Add<PhoneAlert>("PhoneAlert");
		alert.gameObject.AddComponent<SpriteRenderer>();
		alert.gameObject.AddComponent<BoxCollider2D>();
		alert.Phone = phone;
		alert.Usable = Blank<Sprite>("phone");
		alert.NewText = Blank<Sprite>("new text");
		alert.InitiallyHidden = true;
		phone.Alert = alert;
		return phone;
	}

	/// <summary>Builds the level and returns its DrivingManager.</summary>
	public static DrivingManager Build()
	{
		return Build<DrivingManager>();
	}

	public static T Build<T>() where T : DrivingManager
	{
		// The name Player is how Program finds the manager to print distance, lane and lives.
		T manager = Add<T>("Player");
		manager.gameObject.AddComponent<Collider>();
		manager.NextScene = "Level2";
		manager.GoalDistance = 600;
		manager.Intensity = 1;
		manager.Lives = 3;
		manager.initialRoadLength = 12;
		manager.playerHeight = 1;
		manager.playerBaseSpeed = 10;
		manager.playerAccelerationPerSecond = 0.5f;
		manager.playerMaxSpeed = 25;
		manager.playerSpeedPerGate = 1;
		manager.playerSpeedBoostPerGate = 5;
		manager.speedBoostDecay = 0.98f;
		manager.cameraTween = 1;
		manager.RoadBehaviors = new List<RoadBehavior>();
		// Flat weighs 3 and the other three types 1 each, a total weight of 6.
		foreach (RoadType type in new RoadType[] { RoadType.Flat, RoadType.Gradual, RoadType.Reverse, RoadType.Increasing })
		{
			manager.RoadBehaviors.Add(new RoadBehavior { type = type, weight = type == RoadType.Flat ? 3 : 1 });
		}

		manager.roadPreFab = RoadPrefab();
		// Index 0 is the Mesh child added in RoadPrefab; adding another child before it would
		// change which renderer is read.
		manager.roadRenderer = manager.roadPreFab.transform.GetChild(0).GetComponent<MeshRenderer>();
		manager.carPreFab = Prefab<NPCCar>("RobotCar");
		manager.carPreFab.gameObject.AddComponent<Rigidbody>();
		manager.carPreFab.speed = 3;
		manager.carPreFab.carHeight = 0.5f;
		manager.gatePreFab = Prefab<Gate>("Gate");
		manager.powerdownPreFab = Prefab<PowerDown>("PowerDown");
		manager.tunnelPrefab = Prefab<Tunnel>("Tunnel");

		manager.gameCamera = Add<Camera>("Main Camera");
		manager.gameLight = Add<Light>("Light");
		manager.secondaryGameLight = Add<Light>("Secondary Light");
		manager.sphereCollider = Add<Collider>("PlayerCollider");
		manager.PlayerBumper = Add<XPositionTween>("Bumper");
		manager.PlayerBumper.gameObject.AddComponent<Collider>();
		manager.PlayerBumper.manager = manager;
		manager.PlayerBumper.BumpClip = Blank<AudioClip>("bump");
		manager.CrashClip = Blank<AudioClip>("crash");
		Add<SpriteRenderer>("SpriteFlash").enabled = false;
		Rigidbody carMesh = Add<Rigidbody>("car_mesh");
		carMesh.isKinematic = true;

		TextingInterface phone = Phone(manager);
		MuteButton mute = Add<MuteButton>("Mute");
		mute.gameObject.AddComponent<SpriteRenderer>();
		mute.gameObject.AddComponent<BoxCollider2D>();
		mute.MutedImage = Blank<Sprite>("muted");
		mute.PlayImage = Blank<Sprite>("sound on");
		AudioSource music = Add<AudioSource>("MusicManager");
		music.clip = Blank<AudioClip>("music");
		music.gameObject.AddComponent<MusicManager>();

		manager.DashboardObject = Make("Dashboard");
		WheelController wheel = Add<WheelController>("Wheel", manager.DashboardObject.transform);
		wheel.gameObject.AddComponent<Collider>();
		wheel.roadManager = manager;
		wheel.deadZoneAngle = 5;
		wheel.rotationMultiplier = 0.1f;
		// Program reads the dashboard line from this object's TextMesh, found by the name
		// LifeCounter.
		LifeCounter lifeCounter = Add<LifeCounter>("LifeCounter", manager.DashboardObject.transform);
		lifeCounter.gameObject.AddComponent<TextMesh>();
		lifeCounter.manager = manager;
		lifeCounter.Width = 12;
		lifeCounter.ScrollSpeed = 0.25f;
		lifeCounter.AltTextWaitDuration = 8;
		lifeCounter.ScrollPause = 4;
		ProgressMeter progress = Add<ProgressMeter>("Progress", manager.DashboardObject.transform);
		progress.manager = manager;
		progress.Player = Make("Marker", progress.transform);
		progress.Goal = Make("Goal", progress.transform);
		// Goal sits 5 units along local x within the meter.
		progress.Goal.transform.localPosition = new Vector3(5, 0, 0);

		PauseController pause = Add<PauseController>("Pause", manager.DashboardObject.transform);
		pause.gameObject.AddComponent<SpriteRenderer>();
		pause.gameObject.AddComponent<BoxCollider2D>();
		pause.PausedImage = Blank<Sprite>("pause");
		pause.PlayImage = Blank<Sprite>("play");
		pause.DisabledBehaviors = new List<MonoBehaviour> { manager, phone, wheel };

		CarFrequencyRamp carRamp = Add<CarFrequencyRamp>("CarFrequencyRamp");
		carRamp.Manager = manager;
		carRamp.InitialDelay = 10;
		carRamp.RampDuration = 20;
		carRamp.MaximumRamp = 4;
		// Both ramps share one object and the same 10 and 20 timing; only their maximums differ, 4
		// and 2.
		IntensityRamp intensityRamp = carRamp.gameObject.AddComponent<IntensityRamp>();
		intensityRamp.Manager = manager;
		intensityRamp.InitialDelay = 10;
		intensityRamp.RampDuration = 20;
		intensityRamp.MaximumRamp = 2;

		GameObject gameOver = Make("GameOver");
		// GameObject.Find skips inactive objects, so Program prints GAME OVER only once something
		// activates this object.
		gameOver.SetActive(false);
		manager.GameOverObject = gameOver;
		GameOverCamera gameOverCamera = gameOver.AddComponent<GameOverCamera>();
		// phone.Alert was set inside Phone, so this is the alert that belongs to the phone.
		gameOverCamera.Alert = phone.Alert;
		gameOverCamera.Texting = phone;
		gameOverCamera.Mute = mute;
		gameOverCamera.gameCamera = manager.gameCamera.gameObject;
		gameOverCamera.TimeOut = 3;
		gameOver.AddComponent<GameOverTransition>().Delay = 2;
		DelayedFire fire = gameOver.AddComponent<DelayedFire>();
		fire.PlayerCar = carMesh.gameObject;
		fire.Delay = 1;
		fire.Flames = Make("Flames", gameOver.transform);
		// Flames is inactive by itself as well, so activating GameOver alone leaves it hidden.
		fire.Flames.SetActive(false);
		FloatAbove flames = fire.Flames.AddComponent<FloatAbove>();
		flames.target = carMesh.transform;
		flames.Distance = 1;
		DelayedPhysics physics = gameOver.AddComponent<DelayedPhysics>();
		physics.TargetRigidbody = carMesh;
		physics.ExplosionParent = gameOver.transform;
		physics.Delay = 1;
		return manager;
	}
}
