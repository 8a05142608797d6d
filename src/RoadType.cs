/*
 * Names eight road shapes, numbered zero to seven in order.
 */
using UnityEngine;

public enum RoadType
{
	Flat,
	Gradual,
	Sharp,
	Increasing,
	Reverse,
	Spin,
	Loop,
	Funnel
}
