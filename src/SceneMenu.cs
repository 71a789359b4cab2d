/*
 * Controls the menu scene. Awake sets fixed label texts and calls Initialize, which fetches the
 * shared singletons, hides the back button and the registration panel, loads per-scene info texts
 * and slides the menu in. Each button handler stores a choice in e_MenuType and calls
 * MenuSelecter. That choice either opens a web page and falls back to TOP, leaves the scene, or
 * shows a sub-panel (profile, option, credit, registration). BackCallBack reads the same
 * e_MenuType to undo whichever panel is open. Registration runs in two steps tracked by
 * e_registration: first an email is sent, then a received code is verified.
 */
using UnityEngine;
using System.Collections.Generic;

// TOP, PROFILE, OPTION and REGISTRARION are keys of SceneInfoList.g_SceneMenu.
public enum E_MENUTYPE
{
	/// <summary>
	/// Initialize, MenuSelecter and BackCallBack pass a member's ToString() name to m_sceneInfoDic
	/// as a key, so renaming TOP, PROFILE, OPTION or REGISTRARION changes which text is looked up.
	/// </summary>
	TOP, PROFILE, OPTION, REGISTRARION, ACHIEVEMENT, COSTUME, CREDIT, FRIEND, HELP, LIBRARY, MAILBOX, NEWS, SERIALCODE, SUPPORT,
}

[System.Serializable]
public class SceneMenu : SceneBase
{
	/// <summary>
	/// Holds the panel that is open now. BackCallBack switches on it, so it must be set before a
	/// panel opens and reset to TOP when the panel closes.
	/// </summary>
	public E_MENUTYPE e_MenuType;

	//Transform
	public Transform m_OverLayerEvent;
	public Transform m_ObjectLayerEvent;
	public Transform m_UIEvent;
	public Transform m_BackButton;
	public Transform m_registration;
	//NGUI
	public NGUIUserProfile			m_profile;
	/// <summary>
	/// Initialize sets both slide animations to a -50 offset; m_SceneStart plays them In and
	/// m_SceneEnd plays them Out.
	/// </summary>
	public NGUISlideAnim			m_SceneButtonSlideAnim;
	public NGUISlideAnim			m_LabelSlideAnim;
	public UISprite					m_SceneLabel;

	/// <summary>
	/// The same input label holds the email address during the SEND_MAIL step and the received
	/// passcode during the RECEIVE_PASS step.
	/// </summary>
	public UILabel					m_InputComment;
	public UILabel					m_UserID;
	public UILabel					m_userPassCode;

	/// <summary>
	/// m_CreateProfile points this at the profile object while the profile is open; BackCallBack
	/// points it back at this scene.
	/// </summary>
	public UIButtonMessage m_backButtonMessage;

	//Prafab
	public Transform m_credit;
	public NGUIOption m_Option;

	//object
	public UISprite registrationText;
	public UISprite mailaddressSprite;


	/// <summary>
	/// Filled once in Initialize. Indexing it with a key it lacks throws KeyNotFoundException.
	/// </summary>
	Dictionary<string , string> m_sceneInfoDic;
	UserData userData;
	SocialHelper	socialHelper;
	ScrollCamera	scrollCamera;

	//ラベル
	public UILabel userIDLabel;
	public UILabel codeLabel;
	public UILabel explanationLabel;
	public UILabel privacyLabel;
	public UILabel agreementLabel;
	/// <summary>
	/// The HTML-encoded address from the first registration step. It is kept so that the second
	/// step sends the same address with the passcode.
	/// </summary>
	string	m_RegistrationAddress ;

	//ラベル画像
	string topLabel = "UI17000_00";
	string profileLabel = "UI17000_01";
	string optionLabel = "UI17000_03";
	string registrationLabel = "UI17000_07";

	enum E_REGISTRATION
	{
		SEND_MAIL ,
		RECEIVE_PASS ,
	};

