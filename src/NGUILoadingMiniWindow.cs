using UnityEngine;

public class NGUILoadingMiniWindow : MonoBehaviour {

	private void Awake () {
		// Starts hidden. Some other code has to activate it.
		gameObject.SetActiveRecursively(false);
	}
	
	// Update is called once per frame
	private void Update () {
	
	}
}
