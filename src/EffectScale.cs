/*
 * Each frame, rescales the object so its world scale becomes one on every axis, and records the
 * scale before and after.
 */
using UnityEngine;

public class EffectScale : MonoBehaviour {
	public Vector3 lossyScale;
	public Vector3 afterScale;
	void Update () {
		lossyScale = transform.lossyScale;
		// Example: local 2 under a parent of 2 gives lossy 4, so local becomes 0.5.
		transform.localScale = new Vector3(1/ transform.lossyScale.x*transform.localScale.x, 1/ transform.lossyScale.y*transform.localScale.y, 1/ transform.lossyScale.z*transform.localScale.z);
		afterScale = new Vector3(1/ transform.lossyScale.x*transform.localScale.x, 1/ transform.lossyScale.y*transform.localScale.y, 1/ transform.lossyScale.z*transform.localScale.z);
	}
}
