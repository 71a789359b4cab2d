/*
 * Under ProjectData.g_iOSPosition, moves this object to a fixed local position, then self-removes.
 */
using UnityEngine;

public class PlatformSceneLabel : MonoBehaviour {
void Awake () {
		if(ProjectData.g_iOSPosition){
		  this.transform.localPosition = new Vector3(0,438.0f,-300.0f);
		}
		Destroy(this);
	}
}
