using UnityEngine;

/// <summary>
/// Marks the game complete, which shows the endless-mode button, and loads the next scene.
/// </summary>
public class MechFinale : MonoBehaviour
{
	public string NextScene;

	void Start ()
	{
		PlayerPrefs.SetInt("Complete", 1);
		Application.LoadLevel(NextScene);
	}
}
