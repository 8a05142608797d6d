/*
 * Acts as one phone button: a press reports to parent, TurnOn tweens it green, and Reinitialize
 * gives its image a begin, end or shuffled sprite.
 */
using UnityEngine;

public class TouchTarget : MonoBehaviour
{
	public TextingInterface parent;
	public ButtonImage image;
	
	public Sprite beginImage;
	public Sprite endImage;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	void OnMouseDown()
	{
		parent.ButtonClicked(this);
	}

	public void TurnOn()
	{
		iTween.ColorTo(gameObject, iTween.Hash("color", Color.green, "time", 0.25f));	
	}

  // Initialize
	public void Reinitialize(bool begin = false, bool end = false)
	{
		if(image)
		{
			// Begin takes priority over end, and a flag whose sprite is unset falls through to the
			// end case or to Shuffle.
			if(begin && beginImage)
			{
				image.renderer.material.color = Color.white;
				image.SetSprite(beginImage);
			}
			else if (end && endImage)
			{
				image.renderer.material.color = Color.white;
				image.SetSprite(endImage);
			}
			else
			{	
				image.renderer.material.color = Color.white;
				image.Shuffle();
			}
		}
	}
}
