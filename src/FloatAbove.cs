using UnityEngine;

public class FloatAbove : MonoBehaviour 
{
	public Transform target;	
	public float Distance;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Follows the target in world space; the offset is always straight up, whatever way the
		// target faces.
		transform.position = target.position + new Vector3(0, Distance, 0);
	}
}
