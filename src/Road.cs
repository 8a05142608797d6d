/*
 * A road tile that fades in every frame until opaque. Once marked for death, it waits deathDelay,
 * then fades out over deathDuration while drifting along its up axis and tumbling, and finally
 * destroys itself and any attached object. Its first child's renderer carries the visible
 * material. It also keeps the Euler angle the road builder set, so the next tile can be derived
 * from that value.
 */
using System;
using UnityEngine;

public class Road : MonoBehaviour
{
    public Vector3 rotationDelta;
    public float fadeInSpeed;

    public float deathDelay;
    public float deathDuration;
    private bool dead;
    public float floatSpeed;
    private Vector3 floatDirection;
    private Vector3 randomSpin;

    private Vector3 eulerAngle;
    private float alpha;

    private GameObject attachedGameObject;

    // Use this for initialization
    void Start()
    {
        dead = false;

        // Zero here means SetAlpha was not called between Instantiate and Start, so the tile
        // starts invisible and fades in; tiles given SetAlpha(1) start opaque.
        if (alpha == 0)
        {
            if (this.transform.GetChild(0).gameObject.renderer)
            {
                this.transform.GetChild(0).gameObject.renderer.material.color = new Color(1, 1, 1, 0);
            }

            alpha = 0;
        }
    }

    public void SetAlpha(float value)
    {
        alpha = value;

        if (this.transform.GetChild(0).gameObject.renderer)
        {
            this.transform.GetChild(0).gameObject.renderer.material.color = new Color(1, 1, 1, alpha);
        }
    }

    // Update is called once per frame
    void Update()
    {

        if (dead)
        {
            deathDelay -= Time.deltaTime;

            if (deathDelay <= 0)
            {
                if (this.transform.GetChild(0).gameObject.renderer)
                {
                    // -deathDelay is the time spent fading. With deathDuration 2 and deathDelay
                    // -0.5, alpha is 1 - 0.25 = 0.75, and it reaches 0 when deathDelay hits
                    // -deathDuration.
                    this.transform.GetChild(0).gameObject.renderer.material.color = new Color(1, 1, 1, 1 - (-deathDelay / deathDuration));
                }

                transform.position = transform.position + floatDirection * floatSpeed * Time.deltaTime;
                transform.eulerAngles = transform.eulerAngles + randomSpin * Time.deltaTime;

                if (deathDelay <= -deathDuration)
                {
                    // The gate or power-down placed on this tile is removed along with it.
                    Destroy(attachedGameObject);
                    Destroy(gameObject);
                }
            }
        }
        else
        {
            // Fades in at fadeInSpeed per second, so a speed of 2 reaches full opacity after half
            // a second; the clamp then holds alpha at 1.
            alpha += fadeInSpeed * Time.deltaTime;

            if (alpha > 1)
            {
                alpha = 1;
            }

            if (this.transform.GetChild(0).gameObject.renderer)
            {
                this.transform.GetChild(0).gameObject.renderer.material.color = new Color(1, 1, 1, alpha);
            }
        }
    }

    public void MarkForDeath()
    {
        dead = true;
        // The up axis is captured at marking time, so the drift direction stays fixed while the
        // tile spins.
        floatDirection = transform.up;
        randomSpin = new Vector3(
            UnityEngine.Random.Range(-10.0f, 10.0f),
            UnityEngine.Random.Range(-10.0f, 10.0f),
            UnityEngine.Random.Range(-30.0f, 30.0f)
        );
    }

    public void SetInitialEulerAngle(Vector3 angles)
    {
        eulerAngle = angles;
    }

    public Vector3 GetEulerAngle()
    {
        return eulerAngle;
    }

    public void SetAttachedGameObject(GameObject attachedObject)
    {
        attachedGameObject = attachedObject;
    }

    public void UnattachGameObject()
    {
        attachedGameObject = null;
    }

    public GameObject GetAttachedGameObject()
    {
        return attachedGameObject;
    }
}
