/*
 * After Delay seconds, shows the SpriteFlash object in black and fades it in after a one-second
 * wait. Later it loads the PostEndless scene.
 */
using UnityEngine;

// Move to Game Over

public class GameOverTransitionEndless : MonoBehaviour {

  public float Delay;

  void Start() {
    Invoke("Transition", Delay);
  }

  void Transition() {
    GameObject flash = GameObject.Find("SpriteFlash");
    flash.GetComponent<SpriteRenderer>().enabled = true;
    flash.GetComponent<SpriteRenderer>().color = Color.black;
    // The renderer's material is also set to black, so the fade works on a black color.
    flash.renderer.material.color = Color.black;
    iTween.FadeFrom(flash, iTween.Hash("amount", 0, "time", 2, "delay", 1, "easetype", iTween.EaseType.easeInCubic));
    // Four seconds covers the 1 s delay and 2 s fade, leaving one second of full black.
    Invoke("Restart", 4);
  }

  void Restart() {
    Application.LoadLevel("PostEndless");
    StatManager.nextScene = "AutoDriving";
  }
}
