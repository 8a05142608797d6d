using UnityEngine;
using System.Collections.Generic;

public static class WeightedRandomPicker
{
	/// <summary>
	/// Each behaviour is picked with a chance in proportion to its weight.
	/// </summary>
	public static RoadBehavior PickFromList(List<RoadBehavior> list)
	{
		float total = 0f;
		foreach (RoadBehavior behavior in list)
		{
			total += behavior.weight;
		}
		float pick = Random.Range(0f, total);
		foreach (RoadBehavior behavior in list)
		{
			pick -= behavior.weight;
			if (pick <= 0f && behavior.weight > 0f)
			{
				return behavior;
			}
		}
		return list[list.Count - 1];
	}
}
