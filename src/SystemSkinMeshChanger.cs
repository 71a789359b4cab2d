using UnityEngine;

public class SystemSkinMeshChanger : MonoBehaviour {

	public SystemSkinMeshChanger()
	{
	}

	void Awake () {
	}    
	
	// Use this for initialization
	void Start () {
		SkinnedMeshRenderer[] parts	= transform.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach( SkinnedMeshRenderer part in parts )
		{
			// Accessing material makes a per-renderer copy, so only this object's parts turn red.
			part.material.SetColor( "_MainColor", Color.red );
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

}
