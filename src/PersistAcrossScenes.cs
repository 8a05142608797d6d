using UnityEngine;

public class PersistAcrossScenes : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Keeps this object alive across scene loads; a copy in each scene would add another
		// instance.
		DontDestroyOnLoad(this.gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
