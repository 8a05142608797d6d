using UnityEngine;

public class ClickToProgress : MonoBehaviour
{
	public float Delay;
	private float _counter;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		_counter += Time.deltaTime;
		// Clicks are ignored until Delay seconds have passed so a leftover click does not skip the
		// screen.
		if(_counter > Delay && Input.GetMouseButtonUp(0))
		{
			Application.LoadLevel(StatManager.nextScene);
		}
	}
}
