/*
 * Component whose only member is an empty Awake, so it adds no behavior.
 */
using UnityEngine;

public class NGUIStrongController : MonoBehaviour
{
    void Awake()
    {

    }
}
