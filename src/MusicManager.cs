using UnityEngine;

/// <summary>
/// The background music, on the object named "MusicManager"; it follows the mute and pause state.
/// </summary>
public class MusicManager : MonoBehaviour
{
	public static MusicManager Instance;

	void Awake ()
	{
		Instance = this;
		UpdateState();
	}

	public void UpdateState()
	{
		AudioSource music = GetComponent<AudioSource>();
		music.mute = MuteButton.Muted;
		if (PauseController.Paused)
		{
			music.Pause();
		}
		else if (!music.isPlaying)
		{
			music.Play();
		}
	}
}
