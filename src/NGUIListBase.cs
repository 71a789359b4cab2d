/*
 * Every frame, reapplies uiPanel's clip range. It picks one of two rectangles by whether the
 * current scene is SceneLocation, and within each by ProjectData.g_iOSPosition.
 */
using UnityEngine;

public class NGUIListBase : MonoBehaviour {

    SceneManager sceneManager;
    public UIPanel uiPanel;

	// Use this for initialization
	void Awake () {
        sceneManager = SingleObject<SceneManager>.instance;
	}

    public void Update()
    {
        e_Scene nowScene = sceneManager.m_PlayScene;
        switch(nowScene){
        case e_Scene.SceneLocation:
            // The clip range is written each frame, so any other change to it is overwritten on
            // the next Update.
            uiPanel.mClipRange = (ProjectData.g_iOSPosition == false) ? new Vector4(0, -136, 640, 480) : new Vector4(0, -200, 640, 555);
            break;
        default:
            uiPanel.mClipRange = (ProjectData.g_iOSPosition == false) ? new Vector4(0, -136, 640, 770) : new Vector4(0, -256, 640, 790);
            break;
        }
    }

    void OnDestroy()
    {
        uiPanel     = null;
    }

    void OnEnable()
    {
    }
}
