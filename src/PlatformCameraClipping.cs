/*
 * Under ProjectData.g_iOSPosition, offsets the Camera's near/far clip planes by RectRange.x/y,
 * then removes itself.
 */
using UnityEngine;

public class PlatformCameraClipping : MonoBehaviour {
	public  Vector2 RectRange;
	void Awake () {
		if(ProjectData.g_iOSPosition){
			Camera uipanel = this.GetComponent <Camera>();
			if(uipanel != null){
				uipanel.nearClipPlane += RectRange.x;
				uipanel.farClipPlane += RectRange.y;
			}
		}
		Destroy(this);
	}
}
