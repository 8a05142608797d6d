using UnityEngine;
using Xunit;

public class DrivingTests : Scene
{
	[Fact]
	public void StartLaysTheTilesEndToEndAlongTheirForwardAxes()
	{
		DrivingManager manager = Level.Build();
		Host.Frame(1f / 30f);
		Road road = manager.currentRoad;
		for (Road next = manager.GetRoadInFront(road); next != null; road = next, next = manager.GetRoadInFront(next))
		{
			Assert.True(Vector3.Distance(road.transform.position + road.transform.forward * manager.roadLength, next.transform.position) < 1e-3f);
		}
	}
}
