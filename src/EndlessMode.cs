/*
 * Each frame, copies the travel distance into StatManager and resets the goal to 200 beyond it.
 */
using UnityEngine;

public class EndlessMode : MonoBehaviour {

    public DrivingManager Manager;

    void Start () {}
  
    void Update () {
        StatManager.distance = Manager.TravelDistance;
        Manager.GoalDistance = (Manager.TravelDistance + 200);
  }
}
