/*
 * Forwards analytics setup and named events from Unity to a Java proxy on Android, and does
 * nothing on other platforms. Initialize sends the application context and the server address;
 * OnEvent sends an event name. Each call is posted to the Android UI thread, where the proxy
 * instance receives the method by name.
 */
using System;
using UnityEngine;

public class CobubInterface {

  private static AndroidJavaObject m_Activity;
  
  private static string COBUB_URL = "http://analytics.example/razor/web/index.php?";

  private static AndroidJavaObject Activity {
    get {
      if (m_Activity == null) {
        m_Activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject> ("currentActivity");
      }
      return m_Activity;
    }
  }

  private static void SafeCall(string _method, params object[] _args) {
    if (Application.platform != RuntimePlatform.Android)
    {
      return;
    }

    // Only exceptions raised while posting are logged here. Those thrown inside the runnable
    // happen later on the UI thread, outside this try.
    try{
      Activity.Call ("runOnUiThread", new AndroidJavaRunnable( () => {
                  using (AndroidJavaClass playerClass = new AndroidJavaClass("com.cytarex.sdk.CobubUnityProxyActivity")) {
                    AndroidJavaObject activityInstance = playerClass.CallStatic<AndroidJavaObject>("getInstance");
                    activityInstance.Call (_method, _args);
                  }
              })
          );
    } catch (Exception e){
      DebugManager.G_SetDebugError(e);
    }
  }
   
  public static void Initialize () {
    if (Application.platform != RuntimePlatform.Android)
    {
      return;
    }
    AndroidJavaObject appContext = Activity.Call<AndroidJavaObject>("getApplicationContext"); 
    SafeCall( "initialize", appContext, COBUB_URL);
  }

  public static void OnEvent (string eventName) {
    if (Application.platform != RuntimePlatform.Android)
    {
      return;
    }
    SafeCall ("onEvent", eventName);
  }
}
