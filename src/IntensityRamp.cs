/*
 * Ramps the DrivingManager's Intensity between its starting value and MaximumRamp, back and forth
 * forever. Start records the starting value and schedules BeginRamp. BeginRamp starts a linear
 * ping-pong tween that sends each value to SetIntensity.
 */
using UnityEngine;

public class IntensityRamp : MonoBehaviour {

  public DrivingManager Manager;
  public float InitialDelay;
  private float MinimumRamp; //  get this from Manager.Intensity
  public float RampDuration;
  public float MaximumRamp;
  public float MaximumDuration;

  void Start() {
    // The current value is read once here, so it becomes the lower end of the ramp.
    MinimumRamp = Manager.Intensity;
    Invoke("BeginRamp", InitialDelay);
  }

  void BeginRamp() {
    // The first ramp starts InitialDelay plus MaximumDuration after Start: with 5 and 10, fifteen
    // seconds.
    iTween.ValueTo(gameObject, iTween.Hash("from", MinimumRamp, 
                                           "to", MaximumRamp, 
                                           "onupdate", "SetIntensity",
                                           "time", RampDuration,
                                           "easetype", iTween.EaseType.linear,
                                           "looptype", iTween.LoopType.pingPong,
                                           "delay", MaximumDuration)
                   );
  }

  void SetIntensity(float intensity) {
    Manager.Intensity = intensity;
  }
}
