using UnityEngine;

public class SilenceAudioSourceOnWake : MonoBehaviour {
	public AudioSource Source;
	// Use this for initialization
	void Start () {
		// Mutes the source as soon as this object starts.
		Source.mute = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
