/*
 * Places its object at a fixed spot, then destroys it once more than four seconds of frame time
 * add up.
 */
using UnityEngine;

public class ManagerErrorObject : MonoBehaviour
{
	private const float C_MaxTime = 4.0f;
	private float M_LimitTime;

	void Start()
	{
		transform.localPosition = new Vector3( 0, -200, -200 );
		transform.localScale = new Vector3( 1, 1, 1 );
	}

	void Update()
	{
		M_LimitTime += Time.deltaTime;
		if ( M_LimitTime > C_MaxTime ) {
			gameObject.SetActiveRecursively( false );
			Destroy( gameObject );
		}
	}
}
