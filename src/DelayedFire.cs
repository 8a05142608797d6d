/*
 * Turns on the flames, and plays FireAudio if set, once the player car has stood exactly still for
 * more than Delay seconds in total.
 */
using UnityEngine;

public class DelayedFire : MonoBehaviour {

  public GameObject Flames;
  public float Delay;

  public GameObject PlayerCar;
  public AudioSource FireAudio;

  private Vector3 LastPosition;
  private float flameDelay;

  void Start () {
  }
  
  void Update () {
    if (LastPosition == PlayerCar.transform.position) {
      flameDelay += Time.deltaTime;
      // The activeInHierarchy check keeps the audio from restarting every frame once the flames
      // are on.
      if (flameDelay > Delay && !Flames.activeInHierarchy) {
        Flames.SetActive(true);
        if (FireAudio) {
          FireAudio.Play();
        }
      }
    }
    LastPosition = PlayerCar.transform.position;
  }
}
