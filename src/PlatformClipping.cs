/*
 * Under ProjectData.g_iOSPosition, replaces the UIPanel's mClipRange with RectRange, then removes
 * itself.
 */
using UnityEngine;

public class PlatformClipping : MonoBehaviour {
	public  Vector4 RectRange;
	void Awake () {
		if(ProjectData.g_iOSPosition){
			UIPanel uipanel = this.GetComponent <UIPanel>();
			uipanel.mClipRange = RectRange;			
		}
		Destroy(this);
	}
}    