	/// <summary>
	/// Starts at SEND_MAIL, the enum's default value. VerifyRegister sets it to RECEIVE_PASS, and
	/// backing out of registration sets it to SEND_MAIL again.
	/// </summary>
	E_REGISTRATION e_registration;

	public SceneMenu()
	{
		// NOP
	}

	/// <summary>
	/// Runs the base m_Awake first, then sets the registration labels in code, then Initialize.
	/// </summary>
	void Awake()
	{

		m_Awake();

		userIDLabel.text = "用戶ID   ：";
		codeLabel.text	 = "認證密碼：";
		explanationLabel.text = "請輸入你的電郵地址，\n並根據郵件內指示，\n輸入註冊密碼進行用戶註冊。";
		privacyLabel.text = "個人資料（私隱）條例";
		agreementLabel.text = "移轉教學";
		Initialize();
	}

	/// <summary>
	/// Loads the credit prefab the first time, parents it under m_UIEvent at z -20 and keeps it in
	/// m_credit; on later calls it re-enables the kept one. In both cases the credit's buttons are
	/// wired to this scene object through NGUIHelper. m_SceneEnd and BackCallBack destroy it and
	/// null the field.
	/// </summary>
	void m_CreateCredit()
	{
		if( m_credit == null )
		{
			GameObject new_credit = Instantiate( Resources.Load("Prefab/Menu/Credit") ) as GameObject;
			Transform trans = new_credit.transform;

			trans.parent = m_UIEvent;
			trans.localScale = Vector3.one;
			trans.localPosition = new Vector3( 0.0f , 0.0f , -20.0f );

			m_credit = trans;
		}
		else
		{
			m_credit.gameObject.SetActiveRecursively(true);
		}
		NGUIHelper.g_SetButtonDelegate( base.gameObject , m_credit.gameObject , true );
	}

	/// <summary>
	/// Same lazy create-or-reenable pattern as the credit, placed under m_ObjectLayerEvent at z
	/// -150. Initialize is called on every open. If the prefab has no "close" child, Find returns
	/// null and the next access throws.
	/// </summary>
	void m_CreateOption()
	{
		if( m_Option == null )
		{
			GameObject new_Option = Instantiate( Resources.Load("Prefab/Menu/Option") ) as GameObject;
			Transform new_trans = new_Option.transform;
			new_trans.parent = m_ObjectLayerEvent;
			new_trans.localScale = Vector3.one;
			new_trans.localPosition = new Vector3( 0.0f , 0.0f , -150.0f);
			m_Option = new_trans.GetComponent<NGUIOption>();
		}
		else
		{
			m_Option.gameObject.SetActiveRecursively(true);
		}

		m_Option.Initialize();
		NGUIHelper.g_SetButtonDelegate( base.gameObject , m_Option.transform.Find("close").gameObject , true);
	}

	/// <summary>
	/// Creates the profile under m_ObjectLayerEvent at y -37 only when none exists; there is no
	/// re-enable branch. Retargeting the back button message makes the profile receive the back
	/// press.
	/// </summary>
	void m_CreateProfile()
	{
		if( m_profile == null )
		{
			GameObject new_profile = Instantiate( Resources.Load("Prefab/Menu/Profile") ) as GameObject;
			Transform new_trans = new_profile.transform;
			new_trans.parent = m_ObjectLayerEvent;
			new_trans.localScale = Vector3.one;
			new_trans.localPosition = new Vector3( 0.0f , -37.0f , -150.0f);

			m_profile = new_trans.GetComponent<NGUIUserProfile>();
		}
		m_backButtonMessage.target = m_profile.gameObject;
		m_profile.Initialize( base.gameObject );
	}
	
	// 初期化

