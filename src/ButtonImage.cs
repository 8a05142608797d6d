using UnityEngine;
using System.Collections.Generic;

public class ButtonImage : MonoBehaviour {
	public List<Sprite> Images;
	public SpriteRenderer TargetRenderer;
	
	public void Shuffle() {
		// An empty list clears the sprite.
		if (Images.Count>0) {
			TargetRenderer.sprite = Images[UnityEngine.Random.Range(0,Images.Count)];
		} else {
			TargetRenderer.sprite = null;	
		}
	}
	
	public void SetSprite(Sprite sprite) {
		TargetRenderer.sprite = sprite;
	}
}
