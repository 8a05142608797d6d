/*
 * Holds run statistics in static fields and computes the score. In normal mode, textsSent 3, lives
 * 2 and powerUp 0.5 give floor(4 * 1.5 + 1) = 7. In endless mode, textsSent 3 and carsPassed 3
 * give floor(4 * 2.5) = 10.
 */
using UnityEngine;

public static class StatManager {
	public static int textsSent;
	public static int carsPassed;
	public static int maxCarsPassed;
	public static float distance;
	public static int lives;
	public static int lastScore;
	public static string nextScene;
	public static float powerUp;
	public static int bulletsHit;
	
	public static void Reset()
	{
		
		// The score is taken before the counters are cleared; distance and nextScene are not
		// reset.
		lastScore = GetScore(false);
		textsSent=0;
		carsPassed=0;
		maxCarsPassed=0;
		lives = 0;
		bulletsHit = 0;
		powerUp = 0.0f;
		
	}
	
	public static int GetScore(bool Endless=false) {
		if (Endless) {
			return Mathf.FloorToInt((1+textsSent)*(1.0f+(carsPassed*1.0f / 2.0f)));
		} else {
			return Mathf.FloorToInt((1+textsSent)*(1.0f+(lives*1.0f / 4.0f))+powerUp*2.0f);
			
		}
	}
	
	public static void IncrementCarsPassed() {
		carsPassed+=1;
		
		if (carsPassed>maxCarsPassed) {
			maxCarsPassed = carsPassed;
		}
	}
	
	public static void ResetCarsPassed() {
		carsPassed = 0;
	}
}
