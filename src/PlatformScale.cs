/*
 * Under ProjectData.g_iOSPosition, adds m_SetPosition to local scale, then self-removes.
 */
using UnityEngine;

public class PlatformScale : MonoBehaviour {
	public Vector3 m_SetPosition;
	void Awake () {
		if(ProjectData.g_iOSPosition){	
		this.transform.localScale += m_SetPosition;
		}
		Destroy(this);
	}
}
