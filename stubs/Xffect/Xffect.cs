// Stand-in for the Xffect effect plug-in: Xffect, the effect component, without a renderer.
using UnityEngine;

public class Xffect : MonoBehaviour
{
    public float Scale = 1f;

    public bool IsPlaying { get; private set; }

    public void Initialize()
    {
    }

    public void Active()
    {
        IsPlaying = true;
    }

    public void DeActive()
    {
        IsPlaying = false;
    }
}