	public void Initialize()
	{
		// Resets to TOP and registers this object as the static g_SelfObject before any scene
		// messages are sent.
		e_MenuType = E_MENUTYPE.TOP;
		SceneBase.g_SelfObject = base.gameObject;
		userData = SingleObject<UserData>.instance;
		sceneManager = SingleObject<SceneManager>.instance;
		socialHelper = SingleObject<SocialHelper>.instance;
		scrollCamera = SingleObject<ScrollCamera>.instance;

		m_BackButton.gameObject.SetActiveRecursively(false);
		m_registration.gameObject.SetActiveRecursively(false);
		m_LabelSlideAnim.Initialize( -50.0f , true , 0.0f);
		m_SceneButtonSlideAnim.Initialize( -50.0f , true , 0.0f );
		// Loads the info texts for m_Scene; the TOP entry is shown at once in the news line.
		m_sceneInfoDic = sceneManager.transform.GetComponent<NGUISceneInfo>().GetSceneInfo( m_Scene );
		sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[ e_MenuType.ToString() ];
		sceneManager.m_SceneUserInfo.Init();
		// true is passed for the top menu, while the sub-panels in MenuSelecter pass false.
		sceneManager.nguiSceneInfo.ChangeUIPanelSize( true );
		sceneManager.m_DisableMonsterDetailInfo();

		m_SceneStart();
	}
	
	//シーン開始処理
	private void m_SceneStart()
	{
		m_LabelSlideAnim.AnimAction = e_AnimAction.In;
		m_SceneButtonSlideAnim.AnimAction = e_AnimAction.In;
		// The scene is marked initialized only after the slide-in has been started.
		sceneManager.isSceneInit = true;
	}
	
	/// <summary>
	/// Restores g_SelfObject if it was cleared, slides the menu out, destroys any open credit, and
	/// only then sends the scene change through m_SendSceneMessage.
	/// </summary>
	private void m_SceneEnd( e_Scene _Scene )
	{
		if( SceneBase.g_SelfObject == null ){
			SceneBase.g_SelfObject = base.gameObject;
		}
		m_LabelSlideAnim.AnimAction = e_AnimAction.Out;
		m_SceneButtonSlideAnim.AnimAction = e_AnimAction.Out;


		if( m_credit != null )
		{
			Destroy( m_credit.gameObject );
			m_credit = null;
		}
		
		m_SendSceneMessage( _Scene );
	}

	//ラベルを変更する処理
	void SceneLabelChange()
	{
		// Only TOP, PROFILE, OPTION and REGISTRARION have a header sprite; other types keep the
		// current one.
		switch( e_MenuType )
		{
		case E_MENUTYPE.TOP:
			m_SceneLabel.spriteName = topLabel;
			break;
		case E_MENUTYPE.PROFILE:
			m_SceneLabel.spriteName = profileLabel;
			break;
		case E_MENUTYPE.OPTION:
			m_SceneLabel.spriteName = optionLabel;
			break;
		case E_MENUTYPE.REGISTRARION:
			m_SceneLabel.spriteName = registrationLabel;
			break;
		default:
			break;
		}

		// Scales the label to the sprite's outer width and height so it is drawn at its atlas
		// pixel size.
		m_SceneLabel.transform.localScale = new Vector3( m_SceneLabel.sprite.outer.width , m_SceneLabel.sprite.outer.height , 1.0f );

	}

	void NewsCallBack()
	{
		e_MenuType = E_MENUTYPE.NEWS;
		MenuSelecter();
	}
	
	void ProfileCallBack()
	{
		e_MenuType = E_MENUTYPE.PROFILE;
		MenuSelecter();
	}

	void FriendCallBack()
	{
		e_MenuType = E_MENUTYPE.FRIEND;
		MenuSelecter();
	}
	
	void CostumeCallBack()
	{
		e_MenuType = E_MENUTYPE.COSTUME;
		MenuSelecter();
	}
	
	void MailBoxCallBack()
	{
		e_MenuType = E_MENUTYPE.MAILBOX;
		MenuSelecter();
	}
	
	void LibraryCallBack()
	{
		e_MenuType = E_MENUTYPE.LIBRARY;
		MenuSelecter();
	}
	
