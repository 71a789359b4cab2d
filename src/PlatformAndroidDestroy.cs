/*
 * Destroys its GameObject on Awake unless ProjectData.g_iOSPosition is set.
 */
using UnityEngine;

public class PlatformAndroidDestroy : MonoBehaviour {
void Awake () {
	if(!ProjectData.g_iOSPosition){
			Destroy(this.gameObject);

		}
	}
}
