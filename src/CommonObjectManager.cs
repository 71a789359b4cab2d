/*
 * Holds a serialized array of Unity objects, which starts empty rather than null.
 */
using UnityEngine;

public class CommonObjectManager : MonoBehaviour {
	public Object[] data = new Object[0];
}
