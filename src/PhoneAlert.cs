/*
 * Moves a phone icon between three local positions. It goes off to the right when TotallyHidden,
 * to x 8.4 when the phone is closed and to x 0, y 4.14 when it is open. Start sets the phone's
 * state and places the icon, and DelayOnShow later reveals both. Update swaps the sprite whenever
 * the phone reports a new message.
 */
using UnityEngine;

public class PhoneAlert : MonoBehaviour {
	public TextingInterface Phone;
	public Sprite Usable;
	public Sprite NewText;
	public float DelayOnShow=0.0f;
	public bool InitiallyHidden=false;
	public bool TotallyHidden=false;
	public bool _lastMessageStatus=false;
	
	
	void Start() {
		_lastMessageStatus = !Phone.HasNewMessage();
		if (InitiallyHidden) {
			Phone.Hide();
		} else {
			Phone.SnapToShow();
			// Snaps the icon to its open position at once, since SnapToShow opens the phone
			// without motion; the tween below then has nothing to move.
			transform.localPosition = new Vector3(0.0f, 4.14f, transform.localPosition.z);
		}
		
		UpdatePosition();
		
		if (DelayOnShow>0.0f) {
			Invoke("DelayedShowCallback", DelayOnShow);
		}
	}
	void DelayedShowCallback() {
		ShowAlert();
		Phone.Show();
		UpdatePosition();
	}
	
	void Update() {
		if (Phone.HasNewMessage()) {
			GetComponent<SpriteRenderer>().sprite = NewText;
		} else {
			GetComponent<SpriteRenderer>().sprite = Usable;
		}
		
		_lastMessageStatus = Phone.HasNewMessage();
	}
	
	void OnMouseUpAsButton() {
		Phone.ToggleShowing();
		// Runs after the toggle so the icon follows the phone's new state.
		UpdatePosition();
	}
	
	public void ShowAlert() {
		TotallyHidden = false;
		UpdatePosition();
	}
	
	public void HideAlert() {
		TotallyHidden=true;
		UpdatePosition();
	}
	
	void UpdatePosition() {
		if (TotallyHidden) {
			iTween.MoveTo(gameObject, iTween.Hash("x", 12, "y", 4.65, "time", 0.75, "ease", "easeOutCubic", "isLocal", true));
		} else {
			if (Phone.IsShowing()) {
				iTween.MoveTo(gameObject, iTween.Hash("x", 0, "y", 4.14, "time", 0.75, "ease", "easeOutCubic", "isLocal", true));
			} else {
				iTween.MoveTo(gameObject, iTween.Hash("x", 8.4, "y", 4.65, "time", 0.75, "ease", "easeOutCubic", "isLocal", true));
			}
		}
	}
}
