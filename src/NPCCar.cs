/*
 * Moves a traffic car along the chain of road pieces held by the DrivingManager. Update advances
 * roadPosition by speed. When the car runs past either end of its road, Update hands it to the
 * road behind or in front. UpdatePosition then places and turns the car between its road and the
 * next one. BindToRoad and UnbindFromRoad keep the road's attached object and boundRoad in step.
 */
using UnityEngine;

public class NPCCar : MonoBehaviour {

	public DrivingManager manager;
	public Road boundRoad;
	public float speed; //meters per second
	public float roadPosition; //current position on a road in meters
	public float xOffset; //distance away from center of road
	public float carHeight;
  public bool crashed;

  public void BindToRoad(Road road) {

    road.SetAttachedGameObject(gameObject);
    boundRoad = road;
  }

  public void UnbindFromRoad() {

    boundRoad.UnattachGameObject();
    boundRoad = null;
  }

	void Start () {
	}


	void Update () {
	  // A negative speed moves the car backward toward the road behind.
	  roadPosition += speed * Time.deltaTime;

	  //check for road switching
	  if (roadPosition < 0 || roadPosition > manager.roadLength) {

		  if (roadPosition < 0 && manager.GetRoadBehind(boundRoad) != null) {
		    // With roadLength 20 and roadPosition -3, the car moves onto the road behind at
		    // position 17. If there is no road behind, the position stays out of range.
		    roadPosition += manager.roadLength;
		    // BindToRoad only attaches to the new road, so the old road must be released first.
		    boundRoad.UnattachGameObject();
		    BindToRoad(manager.GetRoadBehind(boundRoad));
		  }
		  else if (roadPosition > manager.roadLength && manager.GetRoadInFront(boundRoad) != null) {
		    roadPosition -= manager.roadLength;
		    boundRoad.UnattachGameObject();
		    BindToRoad(manager.GetRoadInFront(boundRoad));
		  }
	  }

	  UpdatePosition();
	}

	void UpdatePosition() {
		Road currentRoad = boundRoad;
		Road nextRoad = manager.GetRoadInFront(currentRoad);

		// This is 0 at the road's start and 1 at its end. It can leave that range when there is no
		// neighbour road to switch to.
		float lerpRatio = roadPosition / manager.roadLength;

		if (nextRoad != null) {
      if (lerpRatio > 0) {
        // if lerping
        Vector3 tempZ = Vector3.Slerp(currentRoad.transform.forward, nextRoad.transform.forward, lerpRatio);
        Vector3 tempY = Vector3.Slerp(currentRoad.transform.up, nextRoad.transform.up, lerpRatio);
        Vector3 tempX = Vector3.Slerp(currentRoad.transform.right, nextRoad.transform.right, lerpRatio);
        
        Vector3 roadUpVector = tempY;
        roadUpVector.Normalize();
        // Lifts the car by carHeight along the blended up direction.
        roadUpVector *= carHeight;
        
        Vector3 roadRightVector = tempX;
        roadRightVector.Normalize();
        // Shifts the car sideways by xOffset along the blended right direction.
        roadRightVector *= xOffset;
        
        transform.position = Vector3.Lerp(currentRoad.transform.position, nextRoad.transform.position, lerpRatio) + roadUpVector + roadRightVector;
        
        tempZ.Normalize();
        tempY.Normalize();
        tempX.Normalize();
        
        // The blended right vector is used as the facing direction, with the blended up vector as
        // up.
        transform.rotation = Quaternion.LookRotation(tempX, tempY);
      }
      else {
        // straight
        transform.position = currentRoad.transform.position + (currentRoad.transform.forward * roadPosition);
      }
		}
		else if (currentRoad != null) {
			// straight line position out of the back of the road
			Vector3 carUpVector = currentRoad.transform.up;
			Vector3 carRightVector = currentRoad.transform.right;
			// With no road in front, the car is held at its road's origin, shifted only by
			// xOffset.
			transform.position = currentRoad.transform.position + (currentRoad.transform.right * xOffset);
			transform.rotation = Quaternion.LookRotation(carRightVector, carUpVector);
		}
    else {
      // With no bound road, the car removes itself.
      Destroy(gameObject);
    }

	}

}
