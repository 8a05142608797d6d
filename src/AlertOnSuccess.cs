using UnityEngine;

/// <summary>
/// Takes over from TextingInterface after a successful text: it shows its alert.
/// </summary>
public class AlertOnSuccess : MonoBehaviour
{
	public GameObject Alert;

	public void Trigger()
	{
		Alert.SetActive(true);
	}
}
