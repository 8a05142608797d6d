using System;
using UnityEngine;

/// <summary>
/// Spins each pickup at its own random rate, up to 29 degrees per second per axis.
/// </summary>
public class PowerDown : MonoBehaviour
{
    private Vector3 rotation;
    
    // Use this for initialization
    void Start()
    {
        // Integer Range, so each axis is a whole number from -30 to 29.
        rotation = new Vector3(UnityEngine.Random.Range(-30, 30), UnityEngine.Random.Range(-30, 30), UnityEngine.Random.Range(-30, 30));
    }
    
    // Update is called once per frame
    void Update()
    {
        Vector3 r = rotation * Time.deltaTime;
        transform.Rotate(r);
    }
}
