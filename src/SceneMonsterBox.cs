/*
 * Runs the monster box screen: a paged, sortable list of owned monsters, where the player can open
 * an info overlay or a detail view for one monster, or switch to sell mode and build a numbered
 * selection to sell. The field e_monsterBox holds the current sub-state (Top, Info, Detail or
 * ListSelect), and the button and dialog callbacks, several of them registered by method name as
 * strings, branch on it. Initialize wires the shared list grid, sell controller, scrollbar, page
 * control and news text from the SceneManager singleton. InitWait sets isInitialize half a second
 * later, and ItemBoxCallBack does nothing until then. A sale runs through one or two confirmation
 * dialogs and a server request, then credits rupees and deletes the sold monsters locally.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SceneMonsterBox : SceneBase
{
	/// <summary>
	/// Besides steering the callbacks, its ToString() is the key into m_sceneInfoDic for the news
	/// text, so every state it takes needs an entry there or the lookup throws.
	/// </summary>
	public e_SceneEvent e_monsterBox;					// シーン中にコントローラから受け取った命令。
	public Transform m_OverLayerEvent;
	public Transform m_ObjectLayerUIEvent;
	/// <summary>
	/// Order matters: position plus one is the number shown on each selected cell, and index i here
	/// always pairs with m_nGUIBoxItemBase[i].
	/// </summary>
	public List<int> M_SellList = new List<int>();			//売却モンスターのユーザーIDリスト
	
	public UILabel m_MonsterCount;
	public GameObject m_SortObeject;
	public UISprite m_SortLabelSprite;

	public NGUISlideAnim m_SlideAnim;
	public NGUISlideAnim m_LabelSlideAnim;
	
	public Dictionary<string, string> m_sceneInfoDic;
	
	/// <summary>
	/// Index into e_MonsterSortType, cycled by ChangeAttributeViewCallBack and copied to
	/// sceneManager.m_MonsterSortType so Initialize restores it on the next visit.
	/// </summary>
	public int M_SortType;
	
	public NGUIPageChange m_PageChange;
	/// <summary>
	/// List cells selected for sale, kept parallel to M_SellList by M_UpdateSellList and cleared
	/// together with it in M_AllResetSellSelect.
	/// </summary>
	public List<NGUIBoxItemBase> m_nGUIBoxItemBase = new List<NGUIBoxItemBase>();
	
	private e_BoxListType m_BoxListType;
	private bool isInitialize = false;					// シーンを初期化完了したかどうか判定

	/// <summary>
	/// Set by SelectMonsterCallBack; MonsterListInfoBackCallBack and the favorite callback
	/// dereference it, so they depend on a selection having been made.
	/// </summary>
	public NGUIBoxItemBase m_SelectBoxItemBase;				// 現在選択しているBoxのゲームオブジェクト
	
	private NGUIBoxListBase BoxListBase;					// List初期化用変数
	private NGUIBoxListBase.m_SelectOption m_SelectOption;	// List表示設定用変数
	
	private UserData userData;
	private ScrollCamera scrollCamera;
	private SocialHelper socialHelper;
	private ProjectData projectData;
	private SystemPlayerPrefs Prefs;

	public GameObject DetailObject;

	#region Scene Methods

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		// Initialize uses sceneManager and the other singletons fetched below, so it has to stay
		// after them.
		m_Awake();
		userData = SingleObject<UserData>.instance;
		projectData = SingleObject<ProjectData>.instance;
		scrollCamera = SingleObject<ScrollCamera>.instance;
		sceneManager = SingleObject<SceneManager>.instance;
		socialHelper = SingleObject<SocialHelper>.instance;
		Prefs = SingleObject<SystemPlayerPrefs>.instance;
		Initialize();
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update ()
	{
        // The counter label is only refreshed while this scene is the active one.
        if(sceneManager.m_PlayScene != e_Scene.SceneMonsterBox)
        {
            return;                
        }

        // With 105 monsters and a box size of 100 the label reads 105/100, with the count wrapped
        // in red and white colour tags; at or under the limit it is plain text.
        if (userData.M_MonsterDic.Count > userData.MonsterBoxCount){
			m_MonsterCount.text = string.Format("[ff0000]{0}[ffffff]/{1}", userData.M_MonsterDic.Count, userData.MonsterBoxCount);
		}
		else{
			m_MonsterCount.text = string.Format("{0}/{1}", userData.M_MonsterDic.Count, userData.MonsterBoxCount);
		}
	}

	/// <summary>
	/// Initialize this instance.
	/// </summary>
	public void Initialize()
	{
		// Reset so that callbacks gated on isInitialize wait for the InitWait started by this run.
		isInitialize	= false;
		
		//保存用グローバル変数の初期値設定
		SceneBase.g_SelfObject	= this.gameObject;
		e_monsterBox		= e_SceneEvent.Top;
		
		// Clears sell-check marks that the shared grid may still carry from an earlier visit.
		sceneManager.m_MonsterBoxManager.GetComponent<NGUIListManager>().M_Grid.GetComponent<NGUIBoxListBase>().M_ResetSellCheck();
		sceneManager.m_CreateListTabBoard(this.gameObject);
		
		NGUIHelper.g_SetButtonDelegate(this.gameObject, sceneManager.m_SellController.gameObject, false);
		
		sceneManager.m_SellController.M_UpdateItemInfo();
		scrollCamera.gameObject.SetActiveRecursively(true);
		
		if(!sceneManager.m_MonsterBoxManager.gameObject.active){
			sceneManager.m_MonsterBoxManager.gameObject.SetActiveRecursively(true);
		}

		m_SelectBoxItemBase	= null;
		
		if(m_nGUIBoxItemBase != null){
			m_nGUIBoxItemBase.Clear();
		}
			
		M_SortType	= (int)sceneManager.m_MonsterSortType;
		userData.m_SortMonsterData( M_SortType );
		NGUIHelper.g_GetBoxListSortLabelSprite(m_SortLabelSprite, M_SortType, 0);

		// The option is created for this scene and filled from the current state (Top, sort type,
		// sell list) before the grid is initialized with it.
		m_SelectOption	= new NGUIBoxListBase.m_SelectOption( e_Scene.SceneMonsterBox );
		SetSelectOption();
		
		BoxListBase = sceneManager.m_MonsterBoxManager.GetComponent<NGUIListManager>().M_Grid.GetComponent<NGUIBoxListBase>();
		// The g_iOSPosition layout uses a taller list area (512 instead of 358) and a longer
		// scrollbar (508 instead of 372); the same scrollbar pair is repeated after a sale and on
		// each page change.
		if (!ProjectData.g_iOSPosition) {
			sceneManager.m_MonsterBoxManager.GetComponent<NGUIListManager>().
				m_SetDelegateObject( gameObject, "SelectMonsterCallBack",  new Vector4 (0f,18.0f,640f,358f), 0f);
		}
		else {
			sceneManager.m_MonsterBoxManager.GetComponent<NGUIListManager>().
				m_SetDelegateObject( gameObject, "SelectMonsterCallBack", new Vector4 (0f,18.0f,640f,512f), 0f);
		}

		BoxListBase.Initialize( m_SelectOption, true );

		if (ProjectData.g_iOSPosition) {
			StartCoroutine (sceneManager.m_ListTabBoard.m_Scrollbar.Initialize (sceneManager.m_MonsterBoxManager, 508f));
		}
		else {
			StartCoroutine (sceneManager.m_ListTabBoard.m_Scrollbar.Initialize (sceneManager.m_MonsterBoxManager, 372f));
		}

		sceneManager.m_DisableMonsterDetailInfo();
		
		m_SlideAnim	= sceneManager.m_SellController.GetComponent<NGUISlideAnim>();
		m_SlideAnim.Initialize(-50.0f, true, 0.0f);
		m_LabelSlideAnim.Initialize( -50.0f, true, 0.0f );
		
		m_sceneInfoDic	= sceneManager.transform.GetComponent<NGUISceneInfo>().GetSceneInfo(m_Scene);
		// e_monsterBox was set to Top above, so this shows the Top text.
		sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[e_monsterBox.ToString()];
		sceneManager.m_SceneUserInfo.Init();

		sceneManager.nguiSceneInfo.ChangeUIPanelSize(false);
		
		// Opens sell mode at once if another scene asked for it, then starts InitWait.
		m_SceneStart();

		// Total pages are (MonsterBoxCount - 1) / 100 + 1, i.e. 100 per page rounded up: 100 gives
		// 1 page, 101 gives 2, 250 gives 3, and 0 still gives 1 through integer truncation.
		m_PageChange.m_SetParam(this.gameObject, userData.m_CurrentMonsterBoxPage, 1, ((userData.MonsterBoxCount - 1) / 100 + 1));
	}

	/// <summary>
	/// Inits the wait.
	/// Initialize完了を待機するコルーチン
	/// </summary>
	/// <returns>The wait.</returns>
	IEnumerator InitWait()
	{
		// Marks completion both here and on the scene manager only after the half-second delay.
		yield return new WaitForSeconds( 0.5f );
		isInitialize = true;
		sceneManager.isSceneInit = true;
	}

	/// <summary>
	/// scene開始
	/// </summary>
	void m_SceneStart()
	{
		sceneManager.m_ListTabBoard.m_SetTabDepth( e_Scene.SceneMonsterBox );
		
		m_LabelSlideAnim.AnimAction		= e_AnimAction.In;
		// A non-None m_OverListType means the caller asked for sell mode directly; it is reset so
		// the request is honoured only once.
		if(sceneManager.m_OverListType != e_BoxListType.None)
		{
			ShowSellController();
			sceneManager.m_OverListType = e_BoxListType.None;
		}
		StartCoroutine(InitWait());
	}
	
	/// <summary>
	///出品Windowを開いた際に渡される、現在ビューしているモンスターの状態用List表示OverLayerを生成する。
	/// </summary>
	void ShowSellController()
	{
		SellCallBack();
	}
	
	/// <summary>
	/// シーン終了
	/// </summary>
	/// <param name="_Scene">Scene.</param>
	void m_SceneEnd( e_Scene _Scene )
	{
		// The list tab board is kept when moving to the item box and destroyed for any other
		// target scene.
		if((SceneBase.g_SelfObject == null)){ SceneBase.g_SelfObject	= this.gameObject;	}
		if( _Scene != e_Scene.SceneItemBox ){ sceneManager.m_DestroyListTabBoard(); }
		sceneManager.m_SellController.gameObject.SetActiveRecursively(false);
		m_LabelSlideAnim.AnimAction		= e_AnimAction.Out;
		m_SendSceneMessage( _Scene );
	}
	#endregion Scene Methods

	#region Top CallBack Methods

	/// <summary>
	/// 各オブジェクトのSendMessageにより呼び出されるComment
	/// </summary>
	void OnSelectButton()
	{
		// The pressed button's parent holds the ManagerStatus whose status is shown in the info
		// list.
		Transform T_Trans = SceneManager.g_ActiveButton.transform.parent;
		ManagerStatus T_ManagerStatus = T_Trans.GetComponent<ManagerStatus>();
		sceneManager.m_CreateMonsterListInfo(this.gameObject, T_ManagerStatus.status, e_ListInfoMode.Every);
	}
	
	/// <summary>
	/// 出品設定画面の出現とシーン情報の変更処理
	/// </summary>
	void SellCallBack()
	{
		e_monsterBox		= e_SceneEvent.ListSelect;
		
		// Clears any earlier selection and rebuilds the list with the new state through
		// SetSelectOption.
		M_AllResetSellSelect( true );
		
		sceneManager.m_SellController.gameObject.SetActiveRecursively( true );
		m_SlideAnim.AnimAction	= e_AnimAction.In;
		
		sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[e_monsterBox.ToString()];
		sceneManager.m_SceneUserInfo.Init();
		
		sceneManager.m_ListTabBoard.m_SellButton.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// アイテムへ移動するときに呼ばれるComment
	/// </summary>
	void ItemBoxCallBack()
	{
		if(!isInitialize){	return;	}

		sceneManager.m_SellController.M_UpdateItemInfo( );
		
		m_SceneEnd( e_Scene.SceneItemBox );
	}
	
	/// <summary>
	/// 並び順登録時に呼ばれるComment
	/// </summary>
	void EverySetCallBack()
	{
		DebugManager.G_SetDebugLog("Selected CallBack--> EverySetCallBack");
	}
	
	/// <summary>
	/// 説明へ移動時に呼ばれるComment
	/// </summary>
	void LookInfoCallBack()
	{
		DebugManager.G_SetDebugLog("Selected CallBack--> LookInfoCallBack");
	}
	
	/// <summary>
	/// 説明画面を閉じる時に呼ばれるComment
	/// </summary>
	void DetailBackCallBack()
	{
		DebugManager.G_SetDebugLog("Selected CallBack--> DetailBackCallBack");
		sceneManager.m_DisableMonsterListInfo();
	}

	/// <summary>
	/// 戻るボタンを押した際に呼ばれるComment
	/// </summary>
	void BackCallBack()
	{
		// Each back press unwinds one level of sub-state; from Top it leaves for MyPage.
		switch( e_monsterBox )
		{
		case e_SceneEvent.Top:			// Main画面ならMyPageへ
			m_LabelSlideAnim.AnimAction		= e_AnimAction.Out;
			m_SceneEnd(e_Scene.SceneMyPage);
			break;
		case e_SceneEvent.Info:			//説明Overlay
			e_monsterBox = e_SceneEvent.Top;
			sceneManager.m_DisableMonsterListInfo();
			break;
		case e_SceneEvent.Detail:		//説明Detail
			e_monsterBox = e_SceneEvent.Top;
			MonsterDetailBack();
			m_SortObeject.SetActiveRecursively( true );
			m_PageChange.gameObject.SetActiveRecursively( true );
			m_PageChange.m_SetParam(this.gameObject, userData.m_CurrentMonsterBoxPage, 1, (userData.M_MonsterDic.Count / 100 + 1));
			break;
		case e_SceneEvent.ListSelect:	//出品
			e_monsterBox	= e_SceneEvent.Top;
			// SellBack reads e_monsterBox for the news text, so the state is reset to Top first.
			SellBack();
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// 出品終了時に呼ばれるComment
	/// </summary>
	void SellBack()
	{
		sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[e_monsterBox.ToString()];
		sceneManager.m_SceneUserInfo.Init();

		M_AllResetSellSelect( true );
		
		sceneManager.m_ListTabBoard.m_SellButton.gameObject.SetActiveRecursively(true);
		
		m_SlideAnim.AnimAction	= e_AnimAction.Out;
	}
	
	void MonsterListInfoBackCallBack()
	{
		// Removes the highlight from the selected cell before unwinding the state through
		// BackCallBack.
		m_SelectBoxItemBase.m_NoActiveMask();
		m_SelectBoxItemBase = null;
		
		BackCallBack();
	}
	
	/// <summary>
	/// 選択したモンスター決定コール
	/// </summary>
	void SelectMonsterCallBack()
	{
		Transform T_Trans = SceneManager.g_ActiveButton.transform.parent;

		// Before branching, the cell's new badge and the stored new-monster flag are both cleared.
		MonsterDetail.m_ResetDetail(true);

		m_SelectBoxItemBase	= T_Trans.GetComponent<NGUIBoxItemBase>();
		m_SelectBoxItemBase.m_New.gameObject.SetActiveRecursively(false);
		
		ManagerStatusProxy _status = userData.M_MonsterDic[m_SelectBoxItemBase.m_UserMonsterId];
		
		m_SelectBoxItemBase.m_ActiveMask();
		Prefs.m_ClearNewMonster(_status.user_monster_id);

		// In Top it opens the info overlay and moves to Info; in ListSelect it toggles the monster
		// in or out of the sale selection.
		switch(e_monsterBox)
		{
		case e_SceneEvent.Top:
			e_monsterBox = e_SceneEvent.Info;

			sceneManager.m_CreateMonsterListInfo(this.gameObject, _status, e_ListInfoMode.Every);
			m_SelectBoxItemBase.m_ActiveMask();
			break;				
		case e_SceneEvent.ListSelect:
			// Cells whose M_CheckSelect is set are left unchanged in sell mode.
			if(!m_SelectBoxItemBase.M_CheckSelect)
			{
				// A cell not yet chosen (M_CheckSellSelect below 1) is added; a chosen one is
				// removed and the sell controller's totals are refreshed.
				if(m_SelectBoxItemBase.M_CheckSellSelect < 1)
				{
					if(M_SellList.Count <= ProjectData.G_SellSelectMax)
					{
						M_UpdateSellList(m_SelectBoxItemBase.m_UserMonsterId, true);
					}
				}
				else if(m_SelectBoxItemBase.M_CheckSellSelect > 0){
					M_UpdateSellList(m_SelectBoxItemBase.m_UserMonsterId, false);
					sceneManager.m_SellController.M_UpdateItemInfo( _status, M_SellList, true);
				}
			}
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// 選択されているモンスターのお気に入り設定を切り替える
	/// </summary>
	void ChangeDeckMonsterCallBack()
	{
		// The favorite flag is flipped on the server first; the local copies change only in the
		// completion delegate.
		ManagerStatusProxy status = SceneManager.g_ActiveButton.transform.parent.GetComponent<ManagerStatus>().status;
		StartCoroutine( socialHelper.m_SetFavorite( e_BoxListType.MonsterBox, status.user_monster_id, !status.favorite, delegate()
		{
			userData.M_MonsterDic[ status.user_monster_id ].favorite = !status.favorite;
			status.favorite = !status.favorite;
			
			m_SelectBoxItemBase.m_ChangeEverMark();
			m_SelectBoxItemBase.m_NoActiveMask();
			
			// Returns through BackCallBack, which moves the state from Info back to Top.
			MonsterListInfoBackCallBack();
		} ) );
	}

	/// <summary>
	/// 選択話したm_SelectOptionを更新
	/// </summary>
	void SetSelectOption()
	{
		// selectList is given the M_SellList object itself, so later additions and removals are
		// seen through the option without calling this again.
		m_SelectOption.sceneEvent		= e_monsterBox;
		m_SelectOption.sortType			= (e_MonsterSortType)M_SortType;
		m_SelectOption.selectList		= M_SellList;
	}

	/// <summary>
	/// list項目を設定したパラメータで更新
	/// </summary>
	/// <param name="_CheckReset">If set to <c>true</c> check reset.</param>
	void M_UpdateBoxList( bool _CheckReset = true )
	{
		if( !(bool)sceneManager.m_MonsterBoxManager.gameObject ){
			sceneManager.m_MonsterBoxManager.gameObject.SetActiveRecursively( true );
		}
		
		SetSelectOption();
		// With _CheckReset false only the option is refreshed and the grid is not rebuilt.
		if( !_CheckReset ){	return;	}

		BoxListBase.M_ResetSellCheck();
		BoxListBase.ResetList( m_SelectOption );
	}
	
	/// <summary>
	/// List表示設定を更新
	/// </summary>
	void UpdateItem()
	{
		if(!(bool)sceneManager.m_MonsterBoxManager.gameObject){
			sceneManager.m_MonsterBoxManager.gameObject.SetActiveRecursively(true);
		}
		
		SetSelectOption();
	}
	
	/// <summary>
	/// 売却Listに項目を追加
	/// </summary>
	/// <param name="_UserMonsterId">UserMonsterId</param>
	/// <param name="_SellFlag">If set to <c>true</c> sell flag.</param>
	void M_UpdateSellList( int _UserMonsterId, bool _SellFlag )
	{
		// The cell comes from the pressed button, not from a lookup by _UserMonsterId.
		Transform T_Trans = SceneManager.g_ActiveButton.transform.parent;
		NGUIBoxItemBase _NGUIBoxItemBase = T_Trans.GetComponent<NGUIBoxItemBase>();
		ManagerStatusProxy _ManagerStatus = userData.M_GetMonsterStatusForUserMonsterId( _UserMonsterId );
		
		if(_SellFlag){
			// A monster is added only while fewer than G_SellSelectMax are chosen, when it is not
			// already in the list and when it is not a favorite.
			if(M_SellList.Count < ProjectData.G_SellSelectMax && !M_CheckSellList( _ManagerStatus.user_monster_id ) && !_ManagerStatus.favorite ){
				M_SellList.Add( _ManagerStatus.user_monster_id );
				
				// The shown number is the 1-based list position, so the third monster added shows
				// 3.
				_NGUIBoxItemBase.M_UpdateSellBoxItem(true, M_SellList.IndexOf(_ManagerStatus.user_monster_id)+1);
				sceneManager.m_SellController.M_UpdateItemInfo( _ManagerStatus, M_SellList, false);
				m_nGUIBoxItemBase.Add(_NGUIBoxItemBase);
			}
			else{
				// Favorites are turned away without a message; other refusals show the over-limit
				// dialog.
				if( _ManagerStatus.favorite ){ _NGUIBoxItemBase.m_NoActiveMask(); }
				else{
					_NGUIBoxItemBase.m_NoActiveMask();
					sceneManager.m_SetDialogWindow("出售魔物", "超過選擇\n上限。");
				}
			}
		}
		else{
			// Removes at the same index i from both lists, which only works while they stay
			// aligned.
			for(int i = M_SellList.Count - 1; i > -1; i--){
				if(_ManagerStatus.user_monster_id == M_SellList[i]){
					M_SellList.Remove( M_SellList[i] );
					
					_NGUIBoxItemBase.M_UpdateSellBoxItem(false, -1);
					
					//表示Listを取り消したアイテムで更新
					m_nGUIBoxItemBase[i].m_NoActiveMask();
					m_nGUIBoxItemBase.RemoveAt(i);
					break;
				}
			}
			
			//表示listの番号を振り直す
			for(int i=0; i<m_nGUIBoxItemBase.Count; i++){
				// Renumbers the remaining cells; removing the second of four leaves them numbered
				// 1, 2 and 3.
				m_nGUIBoxItemBase[i].M_UpdateSellBoxItem(true, i+1);
			}
		}
	}
	
	/// <summary>
	/// 入力されたUserMonsterIdがListに入っているかの判定
	/// </summary>
	/// <returns><c>true</c>, if sell list was checked, <c>false</c> otherwise.</returns>
	/// <param name="_UserMonsterId">User monster identifier.</param>
	bool M_CheckSellList( int _UserMonsterId )
	{
		return M_SellList.Contains(_UserMonsterId);
	}
	
	/// <summary>
	/// 選択解除CallBack
	/// </summary>
	void SelectClearCallBack()
	{
		DebugManager.G_SetDebugLog("Selected CallBack--> SelectClearCallBack");
		M_AllResetSellSelect( true );
	}
	
	bool m_CheckRareThreeMonster()
	{
		// Returns true at the first selected monster whose rarity reaches g_CheckSellRarity; an
		// empty list returns false.
		ManagerStatusProxy _ManagerStatus = new ManagerStatusProxy();
		for( int i=0; i<M_SellList.Count; i++ )
		{
			_ManagerStatus = userData.M_GetMonsterStatusForUserMonsterId( M_SellList[i] );
			
			if( _ManagerStatus.data.rarity >= ProjectData.g_CheckSellRarity )
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// セルフィールド選択の調整を行う
	/// （レアモンスターが含まれている場合は、確認を取る）
	/// </summary>
	void SellDecisionCheckCallBack()
	{
		// An empty selection shows a prompt and stops before any dialog or request.
		if(M_SellList.Count < 1){
			sceneManager.m_SetDialogWindow("出售魔物", "請選擇要出售的魔物。");
			return;
		}

		if( m_CheckRareThreeMonster() )
		{
			// With a rare monster selected, the price dialog is reached only when the player
			// confirms, by calling m_CheckRerlityCallBack by name.
			sceneManager.m_SetDialogWindow("※注意", "[FFFFFF]含有★3以上的珍貴魔物，\n是否確定？", this.gameObject, "m_CheckRerlityCallBack", 2);
			return;
		}
		
		m_CheckRerlityCallBack();
	}
	
	void m_CheckRerlityCallBack()
	{
		StartCoroutine(m_WaitCheckRerlityCallBack());
	}
	
	IEnumerator m_WaitCheckRerlityCallBack()
	{
		// Waits one frame, then shows the price dialog with SellRupeeValue; confirming calls
		// StartSellDecisionCallBack by name.
		yield return null;
		sceneManager.m_SetDialogWindow("出售魔物", string.Format("出售已選魔物。\n售價為金幣{0}。\uEEBA\n\n確定要出售嗎？", sceneManager.m_SellController.SellRupeeValue), this.gameObject, "StartSellDecisionCallBack", 2);
	}
	
	void StartSellDecisionCallBack()
	{
		// Sends the selected ids to the server and names SellDecisionCallBack as the method to
		// call back on this object.
		StartCoroutine(socialHelper.m_SendMonsterSell(this.gameObject, "SellDecisionCallBack", M_SellList));
	}

	/// <summary>
	/// セルフォールド処理
	/// </summary>
	void SellDecisionCallBack()
	{
		DebugManager.G_SetDebugLog("Selected CallBack--> SellDecisionCallBack");
		// The credit uses SellRupeeValue and the deletions walk M_SellList, so both must run
		// before the selection is cleared below.
		userData.m_ChangeRupee(sceneManager.m_SellController.SellRupeeValue);
		
		for(int i=0; i<M_SellList.Count; i++){
			userData.M_DeleteMonster(M_SellList[i]);
		}

		//売却時にListPositionを更新
		if (ProjectData.g_iOSPosition) {
			StartCoroutine (sceneManager.m_ListTabBoard.m_Scrollbar.Initialize (sceneManager.m_MonsterBoxManager, 508f));
		}
		else {
			StartCoroutine (sceneManager.m_ListTabBoard.m_Scrollbar.Initialize (sceneManager.m_MonsterBoxManager, 372f));
		}

		// Stays in sell mode after the sale; SellCallBack already clears the selection and
		// rebuilds the list.
		SellCallBack();
		
		M_AllResetSellSelect( true );
	}
	
	/// <summary>
	/// モンスター
	/// 売却List初期化
	/// </summary>
	void M_AllResetSellSelect( bool _CheckReset=true )
	{
		// Both selection lists are cleared together so their indices stay paired.
		M_SellList.Clear();
		m_nGUIBoxItemBase.Clear();
		sceneManager.m_SellController.M_UpdateItemInfo();

		M_UpdateBoxList( _CheckReset );
	}
	
	/// <summary>
	/// モンスター説明画面を開く
	/// </summary>
	void MonsterDetailOpenCallBack()
	{
		Transform T_Trans = SceneManager.g_ActiveButton.transform.parent;
		ManagerStatusProxy _ManagerStatus = T_Trans.GetComponent<ManagerStatus>().status;
		ShowMonsterDetail( _ManagerStatus );
	}

	/// <summary>
	/// Grid内のモンスター説明を開く
	/// </summary>
	/// <param name="_status">Status.</param>
	public void ShowMonsterDetail( ManagerStatusProxy _status )
	{
		// Detail hides the counter, sort and page controls; MonsterDetailBack restores the counter
		// and BackCallBack restores the other two.
		e_monsterBox = e_SceneEvent.Detail;

		m_MonsterCount.gameObject.SetActiveRecursively( false );
		m_SortObeject.SetActiveRecursively( false );
		m_PageChange.gameObject.SetActiveRecursively( false );

		sceneManager.m_OpenMonsterDetail( _status );
	}
	
	void MonsterDetailBack()
	{
		m_MonsterCount.gameObject.SetActiveRecursively( true );

		sceneManager.m_EndMonsterDetail( true );

		M_UpdateBoxList();
	}

	/// <summary>
	/// 並び順を切り替える
	/// </summary>
	void ChangeAttributeViewCallBack()
	{
		// Cycles through the enum names: with three sort types the value goes 0, 1, 2, then back
		// to 0.
		if(M_SortType + 1 < System.Enum.GetNames(typeof(e_MonsterSortType)).Length){
			M_SortType++;
		}
		else{
			M_SortType	= 0;
		}
		
		sceneManager.m_MonsterSortType	= (e_MonsterSortType)M_SortType;
		m_ChangeMonsterSort();
	}
	
	void m_ChangeMonsterSort()
	{
		// Updates the label, re-sorts the user data, then rebuilds the list in the new order.
		NGUIHelper.g_GetBoxListSortLabelSprite(m_SortLabelSprite, M_SortType, 0);
		userData.m_SortMonsterData( M_SortType );
		
		M_UpdateBoxList();
	}

	/// <summary>
	/// 前ページを呼び出す
	/// </summary>
	void BackPageCallBack()
	{
		DebugManager.G_SetDebugLog("BackPageCallBack");
		userData.m_CurrentMonsterBoxPage--;
		// The page control gets the new page and the total page count, worked out as in
		// Initialize; the list is rebuilt and the scrollbar reset.
		m_PageChange.m_SetParam(this.gameObject, userData.m_CurrentMonsterBoxPage, 1, ((userData.MonsterBoxCount - 1) / 100 + 1));
		M_UpdateBoxList();

		//ページ変更時にListPositionを更新
		if (ProjectData.g_iOSPosition) {
			StartCoroutine (sceneManager.m_ListTabBoard.m_Scrollbar.Initialize (sceneManager.m_MonsterBoxManager, 508f));
		}
		else {
			StartCoroutine (sceneManager.m_ListTabBoard.m_Scrollbar.Initialize (sceneManager.m_MonsterBoxManager, 372f));
		}
	}
	
	/// <summary>
	/// 次のページを呼び出す
	/// </summary>
	void NextChangeCallBack()
	{
		DebugManager.G_SetDebugLog("NextPageCallBack");
		userData.m_CurrentMonsterBoxPage++;
		// Same steps as BackPageCallBack, one page forward.
		m_PageChange.m_SetParam(this.gameObject, userData.m_CurrentMonsterBoxPage, 1, ((userData.MonsterBoxCount - 1) / 100 + 1));
		M_UpdateBoxList();

		//ページ変更時にListPositionを更新
		if (ProjectData.g_iOSPosition) {
			StartCoroutine (sceneManager.m_ListTabBoard.m_Scrollbar.Initialize (sceneManager.m_MonsterBoxManager, 508f));
		}
		else {
			StartCoroutine (sceneManager.m_ListTabBoard.m_Scrollbar.Initialize (sceneManager.m_MonsterBoxManager, 372f));
		}
	}
	
	#endregion Top CallBack Methods
	
	/// <summary>
	/// Drops the references held by this scene when its object is destroyed.
	/// </summary>
	void OnDestroy()
	{
		m_SelectBoxItemBase	= null;
		m_nGUIBoxItemBase.Clear();
		
		m_OverLayerEvent	= null;
		m_ObjectLayerUIEvent= null;
		m_MonsterCount		= null;
		m_SortObeject		= null;
		m_SortLabelSprite	= null;
		m_SlideAnim			= null;
		m_LabelSlideAnim	= null;
		BoxListBase			= null;
		m_SelectOption		= null;
		m_PageChange		= null;
		
		userData			= null;
		scrollCamera		= null;
		socialHelper		= null;
		projectData			= null;
	}
}
