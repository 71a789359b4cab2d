/*
 * Pins this object's local position to clientGapPos every frame, overriding any other movement of
 * it.
 */
using UnityEngine;

public class NGUIEffectPosition : MonoBehaviour
{

    public Vector3 clientGapPos;

    void Update()
    {
        transform.localPosition = clientGapPos;
    }


}
