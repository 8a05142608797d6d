using UnityEngine;

// Camera that follows the last NPC that ran into the player

public class GameOverCamera : MonoBehaviour {

  public PhoneAlert Alert;
  public TextingInterface Texting;
  public MuteButton Mute;
  public GameObject gameCamera;
  public GameObject target;
  public float TimeOut;    // maximum amount of time camera can follow target

  private float timeOutCounter;

  void Start () {
    // Runs once on game over: silences sound, destroys the music object and hides phone UI.
    SoundManager.Dead = true;
    Destroy(MusicManager.Instance.gameObject);
    Mute.gameObject.SetActive(false);
    Texting.Hide();
    Alert.HideAlert();
    iTween.RotateTo(gameCamera, new Vector3(24,47.6f,-1.9f), 1);
  }
  
  void Update () {
    
    // follow target car
    timeOutCounter += Time.deltaTime;
    // After TimeOut seconds the camera stops following and stays where it is.
    if (timeOutCounter < TimeOut) {
      if (target) {
        iTween.MoveUpdate(gameCamera, target.transform.position + new Vector3(-2,1.5f,-1), 0);
      }
      else {
        // With no target, follows this object's own position using the same offset.
        iTween.MoveUpdate(gameCamera, transform.position + new Vector3(-2,1.5f,-1), 0);
      }
    }

  }
}
