/*
 * Lets the game register or unregister for push notifications on Android by calling a Java plugin
 * and passing it the application context; on other platforms both calls return at once. SafeCall
 * calls the plugin directly once it is cached. Before that, it schedules a lookup of the plugin on
 * the Android UI thread, caches it there, and then makes the call. Exceptions raised on the
 * calling path go to DebugManager.
 */
using UnityEngine;

public class PushNotificationAndroid
{
    static private AndroidJavaObject m_Plugin;

    private static AndroidJavaObject Context
    {
        get
        {
            // The application context is looked up once from the current activity and reused on
            // later calls.
            if (m_Context == null)
            {
                var unityPalyer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject activity = unityPalyer.GetStatic<AndroidJavaObject>("currentActivity");
                m_Context = activity.Call<AndroidJavaObject>("getApplicationContext");
            }

            return m_Context;
        }
    }

    private static AndroidJavaObject m_Context;
   
    public static void Register()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;

        SafeCall("registPushNotification", Context);
    }


    public static void Unregister()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;

        SafeCall("unregistPushNotification", Context);
    }

    private static void SafeCall(string _method, params object[] _args)
    {
        try
        {
            if (m_Plugin != null)
            {
                m_Plugin.Call(_method, _args);
            }
            else
            {
                AndroidJavaClass player;
                player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                // On the first call the plugin call is queued on the UI thread, so it runs later
                // than this method returns, and m_Plugin is set only when that runnable runs.
                player.GetStatic<AndroidJavaObject>("currentActivity").Call("runOnUiThread", new AndroidJavaRunnable(() =>
                {
                    using (AndroidJavaClass cls = new AndroidJavaClass("com.cytarex.monstertakt.MyPlayerProxyActivity"))
                    {
                        m_Plugin = cls.CallStatic<AndroidJavaObject>("instance");
                        m_Plugin.Call(_method, _args);
                    }
                }));
            }
        }
        catch (System.Exception e)
        {
            DebugManager.G_SetDebugError(e);
        }
    }
}
