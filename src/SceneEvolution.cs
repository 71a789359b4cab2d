/*
 * Runs the monster evolution screen as a small state machine over E_SceneEvolution. Awake collects
 * singletons and calls Initialize, which builds the paged, sorted monster box list and registers
 * SelectMonsterCallBack by name with the list manager. Each callback sets e_SceneEvolution and
 * calls m_EvolutionSelector, which dispatches to a per-state event method; several of them read
 * the tapped item from the static SceneManager.g_ActiveButton. Confirming an evolution sends a
 * request through socialHelper, and EvolutionStartCallBack applies the response and switches to
 * the Evolution state, which plays a result animation. BackCallBack unwinds whichever state is
 * current back to TargetSelect.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Reflection;

// TargetSelect and ConfirmEvolution are keys of SceneInfoList.g_SceneEvolution.
public enum E_SceneEvolution { TargetSelect, MonsterInfo, ConfirmEvolution, MonsterDetail, Evolution, AfterDetail }

[System.Serializable]
public class SceneEvolution : SceneBase 
{
	/// <summary>
	/// Current sub-state. Callers assign it before calling m_EvolutionSelector, because the
	/// selector switches on it; BackCallBack always leaves it at TargetSelect.
	/// </summary>
	public E_SceneEvolution			e_SceneEvolution;
	
	/// <summary>
	/// BaseMonster and EvoMonster must carry BattleQuestMonster components.
	/// ResultMonsterDetailEvent reads BaseMonster's status for the master evolution lookup, and
	/// EvolutionStartCallBack writes the updated status onto EvoMonster.
	/// </summary>
	public GameObject				BaseMonster;
	public GameObject				EvoMonster;
	public GameObject				sortButton;
	public GameObject				monsterCount;
	public Transform				m_OverLayerEvent;
	public Transform				m_ObjectLayerUIEvent;
	
	/// <summary>
	/// The OK and cannot-evolve buttons and the rupee shortage text are switched on or off as a set
	/// by SetEvolutionEvent, according to m_EvolutionCheck.m_EvolutionStatus.
	/// </summary>
	public Transform				m_EvoOKButton;
	public Transform				m_EvoCantButton;
	public Transform				m_backButton;
	
	public Transform				m_RupyShotageText;
	
	public UISprite					sceneLabelSprite;
	public UISprite					m_SortLabelSprite;
	public UILabel					m_MonsterCount;
	
	public NGUIEvolutionCheck		m_EvolutionCheck;
	public NGUISlideAnim			m_SceneLabel;
	
	/// <summary>
	/// Cleared on Initialize and on the way back from the detail view. The item ids actually sent
	/// with the evolution request come from m_EvolutionCheck.m_UseMaterialList.
	/// </summary>
	public List<int>				materialList;
	
	public NGUIPageChange			m_PageChange;
	
	private SystemPlayerPrefs		Prefs;
	private ManagerStatus			m_EvolutionStatus;
	
	private UserData				userData;
	private SocialHelper			socialHelper;
	private ProjectData 			projectData;
	private ScrollCamera			scrollCamera;
	private MonsterEvolutionDetail	monsterEvolutionDetail;

	
	private NGUIBoxListBase			BoxListBase;
	private NGUIBoxListBase.m_SelectOption	m_SelectOption;
	
	/// <summary>
	/// Set in ChangeDeckMonsterCallBack from the tapped item. m_CheckEveryCallBack uses its
	/// user_monster_id as the base monster, so a target must be chosen before the request is sent.
	/// </summary>
	private ManagerStatusProxy				target_monster_status;
	
	/// <summary>
	/// Keyed by E_SceneEvolution names. Each lookup uses e_SceneEvolution.ToString(), so the state
	/// must be TargetSelect or ConfirmEvolution at the time of the lookup.
	/// </summary>
	private Dictionary<string, string>	m_sceneInfoDic;
	
	private List<int> 				itemIds;
	
	/// <summary>
	/// Index into e_MonsterSortType, from 0 to the enum count minus 1. ChangeSortCallBack steps it
	/// and wraps it back to 0.
	/// </summary>
	private int						M_SortType = 0;
	
	/// <summary>
	/// Stays false until InitWait's half-second delay ends; MonsterBoxCallBack ignores taps until
	/// then.
	/// </summary>
	private bool					isInitialize = false;
	
	public ManagerStatus			m_ManagerStatus;
	
	/// <summary>
	/// The singletons must be assigned before Initialize runs, because it uses sceneManager,
	/// userData, scrollCamera and socialHelper straight away.
	/// </summary>
	void Awake()
	{
#region ApplicationCode
		
		m_Awake();
		
		Prefs = SingleObject<SystemPlayerPrefs>.instance;
		
		userData = SingleObject<UserData>.instance;
		sceneManager = SingleObject<SceneManager>.instance;
		
		socialHelper = SingleObject<SocialHelper>.instance;
		projectData = SingleObject<ProjectData>.instance;
		
		scrollCamera = SingleObject<ScrollCamera>.instance;
		
		monsterEvolutionDetail = SingleObject<MonsterEvolutionDetail>.instance;
		
#endregion		
	
		Initialize();
	}
	
	//--------------------------------------------
	// Update method
	//--------------------------------------------
	private void Update() 
	{
		// Does nothing unless the scene manager's current scene is this one. Otherwise it shows
		// owned/capacity and turns the owned count red when it exceeds capacity; for example, 105
		// monsters in a box of 100 gives "[ff0000]105[ffffff]/100".
		if(sceneManager.m_PlayScene != e_Scene.SceneEvolution)
			return;
	
		// モンスターBoxの総数を表示
		if(userData.M_MonsterDic.Count > userData.MonsterBoxCount)
			m_MonsterCount.text = string.Format("[ff0000]{0}[ffffff]/{1}", userData.M_MonsterDic.Count, userData.MonsterBoxCount);
		else
			m_MonsterCount.text = string.Format("{0}/{1}", userData.M_MonsterDic.Count, userData.MonsterBoxCount);	
	}
	
	//--------------------------------------------
	// Initialize method
	//--------------------------------------------
	public void Initialize()		
	{
		// Any exception is reported with the method name and logged. The remaining setup steps are
		// then skipped and the screen stays partly built.
		try
		{
			// Blocks MonsterBoxCallBack again until the InitWait started by m_SceneStart
			// completes.
			isInitialize = false;
			
			materialList.Clear();
			
			SceneBase.g_SelfObject = this.gameObject;
			
			// Entering TargetSelect makes the selector run MonsterListEvent, which shows the tab
			// board and hides its sell button.
			e_SceneEvolution = E_SceneEvolution.TargetSelect;
			m_EvolutionSelector();
			
			// The tab board has to exist before this point, because later steps use m_ListTabBoard
			// and its scrollbar.
			this.sceneManager.m_CreateListTabBoard(this.gameObject);
			this.sceneManager.m_DisableMonsterDetailInfo();
			
			//リストが２段かどうか
			if(!ProjectData.g_iOSPosition)
			{
				// The two layouts differ only in viewport height (482 against 650) and list y
				// offset (121 against 200). Either way, list taps are routed to
				// SelectMonsterCallBack, which is passed by name.
				sceneManager.m_MonsterBoxManager.gameObject.SetActiveRecursively(true);
				sceneManager.m_MonsterBoxManager.GetComponent<NGUIListManager>().m_SetDelegateObject(this.gameObject, "SelectMonsterCallBack", new Vector4(0f, -65f, 640f, 482f), 0f );
				sceneManager.m_MonsterBoxManager.transform.localPosition	= new Vector3(0f, 121f, 0f);
			}
			else
			{
				sceneManager.m_MonsterBoxManager.gameObject.SetActiveRecursively(true);
				sceneManager.m_MonsterBoxManager.GetComponent<NGUIListManager>().m_SetDelegateObject(this.gameObject, "SelectMonsterCallBack", new Vector4(0f, -65f, 640f, 650f), 0f );
				sceneManager.m_MonsterBoxManager.transform.localPosition	= new Vector3(0f, 200f, 0f);
			}
			
			// The sort type is read from the scene manager, so a choice made with
			// ChangeSortCallBack carries over to the next visit. The data is sorted before the
			// list is built from it.
			M_SortType = (int)sceneManager.m_MonsterSortType;
			userData.m_SortMonsterData(M_SortType);
			
			// The option is created for this scene, then filled with the sort type, and only then
			// handed to the grid's NGUIBoxListBase.
			m_SelectOption 						= new NGUIBoxListBase.m_SelectOption(e_Scene.SceneEvolution);
			SetSelectOption();
			
			BoxListBase = sceneManager.m_MonsterBoxManager.GetComponent<NGUIListManager>().M_Grid.GetComponent<NGUIBoxListBase>();
			BoxListBase.Initialize(m_SelectOption, true);
			
			// Disabled for as long as this screen is up; m_SceneEnd turns it back on.
			scrollCamera.camera.enabled = false;
			
			m_EvolutionCheck.gameObject.SetActiveRecursively(false);
			
			this.sceneManager.m_DisableMonsterDetailInfo();
			
			// The state is TargetSelect here, so the news line shows that entry.
			m_sceneInfoDic = sceneManager.transform.transform.GetComponent<NGUISceneInfo>().GetSceneInfo(m_Scene);			
			this.sceneManager.m_SceneUserInfo.m_NewsInfo.text 	= m_sceneInfoDic[e_SceneEvolution.ToString()];
			this.sceneManager.m_SceneUserInfo.Init();
			
			// The scrollbar length follows the same layout flag as the list viewport: 620 for the
			// tall layout and 458 otherwise.
			if(ProjectData.g_iOSPosition)
				StartCoroutine(this.sceneManager.m_ListTabBoard.m_Scrollbar.Initialize(sceneManager.m_MonsterBoxManager.transform, 620f));
			else
				StartCoroutine(this.sceneManager.m_ListTabBoard.m_Scrollbar.Initialize(sceneManager.m_MonsterBoxManager.transform, 458f));
			
			NGUIHelper.g_GetBoxListSortLabelSprite(m_SortLabelSprite, M_SortType, 0);
			
			// m_SceneStart plays the label's In animation and starts InitWait, which sets
			// isInitialize after 0.5 s.
			m_SceneLabel.Initialize(-50, true, 0f);
			m_SceneStart();
			
			sceneManager.m_ListTabBoard.m_SetTabDepth(e_Scene.SceneEvolution);
			
			// Pages hold 100 monsters each: (MonsterBoxCount-1)/100+1 gives 3 pages for 250, 1 for
			// 100 and 2 for 101. The same formula recurs wherever the page control is reset.
			m_PageChange.m_SetParam(this.gameObject,userData.m_CurrentMonsterBoxPage,1, (userData.MonsterBoxCount-1) /100 +1);
		}
		catch(Exception e)
		{
			StartCoroutine(socialHelper.m_SendExceptionCode(MethodBase.GetCurrentMethod().Name, e.ToString()));
			DebugManager.G_SetDebugError(e);
		}
	}
	
	/// <summary>
	/// Waits half a second, then sets both this screen's flag and the scene manager's isSceneInit.
	/// </summary>
	private System.Collections.IEnumerator InitWait( )
	{	
		yield return new WaitForSeconds(0.5f);
		
		isInitialize = true;
		
		sceneManager.isSceneInit = true;
	}
	//--------------------------------------------
	// シーンが開始した時の関数
	//--------------------------------------------
	private void m_SceneStart( )
	{
		m_SceneLabel.AnimAction = e_AnimAction.In;
		
		StartCoroutine(InitWait());
	}
	//--------------------------------------------
	// シーンが終了する時の関数
	//--------------------------------------------
	private void m_SceneEnd(e_Scene _Scene)
	{
		// Restores the global self reference if it was cleared. The tab board is kept only when
		// moving to SceneStrong and destroyed for any other destination.
		if(SceneBase.g_SelfObject == null)
		{
			SceneBase.g_SelfObject = this.gameObject;
		}
		
		if(_Scene != e_Scene.SceneStrong)
		{
			this.sceneManager.m_DestroyListTabBoard();
		}
		
		scrollCamera.camera.enabled = true;
		m_SceneLabel.AnimAction	= e_AnimAction.Out;
		
		MonsterDetail.g_ResetEvolutionModel();
		
		m_SendSceneMessage(_Scene);
	}
	
	/// <summary>
	/// Undoes whichever state is current. TargetSelect leaves for SceneMyPage; MonsterInfo closes
	/// the list info panel; ConfirmEvolution hides the check panel and restores the panel size;
	/// MonsterDetail returns through m_DetailBack; AfterDetail rebuilds everything through
	/// Initialize. The Evolution state has no case and only gets the final reset.
	/// </summary>
	private void BackCallBack()
	{
		switch(e_SceneEvolution)
		{
		case E_SceneEvolution.TargetSelect:
			scrollCamera.camera.enabled = true;
			MonsterDetail.g_ResetEvolutionModel();
			m_SceneEnd(e_Scene.SceneMyPage);
			break;
		
		case E_SceneEvolution.MonsterInfo:
			sceneManager.m_DisableMonsterListInfo();
			m_backButton.gameObject.SetActiveRecursively(true);
			MonsterListEvent();			
			e_SceneEvolution = E_SceneEvolution.TargetSelect;
			break;
		
		case E_SceneEvolution.ConfirmEvolution:
			MonsterListEvent();
			MonsterDetail.g_ResetEvolutionModel();
			
			m_backButton.gameObject.SetActiveRecursively(true);
			e_SceneEvolution = E_SceneEvolution.TargetSelect;
			m_EvolutionCheck.gameObject.SetActiveRecursively(false);
			monsterEvolutionDetail.gameObject.SetActiveRecursively(false);
			sceneManager.nguiSceneInfo.ChangeUIPanelSize(false);
			break;
		// The state is set to TargetSelect before both m_EvolutionSelector and m_DetailBack. That
		// makes the selector run MonsterListEvent and lets m_DetailBack look up the TargetSelect
		// news text.
		case E_SceneEvolution.MonsterDetail:	
			materialList.Clear();
			e_SceneEvolution		= E_SceneEvolution.TargetSelect;
			
			m_EvolutionSelector();
			
			sortButton.gameObject.SetActiveRecursively(true);
			
			e_SceneEvolution 		= E_SceneEvolution.TargetSelect;
			m_DetailBack();
			
			break;
		case E_SceneEvolution.AfterDetail:
			
			// Initialize rebuilds the list and resets the state. The sort button and tab board
			// hidden by ResultMonsterDetailEvent are then shown again.
			Initialize();
			sortButton.gameObject.SetActiveRecursively(true);
			sceneManager.m_ListTabBoard.gameObject.SetActiveRecursively(true);
			MonsterListEvent();
			e_SceneEvolution 		= E_SceneEvolution.TargetSelect;
			
			sceneManager.nguiSceneInfo.ChangeUIPanelSize(false);
			
			m_PageChange.gameObject.SetActiveRecursively(true);
			m_PageChange.m_SetParam(this.gameObject,userData.m_CurrentMonsterBoxPage,1, (userData.MonsterBoxCount-1) /100 +1);
			
			break;	
			
		}
		
		// Ensures every branch ends in TargetSelect.
		e_SceneEvolution = E_SceneEvolution.TargetSelect;
	}
	//--------------------------------------------
	// 戻る
	//--------------------------------------------
	private void m_DetailBack()
	{
		// The selector runs on whatever state the caller left; from BackCallBack that is
		// TargetSelect. The detail view is closed before the list is rebuilt with the current sort
		// option.
		materialList.Clear();
			
		m_EvolutionSelector();
		
		sceneManager.m_EndMonsterDetail(false);
		
		M_UpdateBoxList();
		
		m_EvolutionCheck.gameObject.SetActiveRecursively(false);
		
		m_sceneInfoDic = sceneManager.transform.transform.GetComponent<NGUISceneInfo>().GetSceneInfo(m_Scene);			
		this.sceneManager.m_SceneUserInfo.m_NewsInfo.text 	= m_sceneInfoDic[e_SceneEvolution.ToString()];
		this.sceneManager.m_SceneUserInfo.Init();
		
		m_PageChange.gameObject.SetActiveRecursively(true);
		m_PageChange.m_SetParam(this.gameObject,userData.m_CurrentMonsterBoxPage,1, (userData.MonsterBoxCount-1) /100 +1);
	}
	
	//--------------------------------------------
	// タグ進化モンスター
	//--------------------------------------------
	private void SelectMonsterCallBack()
	{
		// A tap in the list opens the info panel: the MonsterInfo case reads the tapped item
		// through SceneManager.g_ActiveButton.
		e_SceneEvolution = E_SceneEvolution.MonsterInfo;
		
		m_EvolutionSelector();
	}
	//--------------------------------------------
	// 強化か売却か調合
	//--------------------------------------------
	private void ChangeDeckMonsterCallBack()
	{
		// The target is the ManagerStatus on the parent of the active button. SetEvolutionEvent
		// reads the same parent again inside the selector, so g_ActiveButton must not change
		// between the two reads.
		sceneManager.m_ListInfo.DisabledCollider();
		
		Transform item = SceneManager.g_ActiveButton.transform.parent;
		ManagerStatus st = item.GetComponent<ManagerStatus>();
		
		target_monster_status = new ManagerStatusProxy(st.status,true);
		
		e_SceneEvolution = E_SceneEvolution.ConfirmEvolution;
		scrollCamera.camera.enabled = false;
		
		m_EvolutionSelector();
	}
	//--------------------------------------------
	// NGUIによる、進化シーンから前の進化シーンに戻る処理
	//--------------------------------------------
	private void EvolutionMonsterBackCallBack()
	{
		BackCallBack();
	}
	//--------------------------------------------
	// 進化シーンから前のタブ進化シーンに戻る処理
	//--------------------------------------------
	private void MonsterListInfoBackCallBack()
	{
		sceneManager.m_ListInfo.DisabledCollider();
		
		BackCallBack();
	}
	
	//--------------------------------------------
	// モンスター詳細オープン
	//--------------------------------------------
	private void MonsterDetailOpenCallBack()
	{
		// In the MonsterDetail case the selector calls MonsterDetailInfoEvent, which opens the
		// detail view for the active button's item and hides the page control.
		sceneManager.m_ListInfo.DisabledCollider();
		
		e_SceneEvolution = E_SceneEvolution.MonsterDetail;
		
		m_EvolutionSelector();
		
		monsterEvolutionDetail.gameObject.SetActiveRecursively(false);
		
		m_PageChange.gameObject.SetActiveRecursively(false);
	}
		
	private void MonsterBoxCallBack()
	{
		// Ignored during the first half second after the scene starts.
		if(!isInitialize) return;
		
		m_SceneEnd(e_Scene.SceneStrong);
	}
		
	/*------------------------------------------------------
	 * 調合を開始するかチェック
	 * 
	 * @param
	 * void
	 * 
	 * @return
	 * void
	------------------------------------------------------*/	
	private void EvolutionStartCheckCallBack()
	{
		// Proceeds only when the check panel reports that evolution is possible; any other status
		// returns without doing anything.
		if (m_EvolutionCheck.m_EvolutionStatus != e_EvolutionStatus.Evolution)
			return;
		
		for(int i = 0; i < m_EvolutionCheck.m_UseMaterialList.Count; i++)
		{
			// The first material marked as favorite opens a confirm dialog whose confirm action is
			// m_CheckEveryCallBack, passed by name, and the return stops the request from being
			// sent directly. With no favorites, or an empty material list, the request goes out at
			// once.
			if(userData.M_GetItemStatusForUserItemId( m_EvolutionCheck.m_UseMaterialList[i] ).favorite == true)
			{
				sceneManager.m_SetDialogWindow("[FF0000]警告","[FFFFFF]含有登錄在我的最愛的素材，\n是否確定？",this.gameObject,"m_CheckEveryCallBack",E_DIALOG_TYPE.SELECT);
				return;	
			}
		}
		
		m_CheckEveryCallBack();
	}
	
	private void m_CheckEveryCallBack()
	{	
		m_PageChange.gameObject.SetActiveRecursively(false);

		// The base monster comes from target_monster_status and the consumed items from the check
		// panel. EvolutionStartCallBack reads m_UseMaterialList again to delete items, so that
		// list should still hold the sent ids when the response arrives.
		SocialSendMonsterComposeParams		param = new SocialSendMonsterComposeParams();
		
		param.base_user_monster_id	= target_monster_status.user_monster_id;
		param.use_user_item_ids		= m_EvolutionCheck.m_UseMaterialList;
		
		StartCoroutine(socialHelper.m_SendMonsterEvolution(this, param ) );
	}
	
	/*------------------------------------------------------
	 * 調合リクエストのコールバック
	 * 
	 * @param	SocialMonsterComposeResponseJsonContainer.m_Result	_response
	 * 
	 * @return
	 * void
	------------------------------------------------------*/
	public void EvolutionStartCallBack(SocialMonsterComposeResponseJsonContainer.m_Result _response)
	{
		// The response is applied in order: merge the returned base monster into the stored proxy
		// and update the monster list, give that proxy to EvoMonster, delete the consumed items,
		// update rupees, refresh the header, and hide the check panel and list. Finally the
		// Evolution state starts the result animation. An exception skips all the steps after it.
		try
		{
			ManagerStatusProxy params_status = userData.M_GetMonsterStatusForUserMonsterId(_response.base_user_monster.user_monster_id);
			
			userData.m_UpdateMonsterList( userData.M_UpdateMonsterProxyParams( params_status, _response.base_user_monster ) );
			
			EvoMonster.GetComponent<BattleQuestMonster>()._Status = params_status;
			
			foreach(int user_item_id in m_EvolutionCheck.m_UseMaterialList)
				userData.M_DeleteItem( user_item_id );
			
			socialHelper.m_SocialUserData.rupee = _response.user_rupee.rupee;
			
			sceneManager.m_SceneUserInfo.m_UpdateParams();
			
			m_EvolutionCheck.gameObject.SetActiveRecursively(false);
			
			sceneManager.m_MonsterBoxManager.gameObject.SetActiveRecursively(false);
			m_ObjectLayerUIEvent.GetChild(0).gameObject.SetActiveRecursively(false);
			
			e_SceneEvolution = E_SceneEvolution.Evolution;
			m_EvolutionSelector();

			userData.m_UpdateDeckMonsterParam( _response.base_user_monster.user_monster_id );
		}
		catch(Exception e)
		{
			StartCoroutine(socialHelper.m_SendExceptionCode(MethodBase.GetCurrentMethod().Name, e.ToString()));
			DebugManager.G_SetDebugError(e);
		}
	}

	//--------------------------------------------
	// 進化画面処理
	//--------------------------------------------
	private void m_EvolutionSelector()
	{
		// AfterDetail has no case here, so calling the selector in that state does nothing.
		switch(e_SceneEvolution)
		{
			case E_SceneEvolution.TargetSelect:
				MonsterListEvent();
				break;	
			case E_SceneEvolution.MonsterInfo:
				e_SceneEvolution = E_SceneEvolution.MonsterInfo;
				MonsterInfoEvent();					
				//モンスター一覧表示画面に戻るボタンを表示する
				m_backButton.gameObject.SetActiveRecursively(true);
				break;	
			
				
			// Sets up the confirmation view. It hides the list info, shows the check panel and
			// fills it through SetEvolutionEvent, then restarts the label animation and InitWait.
			// The back button is hidden and the panel enlarged; BackCallBack reverts the panel
			// size.
			case E_SceneEvolution.ConfirmEvolution:				
				sceneManager.m_DisableMonsterListInfo();
				
				m_EvolutionCheck.gameObject.SetActiveRecursively(true);					
				SetEvolutionEvent();

			
				m_sceneInfoDic = sceneManager.transform.transform.GetComponent<NGUISceneInfo>().GetSceneInfo(m_Scene);			
				this.sceneManager.m_SceneUserInfo.m_NewsInfo.text 	= m_sceneInfoDic[e_SceneEvolution.ToString()];
				this.sceneManager.m_SceneUserInfo.Init();
			
				m_SceneStart();
				sceneManager.m_ListTabBoard.m_SetTabDepth(e_Scene.SceneEvolution);
			
				m_PageChange.m_SetParam(this.gameObject,userData.m_CurrentMonsterBoxPage,1, (userData.MonsterBoxCount-1) /100 +1);
				
				MonsterDetail.g_ResetEvolutionModel();
				
				m_backButton.gameObject.SetActiveRecursively(false);
				sceneManager.nguiSceneInfo.ChangeUIPanelSize(true);
				break;
			
			case E_SceneEvolution.MonsterDetail:
				MonsterDetailInfoEvent();
				m_backButton.gameObject.SetActiveRecursively(true);
				break;	
				
			// Runs as a coroutine, although its body does all its work in its first step.
			case E_SceneEvolution.Evolution:				
				StartCoroutine(ResultMonsterDetailEvent());
				break;
		}
	}
	//--------------------------------------------
	// モンスター一覧用のイベント
	//--------------------------------------------
	private void MonsterListEvent()
	{
		sceneManager.m_ListTabBoard.gameObject.SetActiveRecursively(true);
		sceneManager.m_ListTabBoard.m_SellButton.gameObject.SetActiveRecursively(false);	
		MonsterDetail.g_ResetEvolutionModel();
	}
	
	//--------------------------------------------
	// モンスターの詳細用のイベント
	//--------------------------------------------
	private void MonsterDetailInfoEvent()
	{
#region ApplicationCode
		
		// The status is taken from the ManagerStatus on the active button's parent, as in
		// ChangeDeckMonsterCallBack.
		Transform item 		= SceneManager.g_ActiveButton.transform.parent;
		ManagerStatusProxy 	_status = item.GetComponent<ManagerStatus>().status;
		
		this.ShowMonsterDetail(_status);
#endregion
	}
