/*
 * Sends a remarketing ping for a named screen through a Java plugin on Android, passing the
 * application context, the conversion id and label, and the screen as a path. The plugin object is
 * fetched lazily. The first call posts to the UI thread, gets the proxy instance there, stores it
 * and invokes the method. Later calls invoke the stored object directly from the calling thread.
 */
using UnityEngine;

public class AdWordsAndroidInterface {

  private static AndroidJavaObject m_Plugin;
  private static AndroidJavaObject m_Context;
    
    private static string m_ConversionId = "CONVERSION_ID";
    private static string m_ConversionLabel = "CONVERSION_LABEL";

  /// <summary>
  /// Resolved once from the current activity and cached for all later pings.
  /// </summary>
  private static AndroidJavaObject Context {
    get {
      if (m_Context == null) {
        AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject> ("currentActivity");
        m_Context = activity.Call<AndroidJavaObject>("getApplicationContext");
      }
      return m_Context;
    }
  }

  public static void RecodeRemarketingPing(string _screen) {
    if (Application.platform != RuntimePlatform.Android)
    {
      return;
    }

    AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject> ("currentActivity");
    // The screen becomes a path, so "title" is sent as "/AdWords/title".
    SafeCall ( "recodeRemarketingPing", Context, m_ConversionId, m_ConversionLabel, "/AdWords/" + _screen);
  }

  private static void SafeCall(string _method, params object[] _args) {
    if (null != m_Plugin) {
      m_Plugin.Call(_method, _args);
      return;
    } else {
      AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
      AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
	  jo.Call ("runOnUiThread", new AndroidJavaRunnable( () => {
	              using (AndroidJavaClass playerClass = new AndroidJavaClass("com.cytarex.monstertakt.MyPlayerProxyActivity")) {
                    m_Plugin = playerClass.CallStatic<AndroidJavaObject>("instance");          
                    m_Plugin.Call(_method, _args);
  		        }
	        })
	    );
    }
  }
}