	/// <summary>
	/// Unlike the other handlers, this leaves the scene directly; the ACHIEVEMENT case in
	/// MenuSelecter does nothing.
	/// </summary>
	void AchieveCallBack()
	{
		m_SceneEnd( e_Scene.SceneAchievement );
	}
	
	void OptionCallBack()
	{
		e_MenuType = E_MENUTYPE.OPTION;
		MenuSelecter();
	}
	
	void CreditCallBack()
	{
		e_MenuType = E_MENUTYPE.CREDIT;
		MenuSelecter();
	}
	
	void SerialCallBack()
	{
		e_MenuType = E_MENUTYPE.SERIALCODE;
		MenuSelecter();
	}

	void HelpCallBack()
	{
		e_MenuType = E_MENUTYPE.HELP;
		MenuSelecter();
	}
	
	void SupportCallBack()
	{
		e_MenuType = E_MENUTYPE.SUPPORT;
		MenuSelecter();
	}

	void RegistrationCallBack()
	{
		e_MenuType = E_MENUTYPE.REGISTRARION;
		MenuSelecter();
	}

	//e_MenuTypeを条件に各シーンへ移動する
	void MenuSelecter()
	{
		// Dispatches on e_MenuType. Cases that open no panel reset e_MenuType to TOP, so a later
		// back press takes the default path.
		switch( e_MenuType )
		{
		case E_MENUTYPE.NEWS:
			socialHelper.m_ShowWebViewWithFullPath("http://www.publisher.example/MonsterTakt/news/noticeapp.aspx" , null , e_WebViewOption.None );
			e_MenuType = E_MENUTYPE.TOP;
			break;
		case E_MENUTYPE.PROFILE:
			m_CreateProfile();
			m_SceneButtonSlideAnim.gameObject.SetActiveRecursively(false);
			m_BackButton.gameObject.SetActiveRecursively(true);
			// The PROFILE key must exist in m_sceneInfoDic, or this throws.
			sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[ e_MenuType.ToString() ];
			sceneManager.m_SceneUserInfo.Init();
			sceneManager.nguiSceneInfo.ChangeUIPanelSize( false );
			SceneLabelChange();
			break;
		case E_MENUTYPE.FRIEND:
			m_SceneEnd( e_Scene.SceneFriend );
			break;
		case E_MENUTYPE.COSTUME:
			m_SceneEnd( e_Scene.SceneCostume );
			break;
		case E_MENUTYPE.MAILBOX:
			// Sends the scene message without m_SceneEnd, so there is no slide-out and an open
			// credit is not destroyed.
			m_SendSceneMessage( e_Scene.SceneMailBox );
			break;
		case E_MENUTYPE.LIBRARY:
			m_SceneEnd( e_Scene.SceneMonsterBook );
			break;
		case E_MENUTYPE.ACHIEVEMENT:
			break;
		case E_MENUTYPE.OPTION:
			m_CreateOption();
			m_SceneButtonSlideAnim.gameObject.SetActiveRecursively(false);
			m_BackButton.gameObject.SetActiveRecursively(true);

			SceneLabelChange();
			sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[ e_MenuType.ToString() ];
			sceneManager.m_SceneUserInfo.Init();
			sceneManager.nguiSceneInfo.ChangeUIPanelSize( false );
			break;
		// Hides the menu buttons, the back button, the user info and the background, and slides
		// the label out, so the credit fills the screen. Its own wired buttons lead back.
		case E_MENUTYPE.CREDIT:
			m_SceneButtonSlideAnim.gameObject.SetActiveRecursively(false);
			m_BackButton.gameObject.SetActiveRecursively(false);
			sceneManager.m_SceneUserInfo.gameObject.SetActiveRecursively(false);
			sceneManager.m_Background.gameObject.SetActiveRecursively(false);
			m_LabelSlideAnim.AnimAction = e_AnimAction.Out;
			m_CreateCredit();
			break;
		case E_MENUTYPE.SERIALCODE:
			m_SceneEnd( e_Scene.SceneSerialCode );
			break;
		case E_MENUTYPE.HELP:
			// Adds pf=1 on iOS and pf=2 on Android; on any other platform no page opens, but the
			// state still returns to TOP.
			switch( Application.platform )
			{
			case RuntimePlatform.IPhonePlayer:
				socialHelper.m_ShowWebView("webview/help?pf=1" , null , e_WebViewOption.None );
				break;
			case RuntimePlatform.Android:
				socialHelper.m_ShowWebView("webview/help?pf=2" , null , e_WebViewOption.None );
				break;
			}

			e_MenuType = E_MENUTYPE.TOP;
			
			break;
		case E_MENUTYPE.REGISTRARION:
			m_BackButton.gameObject.SetActiveRecursively(true);
			m_registration.gameObject.SetActiveRecursively(true);
			m_SceneButtonSlideAnim.gameObject.SetActiveRecursively(false);
			SceneLabelChange();
			
			sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[ e_MenuType.ToString() ];
			sceneManager.m_SceneUserInfo.Init();
			
			sceneManager.nguiSceneInfo.ChangeUIPanelSize(false);

			// Shows the user ID and passcode from the social user data on the registration panel.
			m_UserID.text = socialHelper.m_SocialUserData.view_user_id.ToString();
			m_userPassCode.text = socialHelper.m_SocialUserData.passcode.ToString();
			
			break;
		case E_MENUTYPE.SUPPORT:

			Application.OpenURL("http://www.publisher.example/MonsterTakt");

			e_MenuType = E_MENUTYPE.TOP;
			
			break;
		// Reached only when e_MenuType is already TOP; it restores the menu buttons and header.
		case E_MENUTYPE.TOP:
			m_SceneButtonSlideAnim.gameObject.SetActiveRecursively(true);
			m_BackButton.gameObject.SetActiveRecursively(false);
			SceneLabelChange();
			break;

		default:
			break;
		}
	}
	
