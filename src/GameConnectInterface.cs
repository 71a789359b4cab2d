using System;
using UnityEngine;

/// <summary>
/// Static wrapper over the Android proxy. Each request stores its callbacks in the listener's
/// shared slots, so only one request can be pending at a time.
/// </summary>
public class GameConnectInterface {

	//-------------------------------------------------------------------------
	// member field
	//-------------------------------------------------------------------------

	// activity
	private static AndroidJavaObject m_Activity;

	//-------------------------------------------------------------------------
	// member property
	//-------------------------------------------------------------------------

	// activity
	private static AndroidJavaObject Activity
	{
		get
		{
			// Looked up once and then reused; the first access must happen on Android.
			if(m_Activity == null)
			{
				m_Activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
			}

			return m_Activity;
		}
	}

	//-------------------------------------------------------------------------
	// member method
	//-------------------------------------------------------------------------

	// call method safety
	private static void SafeCall(string _method, params object[] _args)
	{
		// On any other platform requests are silently dropped, so their callbacks never fire.
		if(Application.platform != RuntimePlatform.Android)
			return;
    
		try
		{
			// The proxy is invoked on the Android UI thread. Exceptions thrown inside the runnable
			// happen later and are not caught by this try.
			Activity.Call("runOnUiThread", new AndroidJavaRunnable(delegate()
			{
				using(var _class = new AndroidJavaClass("com.cytarex.monstertakt.MyPlayerProxyActivity"))
				{
					_class.CallStatic<AndroidJavaObject>("instance").Call(_method, _args);
				}
			}));
		}
		catch(Exception _e) { DebugManager.G_SetDebugError(_e); }
	}

	// get UIID function
	public static void g_GetUIIDFunction()
	{
	}
  
	// uiid
	public static string UIID
	{
		get
		{
			switch(Application.platform)
			{
			case RuntimePlatform.IPhonePlayer:
				// On iOS the identifier comes from SocialHelper instead of SystemInfo.
				return SingleObject<SocialHelper>.instance.m_UIID;
			default: return SystemInfo.deviceUniqueIdentifier;
			}
		}
	}

	// init CYTAREX Library
	public static void Initialize()
	{
		switch(Application.platform)
		{
        // Activity is only resolvable on Android; on iOS nothing is called here.
        case RuntimePlatform.IPhonePlayer:
			break;
		case RuntimePlatform.Android:
			{
				// The application context is passed along with the keys and the debug flag.
				var pluginObj = Activity.Call<AndroidJavaObject>("getApplicationContext");

				SafeCall("initialize",
					SocialHelper.m_ConsumerKey, SocialHelper.m_ConsumerSecret, SocialHelper.m_BaseURL, DebugManager.isDebugMode, pluginObj);
			}
			break;
		}
	}
  
	// cytarex authenticate
	public static void Authenticate()
	{
		SafeCall("authenticate");
	}

	// share post to FB
	public static void SharePost(string _text, System.Action _success, System.Action _failure)
	{    
		// set success callback
		GameConnectEventListener.m_SuccessCallback = _success;
		// set failure callback
		GameConnectEventListener.m_FailureCallback = _failure;
		
		// Callbacks are set before the call because the result arrives asynchronously through the
		// listener. A second request started before this one finishes would overwrite them.
		SafeCall("sharePost", _text);
	}

	// request register
	public static void RequestRegister(string _email, System.Action _success, System.Action _failure)
	{
		// set success callback
		GameConnectEventListener.m_SuccessCallback = _success;
		// set failure callback
		GameConnectEventListener.m_FailureCallback = _failure;

		// The result comes back through OnRequestRegisterSuccess or OnRequestRegisterFailure,
		// which call the stored callbacks.
		SafeCall("requestRegister", _email);
	}

	// verify register
	public static void VerifyRegister(string _email, string _code, System.Action _success, System.Action _failure)
	{
		// set success callback
		GameConnectEventListener.m_SuccessCallback = _success;
		// set failure callback
		GameConnectEventListener.m_FailureCallback = _failure;

		// The code is sent with the e-mail; the server's error codes map to dialogs in
		// SetErrorWindow.
		SafeCall("verifyRegister", _email, _code);
	}

	// request restore
	public static void RequestRestore(string _email, System.Action _success, System.Action _failure)
	{
		// set success callback
		GameConnectEventListener.m_SuccessCallback = _success;
		// set failure callback
		GameConnectEventListener.m_FailureCallback = _failure;

	  	SafeCall("requestRestore", _email);
	}

	// verify restore
	public static void VerifyRestore(string _email, string _code, System.Action _success, System.Action _failure)
	{
		// set success callback
		GameConnectEventListener.m_SuccessCallback = _success;
		// set failure callback
		GameConnectEventListener.m_FailureCallback = _failure;

	  	SafeCall("verifyRestore", _email, _code);
	}
  
	// call Cytarex SDK
	public static void CallCytarexSDK()
	{
	}
}
