/*
 * Toggles sound muting on click and shows the matching sprite. Muted is static, so it keeps its
 * value across instances and scene loads. Awake reads it to pick the sprite, and each toggle
 * copies it into SoundManager and has MusicManager update.
 */
using UnityEngine;

public class MuteButton : MonoBehaviour {
	public Sprite MutedImage;
	public Sprite PlayImage;
	public static bool Muted=false;
	// Use this for initialization
	void Awake () {
		SpriteRenderer sprite = GetComponent<SpriteRenderer>();
		if (Muted) {
			sprite.sprite = MutedImage;
		} else {
			sprite.sprite = PlayImage;
		}
	}
	
	void OnMouseUpAsButton() {
		Muted = !Muted;
		SoundManager.Muted = Muted;
		
		SpriteRenderer sprite = GetComponent<SpriteRenderer>();
		if (Muted) {
			sprite.sprite = MutedImage;
		} else {
			sprite.sprite = PlayImage;
		}

		MusicManager.Instance.UpdateState();
	}
}
