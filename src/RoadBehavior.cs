using UnityEngine;

/// <summary>
/// A road shape and how likely WeightedRandomPicker is to choose it.
/// </summary>
[System.Serializable]
public class RoadBehavior
{
	public RoadType type;
	public float weight;
}
