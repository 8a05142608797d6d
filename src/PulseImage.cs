/*
 * Waits InitialDelay seconds, then loops an iTween scale to PulseMaxSize and a fade to FinalAlpha
 * together, each cycle lasting FlashTime.
 */
using UnityEngine;

public class PulseImage : MonoBehaviour
{
    public float FlashTime;
    public float PulseMaxSize;
    public float FinalAlpha;
    public float InitialDelay;

    void Start()
    {
        Invoke("BeginTweens", InitialDelay);
    }

    private void BeginTweens()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("x", PulseMaxSize, "y", PulseMaxSize, "time", FlashTime, "looptype", "loop"));
        iTween.FadeTo(gameObject, iTween.Hash("alpha", FinalAlpha, "time", FlashTime, "looptype", "loop"));
    }
}
