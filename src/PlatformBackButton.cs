/*
 * Under ProjectData.g_iOSPosition, sets a fixed local X/Y keeping Z, then removes itself.
 */
using UnityEngine;

public class PlatformBackButton : MonoBehaviour {
	void Awake () {
		if(ProjectData.g_iOSPosition){
			this.transform.localPosition = new Vector3(218.0f,-406.0f,this.transform.localPosition.z);
		}
		Destroy(this);
	}
}