	/// <summary>
	/// Undoes the panel named by e_MenuType. PROFILE, OPTION and CREDIT destroy their instance so
	/// that the next open creates a new one. Any other state restores the buttons and the TOP text.
	/// </summary>
	void BackCallBack()
	{
		switch( e_MenuType )
		{
		case E_MENUTYPE.PROFILE:
			e_MenuType = E_MENUTYPE.TOP;
			// A null check keeps a second back press, or a press with no profile made, from
			// throwing.
			if( m_profile != null )
			{
				Destroy(  m_profile.gameObject );
				m_profile = null;
			}
			m_SceneButtonSlideAnim.gameObject.SetActiveRecursively(true);
			m_BackButton.gameObject.SetActiveRecursively(false);

			//Prafabの場合はScene側に向く
			m_backButtonMessage.target = base.gameObject;
			SceneLabelChange();
			sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[ e_MenuType.ToString() ];
			sceneManager.m_SceneUserInfo.Init();
			sceneManager.nguiSceneInfo.ChangeUIPanelSize( true );
			break;
		case E_MENUTYPE.OPTION:
			if( m_Option != null )
			{
				Destroy( m_Option.gameObject );
				m_Option = null;
			}

			m_SceneButtonSlideAnim.gameObject.SetActiveRecursively(true);
			m_BackButton.gameObject.SetActiveRecursively(false);
			e_MenuType = E_MENUTYPE.TOP;
			SceneLabelChange();

			sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[ e_MenuType.ToString() ];
			sceneManager.m_SceneUserInfo.Init();
			sceneManager.nguiSceneInfo.ChangeUIPanelSize( true );
			break;
		// Resets the two-step flow to SEND_MAIL and restores the first-step sprites, each scaled
		// to its inner size. The registration-complete dialog also calls this path through
		// BackCallBack.
		case E_MENUTYPE.REGISTRARION:
			e_MenuType = E_MENUTYPE.TOP;
			SceneLabelChange();
			e_registration = E_REGISTRATION.SEND_MAIL;
			m_registration.gameObject.SetActiveRecursively(false);
			m_BackButton.gameObject.SetActiveRecursively(false);
			m_SceneButtonSlideAnim.gameObject.SetActiveRecursively(true);
			sceneManager.nguiSceneInfo.ChangeUIPanelSize( true );
			//画像変更
			registrationText.spriteName = "UI00000_29";	
			mailaddressSprite.spriteName = "UI28000_05"; 
			registrationText.transform.localScale = new Vector3(registrationText.sprite.inner.width
			                                                    , registrationText.sprite.inner.height ,1.0f);
			mailaddressSprite.transform.localScale = new Vector3(mailaddressSprite.sprite.inner.width
			                                                     , mailaddressSprite.sprite.inner.height ,1.0f);
			
			sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[ e_MenuType.ToString() ];
			sceneManager.m_SceneUserInfo.Init();	
			break;
		// Restores everything the CREDIT case hid and slides the label back in.
		case E_MENUTYPE.CREDIT:
			if( m_credit != null )
			{
				Destroy( m_credit.gameObject );
				m_credit = null;
			}
			e_MenuType = E_MENUTYPE.TOP;
			m_SceneButtonSlideAnim.gameObject.SetActiveRecursively(true);
			sceneManager.m_SceneUserInfo.gameObject.SetActiveRecursively(true);
			sceneManager.m_SceneUserInfo.Init();
			sceneManager.m_Background.gameObject.SetActiveRecursively(true);
			m_LabelSlideAnim.AnimAction = e_AnimAction.In;
			break;

		default:
			m_SceneButtonSlideAnim.gameObject.SetActiveRecursively(true);
			m_BackButton.gameObject.SetActiveRecursively(false);
			e_MenuType = E_MENUTYPE.TOP;

			sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[ e_MenuType.ToString() ];
			sceneManager.m_SceneUserInfo.Init();

			break;
		}
	}

