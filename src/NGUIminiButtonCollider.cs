/*
 * On Awake, resizes the attached BoxCollider to SceneManager.miniButtonSize, so every object with
 * this component takes its touch area from that one setting.
 */
using UnityEngine;

public class NGUIminiButtonCollider : MonoBehaviour
{
    SceneManager sceneManager;
    public BoxCollider colldier;
	// Use this for initialization
	void Awake ()
    {
        sceneManager = SingleObject<SceneManager>.instance;
        colldier = transform.GetComponent<BoxCollider>();
        colldier.size = sceneManager.miniButtonSize;
	}
}
