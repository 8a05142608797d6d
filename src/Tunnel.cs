using UnityEngine;

/// <summary>
/// Has no behaviour; it only works as a component to find or tag objects by.
/// </summary>
public class Tunnel : MonoBehaviour {
// Use this for initialization
	void Start () {}

	// Update is called once per frame
	void Update () {}
}
