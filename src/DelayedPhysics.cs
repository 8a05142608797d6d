/*
 * Once this object has stood exactly still for more than Delay seconds in total, makes
 * TargetRigidbody non-kinematic, or this object's own rigidbody if none is set. If ExplosionParent
 * is set, it also pushes that body away from it.
 */
using UnityEngine;

public class DelayedPhysics : MonoBehaviour {

  public Rigidbody TargetRigidbody;
  public float Delay;

  private Vector3 LastPosition;
  private float flameDelay;
  public Transform ExplosionParent;
  private bool hasExploded = false;

  void Start () {
  }
  
  void Update () {
    if (LastPosition == transform.position && !hasExploded) {
      flameDelay += Time.deltaTime;
      if (flameDelay > Delay) {

        if (TargetRigidbody) {
          TargetRigidbody.isKinematic = false;
        }
        else {
          rigidbody.isKinematic = false;
        }
        // This flag blocks any further accumulation or pushes after the first.
        hasExploded = true;

        if (ExplosionParent) {
          if (TargetRigidbody) {
            // Force 50 from the parent's position, radius 15, upward modifier 2.
            TargetRigidbody.AddExplosionForce(50, ExplosionParent.transform.position, 15, 2);
          }
          else if (rigidbody) {
            rigidbody.AddExplosionForce(50, ExplosionParent.transform.position, 15, 2);
          }
        }

      }
    }
    LastPosition = transform.position;
  }
}
