using UnityEngine;

public class NGUILoadingWindow : MonoBehaviour {

	// Use this for initialization
	private void Awake () {
		// Forces unit scale when it wakes, whatever scale the object had in the scene.
		transform.localScale = new Vector3(1,1,1);
	}
	
	// Update is called once per frame
	private void Update () {
	
	}
}
