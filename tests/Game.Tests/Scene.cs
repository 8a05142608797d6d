using System;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty engine and the game's statics at their first values.
/// </summary>
public abstract class Scene
{
	protected Scene()
	{
		Host.Reset();
		UnityEngine.Random.InitState(7);
		StatManager.Reset();
		StatManager.lastScore = 0;
		StatManager.nextScene = null;
		PauseController.Paused = false;
		MuteButton.Muted = false;
		SoundManager.Muted = false;
		SoundManager.Dead = false;
		typeof(ConversationReader).GetField("_initialized", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
	}

	// A robot car on the tile, driving along the road.
	protected static NPCCar Car(DrivingManager manager, Road road)
	{
		NPCCar car = manager.CreateRobotCar(road);
		car.BindToRoad(road);
		car.manager = manager;
		return car;
	}

	protected static void Run(float seconds)
	{
		Host.Run(seconds);
	}
}
