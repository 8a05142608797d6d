using UnityEngine;

/// <summary>
/// Walks the mech in a repeating step cycle; once InTransition it moves to TargetMech and then
/// starts its manager's finale.
/// </summary>
public class MechMovement : MonoBehaviour
{
	public MechDrivingManager Manager;
	public GameObject TargetMech;
	public bool InTransition;
	public float StepDuration = 1f;
	public float StepHeight = 0.25f;
	public float TransitionSpeed = 10f;
	private float cycle;
	private float baseHeight;

	void Start ()
	{
		baseHeight = transform.localPosition.y;
	}

	void Update ()
	{
		if (InTransition)
		{
			Vector3 toMech = TargetMech.transform.position - transform.position;
			float step = TransitionSpeed * Time.deltaTime;
			if (toMech.magnitude <= step)
			{
				transform.position = TargetMech.transform.position;
				InTransition = false;
				Manager.finale.enabled = true;
				enabled = false;
			}
			else
			{
				transform.position = transform.position + toMech.normalized * step;
			}
			return;
		}

		// The height rises and falls once a step.
		cycle = (cycle + Time.deltaTime) % StepDuration;
		Vector3 position = transform.localPosition;
		position.y = baseHeight + StepHeight * Mathf.Sin(cycle / StepDuration * Mathf.PI);
		transform.localPosition = position;
	}

	public void ResetCycle()
	{
		cycle = 0f;
	}
}
