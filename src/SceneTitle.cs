/*
 * Runs the title screen. Awake sets the migration texts, fetches the singleton helpers, then calls
 * Initialize, which does several things: it shows the version and platform, restarts the title
 * BGM, hides the background and migration panel, closes any web view, removes the debug buttons
 * outside debug mode, and starts the scene. On a first start (empty "appStartFlag"), StartCallBack
 * shows an agreement web view, and its URL callback saves the flag and sends the loading scene.
 * Data migration is a two-step panel tracked by migrationMode. A mail address first requests a
 * restore mail, then the address and password verify the restore with the connect layer and the
 * game server. BackCallBack steps one level back through that flow.
 */
using UnityEngine;

[System.Serializable]
public class SceneTitle : SceneBase {

	// MODE:
	private enum DATAMIGRATION_MODE {
		/// <summary>
		/// PUBLISH_PASSWORD is the mail-address step and MIGRATION is the password step reached
		/// after the mail was sent.
		/// </summary>
		PUBLISH_PASSWORD,
		MIGRATION,
	}

	/// <summary>
	/// Const
	/// </summary>
	public const string TITLE_BGM			= "BGM001";


	//	GameObject.
	public GameObject UserID;
	public GameObject dataMigration;
	public GameObject publishPassword;
	public GameObject migration;
	//	UILabel
	public UILabel	idLabel			= null;
	public UILabel	m_Versions		= null;
	public UILabel	m_Platform		= null;
	public UILabel		inputMailAddress					= null;
	public UILabel		confirmMailAddress					= null;
	public UILabel		inputPassword						= null;
	public UILabel		titlePassLabel1						= null;
	public UILabel		titlePassLabel2						= null;
	public UILabel		titleMigrationLabel					= null;

	public GameObject m_DebugNewsButton	= null;
	public GameObject m_DebugConnectButton	= null;
	/// <summary>
	/// BackCallBack reads this to choose between closing the whole panel and returning to the
	/// address step.
	/// </summary>
	private DATAMIGRATION_MODE	migrationMode;
	private SocialHelper		socialHelper;
	private SystemPlayerPrefs	Prefs;


	//	Awake.
	private void Awake() {
		m_Awake();
		titlePassLabel1.text 		= "請輸入已經完成用戶註冊的電郵地址。";
		titlePassLabel2.text = "魔獸幣是無法透過跨平台移轉， \n(即:Android→iOS或iOS→Android)移轉，\n建議先使用剩餘的魔獸幣後再進行移轉。";
		titleMigrationLabel.text	= "輸入電郵地址和密碼，\n能移轉資料至其他流動裝置\n繼續進行遊戲。";
		
		// Instance establish.
		socialHelper	= SingleObject<SocialHelper>.instance;
		sceneManager	= SingleObject<SceneManager>.instance;
		Prefs			= SingleObject<SystemPlayerPrefs>.instance;
		
		//	Initialize.
		Initialize();
	}

	
	/// <summary>
	/// Instanceのバインド用
	/// </summary>
	public void Initialize() {
		// Set SceneSelfObject.
		g_SelfObject = gameObject;
		
		//	Version Text.
		m_Versions.text = string.Format("Ver.{0}", SocialHelper.m_AppVersion);
		// Platfom.
		m_Platform.text = socialHelper.m_PlatformName;

		// BGM
		SystemAudio.StopAllBgm(0.5f);
		// Any playing BGM fades out first, then the track at "Sounds/BGM/BGM001" loops.
		SystemAudio.PlayBgm("Sounds/BGM/" + SceneTitle.TITLE_BGM, 0.5f, true);

		// SceneManager Background.
		sceneManager.m_Background.gameObject.SetActiveRecursively(false);
		// The migration panel starts hidden; DataMigrationCallBack opens it.
		dataMigration.SetActiveRecursively(false);

		// WebView close.
		if(SingleObject<SocialHelper>.instance.webViewManager != null) {
			SingleObject<SocialHelper>.instance.webViewManager.Close();
		}
		// Outside debug mode both debug buttons are destroyed and their fields nulled, so
		// DebugConnectCallBack, which reads m_DebugConnectButton, is only reachable in debug mode.
		if (!DebugManager.isDebugMode){
			Destroy(m_DebugNewsButton);
			m_DebugNewsButton = null;
			Destroy(m_DebugConnectButton);
			m_DebugConnectButton = null;
		}
		// Scene Start.
		m_SceneStart();

		GameConnectInterface.CallCytarexSDK();
	}


	//	DebugNewsCallBack.
	private void DebugNewsCallBack() {
		socialHelper.m_ShowWebViewWithFullPath("http://www.news-portal.example/MonsterTakt/news/noticeapp.aspx", null, e_WebViewOption.None);
	}

