/*
 * Ramps the DrivingManager's CarFrequency between its starting value and MaximumRamp, back and
 * forth forever. Start records the starting value and schedules BeginRamp. BeginRamp starts a
 * linear ping-pong tween that sends each value to SetCarFrequency.
 */
using UnityEngine;

public class CarFrequencyRamp : MonoBehaviour {

  public DrivingManager Manager;
  public float InitialDelay;
  private float MinimumRamp; //  get this from Manager.CarFrequency
  public float RampDuration;
  public float MaximumRamp;
  public float MaximumDuration;

  void Start() {
    // The current value is read once here, so it becomes the lower end of the ramp.
    MinimumRamp = Manager.CarFrequency;
    Invoke("BeginRamp", InitialDelay);
  }

  void BeginRamp() {
    // The first ramp starts InitialDelay plus MaximumDuration after Start: with 5 and 10, fifteen
    // seconds.
    iTween.ValueTo(gameObject, iTween.Hash("from", MinimumRamp, 
                                           "to", MaximumRamp, 
                                           "onupdate", "SetCarFrequency",
                                           "time", RampDuration,
                                           "easetype", iTween.EaseType.linear,
                                           "looptype", iTween.LoopType.pingPong,
                                           "delay", MaximumDuration)
                   );
  }

  void SetCarFrequency(float freq) {
    Manager.CarFrequency = freq;
  }
}
