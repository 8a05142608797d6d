/*
 * Turns a steering wheel with horizontal mouse drags. Beyond a dead zone, it converts the angle
 * into the DrivingManager's playerXDrift. While no drag is active, the angle eases back toward
 * zero.
 */
using UnityEngine;

public class WheelController : MonoBehaviour {

	public DrivingManager roadManager;
  public float deadZoneAngle;
  public float rotationMultiplier;
  private float rotation;
  private bool mouseIsDragging;
  private Vector2 startPoint;

  // Use this for initialization
	void Start () {}

	// Update is called once per frame
	void Update () {

    if (Mathf.Abs(rotation) > deadZoneAngle) {
		  // With deadZoneAngle 10, rotation 25 and rotationMultiplier 0.1, the drift is
		  // -(25-10)*0.1 = -1.5.
		  roadManager.playerXDrift = -1f * (rotation - Mathf.Sign(rotation) * deadZoneAngle) * rotationMultiplier;
    }
		
    transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, rotation));
    
    if (!mouseIsDragging) {
      rotation = iTween.FloatUpdate(rotation, 0f, 1f);
    }
    
    // This also ends a drag whose button was released off the wheel.
    if (!Input.GetMouseButton(0)) {
      mouseIsDragging = false;
    }
	}

  void OnMouseDown() {
    startPoint = Input.mousePosition;
    mouseIsDragging = true;
  }

  void OnMouseDrag() {
    Vector2 currentPoint = Input.mousePosition;

    float distMoved = (startPoint.x - currentPoint.x);
    // Moving the mouse left gives positive rotation, at half a degree per pixel.
    rotation += (distMoved * 0.5f);

    // Resetting the start point means each call adds only the movement since the previous drag
    // event.
    startPoint = currentPoint;
  }

  void OnMouseUp() {
    mouseIsDragging = false;
  }

}
