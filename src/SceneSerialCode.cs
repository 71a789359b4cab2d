/*
 * Drives the serial code screen, which has two states held in m_SerialCodeType: a list of serial
 * code entries, and an input panel for the entry picked from that list. Awake fetches the shared
 * SceneManager and SocialHelper and then builds the list view. Pressing an entry records its
 * NGUISerialCode and switches to input. Submitting sends the typed code to the server by way of
 * the entry's serial_type. The back button either returns from input to the list or leaves for the
 * menu scene.
 */
using UnityEngine;
using System.Collections.Generic;

//=========================================
// SceneSerialCodeクラス
//-----------------------------------------
// [ 概要 ]
// シリアルコードシーンクラス.
//=========================================
[System.Serializable()]
public class SceneSerialCode : SceneBase
{
	public Transform m_serial;
	public Transform m_SerialSelect;
	public Transform m_SerialInput;
	public NGUIScrollbar m_SerialSelectScrollBar;
	public NGUIScrollbar m_SerialInputScrollBar;
	public NGUISerialList m_nguiSerialList;
	public UILabel m_SerialDetail;
	public UILabel m_SerialDetail2;
	public UILabel m_commentField;
	public NGUISerialCode m_SerialCode;
	public NGUISlideAnim m_SlideAnim;
	public UISprite m_LabelFont;
	/// <summary>
	/// Which of the two panels is showing. BackCallBack branches on it, and Initialize uses its
	/// enum name as the key for the header news text.
	/// </summary>
	private e_SerialCodeType m_SerialCodeType;
	public Dictionary <string,string> m_sceneInfoDic;
	private SocialHelper socialHelper;
	public UIPanel uiPanel;

	/// <summary>
	/// With the iOS layout the panel's clip rectangle is replaced before anything else is built.
	/// Both singletons must be fetched before Initialize, which reads sceneManager at once.
	/// </summary>
	private void Awake()
	{
		if(ProjectData.g_iOSPosition == true){
			uiPanel.mClipRange = new Vector4(0f, 136f, 552.7f , 734f);
		}
		m_Awake();
		
		socialHelper = SingleObject<SocialHelper>.instance;
		sceneManager = SingleObject<SceneManager>.instance;
		Initialize();
	}
	
	//=========================================
	// 初期化
	//-----------------------------------------
	// ui関連の変数などの初期化
	//-----------------------------------------
	// [ 概要 ]
	// UI関連の変数を初期化します.
	//=========================================
	public void Initialize()
	{
		g_SelfObject = gameObject;
		
		// The scene info table is indexed by the state's enum name, so whatever e_SerialCodeType
		// name is read here must exist as a key, or the dictionary indexer throws.
		m_sceneInfoDic = sceneManager.transform.GetComponent<NGUISceneInfo>().GetSceneInfo(m_Scene);
		sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[m_SerialCodeType.ToString()];
		sceneManager.m_SceneUserInfo.Init();
		m_SceneStart();
	}

	//=========================================
	// シーン遷移処理
	//-----------------------------------------
	// シーン遷移の処理を行います
	//=========================================
	private void m_SceneStart()
	{
		m_SlideAnim.Initialize(-50f, true, 0f);
		m_SlideAnim.AnimAction = e_AnimAction.In;
		
		// Resetting the state here is what lets BackCallBack reuse this method to return from the
		// input panel to the list.
		m_SerialCodeType = e_SerialCodeType.SerialSelect;
		m_SerialSelect.gameObject.SetActiveRecursively(true);
		m_SerialInput.gameObject.SetActiveRecursively(false);
		
		m_nguiSerialList.Initialize ();
		// The scroll length is 678 with the iOS layout and 522 otherwise.
		if(ProjectData.g_iOSPosition == true){
			StartCoroutine (m_SerialSelectScrollBar.Initialize (678f));
		} else {
			StartCoroutine (m_SerialSelectScrollBar.Initialize (522f));
		}
		sceneManager.nguiSceneInfo.ChangeUIPanelSize(false);
		sceneManager.isSceneInit = true;
		m_LabelFont.spriteName = "UI17000_04";
		NGUIHelper.g_SetSpriteScale(m_LabelFont , 1.0f);
	}
	
	//=========================================
	// シーン遷移処理
	//-----------------------------------------
	// シーン遷移の処理を行います
	//-----------------------------------------
	// [ 引数 ]
	// _Scene        : シーン情報
	//=========================================
	private void m_SceneEnd(e_Scene _Scene)
	{
		m_SlideAnim.AnimAction = e_AnimAction.Out;
		
		if(null == g_SelfObject)
		{
			g_SelfObject = gameObject;
		}
		m_SendSceneMessage(_Scene);
	}

