/*
 * Shows a button that loads EndlessMode only when the "Complete" key exists in PlayerPrefs.
 * Otherwise the button is hidden and its collider turned off. The scene fades in from black, and
 * once FadeDuration has passed, a mouse release anywhere fades out and loads NextScene.
 */
using UnityEngine;

public class EndlessButton : MonoBehaviour {
	public float FadeDuration;
	public string NextScene;
	float _elapsedTime=0f;
	bool _queueTransition=false;
	void Start () {
		if (PlayerPrefs.HasKey("Complete")) {
			iTween.MoveFrom(gameObject, iTween.Hash("x", 13.5f, "time", 1.5f));	
		} else {
			renderer.enabled = false;
			GetComponent<BoxCollider2D>().enabled = false;
		}
		iTween.CameraFadeAdd(iTween.CameraTexture(Color.black));
		iTween.CameraFadeFrom(1.0f, FadeDuration);
	}
	
	void Update () {
		_elapsedTime += Time.deltaTime;
		// Waiting for FadeDuration keeps a click during the fade-in from starting the exit; the
		// flag stops it from starting twice.
		if (_elapsedTime > FadeDuration&&Input.GetMouseButtonUp(0)&&!_queueTransition) {
			iTween.CameraFadeTo(1.0f, FadeDuration);
			Invoke("Transition", FadeDuration);
			_queueTransition = true;
		}
	}
	
	void OnMouseUpAsButton() {
		_queueTransition = true;
		Application.LoadLevel("EndlessMode");
	}
	
	void Transition() {
		Application.LoadLevel(NextScene);	
	}
}
