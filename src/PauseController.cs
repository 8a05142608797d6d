/*
 * Toggles pause on click. A timeScale of 0 freezes time-based motion, and the listed behaviours
 * and the MusicManager are disabled while paused. The button shows PlayImage while paused, and
 * PausedImage otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

public class PauseController : MonoBehaviour {
	public List<MonoBehaviour> DisabledBehaviors;
	public static bool Paused=false;
	public Sprite PausedImage;
	public Sprite PlayImage;
	void OnMouseUpAsButton() {
		Paused = !Paused;
		if (Paused) {
			Time.timeScale = 0.0f;	
		} else {
			Time.timeScale = 1.0f;
		}
		
		foreach(MonoBehaviour b in DisabledBehaviors) {
			b.enabled = !Paused;
		}

		MusicManager music = GameObject.Find("MusicManager").GetComponent<MusicManager>();
		if (music) {
			music.enabled = !Paused;
		}
		
		SpriteRenderer self = GetComponent<SpriteRenderer>();
		if (Paused) {
			self.sprite = PlayImage;	
		} else {
			self.sprite = PausedImage;
		}

		MusicManager.Instance.UpdateState();
	}
}