	//=========================================
	// シリアルコード取得画面コールバック
	//-----------------------------------------
	// シリアルコード取得画面のコールバック
	//-----------------------------------------
	// [ 概要 ]
	// シリアルコード取得画面の呼び出しコールバックです.
	//=========================================
	public void SerialSelectCallBack()
	{
		// The header sprite changes from the list one set in m_SceneStart to the input one.
		m_LabelFont.spriteName = "UI17000_05";
		NGUIHelper.g_SetSpriteScale(m_LabelFont , 1.0f);
		m_SerialInput.gameObject.SetActiveRecursively (true);
		NGUIHelper.g_SetButtonDelegate(gameObject , m_SerialInput.gameObject);
		// The pressed button's parent carries the NGUISerialCode of the chosen list entry.
		// m_InputSerialCallBack later reads serial_type, api_path and id from the stored
		// m_SerialCode, so it depends on this method having run first.
		Transform lSerial = SceneManager.g_ActiveButton.transform.parent;
		m_SerialCodeType = e_SerialCodeType.SerialInput;
		m_SerialCode = lSerial.GetComponent <NGUISerialCode>();
		MasterSerialCodeData.s_SerialCode lSerialCode = m_SerialCode.SerialCode;

		m_SerialDetail.text = lSerialCode.detail;
		m_SerialDetail2.text = lSerialCode.detail2;
		StartCoroutine (m_SerialInputScrollBar.Initialize(160.0f));
	}

	//=========================================
	// 戻るボタン処理
	//-----------------------------------------
	// 戻るコールバック
	//-----------------------------------------
	// [ 概要 ]
	// 戻るボタン用の処理です.
	//=========================================
	private void BackCallBack()
	{
		// In the input state, back rebuilds the list view through m_SceneStart instead of leaving
		// the scene. Only from the list does it move to the menu scene.
		switch(m_SerialCodeType)
		{
		case e_SerialCodeType.SerialSelect:
			m_SceneEnd(e_Scene.SceneMenu);
			break;
		case e_SerialCodeType.SerialInput:
			m_SceneStart();
			break;
		}
	}
	
	//=========================================
	// シリアルコード入力コールバック
	//-----------------------------------------
	// 入力処理の初期化
	//-----------------------------------------
	// [ 概要 ]
	// InputFieldに入力値がある場合に入力処理を行います.
	//=========================================
	void m_InputSerialCallBack()
	{
		// The field is HTML-encoded in place before it is read, so the encoded text is what gets
		// sent.
		m_commentField.text = SocialHelper.HtmlEncode(m_commentField.text);
		
		string lInputText = m_commentField.text;
		
		// An empty entry only shows a prompt and returns, skipping the clear at the end.
		if(lInputText == string.Empty)
		{
			sceneManager.m_SetDialogWindow(string.Empty , "請輸入序號。" , null , null , 0);
			return;
		}
		else
		{
			// serial_type 1 goes through the invite-ID request, which is given EndInviteSetID by
			// name as its completion target on this object. Every other type posts to the bonus
			// endpoint named by the entry's api_path, together with its id.
			switch(m_SerialCode.SerialCode.serial_type)
			{
			case 1:
				StartCoroutine( socialHelper.m_SendInviteSetID(gameObject , "EndInviteSetID", lInputText) );
				break;
			default:
				StartCoroutine( socialHelper.m_SetSerialsetBonus(m_SerialCode.SerialCode.api_path, m_SerialCode.SerialCode.id, lInputText) );
				break;
			}
		}
		
		m_commentField.text = string.Empty;
	}
	
	/// <summary>
	/// Reached by name from the invite request. The state is still SerialInput at that point, so
	/// BackCallBack takes the view back to the list.
	/// </summary>
	void EndInviteSetID()
	{
		BackCallBack();
	}
	
	//=========================================
	// オブジェクト削除コールバック
	//-----------------------------------------
	// オブジェクト削除処理
	//-----------------------------------------
	// [ 概要 ]
	// 各オブジェクトの削除処理です.
	//=========================================
	private void OnDestroy()
	{
		m_serial = null;
		m_SerialSelect = null;
		m_SerialInput = null;
		m_SerialSelectScrollBar = null;
		m_SerialInputScrollBar = null;
		m_nguiSerialList = null;
		m_SerialDetail = null;
		m_SerialDetail2 = null;
		m_commentField = null;
		m_SerialCode = null;
	}
}
