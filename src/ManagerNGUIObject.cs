/*
 * Moves its object to local z -300 at unit scale on start.
 */
using UnityEngine;

public class ManagerNGUIObject : MonoBehaviour
{
	void Start()
	{
		transform.localPosition = new Vector3( 0, 0, -300 );
		transform.localScale = new Vector3( 1, 1, 1 );
	}

	void Update()
	{
	}
}
