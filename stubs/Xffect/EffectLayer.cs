// Stand-in for the Xffect effect plug-in: EffectLayer, one layer of an effect following a client transform.
using UnityEngine;

public class EffectLayer : MonoBehaviour
{
    public Transform ClientTransform;
    public string AttachName = string.Empty;

    public void AnimationChange()
    {
    }
}
