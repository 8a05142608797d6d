/*
 * Tests the mech variant of the driving scene, the drag handle that leads into it, and a runner
 * that jumps through gates. Mech builds a MechDrivingManager level and wires up the phone with its
 * battery and complete sprites, the mech movement and a disabled finale aimed at Credits. Its
 * speed range of 10 to 30, its five lanes from x -4 and its prep-text distance of 50 set the
 * numbers the tests assert. GateRunnerTests wires a RoadManager by hand and runs one frame in its
 * constructor.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MechTests : Scene
{
	MechDrivingManager Mech()
	{
		MechDrivingManager manager = Level.Build<MechDrivingManager>();
		manager.Interface = GameObject.Find("Phone").GetComponent<TextingInterface>();
		manager.Interface.BatterySprite = Level.Add<SpriteRenderer>("Battery").gameObject;
		manager.Interface.CompleteSprite = Level.Make("Complete");
		manager.mechMinSpeed = 10;
		manager.mechMaxSpeed = 30;
		// Five lanes starting at -4. The turret test expects them 2 apart, at -4, -2, 0, 2 and 4.
		manager.lanes = 5;
		manager.minLaneX = -4;
		manager.PrepTextDistance = 50;
		manager.movement = Level.Add<MechMovement>("Mech");
		manager.movement.Manager = manager;
		manager.movement.TransitionSpeed = 300;
		manager.finale = Level.Add<MechFinale>("Finale");
		// The finale starts disabled. The goal test later expects Credits to load.
		manager.finale.enabled = false;
		manager.finale.NextScene = "Credits";
		return manager;
	}

	[Fact]
	public void DraggingToTheEndActivatesFadesAndLoadsTheMechIntro()
	{
		Level.Add<Camera>("Camera");
		DragToActivate handle = Level.Add<DragToActivate>("Handle");
		handle.gameObject.AddComponent<SpriteRenderer>();
		handle.gameObject.AddComponent<Collider>();
		// The drag limit is 2 world units. A 60-pixel drag moves the handle to x 1 without
		// activating it. Dragging past the limit clamps it at 2, and releasing there enables the
		// listed component and swaps in the active sprite.
		handle.DragDistance = 2;
		handle.ActiveSprite = Level.Blank<Sprite>("active");
		Gate component = Level.Add<Gate>("Engine");
		component.enabled = false;
		handle.ActivatedComponents = new List<MonoBehaviour> { component };
		Host.SetMousePosition(new Vector3(480, 300, 0));
		Host.Press(handle.gameObject);
		Host.Frame(1f / 30f);
		Host.SetMousePosition(new Vector3(540, 300, 0));
		Host.Frame(1f / 30f);
		Assert.False(component.enabled);
		Assert.Equal(1, handle.transform.position.x, 2);
		Host.SetMousePosition(new Vector3(700, 300, 0));
		Host.Frame(1f / 30f);
		Host.Release();
		Assert.True(component.enabled);
		Assert.Equal(2, handle.transform.position.x, 2);
		Assert.Same(handle.ActiveSprite, handle.GetComponent<SpriteRenderer>().sprite);
		// The camera fade overlay is white at 2.45 s and black by 3.05 s, and the mech intro scene
		// has loaded by 3.4 s.
		GUITexture fade = GameObject.Find("iTween Camera Fade").GetComponent<GUITexture>();
		Run(2.45f);
		Assert.Equal(Color.white, fade.color);
		Run(0.6f);
		Assert.Equal(Color.black, fade.color);
		Run(0.35f);
		Assert.Equal("MechSceneIntro", Application.loadedLevelName);
	}

	[Fact]
	public void PowerDrivesTheSpeedAndTheGoalHandsOverToTheMechAndTheFinale()
	{
		MechDrivingManager manager = Mech();
		// Power 50 maps to the midpoint of the 10 to 30 speed range, giving an average speed of
		// 20.
		StatManager.powerUp = 50;
		Host.Frame(1f / 30f);
		Assert.Equal(20, manager.mechAverageSpeed, 3);
		manager.GoalDistance = 60;
		Run(1.2f);
		Assert.True(manager.Interface.HideAfterSuccess);
		// Near the goal the phone is set to hide after success. After the flag is cleared here it
		// stays false, while speed reaches the maximum of 30 and the complete sprite appears.
		manager.Interface.HideAfterSuccess = false;
		Run(4f);
		Assert.False(manager.Interface.HideAfterSuccess);
		Assert.Equal(30, manager.mechAverageSpeed, 3);
		Assert.True(manager.Interface.CompleteSprite.activeSelf);
		Run(2f);
		// Completion is stored under the Complete key and Credits loads.
		Assert.True(PlayerPrefs.HasKey("Complete"));
		Assert.Equal("Credits", Application.loadedLevelName);
	}

	[Fact]
	public void ACarHitCostsPowerDestroysTheCarAndResetsTheStep()
	{
		MechDrivingManager manager = Mech();
		Run(0.5f);
		float peak = manager.movement.transform.localPosition.y;
		// Each pair holds the power before a hit and the expected power after it: 30 drops to 25,
		// and 8 drops to 4.
		foreach (float[] power in new[] { new float[] { 30, 25 }, new float[] { 8, 4 } })
		{
			// The car goes on the tile after nextRoad, two tiles ahead of the player's.
			Road road = manager.GetRoadInFront(manager.nextRoad);
			NPCCar car = Car(manager, road);
			// The lane offset lies inside the five lanes, -4 to 4.
			Assert.InRange(car.xOffset, -4, 4);
			StatManager.powerUp = power[0];
			Host.Collide(manager.gameObject, car.GetComponent<Rigidbody>(), car.transform.position);
			Host.Frame(1f / 30f);
			Assert.True(car == null && road.GetAttachedGameObject() == null);
			Assert.Equal(power[1], StatManager.powerUp);
		}
		Assert.Equal(2, StatManager.bulletsHit);
		// After two hits the mech's height is below half its earlier peak, and the flash is
		// showing.
		Assert.True(manager.movement.transform.localPosition.y < peak / 2);
		Assert.True(GameObject.Find("SpriteFlash").GetComponent<SpriteRenderer>().enabled);
	}

	[Fact]
	public void TheMechGetsOneTunnelTurretsAreSpacedAndLeavingTheRoadBumps()
	{
		MechDrivingManager manager = Mech();
		manager.turretPrefab = Level.Make("Turret");
		Host.MarkPrefab(manager.turretPrefab);
		Host.Frame(1f / 30f);
		manager.CreateTurrets(manager.currentRoad);
		List<float> xs = new List<float>();
		for (int i = 0; i < manager.currentRoad.transform.childCount; i++)
		{
			Transform child = manager.currentRoad.transform.GetChild(i);
			if (child.name == "Turret(Clone)") xs.Add(child.localPosition.x);
		}
		// One turret is placed at each lane's x position, in lane order.
		Assert.Equal(new float[] { -4, -2, 0, 2, 4 }, xs);

		// With the goal in reach the mech's tunnel is not parented to a tile. Once it is
		// destroyed, no second one appears.
		manager.GoalDistance = 110;
		Run(2f);
		GameObject tunnel = GameObject.Find("Tunnel(Clone)");
		Assert.Null(tunnel.transform.parent);
		Object.Destroy(tunnel);
		Run(1f);
		Assert.Null(GameObject.Find("Tunnel(Clone)"));

		// One frame off the road leaves Lives at 0 and the bumper active.
		manager.playerXPosition = 5;
		Host.Frame(1f / 30f);
		Assert.Equal(0, manager.Lives);
		Assert.True(manager.PlayerBumper.isActive);
	}
}

public class GateRunnerTests : Scene
{
	readonly RoadManager runner;

	public GateRunnerTests()
	{
		runner = Level.Add<RoadManager>("Runner");
		runner.mouseLook = Level.Add<MouseLook>("Look");
		runner.gameCamera = Level.Add<Camera>("Camera");
		runner.gameLight = Level.Add<Light>("Light");
		runner.sphereCollider = Level.Add<Collider>("Sphere");
		runner.roadPreFab = Level.RoadPrefab();
		runner.roadRenderer = runner.roadPreFab.transform.GetChild(0).GetComponent<MeshRenderer>();
		runner.gatePreFab = Level.Prefab<Gate>("Gate");
		runner.powerdownPreFab = Level.Prefab<PowerDown>("PowerDown");
		// Only flat tiles, so the road stays level for the jump-height checks.
		runner.RoadBehaviors = new List<RoadBehavior> { new RoadBehavior { type = RoadType.Flat, weight = 1 } };
		runner.initialRoadLength = 12;
		runner.playerHeight = 1;
		runner.playerJumpImpulse = 10;
		runner.playerDiveImpulse = 20;
		runner.playerBounceImpulse = 8;
		runner.playerGravity = 20;
		runner.playerBaseSpeed = 20;
		runner.playerMaxSpeed = 60;
		runner.speedBoostDecay = 0.98f;
		runner.cameraTween = 1;
		runner.cameraPositionTween = 1;
		runner.jumpSound = Level.Blank<AudioClip>("jump");
		runner.diveSound = Level.Blank<AudioClip>("dive");
		Host.Frame(1f / 30f);
	}

	/// <summary>
	/// Holds the key down for exactly one frame, so each call is one press.
	/// </summary>
	void Key(string key)
	{
		Host.SetKey(key, true);
		Host.Frame(1f / 30f);
		Host.SetKey(key, false);
	}

	[Fact]
	public void Fire1JumpsAndInTheAirDivesThenBouncesOnRelease()
	{
		// The camera height at rest is the ground reference.
		float ground = runner.gameCamera.transform.position.y;
		Host.SetButton("Fire1", true);
		Run(0.2f);
		// Holding Fire1 on the ground jumps, rising more than half a unit within 0.2 s.
		Assert.True(runner.gameCamera.transform.position.y > ground + 0.5f);
		Host.SetButton("Fire1", false);
		Host.Frame(1f / 30f);
		// Pressing again in the air dives back to ground height, and releasing bounces up. So the
		// sounds run jump, dive, jump.
		Host.SetButton("Fire1", true);
		Run(0.5f);
		Assert.Equal(ground, runner.gameCamera.transform.position.y, 3);
		Host.SetButton("Fire1", false);
		Run(0.1f);
		Assert.True(runner.gameCamera.transform.position.y > ground);
		Assert.Equal(new[] { "jump", "dive", "jump" }, Host.Sounds);
	}

	[Fact]
	public void ItemsComeEveryFewTilesAndPowerDownsOnlyAtSpeed()
	{
		foreach (float speed in new float[] { 20, 60 })
		{
			runner.playerCurrentSpeed = speed;
			int gates = 0, powerDowns = 0;
			GameObject last = null;
			// The same tile is checked 3000 times, and a count is taken only when its attached
			// object changes. An unchanged object means no new item was placed.
			for (int i = 0; i < 3000; i++)
			{
				runner.checkForItem(runner.nextRoad);
				GameObject item = runner.nextRoad.GetAttachedGameObject();
				if (item == last) continue;
				last = item;
				if (item.name == "Gate(Clone)") gates++; else powerDowns++;
			}
			Assert.True(gates > 10);
			// At speed 20 no power-downs appear. At 60 more than five do.
			Assert.True(speed == 20 ? powerDowns == 0 : powerDowns > 5);
		}
	}

	[Fact]
	public void TheKeysToggleFreeRunZenAndMuteAndTheLabelShowsTheScore()
	{
		// The label shows the score: 0 at first, then 1 after triggering a gate.
		Assert.Equal(new[] { "0" }, Host.Labels);
		Host.Trigger(runner.gameObject, ((Gate)Object.Instantiate(runner.gatePreFab)).GetComponent<Collider>());
		Host.Frame(1f / 30f);
		Assert.Equal(new[] { "1" }, Host.Labels);
		// r twice hides the label, then shows it again at 0.
		Key("r");
		Assert.Empty(Host.Labels);
		Key("r");
		Assert.Equal(new[] { "0" }, Host.Labels);
		// z caps the maximum speed at the base 20, and a second z restores 60. z followed by r
		// also leaves 60.
		Key("z");
		Assert.Equal(20, runner.playerMaxSpeed);
		Key("z");
		Assert.Equal(60, runner.playerMaxSpeed);
		Key("z");
		Key("r");
		Assert.Equal(60, runner.playerMaxSpeed);
		// After m, a jump plays no sound.
		Key("m");
		Host.SetButton("Fire1", true);
		Host.Frame(1f / 30f);
		Assert.Empty(Host.Sounds);
	}

	[Fact]
	public void MouseLookTurnsTheCamera()
	{
		Host.SetAxis("Mouse X", 5);
		Run(0.1f);
		// A positive Mouse X axis turns the camera so that its forward vector gains positive x.
		Assert.True(runner.mouseLook.rotationX > 0);
		Assert.True(runner.gameCamera.transform.forward.x > 0.05f);
	}
}
