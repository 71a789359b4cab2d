/*
 * Destroys its GameObject on Awake when ProjectData.g_iOSPosition is set.
 */
using UnityEngine;

public class PlatformDestroy : MonoBehaviour {
	void Awake () {
		if(ProjectData.g_iOSPosition){
			Destroy(this.gameObject);	
		}
	}
}
