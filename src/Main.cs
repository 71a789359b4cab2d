/*
 * Sets up the app's persistent root object. Awake caps the asset cache, takes the scene manager
 * singleton, keeps this object alive and creates input on it. Start adds audio, initializes
 * payments and opens the logo scene. On Android, Escape asks to confirm quitting, and confirming
 * turns the cameras off before exit.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using P31RestKit;
using System.Security.Cryptography.X509Certificates;
using JsonFx.Json;

public class Main : MonoBehaviour
{
	const string GOOGLE_ANALYTICS_TRACKING_ID = "UA-00000000-0";

	private SceneManager sceneManager;

	public GameObject miniLoadingWindow;

	void Awake()
	{
		Caching.maximumAvailableDiskSpace = 134217728; // 128 mb.
		sceneManager = SingleObject< SceneManager >.instance;
		
		// Without this, switching to the logo scene in Start would destroy this object along with
		// the systems created on it.
		DontDestroyOnLoad( gameObject );

		// Create System.
		SystemBase< SystemInput >.Create( gameObject );

		if ( GetComponent<UIPanel>() != null )
		{
			Destroy( GetComponent<UIPanel>() );
		}
	}

	// Use this for initialization
	void Start()
	{
		SystemAudio.Create( gameObject );

		SingleObject< ManagerPayment >.instance.Initialize();

		sceneManager.OnSceneChangeCallBack( e_Scene.SceneLogo );
	}

	void OnApplicationPause()
	{
		Resources.UnloadUnusedAssets();
	}

	// Update is called once per frame
	void Update()
	{
		if ( Application.platform == RuntimePlatform.Android )
		{
			if ( Input.GetKey( KeyCode.Escape ) ) 
			{
				if(sceneManager != null){
					// The dialog opens only while its first child and the mini loading window are
					// both inactive, so holding Escape doesn't reopen a dialog already shown.
					if ( sceneManager.m_DialogWindow.transform.GetChild(0).gameObject.active == false && miniLoadingWindow.active == false ) {
						// ApplicationEnd is named here as the method to run on this object when
						// the dialog is confirmed.
						sceneManager.m_DialogWindow.Initialize( "[ffffff]結束遊戲", "是否確定要結束遊戲？", gameObject, "ApplicationEnd", 2 );
					}
				}
			}
		}
	}
	
	IEnumerator ApplicationEnd()
	{
		sceneManager.m_ScrollCamera.camera.enabled = false;
		// Waits until every child camera is disabled before quitting.
		yield return StartCoroutine("CameraDisable");
		Application.Quit();
	}
	
	IEnumerator CameraDisable()
	{
		foreach ( Camera mCam in transform.GetComponentsInChildren<Camera>() )
		{
			mCam.enabled = false;
		}
		yield break;
	}
}