#region ApplicationCode	
	/// <summary>
	/// The UI toggles are wrapped in try, while m_OpenMonsterDetail sits outside it, so the detail
	/// view still opens if a toggle throws.
	/// </summary>
	public void ShowMonsterDetail(ManagerStatusProxy _status)
	{
		try
		{
			e_SceneEvolution = E_SceneEvolution.MonsterDetail;
			
			sortButton.SetActiveRecursively(false);
			monsterEvolutionDetail.gameObject.SetActiveRecursively(false);
			m_PageChange.gameObject.SetActiveRecursively(false);
		}
		catch(Exception e)
		{
			StartCoroutine(socialHelper.m_SendExceptionCode(MethodBase.GetCurrentMethod().Name, e.ToString()));
			DebugManager.G_SetDebugError(e);
		}
		
		sceneManager.m_OpenMonsterDetail(_status);
	}
#endregion
	//--------------------------------------------
	// モンスターのListInfo表示
	//--------------------------------------------
	private void MonsterInfoEvent()
	{
		// The monster is looked up in M_MonsterDic by the item's m_UserMonsterId. Its "new" badge
		// is hidden, and its new flag is cleared in the stored prefs.
		Transform item 		= SceneManager.g_ActiveButton.transform.parent;
		NGUIBoxItemBase _Item 		= item.GetComponent<NGUIBoxItemBase>();
		ManagerStatusProxy	 _status 		= userData.M_MonsterDic[ _Item.m_UserMonsterId ];
		
		if(_Item.m_New != null)
			_Item.m_New.gameObject.SetActiveRecursively(false);
		Prefs.m_ClearNewMonster( _status.user_monster_id );
		
		monsterEvolutionDetail.gameObject.SetActiveRecursively(false);
		sceneManager.m_CreateMonsterListInfo( this.gameObject, _status, e_ListInfoMode.Select);
	}
	//--------------------------------------------
	// 進化画面からのコールバック
	//--------------------------------------------
	private void SetEvolutionEvent()
	{
		// The tapped item's ManagerStatus is kept in the public m_ManagerStatus.
		Transform item 		= SceneManager.g_ActiveButton.transform.parent;
		
		//素材+ベースの状態を取ってくる
		m_ManagerStatus		= item.GetComponent<ManagerStatus>();
	
		MasterEvolutionData masterEvolution = new MasterEvolutionData();
		List<int> itemid = masterEvolution.m_GetEvolutionData(m_ManagerStatus.status.data.id);

		// StartCoroutine runs m_CreateMonster up to its first yield before returning, so the
		// switch below sees m_EvolutionStatus as it stands at that point.
		StartCoroutine(m_EvolutionCheck.m_CreateMonster(m_ManagerStatus));
			
		// Evolution shows only the OK button. NoEvolution and LevelShortage show both the OK and
		// the cannot-evolve button. RupeeShortage hides both and shows the shortage text. Any
		// other status leaves all three as they were.
		switch(m_EvolutionCheck.m_EvolutionStatus)
		{
			case e_EvolutionStatus.Evolution:
				m_EvoOKButton.gameObject.SetActiveRecursively(true);
				m_EvoCantButton.gameObject.SetActiveRecursively(false);
				m_RupyShotageText.gameObject.SetActiveRecursively(false);
				break;
			case e_EvolutionStatus.NoEvolution:
				m_EvoOKButton.gameObject.SetActiveRecursively(true);
				m_EvoCantButton.gameObject.SetActiveRecursively(true);
				m_RupyShotageText.gameObject.SetActiveRecursively(false);
				break;
			case e_EvolutionStatus.LevelShortage:
				m_EvoOKButton.gameObject.SetActiveRecursively(true);
				m_EvoCantButton.gameObject.SetActiveRecursively(true);
				m_RupyShotageText.gameObject.SetActiveRecursively(false);
				break;
			case e_EvolutionStatus.RupeeShortage:
				m_EvoOKButton.gameObject.SetActiveRecursively(false);
				m_EvoCantButton.gameObject.SetActiveRecursively(false);
				m_RupyShotageText.gameObject.SetActiveRecursively(true);
				break;	
		}
	}
	//--------------------------------------------
	// 合成結果画面
	//--------------------------------------------
	private IEnumerator ResultMonsterDetailEvent()
	{
		// The evolution item ids are looked up from BaseMonster's monster data id and passed to
		// the animation.
		try
		{
			MasterEvolutionData masterEvolution = new MasterEvolutionData();
			itemIds = masterEvolution.m_GetEvolutionData(BaseMonster.GetComponent<BattleQuestMonster>()._Status.data.id);
			
			EvoMonster.GetComponent<BattleQuestMonster>().SetColor(Color.white);
			sceneLabelSprite.spriteName = "UI04004_00";
			// Sizes the label to the new sprite's inner rect in its atlas, so the label does not
			// keep the dimensions of the previous sprite.
			sceneLabelSprite.transform.localScale = new Vector3(sceneLabelSprite.sprite.inner.width, sceneLabelSprite.sprite.inner.height, 1);
			m_backButton.gameObject.SetActiveRecursively(false);
			sortButton.gameObject.SetActiveRecursively(false);
			monsterCount.gameObject.SetActiveRecursively(false);
			
			sceneManager.m_ListTabBoard.gameObject.SetActiveRecursively(false);
			
			
			GameObject evolutionDirection = Instantiate(Resources.Load("Prefab/Evolution/EvoDirection")) as GameObject;
			// After reparenting under the overlay, local position and scale are reset so the
			// prefab sits at the overlay origin at unit scale.
			evolutionDirection.transform.parent = m_OverLayerEvent;
			evolutionDirection.transform.localPosition = Vector3.zero;
			evolutionDirection.transform.localScale = Vector3.one;
						
			// This gameObject is handed to the animator along with the item ids and both monster
			// transforms.
			StartCoroutine(evolutionDirection.GetComponent<NGUIEvolutionAnimater>().Initialize(itemIds, BaseMonster.transform, EvoMonster.transform, this.gameObject));
			
			monsterEvolutionDetail.gameObject.SetActiveRecursively(false);
	
			MonsterDetail.g_ResetEvolutionModel();
			scrollCamera.camera.enabled = false;
			
			sceneManager.m_DisableMonsterListInfo();
		}
		catch(Exception e)
		{
			StartCoroutine(socialHelper.m_SendExceptionCode(MethodBase.GetCurrentMethod().Name, e.ToString()));
			DebugManager.G_SetDebugError(e);
		}
		
		yield break;
	}
	//--------------------------------------------
	// モンスターボックスソート
	//--------------------------------------------
	private void ChangeSortCallBack()
	{
		// Cycles through the sort types. With four names in e_MonsterSortType, type 3 gives 3+1<4,
		// which is false, so it wraps to 0.
		if(M_SortType +1 < Enum.GetNames(typeof(e_MonsterSortType)).Length)
		{
			M_SortType 	+= 1;
		}
		else
		{
			M_SortType 	= 0;
		}
		
		// Stored on the scene manager so that Initialize picks up this sort type next time.
		sceneManager.m_MonsterSortType = (e_MonsterSortType)M_SortType;
		
		m_ChangeMonsterSort();
	}
	
	/// <summary>
	/// Updates the label, re-sorts the user data, then rebuilds the list in that order so the grid
	/// shows the new ordering.
	/// </summary>
	private void m_ChangeMonsterSort()
	{
		NGUIHelper.g_GetBoxListSortLabelSprite(m_SortLabelSprite, M_SortType, 0);
		userData.m_SortMonsterData(	M_SortType);
		
		M_UpdateBoxList();
	}
	//--------------------------------------------
	// ソートオプションセット
	//--------------------------------------------
	private void SetSelectOption()
	{
		m_SelectOption.sortType				= (e_MonsterSortType)M_SortType;
	}
	//--------------------------------------------
	// リスト更新
	//--------------------------------------------
	private void M_UpdateBoxList()
	{
		// The box manager is activated and the option refreshed before ResetList, because the list
		// can be hidden at this point, for example after an evolution result.
		sceneManager.m_MonsterBoxManager.gameObject.SetActiveRecursively(true);
		
		SetSelectOption();
		
		BoxListBase.ResetList(m_SelectOption);
	}
	//--------------------------------------------
	// リスト更新
	//--------------------------------------------
	private void UpdateEvolution()
	{
		sceneManager.m_MonsterBoxManager.gameObject.SetActiveRecursively(true);
		SetSelectOption();
	}
	//--------------------------------------------
	// 合成結果ディレクションのコールバック
	//--------------------------------------------
	private void DirectionFinishCallBack()
	{
		// In AfterDetail, the next back press goes through Initialize. This restores the label
		// sprite, panel size, back button and monster count hidden during the animation.
		e_SceneEvolution = E_SceneEvolution.AfterDetail;
		
		sceneLabelSprite.spriteName = "UI04005_00";
		sceneLabelSprite.transform.localScale = new Vector3(sceneLabelSprite.sprite.inner.width, sceneLabelSprite.sprite.inner.height, 1);
		
		sceneManager.nguiSceneInfo.ChangeUIPanelSize(false);
		
		m_backButton.gameObject.SetActiveRecursively(true);
		
		monsterCount.gameObject.SetActiveRecursively(true);
		
		sceneManager.m_SetFormationBonus(socialHelper.m_FormationBonusArray, null, null);
	}
	
	/// <summary>
	/// Decrements the current page, refreshes the page control with the same 100-per-page maximum,
	/// rebuilds the list, and resizes the scrollbar for the active layout.
	/// </summary>
	private void BackPageCallBack()
	{
		DebugManager.G_SetDebugLog("BackPageCallBack");
		userData.m_CurrentMonsterBoxPage--;
		
		m_PageChange.m_SetParam(this.gameObject,userData.m_CurrentMonsterBoxPage,1, (userData.MonsterBoxCount-1) /100 +1);
		M_UpdateBoxList();		
		if(ProjectData.g_iOSPosition)
			StartCoroutine(this.sceneManager.m_ListTabBoard.m_Scrollbar.Initialize(sceneManager.m_MonsterBoxManager.transform, 620f));
		else
			StartCoroutine(this.sceneManager.m_ListTabBoard.m_Scrollbar.Initialize(sceneManager.m_MonsterBoxManager.transform, 458f));
	}
	
	/// <summary>
	/// Same as BackPageCallBack but steps the page forward.
	/// </summary>
	private void NextChangeCallBack()
	{
		DebugManager.G_SetDebugLog("NextPageCallBack");
		userData.m_CurrentMonsterBoxPage++;
		
		m_PageChange.m_SetParam(this.gameObject,userData.m_CurrentMonsterBoxPage,1, (userData.MonsterBoxCount-1) /100 +1);
		M_UpdateBoxList();
		if(ProjectData.g_iOSPosition)
			StartCoroutine(this.sceneManager.m_ListTabBoard.m_Scrollbar.Initialize(sceneManager.m_MonsterBoxManager.transform, 620f));
		else
			StartCoroutine(this.sceneManager.m_ListTabBoard.m_Scrollbar.Initialize(sceneManager.m_MonsterBoxManager.transform, 458f));
	}
	//--------------------------------------------
	// Destroy
	//--------------------------------------------
	
	private void OnDestroy()
	{
		// Drops references to scene objects, NGUI widgets and helper components in three groups.
		GameObjectDestroy();
		NGUIDestroy();
		ClassDestroy();
	}
	
	private void GameObjectDestroy()
	{
		this.BaseMonster		= null;
		this.EvoMonster			= null;
		this.sortButton			= null;
		this.monsterCount		= null;
		this.m_OverLayerEvent	= null;
		this.m_ObjectLayerUIEvent	= null;
		this.m_EvoOKButton		= null;
		this.m_EvoCantButton	= null;
		this.m_backButton		= null;
		this.m_RupyShotageText	= null;
	}
	
	private void NGUIDestroy()
	{
		this.sceneLabelSprite	= null;
		this.m_SortLabelSprite	= null;
		this.m_MonsterCount		= null;
	}
	
	private void ClassDestroy()
	{
		this.m_EvolutionCheck	= null;
		this.m_SceneLabel		= null;
		
		this.BoxListBase		= null;
		this.m_SelectOption		= null;
	}
}
