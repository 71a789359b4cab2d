using UnityEngine;

/// <summary>
/// The Android plugin reports results by sending messages to this object by method name, so the
/// handler names must stay as they are.
/// </summary>
[System.Serializable]
public class GameConnectEventListener : MonoBehaviour {

	// delegate
	public delegate void GameConnectCompleteHandler(string _response = null);

	// success callback
	public static System.Action m_SuccessCallback = null;
	// failure callback
	public static System.Action m_FailureCallback = null;

	// on success event
	public static event GameConnectCompleteHandler onLoginSuccess;
	// on failure event
	public static event GameConnectCompleteHandler onLoginFailure;

	void Awake()
	{
		// Kept across scene loads so that callbacks arriving after a scene change still find a
		// receiver.
		DontDestroyOnLoad(gameObject);
	}

	// on post shared via FB
	void OnSharePosted()
	{
		// call success callback
		m_SuccessCallback();
	}

	// on post fail to get shared via FB
	void OnNotSharePost()
	{
		// call failure callback;
		m_FailureCallback();
	}

	void OnEnable()
	{
		// if social helper isn't ready
		if(!SingleObject<SocialHelper>.isInstance())
			return;

		// add listener to social helper
		onLoginSuccess	+= SingleObject<SocialHelper>.instance.GC_LoginSuccess;
		// The subscription happens only if SocialHelper already exists at enable time; if it is
		// created later, it is never attached.
		onLoginFailure	+= SingleObject<SocialHelper>.instance.GC_LoginFailure;
	}

	void OnDisable()
	{
		// if social helper isn't ready
		if(!SingleObject<SocialHelper>.isInstance())
			return;

		// remove listener from social helper
		onLoginSuccess	-= SingleObject<SocialHelper>.instance.GC_LoginSuccess;
		// Removes the same handlers that OnEnable added, so that re-enabling does not subscribe
		// twice.
		onLoginFailure	-= SingleObject<SocialHelper>.instance.GC_LoginFailure;
	}

	// platform supported
	void OnSupported(string _response)
	{
		// Goes to SocialHelper directly if no handler is subscribed, which happens when SocialHelper
		// did not exist when this object was enabled.
		if(onLoginSuccess != null)
			onLoginSuccess(_response);
		else if(SingleObject<SocialHelper>.isInstance())
			SingleObject<SocialHelper>.instance.GC_LoginSuccess(_response);
	}
	// platform not supported
	void OnNotSupported(string _response)
	{
		DebugManager.G_SetDebugError(_response);
		if(onLoginFailure != null)
			onLoginFailure();
		else if(SingleObject<SocialHelper>.isInstance())
			SingleObject<SocialHelper>.instance.GC_LoginFailure();
	}

	// on register request succeeded
	void OnRequestRegisterSuccess()
	{
		// call success callback
		m_SuccessCallback();
	}

	// on register request failed
	void OnRequestRegisterFailure(string _errCode)
	{
		// show error window
		SetErrorWindow(_errCode);
    
		// call failure callback;
		m_FailureCallback();
	}

	// on register verification succeeded
	void OnVerifyRegisterSuccess()
	{
		// call success callback
		m_SuccessCallback();
	}

	// on register verification failed
	void OnVerifyRegisterFailure(string _errCode)
	{
		// show error window
		SetErrorWindow(_errCode);
    
		// call failure callback;
		m_FailureCallback();
	}

	// on restore request succeeded
	void OnRequestRestoreSuccess()
	{
		// call success callback
		m_SuccessCallback();
	}

	// on restore request failed
	void OnRequestRestoreFailure(string _errCode)
	{
		// show error window
		SetErrorWindow(_errCode);
    
		// call failure callback;
		m_FailureCallback();
	}
  
	// on restore verification succeeded
	void OnVerifyRestoreSuccess()
	{
		// call success callback
		m_SuccessCallback();
	}

	// on restore verification failed
	void OnVerifyRestoreFailure(string _errCode)
	{
		// show error window
		SetErrorWindow(_errCode);
    
		// call failure callback;
		m_FailureCallback();
	}
	
	// on restore via Cytarex succeeded
	void OnCytarexRestoreSuccess()
	{
		// call success callback
		m_SuccessCallback();
	}

	// on restore via Cytarex failed
	void OnCytarexRestoreFailure(string _errCode)
	{
		// show error window
		SetErrorWindow(_errCode);
    
		// call failure callback;
		m_FailureCallback();
	}

	// show error dialog for the given error code
	void SetErrorWindow(string _errCode)
	{
		// Every failure uses the same title; only the body text depends on the code.
		string _title = "無法連線";
  
		string _content = string.Empty;
		int _intCode = 0;
    
		// A missing or non-numeric code leaves 0, which falls through to the generic message.
		int.TryParse(_errCode, out _intCode);
    
		// 14, 19: the email address has already been registered
		// 15: serial number expired
		// 16: email address hasn't been registered
		// 17: serial number error
    
		switch(_intCode)
		{
		// Codes 14 and 19 both mean the address is already registered.
		case 14:
		case 19:	_content = "指定的電郵地址已被註冊。";
			break;
		case 15:	_content = "序號已過期。";
			break;
		case 16:	_content = "指定的電郵地址並未註冊。";
			break;
		case 17:	_content = "序號錯誤。";
			break;
		default:	_content = "出現錯誤";
					// Unknown codes are logged so that new server codes can be spotted.
					DebugManager.G_SetDebugWarning("Error code: " + _intCode);				
			break;
		}

		// show dialogue with the error message
		SingleObject<SceneManager>.instance.m_SetDialogWindow(_title, _content);		
	}
}
