/*
 * Handles bumps from NPC cars by taking a life and sliding the player's x position over 0.5s. A
 * life count below zero hands the crash to the manager instead. isActive is set while the slide
 * runs, and any bump then is ignored until CompleteTween clears it.
 */
using UnityEngine;

public class XPositionTween : MonoBehaviour {
	public DrivingManager manager;
	public bool isActive = false;
	public AudioClip BumpClip;
	void OnCollisionEnter(Collision col) {
		// Only bumps from NPC cars count; a collider without a rigidbody is not a car.
		if (col.rigidbody && col.rigidbody.GetComponent<NPCCar>()) {
			DoBump(col);
		}
	}
	
	public void DoBump(Collision col)
	{
		if (!isActive) {
			manager.ReduceLives();
			if (manager.Lives < 0) {
				manager.CrashIntoCar(col);
				return;
			}
			if (BumpClip) {
				SoundManager.PlaySound(BumpClip);	
			}
			// A null collision is a bump from no car. If either road piece has an attached object,
			// the player goes to x 0; otherwise to -2 or 2, on the side they are already on.
			if (col == null)
			{
				if (manager.currentRoad.GetAttachedGameObject() || manager.nextRoad.GetAttachedGameObject()) {
					BeginTween(manager.playerXPosition, 0.0f, 0.5f);	
				}
				else if (manager.playerXPosition < 0.0f) {
					BeginTween(manager.playerXPosition, -2.0f, 0.5f);	
				}
				else {
					BeginTween(manager.playerXPosition, 2.0f, 0.5f);	
				}
			}
			else {
				NPCCar otherCar = col.rigidbody.GetComponent<NPCCar>();
				// A car at offset 0 pushes the player out to -2 or 2, with x 0 going to -2; a car
				// off center pushes the player back to 0.
				if (otherCar.xOffset == 0.0f) {
					if (manager.playerXPosition <= 0.0f) {
						BeginTween(manager.playerXPosition, -2.0f, 0.5f);	
					} else {
						BeginTween(manager.playerXPosition, 2.0f, 0.5f);	
					}
				} else {
					BeginTween(manager.playerXPosition, 0.0f, 0.5f);	
				}
			}
		}
	}
	
	public void BeginTween(float start, float end, float duration)
	{
		// The tween writes each value to playerXPosition through UpdateTween, and then calls
		// CompleteTween.
		iTween.ValueTo(gameObject, iTween.Hash("from", start,
		                                       "to", end,
		                                       "time", duration,
		                                       "easetype", iTween.EaseType.easeOutCubic,
		                                       "onupdate", "UpdateTween",
		                                       "oncomplete", "CompleteTween",
		                                       "oncompletetarget", gameObject));
		isActive = true;
	}
	
	void UpdateTween(float value) {
		manager.playerXPosition = value;
	}
	
	void CompleteTween() {
		isActive = false;
	}
}