	private void DebugConnectCallBack() {
		// Flips the global connect flag and writes the new state onto the button's label.
		SocialHelper.g_CheckConnect = !SocialHelper.g_CheckConnect;
		UILabel l = m_DebugConnectButton.GetComponentInChildren<UILabel>();
		l.text = SocialHelper.g_CheckConnect ? "GameConnect" : "No Connect";
	}

	//	Scene Start.
	private void m_SceneStart() {
		// Get Unique ID.
		GameConnectInterface.g_GetUIIDFunction();
		
		// Fade In.
		StartCoroutine(sceneManager.m_SetFadeAnimation(e_FadeMode.In));
		
		// The news page opens automatically only when the quest-enter flag is unset and the
		// agreement was already accepted earlier, so a first start skips it.
		if(!SingleObject<SystemPlayerPrefs>.instance.QuestEnterFlag && SingleObject<SystemPlayerPrefs>.instance.m_LoadData("appStartFlag") != string.Empty) {
			socialHelper.m_ShowWebViewWithFullPath("http://www.news-portal.example/MonsterTakt/news/noticeapp.aspx", null, e_WebViewOption.None);
		}

		//	Login ID.
		if(Prefs.m_GetViewUserId != string.Empty) {
			idLabel.text = Prefs.m_GetViewUserId;
		} else {
			UserID.SetActiveRecursively(false);
		}

		GameObject userInfo = sceneManager.m_SceneUserInfo.gameObject;

		if(userInfo.active) {
			userInfo.SetActiveRecursively(false);
		}

		// Scene Start Flag Change.
		sceneManager.isSceneInit = true;
	}


	//	Scene End.
	private void m_SceneEnd(e_Scene _Scene) {
		// Makes sure g_SelfObject refers to this object before m_SendSceneMessage runs.
		if(g_SelfObject == null) {
			g_SelfObject = gameObject;
		}
		// Send Scene.
		m_SendSceneMessage(_Scene);
	}


	//	StartCallBack.
	private void StartCallBack() {
		// Debug mode skips the agreement check and goes straight to loading.
		if (DebugManager.isDebugMode){
			m_SceneEnd(e_Scene.SceneLoading);
			return;
		}

		// An empty flag means the agreement was never accepted; pf=1 is sent on Android and pf=2
		// on iOS.
		if(SingleObject<SystemPlayerPrefs>.instance.m_LoadData("appStartFlag") == string.Empty) {
			WebviewOpenHandler handler = SceneTitle_WebviewOpenHandler;
			switch(Application.platform){
			case RuntimePlatform.Android:
				socialHelper.m_ShowWebView("webview/agreement?pf=1&select=1", handler, e_WebViewOption.None);
				break;
			case RuntimePlatform.IPhonePlayer:
				socialHelper.m_ShowWebView("webview/agreement?pf=2&select=1", handler, e_WebViewOption.None);
				break;
			default:
				// Other platforms skip the web view by feeding the accept URL straight to the
				// handler, which saves the flag and moves on.
				SceneTitle_WebviewOpenHandler(SocialHelper.g_WebRoot + "webview/true");
				break;
			}
		} else {
			m_SceneEnd(e_Scene.SceneLoading);
		}
	}

	private void SceneTitle_WebviewOpenHandler(string _url) {
		// A URL containing the accept path saves "1", so later starts skip the agreement, then
		// closes the view and sends the loading scene.
		if(_url.IndexOf(SocialHelper.g_WebRoot + "webview/true") != -1) {
			SingleObject<SystemPlayerPrefs>.instance.m_SaveData("appStartFlag", "1");
			Debug.Log("e_Scene.SceneLoading1");
			socialHelper.webViewManager.Close();
			m_SceneEnd(e_Scene.SceneLoading);
			Debug.Log("e_Scene.SceneLoading2");
		}

		// The decline path only closes the view; the flag stays empty, so the next start tap shows
		// the agreement again. URLs matching neither path do nothing.
		if(_url.IndexOf(SocialHelper.g_WebRoot + "webview/false") != -1) {
			Debug.Log("e_Scene.SceneLoading3");
			socialHelper.webViewManager.Close();
			Debug.Log("e_Scene.SceneLoading4");
		}
	}


	//	DataMigrationCallBack.
	private void DataMigrationCallBack() {
		// Opens the panel at the address step with the password subpanel hidden and the address
		// field cleared.
		migrationMode = DATAMIGRATION_MODE.PUBLISH_PASSWORD;
		dataMigration.SetActiveRecursively(true);
		migration.SetActiveRecursively(false);
		inputMailAddress.text	= string.Empty;
	}


