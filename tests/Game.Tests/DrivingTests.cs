/*
 * Exercises the driving scene that Level.Build sets up. It covers tile layout, the player's
 * progress along the chain of road tiles, weighted road shapes, steering, bumps and crashes,
 * pickups, the goal hand-off to the results screen, the life counter, the game-over sequence and
 * the frequency ramps. The constructor builds a fresh level for each test. Tests move time on
 * through Host.Frame and Run, so the asserted values depend on the 1/30 s frame step and on the
 * fixed random seed the Scene base sets.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DrivingTests : Scene
{
	readonly DrivingManager manager;

	public DrivingTests()
	{
		manager = Level.Build();
	}

	/// <summary>
	/// Walks forward from the current tile through GetRoadInFront until it returns null. The result
	/// lists the tiles from the player's tile to the last one laid.
	/// </summary>
	List<Road> Ahead()
	{
		List<Road> roads = new List<Road>();
		for (Road road = manager.currentRoad; road != null; road = manager.GetRoadInFront(road))
		{
			roads.Add(road);
		}
		return roads;
	}

	[Fact]
	public void StartLaysTheTilesEndToEndAlongTheirForwardAxes()
	{
		Host.Frame(1f / 30f);
		List<Road> roads = Ahead();
		// After start, the chain holds exactly initialRoadLength tiles.
		Assert.Equal(manager.initialRoadLength, roads.Count);
		for (int i = 1; i < roads.Count; i++)
		{
			// Each tile sits roadLength along the previous tile's forward axis, to within a
			// thousandth of a unit.
			Assert.True(Vector3.Distance(roads[i - 1].transform.position + roads[i - 1].transform.forward * manager.roadLength, roads[i].transform.position) < 1e-3f);
		}
	}

	[Fact]
	public void ThePlayerAdvancesTileByTileCarsComeByFrequencyAndTilesPastTheEighthDieWithTheirCar()
	{
		Host.Frame(1f / 30f);
		// A car on the player's own tile, kept so the test can check that it is destroyed with
		// that tile once passed.
		NPCCar car = Car(manager, manager.currentRoad);
		// Raised so that cars come by during the run and carsPassed climbs above zero.
		manager.CarFrequency = 20;
		List<Road> passed = new List<Road>();
		while (passed.Count < 12)
		{
			// Records a tile only when currentRoad changes, so passed lists the tiles in the order
			// the player entered them.
			if (passed.Count == 0 || passed[passed.Count - 1] != manager.currentRoad)
			{
				passed.Add(manager.currentRoad);
			}
			Host.Frame(1f / 30f);
		}
		// The local position is measured from the current tile's origin and stays within one tile
		// length.
		Assert.True(manager.playerLocalPosition <= manager.roadLength);
		// The camera sits at the local position along the current tile's forward axis, one unit
		// up.
		Assert.True(Vector3.Distance(manager.gameCamera.transform.position, manager.currentRoad.transform.position + manager.currentRoad.transform.forward * manager.playerLocalPosition + new Vector3(0, 1, 0)) < 0.01f);
		// Background red rises linearly from 0.3 at standstill to 1.0 at maximum speed. At half
		// speed it is 0.3 + 0.35 = 0.65.
		Assert.Equal(0.3f + 0.7f * manager.playerCurrentSpeed / manager.playerMaxSpeed, manager.gameCamera.backgroundColor.r, 2);
		Assert.True(StatManager.carsPassed > 0);
		Run(1.5f);
		// Destroyed objects compare equal to null, so this shows that the first two tiles entered,
		// and the car on the first, are gone. The sixth tile is still alive.
		Assert.True(passed[0] == null && passed[1] == null && car == null);
		Assert.True(passed[5] != null);
		List<Road> ahead = Ahead();
		// The chain is refilled to its starting length, and each of its last three tiles carries
		// an attached object.
		Assert.Equal(manager.initialRoadLength, ahead.Count);
		Assert.True(ahead[ahead.Count - 1].GetAttachedGameObject() && ahead[ahead.Count - 2].GetAttachedGameObject() && ahead[ahead.Count - 3].GetAttachedGameObject());
	}

	[Fact]
	public void NewTilesTakeTheirShapeFromTheBehaviourPickedAndFlattenNearTheGoal()
	{
		// Flat has weight zero, so every new tile is Sharp.
		manager.RoadBehaviors = new List<RoadBehavior> { new RoadBehavior { type = RoadType.Flat, weight = 0 }, new RoadBehavior { type = RoadType.Sharp, weight = 1 } };
		Run(3f);
		List<Road> roads = Ahead();
		// A sharp tile's x rotation is an odd multiple of 90. Both -90 and 270 give 90 after Abs
		// and % 180.
		Assert.Equal(90, Mathf.Abs(roads[roads.Count - 1].rotationDelta.x) % 180);
		Assert.Null(GameObject.Find("Tunnel(Clone)"));

		// With the goal 100 units ahead, the last tile is laid with zero rotation and a tunnel
		// appears, parented to a road tile.
		manager.GoalDistance = manager.TravelDistance + 100;
		Run(2f);
		roads = Ahead();
		Assert.Equal(Vector3.zero, roads[roads.Count - 1].rotationDelta);
		Assert.IsType<Road>(GameObject.Find("Tunnel(Clone)").transform.parent.GetComponent<Road>());
	}

	[Fact]
	public void PicksAreInProportionToTheWeights()
	{
		// Weights of 3:0:1 give Flat a 3/4 share, about 3000 of 4000 picks, allowing for 200
		// either way. The zero-weight Loop must never be chosen.
		List<RoadBehavior> list = new List<RoadBehavior> { new RoadBehavior { type = RoadType.Flat, weight = 3 }, new RoadBehavior { type = RoadType.Loop, weight = 0 }, new RoadBehavior { type = RoadType.Sharp, weight = 1 } };
		int flat = 0;
		for (int i = 0; i < 4000; i++)
		{
			RoadType type = WeightedRandomPicker.PickFromList(list).type;
			Assert.NotEqual(RoadType.Loop, type);
			flat += type == RoadType.Flat ? 1 : 0;
		}
		Assert.InRange(flat, 2800, 3200);
	}

	[Fact]
	public void DraggingTheWheelSteersAndCurvesPushSideways()
	{
		GameObject wheel = GameObject.Find("Wheel");
		Host.Frame(1f / 30f);
		// The mouse is pressed at x 480 and dragged to 420, a 60-pixel move to the left. This must
		// leave both drift and position negative.
		Host.SetMousePosition(new Vector3(480, 100, 0));
		Host.Press(wheel);
		Host.SetMousePosition(new Vector3(420, 100, 0));
		Host.Frame(1f / 30f);
		Host.Release();
		Run(0.3f);
		Assert.True(manager.playerXDrift < 0 && manager.playerXPosition < 0);
		// The wheel's z angle is recorded after release. It must be lower half a second later.
		float turned = wheel.transform.localEulerAngles.z;
		Run(0.5f);
		Assert.True(wheel.transform.localEulerAngles.z < turned);

		// Drift is zeroed so that only the tile's yaw moves the player. A yaw of +10 pushes x
		// down.
		manager.playerXDrift = 0;
		float x = manager.playerXPosition;
		manager.currentRoad.rotationDelta = new Vector3(0, 10, 0);
		Host.Frame(1f / 30f);
		Assert.True(manager.playerXPosition < x);
	}

	[Fact]
	public void LeavingTheRoadBumpsOnceAndWithNoLivesLeftEndsTheGame()
	{
		Host.Frame(1f / 30f);
		// x 4 is off the road. One frame there takes a life and zeroes carsPassed, but keeps the
		// maximum of 3.
		manager.playerXPosition = 4;
		StatManager.carsPassed = 3;
		StatManager.maxCarsPassed = 3;
		Host.Frame(1f / 30f);
		Assert.Equal(2, manager.Lives);
		Assert.Equal(0, StatManager.carsPassed);
		Assert.Equal(3, StatManager.maxCarsPassed);
		Assert.True(manager.PlayerBumper.isActive);
		// A second bump while the first is still active doesn't take another life.
		manager.PlayerBumper.DoBump(null);
		Assert.Equal(2, manager.Lives);
		Run(0.6f);
		Assert.False(manager.PlayerBumper.isActive);
		// After 0.6 s the bump has ended, the player has been moved to x 2 and the bump sound has
		// played.
		Assert.Equal(2, manager.playerXPosition, 2);
		Assert.Contains("bump", Host.Sounds);

		// With zero lives, leaving the road on the other side ends the game. The dashboard and
		// both lights switch off, and the car mesh gets an explosion force of 100.
		manager.Lives = 0;
		manager.playerXPosition = -4;
		Host.Frame(1f / 30f);
		Assert.True(manager.GameOverObject.activeSelf);
		Assert.False(manager.DashboardObject.activeSelf || manager.gameLight.gameObject.activeSelf || manager.secondaryGameLight.gameObject.activeSelf);
		Assert.Equal(100, GameObject.Find("car_mesh").GetComponent<Rigidbody>().explosionForce);
	}

	[Fact]
	public void ACarHitBumpsToAnotherLaneAndWithNoLivesLeftCrashes()
	{
		Host.Frame(1f / 30f);
		NPCCar car = Car(manager, manager.nextRoad);
		// A car on the next tile, in the centre lane, is hit by the player's bumper.
		car.xOffset = 0;
		Host.Collide(manager.PlayerBumper.gameObject, car.GetComponent<Rigidbody>(), car.transform.position);
		Run(0.6f);
		Assert.Equal(2, manager.Lives);
		// The bump costs a life and puts the player in a lane at x 2 or -2.
		Assert.Equal(2, Mathf.Abs(manager.playerXPosition), 2);

		manager.Lives = 0;
		// A hit on the manager's own object at zero lives disables the car and starts game over
		// with the crash sound.
		Host.Collide(manager.gameObject, car.GetComponent<Rigidbody>(), car.transform.position);
		Assert.False(car.enabled);
		Assert.True(manager.GameOverObject.activeSelf);
		Assert.Contains("crash", Host.Sounds);
	}

	[Fact]
	public void CarsMoveFromTileToTile()
	{
		Host.Frame(1f / 30f);
		Road road = Ahead()[8];
		NPCCar car = Car(manager, road);
		// Over four seconds the car moves onto the following tile. That tile then holds the car as
		// its attached object, and the old tile's slot is empty.
		Run(4f);
		Assert.Same(manager.GetRoadInFront(road), car.boundRoad);
		Assert.Same(car.gameObject, car.boundRoad.GetAttachedGameObject());
		Assert.Null(road.GetAttachedGameObject());
	}

	[Fact]
	public void AGateSpeedsUpAndAPowerDownSlowsDownAndBothAreDestroyed()
	{
		Host.Frame(1f / 30f);
		// The gate is created on the player's tile and triggered directly. It is gone after the
		// next frame, and speed is more than 0.9 above base.
		Gate gate = manager.createGate(manager.currentRoad);
		Host.Trigger(manager.gameObject, gate.GetComponent<Collider>());
		Host.Frame(1f / 30f);
		Assert.True(gate == null);
		Assert.True(manager.playerCurrentSpeed > manager.playerBaseSpeed + 0.9f);

		PowerDown powerDown = manager.createPowerDown(manager.currentRoad);
		Host.Trigger(manager.gameObject, powerDown.GetComponent<Collider>());
		float distance = manager.TravelDistance;
		Host.Frame(0.1f);
		Assert.True(powerDown == null);
		// Distance covered in 0.1 s must be under half of base speed × 0.1. So the power-down has
		// cut speed below half of base.
		Assert.True(manager.TravelDistance - distance < manager.playerBaseSpeed * 0.1f * 0.5f);
	}

	[Fact]
	public void PastTheGoalTheResultsScreenLoadsAfterTheFade()
	{
		// A goal of 30 units is reached within the first few seconds.
		manager.GoalDistance = 30;
		Run(1.5f);
		Transform marker = GameObject.Find("Marker").transform;
		// The marker's x scales 0 to 5 as distance goes from 0 to the goal. At 15 units it is 2.5.
		Assert.Equal(5 * manager.TravelDistance / 30, marker.localPosition.x, 2);
		Run(2f);
		Assert.True(GameObject.Find("SpriteFlash").GetComponent<SpriteRenderer>().enabled);
		// The flash has started but no scene has loaded yet. The results screen follows within 3.2
		// s.
		Assert.Equal("", Application.loadedLevelName);
		Run(3.2f);
		Assert.Equal("ResultsScreen", Application.loadedLevelName);
		// The results point on to Level2 and carry the three remaining lives.
		Assert.Equal("Level2", StatManager.nextScene);
		Assert.Equal(3, StatManager.lives);
		// The next level's start scores 2 texts and 3 lives: floor(3 × 1.75) = 5.
		StatManager.textsSent = 2;
		// Level2 is registered to build a fresh level, so that loading it triggers the
		// start-of-level scoring.
		Host.RegisterScene("Level2", () => Level.Build());
		Application.LoadLevel(StatManager.nextScene);
		Run(0.1f);
		Assert.Equal(5, StatManager.lastScore);
	}

	[Fact]
	public void TheLifeCounterShowsTheChargeFlashesOnAChangeAndWarnsAfterAWhile()
	{
		TextMesh text = GameObject.Find("LifeCounter").GetComponent<TextMesh>();
		Run(0.2f);
		// The counter reads CHARGE:n for n lives. After a life is lost it shows a garbled string
		// for a moment, then the new count. After a further eight seconds the text no longer
		// contains CHARGE.
		Assert.Equal("CHARGE:3", text.text);
		manager.ReduceLives();
		Run(0.2f);
		Assert.Equal("!%!@#!@!", text.text);
		Run(1f);
		Assert.Equal("CHARGE:2", text.text);
		Run(8f);
		Assert.DoesNotContain("CHARGE", text.text);
	}

	[Fact]
	public void TheLifeCounterScrollsTextWiderThanItsWindow()
	{
		LifeCounter counter = GameObject.Find("LifeCounter").GetComponent<LifeCounter>();
		// A window four characters wide first shows the first four of CHARGE:3. It then scrolls
		// while always showing exactly four characters.
		counter.Width = 4;
		Run(0.2f);
		Assert.Equal("CHAR", counter.GetComponent<TextMesh>().text);
		Run(2f);
		Assert.NotEqual("CHAR", counter.GetComponent<TextMesh>().text);
		Assert.Equal(4, counter.GetComponent<TextMesh>().text.Length);
	}

	[Fact]
	public void TheGameOverObjectsSilenceFollowBurnAndLoadTheGameOverScreen()
	{
		Host.Frame(1f / 30f);
		// Within 0.2 s of DoGameOver, sound is flagged dead, the music and mute objects are gone,
		// the manager's collider is off and the camera is at (-2, 1.5, -1).
		manager.DoGameOver(false, Vector3.zero);
		Run(0.2f);
		Assert.True(SoundManager.Dead);
		Assert.Null(GameObject.Find("MusicManager"));
		Assert.Null(GameObject.Find("Mute"));
		Assert.False(manager.GetComponent<Collider>().enabled);
		Assert.Equal(new Vector3(-2, 1.5f, -1), manager.gameCamera.transform.position);
		Run(1.5f);
		GameObject carMesh = GameObject.Find("car_mesh");
		GameObject flames = GameObject.Find("Flames");
		// The flames sit one unit above the car mesh. The mesh is now a non-kinematic body with an
		// explosion force of 50.
		Assert.Equal(carMesh.transform.position + new Vector3(0, 1, 0), flames.transform.position);
		Assert.False(carMesh.GetComponent<Rigidbody>().isKinematic);
		Assert.Equal(50, carMesh.GetComponent<Rigidbody>().explosionForce);
		Run(4.5f);
		// The game-over screen has loaded by 0.2 + 1.5 + 4.5 = 6.2 s after DoGameOver.
		Assert.Equal("GameOverScreen", Application.loadedLevelName);
	}

	[Fact]
	public void TheRampsSwingCarFrequencyAndIntensity()
	{
		CarFrequencyRamp carRamp = GameObject.Find("CarFrequencyRamp").GetComponent<CarFrequencyRamp>();
		IntensityRamp intensityRamp = carRamp.GetComponent<IntensityRamp>();
		// Both ramps wait 1 s and then run over 2 s.
		carRamp.InitialDelay = intensityRamp.InitialDelay = 1;
		carRamp.RampDuration = intensityRamp.RampDuration = 2;
		Run(2.05f);
		// At 2.05 s, about halfway through the ramp, frequency reads 3 and intensity 1.5. One
		// second later frequency reads 4, and two seconds after that it has swung back to 2.
		Assert.Equal(3, manager.CarFrequency, 1);
		Assert.Equal(1.5f, manager.Intensity, 1);
		Run(1f);
		Assert.Equal(4, manager.CarFrequency, 1);
		Run(2f);
		Assert.Equal(2, manager.CarFrequency, 1);
	}
}
