/*
 * Under ProjectData.g_iOSPosition, adds m_SetPosition to local position, then self-removes.
 */
using UnityEngine;

public class PlatformPosition : MonoBehaviour {
	public Vector3 m_SetPosition;
	void Awake () {
		if(ProjectData.g_iOSPosition){	
		this.transform.localPosition += m_SetPosition;
	}
		Destroy(this);
	}
}