	//	SendMailCallBack.
	private void SendMailCallBack() {
		string	address	= inputMailAddress.text;
		// Only Android and iOS can request a restore. The loading indicator stays up until one
		// callback clears it; success moves to the password step, while failure leaves the address
		// step showing.
		switch(Application.platform){
		case RuntimePlatform.Android:
		case RuntimePlatform.IPhonePlayer:
			SingleObject<SocialHelper>.instance.SetLoading(true);
			GameConnectInterface.RequestRestore(address,
				()=>{
					SingleObject<SocialHelper>.instance.SetLoading(false);
					VerifyRestore(address);
				}, () => {
					SingleObject<SocialHelper>.instance.SetLoading(false);
				}
			);
			break;
		// Other platforms only get a notice dialog.
		default:	//	Android or iOS only.
			string msg = "不支援這一款型號的流動裝置。";
			SingleObject<SceneManager>.instance.m_SetDialogWindow(string.Empty, msg, null, null, 0);
			break;
		}
	}


	private void VerifyRestore(string _address){
		// The address is copied into confirmMailAddress because GameStartCallBack reads it back
		// from there.
		migrationMode = DATAMIGRATION_MODE.MIGRATION;
		migration.SetActiveRecursively(true);
		publishPassword.SetActiveRecursively(false);
		confirmMailAddress.text = _address;
		string	msg		= "已發出郵件。\n請確認並輸入移轉密碼。";
		SingleObject<SceneManager>.instance.m_SetDialogWindow(string.Empty, msg, null, null, 0);
	}


	//	GameStartCallBack.
	private void GameStartCallBack() {
		// Reads the confirmed address rather than the input field, so it matches the address the
		// mail went to.
		string	address		= confirmMailAddress.text;
		string	password	= inputPassword.text;
		switch(Application.platform){
		case RuntimePlatform.Android:
		case RuntimePlatform.IPhonePlayer:
			SingleObject<SocialHelper>.instance.SetLoading(true);
			// Runs in two stages: the connect layer verifies the password, then the server restore
			// coroutine runs. On server success the unique key is nulled, the asset cache cleared
			// and montak_user.db under persistentDataPath deleted if present. The dialog is then
			// given this object and "StartCallBack".
			GameConnectInterface.VerifyRestore(address, password, 
				()=> { //on success
					DebugManager.G_SetDebugLog("GameConnect Restore.");
					StartCoroutine(
						SingleObject<SocialHelper>.instance.RequestRestore (
							()=> {//on Server success
								DebugManager.G_SetDebugLog("GameServer Account Restore");
								SingleObject<SocialHelper>.instance.m_UserUniqueKey = null;
								Caching.CleanCache();
								string filepath = Application.persistentDataPath + "/montak_user.db";
								if(System.IO.File.Exists(filepath)) {
									System.IO.File.Delete(filepath);
								}
								string	msg		= "已成功移轉資料。";
								SingleObject<SceneManager>.instance.m_SetDialogWindow(string.Empty, msg, gameObject, "StartCallBack", 0);
							}, 
							(int code, GameObject go, string method) => { // on Server error
								SingleObject<SocialHelper>.instance.m_SetErrorWindow(code, go, method);
								inputPassword.text = string.Empty;
								BackCallBack();
							}
						)
					);
				} , () => { // on Game connect error
					// A connect failure also clears the password and steps back to the address
					// step.
					SingleObject<SocialHelper>.instance.SetLoading(false);
					inputPassword.text = string.Empty;
					BackCallBack();
				}
			);
			
			break;
		default:	//	Android or iOS only.
			break;
		}
	}


	//	BackCallBack.
	private void BackCallBack() {
		// From PUBLISH_PASSWORD the whole panel closes; from MIGRATION the flow returns to the
		// address step.
		switch(migrationMode){
		case DATAMIGRATION_MODE.PUBLISH_PASSWORD:
			dataMigration.SetActiveRecursively(false);
			break;
		case DATAMIGRATION_MODE.MIGRATION:
			migrationMode = DATAMIGRATION_MODE.PUBLISH_PASSWORD;
			publishPassword.SetActiveRecursively(true);
			migration.SetActiveRecursively(false);
			break;
		}
	}


	//	ChacheDeleteCallBack.
	private void ChacheDeleteCallBack() {
		// Clears both the download cache and the stored prefs, then confirms with a dialog.
		DebugManager.G_SetDebugLog(name + " : GAMEDATA CLEAR");
		Caching.CleanCache();
		Prefs.m_ClearData();
		SingleObject<SceneManager>.instance.m_SetDialogWindow(string.Empty, "已清除cache file 。", null, null, 0);
	}
	void OnDestroy() {
		// Drops the inspector references when the scene object goes away.
		UserID = null;
		dataMigration = null;
		idLabel = null;
		m_Versions = null;
	}
}
