/*
 * Declares an empty MonoBehaviour with no members or event handlers.
 */
using UnityEngine;

public class StoreKitEventListener : MonoBehaviour {
}
