/*
 * Runs the shop scene, whose three tabs show coin purchase buttons, box and friend-limit
 * expansions, and action or stamina recovery, plus a window with the player's coin breakdown.
 * Awake sets the fixed label texts and platform tweaks. Initialize then builds the purchase list
 * from MasterShopData, selects the Buy tab and starts a delayed slide-in, which may switch to a
 * tab requested through sceneManager.m_SceneTabType. Expansion and recovery take two steps: a
 * button stores its choice in e_ShopButton and opens a dialog naming ExpantionSelecter or
 * RecoverySelecter as the callback, and that method sends the server request. e_shopEvent tracks
 * the shown tab and picks the header news text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Buy, Expansion and Recovery are keys of SceneInfoList.g_SceneShop.
public enum E_ShopEvent { Buy, Expansion, Recovery, BeastCoin }

//=========================================
// SceneShopクラス
//-----------------------------------------
// [ 概要 ]
// ショップシーンクラス.
//=========================================
[System.Serializable()]
public class SceneShop : SceneBase
{
	/// <summary>
	/// The tab currently shown, or BeastCoin while the coin detail window is up.
	/// </summary>
	public E_ShopEvent e_shopEvent = E_ShopEvent.Buy;
	/// <summary>
	/// The expansion or recovery button pressed last. ShopButtonCallBack sets it and it is read
	/// after the dialog callback fires, so it must keep its value until then.
	/// </summary>
	public E_ShopButton e_ShopButton = E_ShopButton.None;
	/// <summary>
	/// The tab event saved when the coin window opens, put back by BeastCoinCloseCallback.
	/// </summary>
	public E_ShopEvent e_cacheShopEvent;
	
	public Transform m_objectContents;
	public Transform m_beastCoinWindow;
	public NGUIScrollbar m_buyButtonScrollBar;
	public NGUISlideAnim m_sceneLabel;
	public NGUISlideAnim m_buyButtons;
	public NGUISlideAnim m_expansionButtons;
	public NGUISlideAnim m_recoveryButtons;
	
	public NGUIListTab m_buyTabButton;
	public NGUIListTab m_expansionTabButton;
	public NGUIListTab m_recoveryTabButton;
	
	public UILabel m_totalCoinLabel;
	public UILabel m_boughtCoinLabel;
	public UILabel m_otherCoinLabel;

	public UILabel m_totalCoin;
	public UILabel m_boughtCoin;
	public UILabel m_otherCoin;
	public UILabel m_repareCoin;
	public UILabel m_repareText;

	public UILabel addMonsterBox;
	public UILabel addItemBox;
	public UILabel addFriendBox;
	public UILabel apRecovery;
	public UILabel staminaRecovery;
	public List <UILabel> regulations;
	public List <UILabel> viewSettlement;
	public List <UILabel> confirmCoin;

	public Dictionary <string , string> m_sceneInfoDic;
	
	private UserData userData;
	private SocialHelper socialHelper;
	/// <summary>
	/// Every label in this list shows ProjectData.multipurposeCoinNum, the coin cost also quoted in
	/// the expansion and recovery dialogs.
	/// </summary>
	public List <UILabel> multipurposeNumLabel;
	public UIPanel uiPanel;
	public GameObject repareButton;
	public Transform repareText;

	private void Awake()
	{
		for(int i = 0; i < multipurposeNumLabel.Count; i ++){
			multipurposeNumLabel [i].text = ProjectData.multipurposeCoinNum.ToString ();
		}

		if(ProjectData.g_iOSPosition == true){
			uiPanel.mClipRange = new Vector4(0f, -292f, 592f , 680f);
		}
		// On iPhone the restore button is destroyed and its description text is moved to (0, 38,
		// -30).
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			Destroy (repareButton);
			repareText.localPosition = new Vector3 (0f , 38f , -30f);
		}
		// m_Awake runs before the singletons are fetched. Initialize, which needs sceneManager,
		// comes last.
		m_Awake();
		userData = SingleObject<UserData>.instance;
		sceneManager = SingleObject<SceneManager>.instance;
		socialHelper = SingleObject<SocialHelper>.instance;

		m_totalCoin.text = "魔獸幣總和";
		m_boughtCoin.text = "魔獸幣（購入）";
		m_otherCoin.text = "魔獸幣（其他）";
		m_repareCoin.text = "恢復魔獸幣";
		m_repareText.text = "可查看現在持有的魔獸幣詳情。";
		addMonsterBox.text = "擴充魔物欄";
		addItemBox.text = "擴充素材箱";
		addFriendBox.text = "擴充好友名額";
		apRecovery.text = "回復行動力";
		staminaRecovery.text = "回復突擊點數";

		for (int i = 0; i < regulations.Count; i++) {
			regulations [i].text = "顯示商務條例";
		}
		for (int i = 0; i < viewSettlement.Count; i++) {
			viewSettlement [i].text = "顯示電子交易條例";
		}
		for (int i = 0; i < confirmCoin.Count; i++) {
			confirmCoin [i].text = "查看魔獸幣";
		}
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
		e_shopEvent = E_ShopEvent.Buy;
		e_ShopButton = E_ShopButton.None;
		g_SelfObject = gameObject;
		
		// Only the Buy group stays active at start. The other groups and the coin window stay
		// hidden until their tab or button is used.
		m_expansionButtons.gameObject.SetActiveRecursively(false);
		m_recoveryButtons.gameObject.SetActiveRecursively(false);
		m_beastCoinWindow.gameObject.SetActiveRecursively(false);
		
		m_sceneLabel.Initialize(0.0f , true , 0.0f);
		
		// The first flag is true only for the tab being shown. The collider change then turns off
		// the shown tab's collider so it cannot be pressed again. Each tab callback repeats this
		// pattern.
		m_buyTabButton.m_UpdateTab(true , true , e_formation_type.none);
		m_expansionTabButton.m_UpdateTab(false , false , e_formation_type.none);
		m_recoveryTabButton.m_UpdateTab(false , false , e_formation_type.none);
		TabButtonColiderChange(false , true , true);
		
		BoardInit();
		
		m_sceneInfoDic = sceneManager.transform.GetComponent<NGUISceneInfo>().GetSceneInfo(m_Scene);
		sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[e_shopEvent.ToString()];
		sceneManager.m_SceneUserInfo.Init();
		sceneManager.nguiSceneInfo.ChangeUIPanelSize(false);
		
		// All three groups are initialized with the false flag here, while the tab callbacks pass
		// true. The Buy group slides in later from SceneStartCoroutine.
		m_buyButtons.Initialize(0.0f , false , 0.0f);
		m_expansionButtons.Initialize(0.0f , false , 0.0f);
		m_recoveryButtons.Initialize(0.0f , false , 0.0f);
		
		StartCoroutine(m_SceneStart());
	}
	
	//=========================================
	// シーン遷移処理
	//-----------------------------------------
	// シーン遷移の処理を行います
	//=========================================
	private IEnumerator m_SceneStart()
	{
		// The label slides in 0.2 seconds after Initialize, and the button setup follows in a
		// separate coroutine.
		yield return new WaitForSeconds(0.2f);
		
		m_sceneLabel.AnimAction = e_AnimAction.In;
		
		StartCoroutine(SceneStartCoroutine());
	}
	private IEnumerator SceneStartCoroutine()
	{
		if(ProjectData.g_iOSPosition == true){
			// The scrollbar setup is awaited before any tab opens. Its length is 612 with the iOS
			// layout and 458 otherwise.
			yield return StartCoroutine( m_buyButtonScrollBar.Initialize (612.0f) );
		} else {
			yield return StartCoroutine( m_buyButtonScrollBar.Initialize (458.0f) );
		}	
		// A tab requested by the previous scene is opened here. Center and Right switch tabs and
		// then reset m_SceneTabType to Left, so a later visit starts on Buy. Center also clears
		// m_OverListType.
		switch(sceneManager.m_SceneTabType)
		{
		case e_TabType.Left:
			m_buyButtons.AnimAction = e_AnimAction.In;
			break;
		case e_TabType.Center:
			ExpansionTabCallBack();
			sceneManager.m_OverListType = e_BoxListType.None;
			sceneManager.m_SceneTabType = e_TabType.Left;
			break;
		case e_TabType.Right:
			RecoveryTabCallBack();
			sceneManager.m_SceneTabType = e_TabType.Left;
			break;
		}
		// isSceneInit becomes true only after the opening tab has been chosen.
		sceneManager.isSceneInit = true;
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
		if(null == g_SelfObject)
		{
			g_SelfObject = gameObject;
		}
		
		// Every group is told to slide out, whichever tab is showing, before the scene message is
		// sent.
		m_buyButtons.AnimAction = e_AnimAction.Out;
		m_expansionButtons.AnimAction = e_AnimAction.Out;
		m_recoveryButtons.AnimAction = e_AnimAction.Out;
		m_sceneLabel.AnimAction = e_AnimAction.Out;
		m_SendSceneMessage(_Scene);
	}
	
	/// <summary>
	/// Creates one ShopCoinButton prefab under Grid/ListItem of the Buy group for each
	/// MasterShopData entry, in list order. Each button sits 108 units below the previous one at z
	/// -80, so the first three land at y 0, -108 and -216. Each is named by its product_id and
	/// initialized with its item and this object.
	/// </summary>
	private void BoardInit()
	{
		#region Macro
		Transform lListItem;
		
		lListItem = m_buyButtons.transform.Find("Grid/ListItem");
		
		MasterShopData lMasterShop = new MasterShopData();
		List<MasterShopData.s_Shop> lShopList = lMasterShop.m_GetShopItemList();

		Vector3 lPosition;
		
		lPosition = new Vector3();
		
		float lY = 0.0f;
		
		foreach(MasterShopData.s_Shop lShopItem in lShopList)
		{
			GameObject lShopButton = Instantiate(Resources.Load("Prefab/NGUI/common/ShopCoinButton")) as GameObject;
			lShopButton.transform.parent = lListItem;
			lPosition = NGUIHelper.g_Position0;
			lPosition.z = -80.0f;
			lPosition.y = lY;
			lY -= 108.0f;
			lShopButton.transform.localPosition = lPosition;
			lShopButton.transform.localScale = NGUIHelper.g_Scale1;
			lShopButton.name = lShopItem.product_id;
			
			NGUIShopItem lNGUIShopItem = lShopButton.GetComponent<NGUIShopItem>();
			lNGUIShopItem.Initialize(lShopItem , gameObject);
		}
		#endregion
	}
	
	/// <summary>
	/// Turns every BoxCollider under this scene back on. This includes the shown tab's collider,
	/// which TabButtonColiderChange had turned off.
	/// </summary>
	public void m_SendEndCoinWindow()
	{
		foreach(BoxCollider iCollider in gameObject.GetComponentsInChildren<BoxCollider>())
		{
			iCollider.enabled = true;
		}
	}
	
	//=========================================
	// TabButtonコールバック コライダー変更
	//-----------------------------------------
	// コライダーの設定
	//-----------------------------------------
	// [ 引数 ]
	// _buyCol       : 商品購入のコライダー
	// _expansionCol : 拡張の購入のコライダー
	// _recoveryCol  : 回復の購入のコライダー
	//=========================================
	private void TabButtonColiderChange(bool _buyCol , bool _expansionCol , bool _recoveryCol)
	{
		m_buyTabButton.transform.GetComponent<BoxCollider>().enabled = _buyCol;
		m_expansionTabButton.transform.GetComponent<BoxCollider>().enabled = _expansionCol;
		m_recoveryTabButton.transform.GetComponent<BoxCollider>().enabled = _recoveryCol;
	}
	
	//=========================================
	// Buyタブ押下時のコールバック
	//-----------------------------------------
	// 商品タブ押下処理
	//-----------------------------------------
	// [ 概要 ]
	// 商品タブが押下された時の処理です.
	//=========================================
	private void BuyTabCallBack()
	{
		DebugManager.G_SetDebugLog("SceneShop BuyTabCallBack()");
		
		// Switching tabs first updates e_shopEvent, whose name picks the news text, then
		// reinitializes the chosen group with the true flag and slides it in. The purchase
		// scrollbar is active only together with the Buy group.
		e_shopEvent = E_ShopEvent.Buy;
		sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[e_shopEvent.ToString()];
		sceneManager.m_SceneUserInfo.Init();
		
		m_buyButtons.Initialize(0.0f , true , 0.0f);
		m_buyButtons.AnimAction = e_AnimAction.In;
		m_buyButtons.gameObject.SetActiveRecursively(true);
		m_buyButtonScrollBar.gameObject.SetActiveRecursively(true);
		m_expansionButtons.gameObject.SetActiveRecursively(false);
		m_recoveryButtons.gameObject.SetActiveRecursively(false);
		
		m_buyTabButton.m_UpdateTab(true , true , e_formation_type.none);
		m_expansionTabButton.m_UpdateTab(false , false , e_formation_type.none);
		m_recoveryTabButton.m_UpdateTab(false , false , e_formation_type.none);
		TabButtonColiderChange(false , true , true);
	}
	
	//=========================================
	// Expansionタグ押下時のコールバック
	//-----------------------------------------
	// 拡張タブ押下処理
	//-----------------------------------------
	// [ 概要 ]
	// 拡張タブが押下された時の処理です.
	//=========================================
	private void ExpansionTabCallBack()
	{
		DebugManager.G_SetDebugLog("SceneShop ExpansionTabCallBack()");
		
		e_shopEvent = E_ShopEvent.Expansion;
		sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[e_shopEvent.ToString()];
		sceneManager.m_SceneUserInfo.Init();
		
		m_expansionButtons.Initialize(0.0f , true , 0.0f);
		m_expansionButtons.AnimAction = e_AnimAction.In;
		m_buyButtons.gameObject.SetActiveRecursively(false);
		m_buyButtonScrollBar.gameObject.SetActiveRecursively(false);
		m_expansionButtons.gameObject.SetActiveRecursively(true);
		// Button masks are refreshed each time this tab opens, and again after an expansion
		// completes.
		m_expansionButtons.GetComponent<NGUIExpansionButtons>().m_SetBUttonMasks();
		m_recoveryButtons.gameObject.SetActiveRecursively(false);
		
		m_buyTabButton.m_UpdateTab(false , true , e_formation_type.none);
		m_expansionTabButton.m_UpdateTab(true , false , e_formation_type.none);
		m_recoveryTabButton.m_UpdateTab(false , false , e_formation_type.none);
		TabButtonColiderChange(true , false , true);
	}
	
	//=========================================
	// Recoveryタブ押下時のコールバック
	//-----------------------------------------
	// 回復タブ押下処理
	//-----------------------------------------
	// [ 概要 ]
	// 回復タブが押下された時の処理です.
	//=========================================
	private void RecoveryTabCallBack()
	{
		DebugManager.G_SetDebugLog("SceneShop RecoveryTabCallBack()");
		
		e_shopEvent = E_ShopEvent.Recovery;
		sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[e_shopEvent.ToString()];
		sceneManager.m_SceneUserInfo.Init();
		
		m_recoveryButtons.Initialize(0.0f , true , 0.0f);
		m_recoveryButtons.AnimAction = e_AnimAction.In;
		m_buyButtons.gameObject.SetActiveRecursively(false);
		m_buyButtonScrollBar.gameObject.SetActiveRecursively(false);
		m_expansionButtons.gameObject.SetActiveRecursively(false);
		m_recoveryButtons.gameObject.SetActiveRecursively(true);
		
		m_buyTabButton.m_UpdateTab(false , true , e_formation_type.none);
		m_expansionTabButton.m_UpdateTab(false , false , e_formation_type.none);
		m_recoveryTabButton.m_UpdateTab(true , false , e_formation_type.none);
		TabButtonColiderChange(true , true , false);
	}
	
	//=========================================
	// 商務条件押下時のコールバック
	//-----------------------------------------
	// 商務条件押下処理
	//-----------------------------------------
	// [ 概要 ]
	// 商務条件が押下された時の処理です.
	//=========================================
	private void LegalCallback()
	{
		DebugManager.G_SetDebugLog("SceneShop LegalCallback()");
		
		// The web view gets pf=1 on Android and pf=2 on every other platform, the editor included.
		switch(Application.platform)
		{  
		case RuntimePlatform.Android:
			socialHelper.m_ShowWebView("webview/commercial?pf=1");
			break;
		default:
			socialHelper.m_ShowWebView("webview/commercial?pf=2");
			break;
		}
	}
	
	//=========================================
	// 決済者押下時のコールバック
	//-----------------------------------------
	// 決済者押下処理
	//-----------------------------------------
	// [ 概要 ]
	// 決済者が押下された時の処理です.
	//=========================================
	private void AttentionCallback()
	{
		DebugManager.G_SetDebugLog("SceneShop AttentionCallback()");
		
		// Same platform rule as LegalCallback.
		switch(Application.platform)
		{  
		case RuntimePlatform.Android:
			socialHelper.m_ShowWebView("webview/funds?pf=1");
			break;
		default:
			socialHelper.m_ShowWebView("webview/funds?pf=2");
			break;
		}
	}
	
	//=========================================
	// 戻るボタン押下時のコールバック
	//-----------------------------------------
	// 戻るボタン押下処理
	//-----------------------------------------
	// [ 概要 ]
	// 戻るボタンが押下された時の処理です.
	//=========================================
	private void BackCallBack()
	{
		// Back always leaves for the my-page scene, whichever tab is showing.
		m_SceneEnd(e_Scene.SceneMyPage);
	}

	/// <summary>
	/// Each case stores the button and opens a type 2 dialog naming ExpantionSelecter or
	/// RecoverySelecter as the callback on this object. In the expansion texts {0} is the current
	/// size and {1} the coin cost. With a monster box of 50 and a cost of 5, the text offers 5 more
	/// slots for 5 coins, now 50. Any other button value does nothing.
	/// </summary>
	private void ShopButtonCallBack(E_ShopButton _eShopButton)
	{
		switch(_eShopButton)
		{
		case E_ShopButton.ExMonsterBox:
			e_ShopButton = E_ShopButton.ExMonsterBox;
			string lExMonsterBoxMsg = string.Format("可使用{1}個魔獸幣，\n擴充5格魔物欄。\n\n 現為{0}格。", userData.MonsterBoxCount, ProjectData.multipurposeCoinNum);
			sceneManager.m_SetDialogWindow("擴充魔物欄" , lExMonsterBoxMsg , gameObject , "ExpantionSelecter" , 2);
			break;
		case E_ShopButton.ExItemBox:
			e_ShopButton = E_ShopButton.ExItemBox;
			string lExItemBoxMsg = string.Format("可使用{1}個魔獸幣，\n擴充5格素材箱。\n\n 現為{0}格。", userData.ItemBoxCount, ProjectData.multipurposeCoinNum);
			sceneManager.m_SetDialogWindow("擴充素材箱" , lExItemBoxMsg , gameObject , "ExpantionSelecter" , 2);
			break;
		case E_ShopButton.ExFriendLimit:
			e_ShopButton = E_ShopButton.ExFriendLimit;
			string lExFriendLimitMsg = string.Format("可使用{1}個魔獸幣，\n擴充5個好友欄位。\n\n 現為{0}個。", userData.FriendLimitCount, ProjectData.multipurposeCoinNum);
			sceneManager.m_SetDialogWindow("擴充好友名額" , lExFriendLimitMsg , gameObject , "ExpantionSelecter" , 2);
			break;
		case E_ShopButton.RecoverAction:
			e_ShopButton = E_ShopButton.RecoverAction;
			string lRecoverActionMsg = string.Format("可使用{0}個魔獸幣，\n回復行動力。", ProjectData.multipurposeCoinNum);
			sceneManager.m_SetDialogWindow("回復行動力" , lRecoverActionMsg , gameObject , "RecoverySelecter" , 2);
			break;
		case E_ShopButton.RecoverStamina:
			e_ShopButton = E_ShopButton.RecoverStamina;
			string lRecoverStaminaMsg = string.Format("可使用{0}個魔獸幣，\n回復突擊點數。", ProjectData.multipurposeCoinNum);
			sceneManager.m_SetDialogWindow("回復突擊點數" , lRecoverStaminaMsg , gameObject , "RecoverySelecter" , 2);
			break;
		}
	}

	private void ExpantionSelecter()
	{
		// Only a balance below one coin is refused here. Any other balance sends the request with
		// the stored e_ShopButton and names ExpansionDoneCallback as its completion target.
		if(socialHelper.m_SocialUserData.user_beast_stone < 1)
		{
			StartCoroutine(m_SetDialogForWait(string.Empty , "魔獸幣不足"));			
		}
		else
		{
			StartCoroutine(socialHelper.m_SendExpandBox(gameObject , "ExpansionDoneCallback" , e_ShopButton));
		}
	}

	/// <summary>
	/// Shows a plain dialog after a 0.01 second wait rather than inside the calling method.
	/// </summary>
	IEnumerator m_SetDialogForWait(string _title , string _body)
	{
		yield return new WaitForSeconds(0.01f);
		sceneManager.m_SetDialogWindow(_title , _body);
	}

	/// <summary>
	/// Shows a done message for the three expansion types, refreshes the expansion button masks and
	/// hides the small loading board if it is still active. Any other type gets no message but
	/// still refreshes.
	/// </summary>
	private void ExpansionDoneCallback(E_ShopButton _type)
	{
		switch(_type)
		{
		case E_ShopButton.ExMonsterBox:
			sceneManager.m_SetDialogWindow("擴充魔物欄" , "已進行擴充。");
			break;
		case E_ShopButton.ExItemBox:
			sceneManager.m_SetDialogWindow("擴充素材箱" , "已進行擴充。");
			break;
		case E_ShopButton.ExFriendLimit:
			sceneManager.m_SetDialogWindow("擴充好友名額" , "已進行擴充。");
			break;
		}
		
		m_expansionButtons.GetComponent<NGUIExpansionButtons>().m_SetBUttonMasks();
		
		if(socialHelper.m_miniLoadingBoard.gameObject.active)
		{
			socialHelper.m_miniLoadingBoard.gameObject.SetActiveRecursively(false) ;
		}
	}

	private void RecoverySelecter()
	{
		if(socialHelper.m_SocialUserData.user_beast_stone < 1)
		{
			StartCoroutine(m_SetDialogForWait(string.Empty , "魔獸幣不足"));			
		}
		else
		{
			switch(e_ShopButton)
			{
			case E_ShopButton.RecoverAction:
				// When the point is already at its maximum, no request is sent. On success the
				// callback sets the point to its maximum, deducts ProjectData.g_CoinPrice from the
				// local coin count through m_PlayBeastStone and refreshes the header display
				// before showing the result.
				if(socialHelper.m_SocialUserData.action_point == socialHelper.m_SocialUserData.action_point_max)
				{
					StartCoroutine(m_SetDialogForWait(string.Empty , "行動力已經回復。"));
				}
				else
				{
					StartCoroutine(socialHelper.m_SendRecoverPoint( e_ShopButton,() => 
                        {
                            SingleObject<SocialHelper>.instance.m_SocialUserData.action_point = SingleObject<SocialHelper>.instance.m_SocialUserData.action_point_max;
                            SingleObject<SocialHelper>.instance.m_SocialUserData.m_PlayBeastStone(ProjectData.g_CoinPrice);
                            sceneManager.m_SceneUserInfo.m_UpdateActionPoint();
                            sceneManager.m_SetDialogWindow(string.Empty , "回復了行動力");
                        }) );
				}
				break;
			case E_ShopButton.RecoverStamina:
                // Same flow as action recovery, applied to event_point and the stamina display.
                if(socialHelper.m_SocialUserData.event_point == socialHelper.m_SocialUserData.event_point_max)
				{
					StartCoroutine(m_SetDialogForWait(string.Empty , "突擊點數已經回復。"));
				}
				else
				{
					StartCoroutine(socialHelper.m_SendRecoverPoint(e_ShopButton,() => 
						{
                            SingleObject<SocialHelper>.instance.m_SocialUserData.event_point = SingleObject<SocialHelper>.instance.m_SocialUserData.event_point_max;
							SingleObject<SocialHelper>.instance.m_SocialUserData.m_PlayBeastStone(ProjectData.g_CoinPrice);
							sceneManager.m_SceneUserInfo.m_UpdateStaminaPoint();
							sceneManager.m_SetDialogWindow(string.Empty , "回復了突擊點數");
						}));
				}
				break;
			}
		}
	}

	private void BeastCoinCallback()
	{
		// Fresh user data is fetched first, with m_SetErrorWindow as the error handler. Only on
		// success is the tab event cached, e_shopEvent set to BeastCoin and the window filled with
		// the total, purchased and other coin counts.
		StartCoroutine(socialHelper.m_GetUserData(socialHelper.m_SetErrorWindow , delegate 
			{
				e_cacheShopEvent = e_shopEvent;
				e_shopEvent = E_ShopEvent.BeastCoin;
				m_beastCoinWindow.gameObject.SetActiveRecursively(true);
				m_totalCoinLabel.text = string.Format("{0}個", socialHelper.m_SocialUserData.user_beast_stone);
				m_boughtCoinLabel.text = socialHelper.m_SocialUserData.stone_counts.beast_stone_count + "個";
				m_otherCoinLabel.text = socialHelper.m_SocialUserData.stone_counts.beast_stone_lite_count + "個";
			}));

	}

	private void BeastCoinCloseCallback()
	{
		m_beastCoinWindow.gameObject.SetActiveRecursively(false);
		e_shopEvent = e_cacheShopEvent;
	}

	/// <summary>
	/// Asks for confirmation, naming RestoreBilling as the callback on this object.
	/// </summary>
	private void RestoreCallBack()
	{
		sceneManager.m_SetDialogWindow("復原魔獸幣" , "復原未領取的魔獸幣。" , gameObject , "RestoreBilling" , 2);
	}

	private void RestoreBilling()
	{
		// Restore runs only on Android and iPhone. On any other platform, confirming does nothing.
		switch(Application.platform)
		{
		case RuntimePlatform.Android:
			socialHelper.RestoreBilling(null);
			break;
		case RuntimePlatform.IPhonePlayer :
			socialHelper.RestoreBilling(null);
			break;
		}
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
		// Clears the scene's view references on destroy. The other labels, lists and objects are
		// left as they are.
		m_objectContents = null;
		m_buyButtonScrollBar = null;
		m_sceneLabel = null;
		m_buyButtons = null;
		m_expansionButtons = null;
		m_recoveryButtons = null;
		m_buyTabButton = null;
		m_expansionTabButton = null;
		m_recoveryTabButton = null;
		m_beastCoinWindow = null;
		m_totalCoinLabel = null;
		m_boughtCoinLabel = null;
		m_otherCoinLabel = null;
	}
}
