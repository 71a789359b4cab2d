/*
 * Each frame, copies rootList's world position into this object's local position.
 */
using UnityEngine;


public class NGUIfollowBorad : MonoBehaviour
{
    public Transform rootList;

    void Update()
    {
        transform.localPosition = rootList.position;
    }

    void OnDestory()
    {
        rootList = null;
    }
}
