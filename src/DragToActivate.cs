/*
 * Lets the player drag the object to the right along x, up to DragDistance from where it started,
 * while y and z stay fixed. Released short of the end, it eases back home each frame. Reaching the
 * end calls Activate once: the camera fades in from white, the listed components are enabled and
 * the sprite changes. Invoke then chains a fade to white after 2s, a tint to black 0.5s later and
 * the MechSceneIntro load 0.75s after that.
 */
using UnityEngine;
using System.Collections.Generic;

public class DragToActivate : MonoBehaviour {
	public float DragDistance;
	public Sprite ActiveSprite;
	Vector3 homePosition;
	GameObject cameraFade;
	Vector3 initialPosition;
	Vector3 startPosition;
	bool isDragging;
	bool isActive;
	public List<MonoBehaviour> ActivatedComponents;

	void Start() {
		homePosition = transform.position;
	}
	void Update() {
		if (!isDragging && !isActive) {
			iTween.MoveUpdate(gameObject, homePosition, 1.0f);	
		}
	}
	void OnMouseDown() {
		isDragging = true;
		initialPosition = transform.position;
		startPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
	}
	
	void OnMouseDrag() {
		if (!isActive) {
			// The offset is the world-space distance the pointer has moved since OnMouseDown,
			// added to where the object was then.
			Vector3 newPosition = initialPosition +Camera.main.ScreenToWorldPoint(Input.mousePosition) - startPosition;
			newPosition.y = initialPosition.y;
			newPosition.z = initialPosition.z;
			newPosition.x = Mathf.Clamp(newPosition.x, homePosition.x, homePosition.x + DragDistance);
			transform.position = newPosition;
			// Adds 0.01 so a drag that stops within 0.01 of the end still activates.
			if (newPosition.x+0.01f>=homePosition.x + DragDistance) {
				Activate();
			}
		}
	}
	
	void OnMouseUp() {
		isDragging = false;	
	}
	
	void Activate() {
		cameraFade = iTween.CameraFadeAdd(iTween.CameraTexture(Color.white), 100);
		
		iTween.CameraFadeFrom(iTween.Hash("amount", 1, "time", 0.25f));
		isActive = true;
		foreach(MonoBehaviour b in ActivatedComponents) {
			b.enabled = true;
		}
		
		GetComponent<SpriteRenderer>().sprite = ActiveSprite;
		Invoke("FadeToWhite", 2.0f);
	}
	
	void FadeToWhite() {
		iTween.CameraFadeTo(iTween.Hash("amount", 1, "time", 0.25f));
		Invoke("FadeToBlack", 0.5f);
	}
	
	void FadeToBlack() {
		// Tints the fade overlay made in Activate, so Activate must run first.
		iTween.ColorTo(cameraFade, Color.black, 0.5f);
		Invoke("Transition", 0.75f);
	}
	
	void Transition() {
		Application.LoadLevel("MechSceneIntro");	
	}
}
