/*
 * Caches the attached UILabel in a static field on Start, so the static log getter can return that
 * label's text.
 */
using System;
using UnityEngine;
public class DebugLabel : MonoBehaviour
{
    public static UILabel debugLabel;

    void Start()
    {
        debugLabel = GetComponent<UILabel>();
    }
    void Update()
    {
    }

    static System.Object syncObject = new System.Object();
    public static string log
    {
        get { return debugLabel.text; }
        set
        {
        }
    }
}
