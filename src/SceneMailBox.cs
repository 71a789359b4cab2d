/*
 * Builds and runs the mail list. Initialize, called from Awake, creates one list item per mail
 * held by the social helper, skipping banned senders. It sorts the items by their receive-day
 * comparison and lays them out in 108-unit rows. The tab callbacks set m_TabMode and call
 * m_TabChange, which shows all items or filters them by user type, repacks the shown rows, updates
 * the news text and empty label, and resets the scroll bar. Deleting goes from the button to a
 * confirmation dialog, then m_MailDeleteSend and m_MailDeleteComplete, with m_SelectMail carrying
 * the chosen item between those calls. The info callbacks enter the monster detail sub-scene, and
 * BackCallBack leaves it or the scene.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class SceneMailBox : SceneBase
{
	/// <summary> サブシーン </summary>
	public enum E_SubScene {
		
		AllMail			,	// 全メール
		FriendMail		,	// フレンドメール
		ConductMail		,	// 行動メール
		ViewMail		,	// 詳細表示
		SendMail		,	// メール送信
		InputMail		,	// メール編集
		
		MonsterDetail	,	// モンスター詳細
	}
	
	/// <summary> タブモード </summary>
	public enum e_TabMode {

		/// <summary>
		/// Member names are used through ToString() as keys into m_sceneInfoDic, so renaming one
		/// changes the lookup key.
		/// </summary>
		All		,	// 全メール
		Friend	,	// フレンド
		Conduct	,	// 行動

	}

	/// <summary> 手紙送信用パラメータ構造体 </summary>
	[System.Serializable]
	public struct s_MailSendParams {

		public int		get_mail_user_id;	//	送信先ユーザーID [Required]
		public string	mail_body;			//	送信内容 [Required]

	}

	/// <summary> シーン構成状態 </summary>
	public E_SubScene		e_subScene;
	/// <summary> シーン画面モード </summary>
	private e_TabMode		m_TabMode;

	/// <summary> 対象メールオブジェクト </summary>
	public GameObject					m_TargetMailObject;
	/// <summary> メールリスト </summary>
	public Transform					m_mailList;
	public Transform					m_backButton;			// 戻るボタン
	
	/// <summary> オブジェクト階層イベント </summary>
	public GameObject					m_objectLayerEvent;
	public GameObject					m_overLayerEvent;
	
	/// <summary> オーバーアンカー </summary>
	public Transform					m_OverAnchor;
	
	/// <summary> リストコンテンツ </summary>
	public Transform					listContents;
	public BoxCollider					contentsCollider;
	public List<NGUIMailBase>			m_mail;

	/// <summary> シーンラベルスライダースクリプト </summary>
	public NGUISlideAnim				m_sceneLabel;

	public UILabel						mailNoneLabel;

	public NGUISlideAnim				m_mailListSlide;		// メールリストスライダースクリプト

	/// <summary> リストスクロールスクリプト </summary>
	public NGUIScrollbar				m_objScrollBar;
	/// <summary> 左タブスクリプト </summary>
	public NGUIListTab					m_leftTab;
	/// <summary> 真ん中タブスクリプト </summary>
	public NGUIListTab					m_centerTab;
	/// <summary> 右タブスクリプト </summary>
	public NGUIListTab					m_rightTab;

	public NGUIMailWindow				m_MailWindow;
	
	/// <summary> シーンディクショナリー </summary>
	public Dictionary<string, string>	m_sceneInfoDic;

	public UIPanel uiPanel;
	
	/// <summary>
	/// Sender of the last opened mail, set by MailOpenCallBack and read by ReplyCallBack.
	/// </summary>
	private SocialFriendData FriendData; 
	
	/// <summary>
	/// Item chosen in MailDeleteCallBack and kept through the confirmation dialog for
	/// m_MailDeleteSend and m_MailDeleteComplete.
	/// </summary>
	private NGUIMailBase				m_SelectMail;
	
	/// <summary> ソーシャルマネージャー </summary>
	private SocialHelper				socialHelper;

	private s_MailSendParams sendParams;



	/// <summary>
	/// アウェイク.
	/// </summary>
	void Awake() {

		// iPhoneX用
		if( ProjectData.g_iOSPosition ) {
			// With ProjectData.g_iOSPosition set, the clip range is replaced here and the scroll
			// bar later gets 612 instead of 458, so both places go together.
			uiPanel.mClipRange = new Vector4(-12.7f,-292f,550f,670f);
		}

		mailNoneLabel.text = "現在沒有郵件。";

		// リソースロード
		m_Awake();
		
		// 初期化
		Initialize();
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public void Initialize()
	{
		SceneBase.g_SelfObject = gameObject;

		// インフォマネージャ取得
		sceneManager = SingleObject<SceneManager>.instance;
		
		// ソーシャルヘルパー取得
		socialHelper = SingleObject<SocialHelper>.instance;

		// A window assigned in the scene starts hidden; MailOpenCallBack shows it again.
		if (m_MailWindow != null) {
			m_MailWindow.gameObject.SetActiveRecursively(false);
		}
		m_SelectMail = null;
		
		sendParams = new s_MailSendParams();

		// シーンラベルスライド初期化
		m_sceneLabel.Initialize(-50.0f, true, 0.0f);
		
		// リストスクロールバー初期化
		if( ProjectData.g_iOSPosition ) {
			StartCoroutine(m_objScrollBar.Initialize(612.0f));
		}
		else{
			StartCoroutine(m_objScrollBar.Initialize(458.0f));
		}

		// メールリストスライダー初期化
		m_mailListSlide.Initialize(-50.0f, true, 0.0f);
		
		// メールリスト作成
		foreach (SocialMailData data in socialHelper.m_MailData.Values) {

			// 削除時の不具合対応
			if (socialHelper == null) {
				socialHelper = SingleObject<SocialHelper>.instance;
			}

			// BANのユーザーのメールは書きしない
			if(data.user != null && data.user.ban_user_flag) {
				// Mail from a user flagged as banned gets no item; mail with no user data is still
				// listed.
				continue;
			}

			GameObject mail = Instantiate(Resources.Load ("Prefab/NGUI/common/MailListItem")) as GameObject;
			mail.name = "MailItem";
			
			mail.transform.parent		= listContents;
			mail.transform.localScale	= new Vector3(1.0f, 1.0f, 1.0f);
			
			NGUIMailBase mailData = mail.GetComponent<NGUIMailBase>();
			mailData.Initialize(gameObject, data);
			
			m_mail.Add(mailData);
			// Each item lowers the collider centre by 200 and grows its size by 400, so the top
			// edge stays put and the bottom moves down 400. For example, centre 0 and size 100
			// become centre -200 and size 500, with the top still at 50.
			contentsCollider.center	= new Vector3(contentsCollider.center.x, contentsCollider.center.y - 200.0f, contentsCollider.center.z);
			contentsCollider.size	= new Vector3(contentsCollider.size.x  , contentsCollider.size.y   + 400.0f, contentsCollider.size.z);
		}
		// Positions are assigned only after sorting, so row order follows
		// NGUIMailBase.CompareReceiveDay.
		m_mail.Sort(NGUIMailBase.CompareReceiveDay);
		
		for(int i=0 ; i<m_mail.Count ; i++) {
			// Row i sits at y = 180 - 108 i, e.g. row 0 at 180 and row 2 at -36. The tab, filter
			// and delete code use the same formula.
			m_mail[i].transform.localPosition = new Vector3(-2.5f, 180f - 108f*(float)(i), -300f);
		}
		
		// シーンディクショナリー取得
		m_sceneInfoDic = sceneManager.transform.GetComponent<NGUISceneInfo>().GetSceneInfo(m_Scene);
		// The news text is keyed by the current tab name, which is All at first since m_TabMode
		// starts at its default.
		sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[m_TabMode.ToString()];
		sceneManager.m_SceneUserInfo.Init();

		sceneManager.nguiSceneInfo.ChangeUIPanelSize(false);

		// The empty label depends on which items are active, so it is checked after the list is
		// built.
		MailCountCheck();

		m_SceneStart();
	}

	/// <summary>
	/// Looks for the item whose m_mail_id equals _DeleteId and takes the first match out of m_mail,
	/// without touching its GameObject.
	/// </summary>
	void m_DeleteMailList(int _DeleteId)
	{
		DebugManager.G_SetDebugWarning(_DeleteId);
		for(int i=0 ; i<m_mail.Count ; ++i) {
			if(_DeleteId == m_mail[i].GetComponent<NGUIMailBase>().m_mail_id) {
				m_mail.RemoveAt(i);
				return;
			}
		}
		
		for(int i=0 ; i<m_mail.Count ; i++) {
			m_mail[i].transform.localPosition = new Vector3(-2.5f, 180f - 108f*(float)(i), -300f);
		}
	}

	/// <summary>
	/// シーンスタート.
	/// </summary>
	private void m_SceneStart()
	{
		// シーンラベル開始
		m_sceneLabel.AnimAction = e_AnimAction.In;
		
		// メールリストスライド開始
		m_mailListSlide.AnimAction = e_AnimAction.In;
		
		sceneManager.isSceneInit = true;
	}
	
	/// <summary>
	/// シーンエンド.
	/// </summary>
	/// <param name="_Scene">終了後ロードするシーンモード</param>
	private void m_SceneEnd(e_Scene _Scene)
	{
    	if (SceneBase.g_SelfObject == null) {
			SceneBase.g_SelfObject = gameObject;
		}

		// シーンラベル終了
		m_sceneLabel.AnimAction = e_AnimAction.Out;
		
		// メールリストスライド終了
		m_mailListSlide.AnimAction = e_AnimAction.Out;
		
		// メッセージ送信
		m_SendSceneMessage(_Scene);
	}
	
	/// <summary>
	/// タブ変更.
	/// </summary>
	/// <param name='_left'>_left.</param>
	/// <param name='_center'>_center.</param>
	public void ChangeTab(bool _left, bool _center, bool _right){

		// Each tab follows its own flag; m_TabChange always passes exactly one of them as true.
		m_leftTab  .m_UpdateTab(_left,   true,  e_formation_type.none);
		m_centerTab.m_UpdateTab(_center, false, e_formation_type.none);
		m_rightTab .m_UpdateTab(_right,  false, e_formation_type.none);

	}

	/// <summary>
	/// メールウインドウの作成
	/// </summary>
	public void m_CreateMailWindow()
	{
		// パーツ作成
		var instObject = Instantiate(Resources.Load("Prefab/MailBox/MailWindow")) as GameObject;
		// The window is built from the prefab once, under m_OverAnchor, and kept; later opens only
		// reactivate it.
		m_MailWindow = instObject.GetComponent<NGUIMailWindow>();
		
		// Transform取得
		Transform _transform = m_MailWindow.transform;
		
		_transform.parent        = m_OverAnchor;
		_transform.localScale    = Vector3.one;
		_transform.localPosition = Vector3.zero;
		
		// Wires the new window's buttons to send their callbacks to this object.
		NGUIHelper.g_SetButtonDelegate(gameObject, instObject, false);
	}

	//
	// メールオープン時の処理
	//
	public void MailOpenCallBack (string _titleText, string _text) {

		// ウィンドウ作成
		FriendData = null;
		if (m_MailWindow == null) {
			m_CreateMailWindow();
			m_MailWindow.m_InitReceiveWindow(_titleText, _text);
		} else {
			m_MailWindow.gameObject.SetActiveRecursively(true);
			m_MailWindow.m_InitReceiveWindow(_titleText, _text);
		}

		// The pressed button's grandparent holds the mail item, whose friend data is kept for a
		// reply.
		Transform currentButton = SceneManager.g_ActiveButton.transform.parent.parent;
		NGUIMailBase data = currentButton.GetComponent<NGUIMailBase>();
		FriendData = data.m_FriendData;
	}
	
	/// <summary>
	/// メール削除.
	/// </summary>
	public void MailDeleteCallBack()
	{
		Transform monsterData = SceneManager.g_ActiveButton.transform.parent;
		// Takes the item from the pressed button's grandparent, with m_TargetMailObject's item as
		// the ?? alternative. It is stored because the dialog callback takes no argument.
		m_SelectMail = monsterData.parent.GetComponent<NGUIMailBase>() ?? m_TargetMailObject.GetComponent<NGUIMailBase>();
		
		DebugManager.G_SetDebugLog(string.Empty + m_SelectMail, m_SelectMail);
		// Nothing is deleted until the dialog calls m_MailDeleteSend on this object.
		sceneManager.m_SetDialogWindow("刪除郵件", "是否確定刪除此郵件嗎？", gameObject, "m_MailDeleteSend", 2);
	}
	
	/// <summary>
	/// メール削除(コールバック)
	/// </summary>
	public void m_MailDeleteSend()
	{
		// The delete request runs as a social helper coroutine given this scene; the mail window
		// is hidden at once without waiting for it.
		StartCoroutine(socialHelper.m_DeleteFriendMail(this, m_SelectMail.m_mail_id));
		CloseOverLayerObject();
	}
	
	/// <summary>
	/// メール削除(コールバック)
	/// </summary>
	public void m_MailDeleteComplete()
	{
		// The cached mail is dropped by id. m_TabChange then runs while the item is still in
		// m_mail, so the rows are packed again below once it is removed and hidden.
		socialHelper.m_MailData.Remove(m_SelectMail.m_mail_id);
		m_TabChange();
		m_mail.Remove(m_SelectMail);
		m_SelectMail.gameObject.SetActiveRecursively(false);
		
		// Remaining shown items are packed again with the same 108-unit row spacing; the rows the
		// tab hides are skipped.
		for (int i = 0, row = 0; i < m_mail.Count; ++i) {
			if (m_mail[i].gameObject.active) {
				m_mail[i].transform.localPosition = new Vector3(-2.5f, 180f - 108f*(float)(row++), -300f);
			}
		}
		
		sceneManager.m_SetDialogWindow("刪除郵件", "已成功刪除郵件。", null, null, 0);
	}
	
	/// <summary>
	/// オーバーレイヤーオブジェクト閉じる.
	/// </summary>
	private void CloseOverLayerObject()
	{
		if (m_MailWindow != null) {
			m_MailWindow.gameObject.SetActiveRecursively(false);
		}
	}
	
	//
	// メール返信
	//
	void ReplyCallBack () {
		// Replies to the sender stored by the last MailOpenCallBack.
		sceneManager.m_CreateSendFriendMail( FriendData.name, FriendData.user_id );
	}

	//
	// ListTabのボタンでタブ変更
	//
	void AllTabCallBack()
	{
		// Each tab callback does nothing when its tab is already selected.
		if( m_TabMode != e_TabMode.All)
		{
			m_TabMode = e_TabMode.All;
			m_TabChange();
		}
	}

	/// <summary>
	/// フレンドタブへ.
	/// </summary>
	void FrienTabCallBack()
	{
		if (m_TabMode != e_TabMode.Friend) {
			m_TabMode = e_TabMode.Friend;
			m_TabChange();
			sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[m_TabMode.ToString()];
			sceneManager.m_SceneUserInfo.Init();
		}
	}

	/// <summary>
	/// 行動タブへ.
	/// </summary>
	void ConductTabCallBack()
	{
		if( m_TabMode != e_TabMode.Conduct)
		{
			m_TabMode = e_TabMode.Conduct;
			m_TabChange();
		}
	}
	
	/// <summary>
	/// タブ変更.
	/// </summary>
	private void m_TabChange()
	{
		switch(m_TabMode)
		{
			case e_TabMode.All	:	// 全
				
				// The All tab shows and refreshes every item and places it by its list index.
				for(int i=0 ; i<m_mail.Count ; ++i){
					m_mail[i].gameObject.SetActiveRecursively(true);
					m_mail[i].Refresh();
					m_mail[i].transform.localPosition = new Vector3(-2.5f, 180f - 108f*(float)(i), -300f);
				}
				
				ChangeTab ( true, false, false );	//全
				
				break;
				
			case e_TabMode.Friend	:	// フレンド
				
				ListRefinement(E_UserType.Friend);
				
				ChangeTab ( false, true, false );	//2
				
				break;
				
			case e_TabMode.Conduct	:	// 行動
				
				ListRefinement(E_UserType.Conduct);
				
				ChangeTab ( false, false, true );	//3
				
				break;
		}
		
		// Whatever the tab, the news text, empty label and scroll bar are refreshed after the rows
		// change.
		sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[m_TabMode.ToString()];
		sceneManager.m_SceneUserInfo.Init();
		
		MailCountCheck();
		
		if( ProjectData.g_iOSPosition ) {
			StartCoroutine(m_objScrollBar.Initialize(612.0f));
		}
		else{
			StartCoroutine(m_objScrollBar.Initialize(458.0f));
		}
	}
	
	/// <summary>
	/// Shows the empty label only when no item is active; the loop stops at the first active one.
	/// </summary>
	private void MailCountCheck()
	{
		bool check = false;
		for(int i=0 ; i<m_mail.Count ; ++i){
			if(m_mail[i].gameObject.active) {
				check = true;
			}
			
			if(check) {
				break;
			}
		}
		
		if(check) {
			mailNoneLabel.enabled = false;
		} else {
			mailNoneLabel.enabled = true;
		}
	}
	
	/// <summary>
	/// Shows and refreshes items of _showType, hides the rest, and packs only the shown ones from
	/// row 0. For example, friend mails at list positions 1 and 4 land in rows 0 and 1.
	/// </summary>
	private void ListRefinement(E_UserType _showType)
	{
		List<NGUIMailBase> tempList = new List<NGUIMailBase>();
		for(int i=0 ; i<m_mail.Count ; ++i) {
			
			if(m_mail[i].e_userType != _showType) {
				m_mail[i].gameObject.SetActiveRecursively(false);
			} else {
				m_mail[i].gameObject.SetActiveRecursively(true);
				m_mail[i].Refresh();
				tempList.Add(m_mail[i]);
			}
		}
		
		for(int i=0 ; i<tempList.Count ; i++) {
			tempList[i].transform.localPosition = new Vector3(-2.5f, 180f - 108f*(float)(i), -300f);
		}
	}

	/// <summary>
	/// 戻るボタン処理.
	/// </summary>
	void BackCallBack()
	{
		// When the monster detail sub-scene is open, Back undoes it; from any other sub-scene it
		// leaves for the previous scene.
		switch(e_subScene) {
		case E_SubScene.MonsterDetail	:	// モンスター詳細

			NGUIHelper.g_SetUILayer(m_objectLayerEvent, E_LayerTags.cUIObjectLayer);

			e_subScene = E_SubScene.AllMail;

			m_sceneLabel.gameObject.SetActiveRecursively(true);
			sceneManager.m_FriendListInfo.gameObject.SetActiveRecursively(true);

			// Undoes the 1200 x offset set in GetDetailMonsterCallBack.
			m_objectLayerEvent.transform.localPosition = Vector3.zero;

			sceneManager.m_DisableMonsterDetailInfo();
			
			break;

		default:
			m_SceneEnd(sceneManager.m_BeforeScene);
			break;
		}
	}

	/// <summary>
	/// インフォオープンコールバック.
	/// </summary>
	public void InfoOpenCallBack()
	{
		// The list layer moves to the load layer and the scroll camera and detail view are reset.
		// The monster from the friend list info is then requested from the cache only when
		// MonsterDetail reports it is not yet created.
		e_subScene = E_SubScene.MonsterDetail;

		sceneManager.m_FriendListInfo.InfoOpenCallBack();

		m_backButton.gameObject.SetActiveRecursively(true);
		
		// シーンラベル
		m_sceneLabel.gameObject.SetActiveRecursively(false);
		
		// スクロールカメラリセット
		NGUIHelper.g_SetUILayer(m_objectLayerEvent, E_LayerTags.cLoadLayer);
		SingleObject<ScrollCamera>.instance.Reset();
		MonsterDetail.m_ResetDetail(false);
		
		ManagerStatusProxy monster = sceneManager.m_FriendListInfo.GetComponent<ManagerStatus>().status;
		BattleQuestArrangeBase.g_SceneScaleType = SceneScaleType.Detail;
		
		// モンスターあればアニメーション入れ替え
		if (!MonsterDetail.g_CheckCreateDetail(monster.resource_name)) {
			// The cache manager hands the loaded model back through GetDetailMonsterCallBack,
			// named by string.
			StartCoroutine(SingleObject<CacheManager>.instance.m_GetCacheMonster(gameObject, "GetDetailMonsterCallBack", monster));
		}
	}
	
	/// <summary>
	/// Prepares the loaded model for the detail view: every child moves to layer 10, and the model
	/// is reset and turned 168 degrees about y. Its shadow is removed and the stand motion played,
	/// then the detail info is created and the list layer is pushed 1200 units along x.
	/// </summary>
	void GetDetailMonsterCallBack(GameObject _monster){
		
		BattleQuestMonster monster = _monster.GetComponent<BattleQuestMonster>();
		
		MonsterDetail.g_SetMonsterModel(_monster.transform);
		
		Transform[] all = _monster.GetComponentsInChildren<Transform>();
		foreach(Transform obj in all){
			obj.gameObject.layer = 10;
		}
		
		_monster.transform.localPosition    = Vector3.zero;
		_monster.transform.localRotation    = Quaternion.identity;
		_monster.transform.Rotate(new Vector3(0.0f,168.0f,0.0f));
		SceneManager.g_SetMonsterModelPosition(e_MonsterPositionType.Detail, monster);
		SceneManager.g_DeleteMonsterShadow(_monster);
		monster.SetAnimation(MonsterMotion.STAND,AnimMode.PLAY);
		
		SingleObject<ScrollCamera>.instance.gameObject.SetActiveRecursively(true);
		
		// モンスター詳細情報
		sceneManager.m_CreateMonsterDetailInfo(_monster, e_CharType.Monster, false, null, false);
		
		// サブシーン入れ替え
		e_subScene = E_SubScene.MonsterDetail;
		
		sceneManager.m_DisableFriendListInfo();

		m_objectLayerEvent.transform.localPosition = new Vector3(1200.0f, 0.0f, 0.0f);
	}
	
    /// <summary>
    /// Drops references on destruction; the list items themselves are not destroyed here.
    /// </summary>
    private void OnDestroy()
    {
        // メモリリーク対策
        m_TargetMailObject = null;
        m_mailList = null;
        m_backButton = null;
        m_objectLayerEvent = null;
        m_overLayerEvent = null;

        m_OverAnchor = null;
        m_mail = null;
        m_sceneLabel = null;
        m_mailListSlide = null;
        m_objScrollBar = null;
        m_leftTab = null;
        m_centerTab = null;
        m_rightTab = null;
        m_MailWindow = null;
    }
}