	/// <summary>
	/// Handles the registration button for whichever step e_registration names.
	/// </summary>
	void MailEntryCallBack()
	{
		switch( e_registration )
		{
		case E_REGISTRATION.SEND_MAIL :
			// The input is HTML-encoded in place before it is stored, so the confirmation dialog
			// and the request both use the encoded text.
			m_InputComment.text = SocialHelper.HtmlEncode(m_InputComment.text);
			m_RegistrationAddress = m_InputComment.text;

			// An empty address shows an error dialog and stops here, so no request is made.
			if( m_RegistrationAddress.Length < 1 )
			{
				sceneManager.m_SetDialogWindow( "用戶註冊" , "請輸入電郵地址。" , null , null , 0 );
				return;
			}

			// The confirmation text spans several lines, so the dialog text is pivoted left.
			sceneManager.m_DialogWindow.m_text.pivot = UIWidget.Pivot.Left;
			string comment = string.Format("■ID\n{0}\n■電郵地址\n{1}\n要傳送以上內容嗎？" , socialHelper.m_SocialUserData.view_user_id , m_RegistrationAddress);
			// When the dialog is confirmed, it sends MailEntryExecute to this object.
			sceneManager.m_SetDialogWindow("確認郵件內容" , comment , base.gameObject ,"MailEntryExecute" , 2);

			break;

		case E_REGISTRATION.RECEIVE_PASS :

			SingleObject<SocialHelper>.instance.SetLoading( true );
			// Sends the stored address and the typed passcode. On success a dialog sends
			// BackCallBack, which closes the registration panel. On failure the input is cleared
			// so the code can be typed again.
			GameConnectInterface.VerifyRegister
			(
				m_RegistrationAddress , 
				m_InputComment.text ,
				()=>
				{
					SingleObject<SocialHelper>.instance.SetLoading( false );
					SingleObject<SceneManager>.instance.m_SetDialogWindow( string.Empty , "用戶註冊完成" , base.gameObject , "BackCallBack" , 0);
				},
				()=>
				{
					SingleObject<SocialHelper>.instance.SetLoading( false );
					m_InputComment.text = string.Empty;
				}
			);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Sends the registration request only on Android or iOS; on success it calls the local
	/// VerifyRegister to move to the code step.
	/// </summary>
	void MailEntryExecute()
	{
		switch( Application.platform )
		{
		case RuntimePlatform.Android:
		case RuntimePlatform.IPhonePlayer:
			SingleObject<SocialHelper>.instance.SetLoading( true );
			GameConnectInterface.RequestRegister
			( 
				m_RegistrationAddress , 
				()=>
				{
					SingleObject<SocialHelper>.instance.SetLoading( false );
					VerifyRegister();
				},
				()=>
				{
					SingleObject<SocialHelper>.instance.SetLoading( false );
				}
			);
			break;
		// Other platforms log an error and show an unsupported-device dialog without sending a
		// request.
		default:
			Debug.LogError("disable platform");
			SingleObject<SceneManager>.instance.m_SetDialogWindow( string.Empty , "不支援這一款型號的流動裝置。" , null , null , 0);
			break;
		}
	}

	/// <summary>
	/// Swaps the panel sprites to their code-entry versions, switches the state to RECEIVE_PASS,
	/// and clears the input so the same field now takes the passcode.
	/// </summary>
	void VerifyRegister()
	{
		//画像変更
		registrationText.spriteName = "UI00000_25";	
		mailaddressSprite.spriteName = "UI90006_02"; 
		registrationText.transform.localScale = new Vector3(registrationText.sprite.inner.width
		                                                    , registrationText.sprite.inner.height ,1.0f);
		mailaddressSprite.transform.localScale = new Vector3(mailaddressSprite.sprite.inner.width
		                                                     , mailaddressSprite.sprite.inner.height ,1.0f);

		e_registration = E_REGISTRATION.RECEIVE_PASS;

		m_InputComment.text = string.Empty;

		SingleObject<SceneManager>.instance.m_SetDialogWindow( string.Empty , "已發出郵件。\n請確認郵件內容，輸入註冊密碼。" , null , null , 0 );
	}

	/// <summary>
	/// Opens the agreement page with a handler that watches each URL the web view loads.
	/// </summary>
	void AgreementCallBack()
	{
		WebviewOpenHandler webviewOpenHandler = new WebviewOpenHandler( this.SceneMenu_WebviewOpenHandler );
		                                                              
		socialHelper.m_ShowWebView("webview/helpEtc",webviewOpenHandler , e_WebViewOption.None);
	}

	void SceneMenu_WebviewOpenHandler (string _url)
	{
		// A URL containing the web root plus "webview/true" or "webview/false" closes the web
		// view. The two checks share one action, so either answer just dismisses the page.
		if(_url.IndexOf( SocialHelper.g_WebRoot + "webview/true" ) != -1)
		{
			socialHelper.webViewManager.Close();
		}
		if(-1!=_url.IndexOf(SocialHelper.g_WebRoot + "webview/false"))
		{
			socialHelper.webViewManager.Close();
		}
	}
	
	void PrivacyPolicyCallBack()
	{
		socialHelper.m_ShowWebView("webview/policy" , null , e_WebViewOption.None);
	}
	
	/// <summary>
	/// Drops the held references to scene objects and singletons when this object is destroyed.
	/// </summary>
	void OnDestroy()
	{
		m_OverLayerEvent   = null;
		m_UIEvent          = null;
		m_BackButton	   = null;
		m_OverLayerEvent   = null;
		m_Option   = null;
		
		m_profile = null;
		m_registration = null;
		m_SceneButtonSlideAnim = null;
		m_LabelSlideAnim =null;
		m_credit =null;
		userData =null;
		socialHelper =null;
		scrollCamera =null;
		m_UserID =null;
	}
}
