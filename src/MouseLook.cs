using UnityEngine;

/// <summary>
/// Adds up the mouse's movement; RoadManager turns the camera by it.
/// </summary>
public class MouseLook : MonoBehaviour
{
	public float rotationX;
	public float rotationY;

	void Update ()
	{
		rotationX += Input.GetAxis("Mouse X");
		rotationY += Input.GetAxis("Mouse Y");
	}
}
