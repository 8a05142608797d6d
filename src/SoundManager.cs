/*
 * Plays a clip once at the world origin, but not while Muted or Dead is set or when the clip is
 * null.
 */
using UnityEngine;

public static class SoundManager {
	public static bool Muted=false;
	public static bool Dead=false;
	public static void PlaySound(AudioClip clip)
	{
		if (!Muted&&!Dead&&clip) {
			AudioSource.PlayClipAtPoint(clip, new Vector3(0,0,0));
		}
	}
}
