/*
 * Fades the scene in from black. Once FadeDuration has passed, the first mouse press fades back to
 * black and loads NextScene after the same time; the flag keeps later clicks from starting it
 * again.
 */
using UnityEngine;

public class FadeInClickToRestart : MonoBehaviour {
	public float FadeDuration;
	public string NextScene;
	float _elapsedTime=0f;
	bool _queueTransition=false;
	void Start () {
		iTween.CameraFadeAdd(iTween.CameraTexture(Color.black));
		iTween.CameraFadeFrom(1.0f, FadeDuration);
	}
	
	void Update () {
		_elapsedTime += Time.deltaTime;
		if (_elapsedTime > FadeDuration&&Input.GetMouseButtonDown(0)&&!_queueTransition) {
			iTween.CameraFadeTo(1.0f, FadeDuration);
			Invoke("Transition", FadeDuration);
			_queueTransition = true;
		}
	}
	
	void Transition() {
		Application.LoadLevel(NextScene);	
	}
}
