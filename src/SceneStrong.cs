/*
 * Runs the monster strengthening screen. The player picks a base monster from the shared monster
 * box list, then picks material monsters up to ProjectData.g_StrongMaterialMax, confirms, and
 * sends a compose request; the response updates local user data and starts a result animation. The
 * field e_StrongSceneEvent holds the current step (TargetSelect, ListSelect, Confirm, LongDetail,
 * Direction, Detail), and the tap and back callbacks branch on it. Selection lives in
 * materialList, materialmonsterIDList and m_nGUIBoxItemBase, plus StrongCheck's count and
 * managerStatusList, and these are cleared together. Several callbacks are reached by method-name
 * strings passed to the list manager, dialogs and request helpers, so Initialize must wire them
 * first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class SceneStrong : SceneBase {
	
	
	/// <summary>
	/// Holds the step that was active before ShowMonsterDetail switched to LongDetail, so that
	/// BackCallBack can return to it.
	/// </summary>
	public e_SceneEvent e_CopyStrongEvent = e_SceneEvent.None;


	public e_SceneEvent e_StrongSceneEvent;				//シーンイベント
	public Transform m_ObjectLayerUIEvent;			//モデル表示用UIのオブジェクト
	public Transform m_OverLayerEvent;				//上層レイヤー
	public Transform m_MonsterCount;						//魔物所有数
	public Transform m_StrongController;
	public Transform m_backButton;						//戻るボタン
	
	public GameObject m_strongDirection;				//強化演出格納用
	
	public BoxCollider strongButtonCollider;			//強化ボタンあたり判定（連打防止用）
	public BoxCollider strongBackCollider;			//戻るボタンあたり判定（連打防止用）
	public UISprite sceneLabel;							//シーン名ラベル
	public UISprite m_SortLabelSprite;					//簡易ソートラベル
	
	public UILabel monster_count;							//魔物所有数
	
	public UILabel count;															//選択数表示
	public UILabel get_exp;											//吸収経験値表示
	public UILabel use_rupee;														//使用ルピー表示
	public UILabel m_NowRupee;														//所持ルピー表示
		
	public UILabel m_StrongRupee;														//使用ルピー表示
		
	public NGUISlideAnim LabelSlideAnim;					//スライドアニメ
	public NGUISlideAnim ControllerSlideAnim;			//スライドアニメ
	public NGUIStrongCheck StrongCheck;					//ボックスメッセージ
	public NGUISellController sellController;			//売却コントローラー
	public NGUIPageChange m_PageChange;
	
	
	UserData userData;								//ユーザーデータ
	ProjectData projectData;								
	SocialHelper socialHelper;
	SystemPlayerPrefs Prefs;
	
	/// <summary>
	/// Filled in StartStrongInitCallBack just before the materials are deleted from user data, then
	/// passed to the result animation.
	/// </summary>
	public List<ManagerStatusProxy> materialListProxy;	//次に進む際のマテリアルリスト
	/// <summary>
	/// Holds the proxies of the selected materials, index for index with materialList. Its Count is
	/// the material count used in the rupee cost.
	/// </summary>
	public List<ManagerStatusProxy> materialmonsterIDList;
		
	NGUIBoxListBase BoxListBase;							//ボックスリスト
	NGUIBoxListBase.m_SelectOption m_SelectOption;
	
	NGUIBoxItemBase nGUIBoxItemBase;						//ボックスアイテム
	/// <summary>
	/// Tapped material items, kept index for index with StrongCheck.managerStatusList so that
	/// M_UpdateSellList can remove both with the same index.
	/// </summary>
	public List<NGUIBoxItemBase> m_nGUIBoxItemBase = new List<NGUIBoxItemBase>();
	SocialMonsterComposeResponseJsonContainer.m_Result composeResult;		//レスポンスデータ

	public StrongResultParam strongResultParam;					//成長結果演出用データ
	bool SelectMaterialFlag;										//素材選択したか否か
	
	/// <summary>
	/// User monster ids of the selected materials. The same list object is handed to the box list's
	/// select option and to the compose request.
	/// </summary>
	public List<int> materialList;								//選択したマテリアル
	public Dictionary<string, string> m_sceneInfoDic;
	int M_SortType;												//ソートタイプ
	
	/// <summary>
	/// Stays false until InitWait runs, half a second after m_SceneStart. ItemBoxCallBack ignores
	/// taps until then.
	/// </summary>
	bool isInitialize;
	
	
	void Awake()
	{
		// The singletons are fetched before Initialize because Initialize reads sceneManager,
		// userData and socialHelper straight away.
		m_Awake();
		
		userData = SingleObject<UserData>.instance;
		sceneManager = SingleObject<SceneManager>.instance;
		socialHelper = SingleObject<SocialHelper>.instance;
		Prefs = SingleObject<SystemPlayerPrefs>.instance;
		
		e_StrongSceneEvent = e_SceneEvent.TargetSelect;
		projectData = SingleObject<ProjectData>.instance;
		
		Initialize();
	}
	
	void Update()
	{
		
		
		// The label is refreshed only while this scene is the one playing.
		if(sceneManager.m_PlayScene != e_Scene.SceneStrong)
		{
			return;
		}
	
		// When the owned count is over box capacity, NGUI color tags turn the first number red.
		// For example, 105 owned with capacity 100 gives "[ff0000]105[ffffff]/100".
		if(userData.M_MonsterDic.Count > userData.MonsterBoxCount)
		{
			monster_count.text = string.Format("[ff0000]{0}[ffffff]/{1}", userData.M_MonsterDic.Count, userData.MonsterBoxCount);
		}
		else
		{
			monster_count.text = string.Format("{0}/{1}", userData.M_MonsterDic.Count, userData.MonsterBoxCount);
		}
	}
	
	
	/*
	 *	初期化
	 */
	public void Initialize()
	{
		// Resets the screen to the TargetSelect step. It is called from Awake, and again from
		// BackCallBack's Detail case after a finished buildup. Any exception is reported through
		// SocialHelper and the debug manager and is not rethrown.
		try
		{
			isInitialize = false;
					
			// Both colliders are re-enabled here because the same colliders are handed to the
			// buildup request in m_CheckEveryCallBack.
			if(strongButtonCollider != null)
			{
				strongButtonCollider.enabled = true;
			}
			
			if(strongBackCollider != null)
			{
				strongBackCollider.enabled = true;
			}
	
			
			g_SelfObject = gameObject;
			
			e_StrongSceneEvent = e_SceneEvent.TargetSelect;	
			
			sceneManager.m_CreateListTabBoard(gameObject);
			
			if(sceneManager.m_StrongController != null)
			{
				sceneManager.m_StrongController.gameObject.SetActiveRecursively(true);
			}
			NGUIHelper.g_SetButtonDelegate(gameObject, sceneManager.m_StrongController.gameObject, true);
	
			// Fields left empty in the inspector are looked up under the shared controller object,
			// which is held by SceneManager.
			if(m_StrongController == null)
			{
				m_StrongController = sceneManager.m_StrongController.GetComponent<NGUISellController>().transform;
			}
			
			if(count == null)
			{
				count = sceneManager.m_StrongController.GetComponent<NGUISellController>().M_Count;

			}
			
			if(get_exp == null)
			{
				get_exp = sceneManager.m_StrongController.GetComponent<NGUISellController>().transform.Find("FontParent/get_exp").GetComponent<UILabel>();
				
			}
			
			if(use_rupee == null)
			{
				use_rupee = sceneManager.m_StrongController.GetComponent<NGUISellController>().transform.Find("FontParent/use_rupee").GetComponent<UILabel>();
				
			}
			
			// Selections from an earlier visit are dropped so that the lists start empty for a new
			// target.
			if(materialList != null)
			{
				materialList.Clear();
			}
			
			if(materialmonsterIDList != null)
			{
				materialmonsterIDList.Clear();
			}
			
			if(m_nGUIBoxItemBase != null)
			{
				m_nGUIBoxItemBase.Clear();
			}
			
			if(StrongCheck != null)
			{
				StrongCheck.Initialize();
			}
			
			if(ControllerSlideAnim == null)
			{
				ControllerSlideAnim = sceneManager.m_StrongController.GetComponent<NGUISlideAnim>();
			}			
			
			if(ControllerSlideAnim != null)
			{
				ControllerSlideAnim.Initialize(-800, true, 0);
			}
			
			SelectMaterialFlag = false;
			
			if(m_StrongRupee != null)
			{
				m_StrongRupee.color = Color.white;
			}
			
			
			
			Transform panel = transform.Find("ObjectCamera");

			if(panel != null)
			{
				panel.gameObject.SetActiveRecursively(true);	
			}
			
			sceneManager.m_DisableMonsterDetailInfo();
			
			sceneManager.m_MonsterBoxManager.gameObject.SetActiveRecursively(true);
			

			// The layout depends on g_iOSPosition. The clip height is 482 or 650 and the list y is
			// 121 or 200. The two scrollbar lengths below, 458 and 620, differ by the same 168.
			if(!ProjectData.g_iOSPosition)
			{
				sceneManager.m_MonsterBoxManager.GetComponent<NGUIListManager>().m_SetDelegateObject(gameObject, "SelectMonsterCallBack", new Vector4(0, -65, 640, 482), 0);
				sceneManager.m_MonsterBoxManager.transform.localPosition = new Vector3(0, 121, 0);	
			}
			else
			{
				sceneManager.m_MonsterBoxManager.GetComponent<NGUIListManager>().m_SetDelegateObject(gameObject, "SelectMonsterCallBack", new Vector4(0, -65, 640, 650), 0);
				sceneManager.m_MonsterBoxManager.transform.localPosition = new Vector3(0, 200, 0);
			}
			
			// The sort type comes from SceneManager, so it carries over from other scenes. User
			// data is sorted before the list is built from it.
			M_SortType = (int)sceneManager.m_MonsterSortType;
		
			userData.m_SortMonsterData(M_SortType);
			NGUIHelper.g_GetBoxListSortLabelSprite(m_SortLabelSprite, M_SortType, 0);
			
			// The select option must exist and be filled before BoxListBase.Initialize reads it.
			m_SelectOption = new NGUIBoxListBase.m_SelectOption(e_Scene.SceneStrong);

			SetSelectOption();

			BoxListBase = sceneManager.m_MonsterBoxManager.GetComponent<NGUIListManager>().M_Grid.GetComponent<NGUIBoxListBase>();
			BoxListBase.Initialize(m_SelectOption, true);
			
			if(ProjectData.g_iOSPosition)
			{
				StartCoroutine(sceneManager.m_ListTabBoard.m_Scrollbar.Initialize(sceneManager.m_MonsterBoxManager, 620));
				
			}
			else
			{
				StartCoroutine(sceneManager.m_ListTabBoard.m_Scrollbar.Initialize(sceneManager.m_MonsterBoxManager, 458));
				
			}
			
			// The page count uses integer division with 100 monsters per page. A capacity of 100
			// gives 1 page, 101 gives 2 pages and 250 gives 3 pages.
			m_PageChange.m_SetParam(gameObject, userData.m_CurrentMonsterBoxPage, 1, (userData.MonsterBoxCount - 1) / 100 + 1);
			
			m_sceneInfoDic = sceneManager.transform.GetComponent<NGUISceneInfo>().GetSceneInfo(m_Scene);
			// The news text is looked up by the step's enum name. A missing key makes the
			// Dictionary indexer throw KeyNotFoundException.
			sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[e_StrongSceneEvent.ToString()];
			sceneManager.m_SceneUserInfo.Init();
			sceneManager.nguiSceneInfo.ChangeUIPanelSize(false);
			if(StrongCheck != null)
			{
				StrongCheck.gameObject.SetActiveRecursively(false);
			}
			
			m_SetFontView();
			
			if(StrongCheck != null)
			{
				LabelSlideAnim.Initialize(-50, true, 0);
			}
			m_SceneStart();
			
			// Any result animation left from an earlier buildup is destroyed, so that coming back
			// through Detail starts without it.
			if(m_strongDirection != null)
			{
				Destroy(m_strongDirection);
				m_strongDirection = null;
			}
			
			if(sceneManager.m_ListTabBoard != null)
			{
				sceneManager.m_ListTabBoard.m_SetTabDepth(e_Scene.SceneStrong);
			}
			
		}
		catch(System.Exception e)
		{
			StartCoroutine(SingleObject<SocialHelper>.instance.m_SendExceptionCode(System.Reflection.MethodBase.GetCurrentMethod().Name, e.ToString()));
			DebugManager.G_SetDebugError(e);
		}
	}
	
	IEnumerator InitWait()
	{
		
		// The scene counts as initialized only after this half-second wait, which covers the label
		// slide-in started in m_SceneStart.
		yield return new WaitForSeconds(0.5f);
		isInitialize = true;	
		sceneManager.isSceneInit = true;
	}
		
	void m_SceneStart()
	{
		LabelSlideAnim.AnimAction = e_AnimAction.In;
		StartCoroutine(InitWait());
	}
	
	void m_SceneEnd(e_Scene _Scene)
	{
		// Leaves the screen for _Scene. It clears the list check marks and hides the controller.
		if(g_SelfObject == null)
		{
			g_SelfObject = gameObject;
		}
		BoxListBase.m_ResetStrongCheck(false, false);
		sceneManager.m_StrongController.gameObject.SetActiveRecursively(false);
		// The list tab board is kept only when moving to the evolution scene. For any other target
		// it is destroyed.
		if(_Scene != e_Scene.SceneEvolution)
		{
			sceneManager.m_DestroyListTabBoard();
		}
		MonsterDetail.g_ResetEvolutionModel();
				
		LabelSlideAnim.AnimAction = e_AnimAction.Out;
		m_SendSceneMessage(_Scene);
	}
	/*
	 *	売却ボタン押下
	 */
	void SellDecisionCallBack()
	{
		// Moves to the Confirm step and shows the check window with the back button hidden.
		m_backButton.gameObject.SetActiveRecursively(false);
		
		StrongCheck.gameObject.SetActiveRecursively(true);
		e_StrongSceneEvent = e_SceneEvent.Confirm;
		sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[e_StrongSceneEvent.ToString()];
		sceneManager.nguiSceneInfo.ChangeUIPanelSize(true);
		// The exp total is computed before SetStrongCheckWindow so that the window shows it.
		StrongCheck.m_GetExp();
		
		SetStrongCheckWindow();
		
		
	}
	
	/// <summary>
	/// Sets the strengthen button state and the rupee labels. With no materials the state is
	/// StrongNG. With enough rupees it is StrongOK and the cost shows white. Otherwise it is
	/// StrongNoMoney and the cost shows red. For example, a cost of 360 with 250 rupees gives
	/// StrongNoMoney.
	/// </summary>
	void SetStrongCheckWindow()
	{
		if(StrongCheck.SetMaterial > 0)
		{
			if(socialHelper.m_SocialUserData.rupee >= m_GetMaterialRupeeCost())
			{
				m_StrongRupee.color = Color.white;
				StrongCheck.StrongButton.m_CheckStrongAction(e_StrongEvent.StrongOK);
	
			}
			else
			{
				m_StrongRupee.color = Color.red;
				StrongCheck.StrongButton.m_CheckStrongAction(e_StrongEvent.StrongNoMoney);
	
			}
		}
		else
		{
			StrongCheck.StrongButton.m_CheckStrongAction(e_StrongEvent.StrongNG);
		}
		
		
		m_NowRupee.text = socialHelper.m_SocialUserData.rupee.ToString();
		m_StrongRupee.text = m_GetMaterialRupeeCost().ToString();
			
			
		
		StrongCheck.m_SetMaterialMonster();
	
	}
	
	/*
	 *	吸収経験値表示用マテリアルUISprite取得
	 */
	public List<UISprite> M_GetStrengthMaterial(List<GameObject> _IconParentList)
	{
		
		// Clones each material icon from StrongCheck.strong_monsters, in material order. Each
		// clone is scaled to 2.5 times its sprite's inner size, so a 40x40 sprite becomes 100x100.
		// The caller decides where the clones go.
		List<UISprite> SpriteList = new List<UISprite>();
		
		foreach(NGUIStrongMaterial mat in StrongCheck.strong_monsters)
		{
			GameObject icon = Instantiate(mat.monster_icon) as GameObject;
			icon.name = "monster_icon";
			
			UISprite sprite = icon.GetComponent<UISprite>();
			
			icon.transform.localScale = new Vector3(sprite.sprite.inner.width * 2.5f, sprite.sprite.inner.height * 2.5f, 1.0f);
			
			SpriteList.Add(sprite) ;
			
				
		}
		return SpriteList;
	}
	/*
	 *	魔物詳細詳細情報表示
	 */
	public void ShowMonsterDetail(ManagerStatusProxy status)
	{
		// Saves the current step and switches to LongDetail. The count, sort label and page
		// control are hidden until BackCallBack's LongDetail case shows them again.
		e_CopyStrongEvent = e_StrongSceneEvent;
		e_StrongSceneEvent = e_SceneEvent.LongDetail;
		
		m_MonsterCount.gameObject.SetActiveRecursively(false);
		m_SortLabelSprite.gameObject.SetActiveRecursively(false);
		m_PageChange.gameObject.SetActiveRecursively(false);
		
		sceneManager.m_OpenMonsterDetail(status);
	}
	
	
	/*
	 *	初期BOXCallBack
	 */
	void SelectClearCallBack()
	{
		
		// Drops every material selection and hides the check window. The target id is not touched
		// here. Rebuilding the box list clears the check marks shown on the items.
		materialList.Clear();
		m_nGUIBoxItemBase.Clear();
		materialmonsterIDList.Clear();
		
		StrongCheck.Initialize();
		StrongCheck.gameObject.SetActiveRecursively(false);
		SelectMaterialFlag = false;
		m_StrongRupee.color = Color.white;
		
		m_SetFontView();
		
		
		
		M_UpdateBoxList();
		
	}
	
	
	bool m_CheckStrongMonster(ManagerStatus _ms)
	{
		return userData.M_GetMonsterStatusForUserMonsterId(StrongCheck.TargetUserMonsterId).user_monster_id == _ms.status.user_monster_id; 
	}
	
	/*
	 *	成長する際に必要なルピー数を取得する
	 */
	int m_GetMaterialRupeeCost()
	{
		// The cost is the target's per-material buildup rupees times the number of materials. For
		// example, 120 per material with 3 materials gives 360. When the target lookup returns
		// null, the cost is 0.
		ManagerStatusProxy ms;
				
		ms = userData.M_GetMonsterStatusForUserMonsterId(StrongCheck.TargetUserMonsterId);

		if(ms == null)
		{
			return 0;
		}
		
		int cost = 0;
		cost = ms .m_GetBuildupRupee() * materialmonsterIDList.Count;
			
		return cost;
	}
	
	
	/*
	 *	ボックスタップ
	 */
	void SelectMonsterCallBack()
	{
		// The tapped item is the parent of the button SceneManager reports as active.
		Transform activePanel = SceneManager.g_ActiveButton.transform.parent;
		nGUIBoxItemBase = activePanel.GetComponent<NGUIBoxItemBase>();
		//Idタップ
		
		if(StrongCheck.TargetUserMonsterId < 1)
		{
			// When no target is set yet (id below 1), the first tapped monster becomes the target.
			StrongCheck.TargetUserMonsterId = nGUIBoxItemBase.m_UserMonsterId;

		}
		
		// The dictionary indexer throws if the tapped id is not in user data.
		ManagerStatusProxy ms = userData.M_MonsterDic[nGUIBoxItemBase.m_UserMonsterId];
		
		// This runs before the switch, so the window reflects the selection from before this tap.
		SetStrongCheckWindow();
		
		switch (e_StrongSceneEvent)
		{
			//強化元選択
			case e_SceneEvent.TargetSelect :
				m_backButton.gameObject.SetActiveRecursively(false);
				StrongCheck.gameObject.SetActiveRecursively(true);
				// The strengthen button stays disabled until materials are chosen.
				StrongCheck.StrongButton.m_CheckStrongAction(e_StrongEvent.StrongNG);
					
					
				StrongCheck.m_SetTargetMonster(ms);
				StrongCheck.m_ResetTargetMonster();
				

				
				Prefs.m_ClearNewMonster(ms.user_monster_id);
				
				// Saves the target's level, exp and ability level before the buildup, so the
				// result animation can compare them with the new values.
				strongResultParam = new StrongResultParam(ms.monster_level, ms.monster_exp, ms.ability_level);	
				e_StrongSceneEvent = e_SceneEvent.Confirm;
				sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[e_StrongSceneEvent.ToString()];
				sceneManager.nguiSceneInfo.ChangeUIPanelSize(true);
				break;
			
			case e_SceneEvent.ListSelect :
			//強化選択
				 
				Prefs.m_ClearNewMonster(ms.user_monster_id);
				nGUIBoxItemBase.m_ActiveNewMark(false);
				sceneManager.nguiSceneInfo.ChangeUIPanelSize(false);				
				StrongCheck.gameObject.SetActiveRecursively(false);
				
				// Favorite monsters cannot be selected as materials by tapping, so nothing happens
				// for them.
				if(!ms.favorite)
				{
					if (StrongCheck.SetMaterial< ProjectData.g_StrongMaterialMax)
					{
						// Items flagged M_CheckSelect are skipped. Otherwise the tap toggles: an
						// item that is not yet selected is added and counted, and a selected one
						// is removed.
						if (!nGUIBoxItemBase.M_CheckSelect)
						{
							if(nGUIBoxItemBase.M_CheckSellSelect < 1)
							{
								StrongCheck.SetMaterial++;
								M_UpdateSellList (true);	
							}
							else
							{
								
								StrongCheck.SetMaterial-=1;
								M_UpdateSellList (false);
							}
						
						}
								
					} 
					else 
					{
						// At the cap, a tap on an unselected item unmarks it and shows the limit
						// dialog. A tap on a selected item still removes it, so the player can
						// swap materials.
						if(nGUIBoxItemBase.M_CheckSellSelect < 1)
						{
							nGUIBoxItemBase.M_CheckSelect = false;
							nGUIBoxItemBase.m_NoActiveMask();
							sceneManager.m_SetDialogWindow(string.Empty, "超過選擇上限。");
						}
						else
						{
							
							StrongCheck.SetMaterial-=1;
							M_UpdateSellList (false);
						}
						break;
					}
				
				}
				
				break;
		}
		
	
		m_SetFontView();
		
		// Renumbers the selected items 1 to n after every tap. This replaces the number that
		// M_UpdateSellList passed when the item was added.
		for(int i = 0; i < m_nGUIBoxItemBase.Count; i++)
		{
			m_nGUIBoxItemBase[i].M_UpdateSellBoxItem(true, i + 1);
		}
	}
	
	void m_SetFontView()
	{
		// The denominator in this label is fixed text.
		count.text = string.Format("{0} / 6", StrongCheck.SetMaterial);
		get_exp.text = StrongCheck.GetExpPoint().ToString();
		use_rupee.text = m_GetMaterialRupeeCost().ToString();
		
		// Both labels are parsed as integers. m_NowRupee must already hold digits, because
		// int.Parse throws FormatException on empty or non-numeric text.
		if(int.Parse(use_rupee.text) > int.Parse(m_NowRupee.text))
		{
			use_rupee.color = Color.red;
			use_rupee.transform.GetComponent<NGUISwitchColorLabel>().enabled = true;
		}
		else
		{
			use_rupee.transform.GetComponent<NGUISwitchColorLabel>().enabled = false;
			use_rupee.color = Color.white;
		}
	}

	/*
	 *	売却リスト用マテリアル更新
	 */
	void M_UpdateSellList(bool _SellFlag, bool _Mach = false)
	{
		// Adds (_SellFlag true) or removes the active item in every selection collection.
		Transform activePanel = SceneManager.g_ActiveButton.transform.parent;
		nGUIBoxItemBase = activePanel.GetComponent<NGUIBoxItemBase>();
          
		ManagerStatusProxy managerStatus = userData.M_MonsterDic[nGUIBoxItemBase.m_UserMonsterId];
		
		if (_SellFlag)
		{
			// Adding happens only below the cap and when the id is not already listed. This keeps
			// the ids unique, so the removal below finds each id at a single index.
			if(materialList.Count < ProjectData.g_StrongMaterialMax && !M_CheckSellList(managerStatus))
			{
				materialList.Add(managerStatus.user_monster_id);
				materialmonsterIDList.Add(managerStatus);
				nGUIBoxItemBase.M_UpdateSellBoxItem(true, managerStatus.user_monster_id);
			
				StrongCheck.managerStatusList.Add(managerStatus);
				m_nGUIBoxItemBase.Add(nGUIBoxItemBase);
			}
			else
			{
				DebugManager.G_SetDebugWarning("追加できない");
			}
			
			
            
         } 
         else
         {
			for(int i = materialList.Count - 1; i > -1; i--) 
			{
				if(managerStatus.user_monster_id == materialList[i])
				{
					// Both lists are removed at the same index i, which relies on materialList and
					// materialmonsterIDList staying parallel.
					materialList.Remove(materialList[i]);
					materialmonsterIDList.Remove(materialmonsterIDList[i]);
					nGUIBoxItemBase.M_UpdateSellBoxItem(false, -1);
		
					break;
				}
            }
			
			// The same index is used for m_nGUIBoxItemBase, which relies on it running parallel to
			// StrongCheck.managerStatusList.
			for(int i = StrongCheck.managerStatusList.Count - 1; i > -1; i--) 
			{
				if(managerStatus.user_monster_id == StrongCheck.managerStatusList[i].user_monster_id)
				{
					m_nGUIBoxItemBase[i].m_NoActiveMask();
					
					m_nGUIBoxItemBase.RemoveAt(i);
					
					StrongCheck.managerStatusList.RemoveAt(i);
				}
			}
         }
       
	}
	
	bool M_CheckSellList(ManagerStatusProxy _managerStatus)
	{
      // Duplicate guard for the add path of M_UpdateSellList.
      return materialList.Contains(_managerStatus.user_monster_id);
	}
	
	/*
	 *	コンファームからリストに戻る
	 */
	void SelectMaterialCallBack()
	{
		// Goes from the confirm window back to material picking. The controller slides in unless
		// it has already finished sliding in.
		DebugManager.G_SetDebugLog("StrongCheckBack");
		e_StrongSceneEvent = e_SceneEvent.ListSelect;
		
		m_backButton.gameObject.SetActiveRecursively(true);
		
		if(ControllerSlideAnim.AnimAction != e_AnimAction.Inend)
		{
			ControllerSlideAnim.AnimAction = e_AnimAction.In;
		}		
		M_UpdateBoxList();
		
		
		StrongCheck.gameObject.SetActiveRecursively(false);
		
		sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[e_StrongSceneEvent.ToString()];
		
	
		// The clip heights are shorter here (358 or 526) to leave room for the controller. The
		// scrollbar lengths 338 and 506 are shortened by the same 120.
		if(!ProjectData.g_iOSPosition)
		{
			sceneManager.m_MonsterBoxManager.GetComponent<UIPanel>().clipRange = new Vector4( 0.0f, -102.0f, 640.0f, 358.0f);
			sceneManager.m_MonsterBoxManager.transform.localPosition = new Vector3(0, 121, 0);	
		}
		else
		{
			sceneManager.m_MonsterBoxManager.GetComponent<UIPanel>().clipRange = new Vector4( 0.0f, -102.0f, 640.0f, 526.0f);
			sceneManager.m_MonsterBoxManager.transform.localPosition = new Vector3(0, 116, 0);
		}
		
		sceneManager.nguiSceneInfo.ChangeUIPanelSize(false);
		
		if(ProjectData.g_iOSPosition)
		{	
	
			StartCoroutine(	sceneManager.m_ListTabBoard.m_Scrollbar.Initialize(sceneManager.m_MonsterBoxManager, 506));	
	
		}
		else
		{
	
			StartCoroutine(	sceneManager.m_ListTabBoard.m_Scrollbar.Initialize(sceneManager.m_MonsterBoxManager, 338));		
		
		}
		m_PageChange.gameObject.SetActiveRecursively(true);
		m_PageChange.m_SetParam(gameObject, userData.m_CurrentMonsterBoxPage, 1, (userData.MonsterBoxCount - 1) / 100 + 1);
	}
	
	void MonsterListInfoBackCallBack()
	{
		// Only resets the step. No lists or UI are changed.
		e_StrongSceneEvent = e_SceneEvent.TargetSelect;
	}
	
	void MonsterListInfoOpenCallBack()
	{
		
	}
	/*
	 *	戻るボタン処理
	 */
	void BackCallBack()
	{
		// The back button's effect depends on the current step.
		DebugManager.G_SetDebugLog("Current Event: "+e_StrongSceneEvent);

		switch (e_StrongSceneEvent)
		{
			//NGUISceneStrong_LongDetail
			case e_SceneEvent.LongDetail :
				
				// Restores the step saved by ShowMonsterDetail.
				e_StrongSceneEvent = e_CopyStrongEvent;
				
				m_MonsterCount.gameObject.SetActiveRecursively(true);
				m_SortLabelSprite.transform.parent.gameObject.SetActiveRecursively(true);
				
				sceneManager.m_EndMonsterDetail(false);
				
				StrongCheck.gameObject.SetActiveRecursively(false);
				
				sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[e_StrongSceneEvent.ToString()];
					
				// The list step keeps its target, fodder and controller.
				if(e_StrongSceneEvent != e_SceneEvent.ListSelect)
				{
					ControllerSlideAnim.AnimAction = e_AnimAction.Out;
					
					
					BoxListBase.m_ResetStrongCheck(false, false);
					
					materialList.Clear();
					m_nGUIBoxItemBase.Clear();
					materialmonsterIDList.Clear();
					
					
					StrongCheck.SetMaterial = 0;
					StrongCheck.TargetUserMonsterId = 0;
					
					BoxListBase.m_ResetStrongCheck(false, false);
				}
				
				M_UpdateBoxList();
				
				m_PageChange.gameObject.SetActiveRecursively(true);
				m_PageChange.m_SetParam(gameObject, userData.m_CurrentMonsterBoxPage, 1, (userData.MonsterBoxCount - 1) / 100 + 1);
				
				break;
			//NGUISceneStrong_TargetSelect
			case e_SceneEvent.TargetSelect :
				
				// From target choice, back leaves the screen for My Page.
				m_SceneEnd(e_Scene.SceneMyPage);
				break;
				
			//NGUISceneStrong_ListSelect
			case e_SceneEvent.ListSelect :
				
				
				
				// From material picking, back drops the target and all materials and returns to
				// target choice with the full-height list.
				sceneManager.m_EndMonsterDetail(false);
				e_StrongSceneEvent = e_SceneEvent.TargetSelect;
						
				if(!ProjectData.g_iOSPosition)
				{
					sceneManager.m_MonsterBoxManager.GetComponent<NGUIListManager>().m_SetDelegateObject(gameObject, "SelectMonsterCallBack", new Vector4(0, -65, 640, 482), 0);
					sceneManager.m_MonsterBoxManager.transform.localPosition = new Vector3(0, 121, 0);	
				}
				else
				{
					sceneManager.m_MonsterBoxManager.GetComponent<NGUIListManager>().m_SetDelegateObject(gameObject, "SelectMonsterCallBack", new Vector4(0, -65, 640, 650), 0);
					sceneManager.m_MonsterBoxManager.transform.localPosition = new Vector3(0, 200, 0);
				}
				
				
				if(ProjectData.g_iOSPosition)
				{	
		
					StartCoroutine(	sceneManager.m_ListTabBoard.m_Scrollbar.Initialize(sceneManager.m_MonsterBoxManager, 620));	
		
				}
				else
				{
		
					StartCoroutine(	sceneManager.m_ListTabBoard.m_Scrollbar.Initialize(sceneManager.m_MonsterBoxManager, 458));		
			
				}
						
	
			
				StrongCheck.gameObject.SetActiveRecursively(false);
				ControllerSlideAnim.AnimAction = e_AnimAction.Out;
				
				
				
				BoxListBase.m_ResetStrongCheck(false, false);
				
				sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[e_StrongSceneEvent.ToString()];
					
				
				materialList.Clear();
				m_nGUIBoxItemBase.Clear();
				materialmonsterIDList.Clear();
				
				
				StrongCheck.SetMaterial = 0;
				StrongCheck.TargetUserMonsterId = 0;
				
				BoxListBase.m_ResetStrongCheck(false, false);
				
				M_UpdateBoxList();
				
				m_PageChange.gameObject.SetActiveRecursively(true);
				m_PageChange.m_SetParam(gameObject, userData.m_CurrentMonsterBoxPage, 1, (userData.MonsterBoxCount - 1) / 100 + 1);
				break;
				
			//NGUISceneStrong_Confirm
			case e_SceneEvent.Confirm :
				
				// From Confirm with materials, back returns to material picking with the shortened
				// list. With no materials it resets to target choice and clears the target id.
				sceneManager.m_EndMonsterDetail(false);
				
				if(materialList.Count != 0)
				{
					e_StrongSceneEvent = e_SceneEvent.ListSelect;
			
					ControllerSlideAnim.AnimAction = e_AnimAction.In;
					
					m_backButton.gameObject.SetActiveRecursively(true);
			
					StrongCheck.gameObject.SetActiveRecursively(false);
					
					m_PageChange.gameObject.SetActiveRecursively(true);
					
					if(!ProjectData.g_iOSPosition)
					{
						sceneManager.m_MonsterBoxManager.GetComponent<UIPanel>().clipRange = new Vector4( 0.0f, -102.0f, 640.0f, 358.0f);
						sceneManager.m_MonsterBoxManager.transform.localPosition = new Vector3(0, 121, 0);	
					}
					else
					{
						sceneManager.m_MonsterBoxManager.GetComponent<UIPanel>().clipRange = new Vector4( 0.0f, -102.0f, 640.0f, 526.0f);
						sceneManager.m_MonsterBoxManager.transform.localPosition = new Vector3(0, 116, 0);
					}
					
					if(ProjectData.g_iOSPosition)
					{	

						StartCoroutine(	sceneManager.m_ListTabBoard.m_Scrollbar.Initialize(sceneManager.m_MonsterBoxManager, 506));	

					}
					else
					{
				
						StartCoroutine(	sceneManager.m_ListTabBoard.m_Scrollbar.Initialize(sceneManager.m_MonsterBoxManager, 338));		
					
					}
				
					sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[e_StrongSceneEvent.ToString()];
					sceneManager.nguiSceneInfo.ChangeUIPanelSize(false);
					
					
					M_UpdateBoxList();
					
					
					m_PageChange.gameObject.SetActiveRecursively(true);
					m_PageChange.m_SetParam(gameObject, userData.m_CurrentMonsterBoxPage, 1, (userData.MonsterBoxCount - 1) / 100 + 1);
					
				}
				else
				{
					e_StrongSceneEvent = e_SceneEvent.TargetSelect;
					materialList.Clear();
					materialmonsterIDList.Clear();
					StrongCheck.Initialize();
					m_backButton.gameObject.SetActiveRecursively(true);
					StrongCheck.gameObject.SetActiveRecursively(false);
					ControllerSlideAnim.AnimAction = e_AnimAction.Out;
					m_PageChange.gameObject.SetActiveRecursively(true);
					
					if(!ProjectData.g_iOSPosition)
					{
						sceneManager.m_MonsterBoxManager.GetComponent<NGUIListManager>().m_SetDelegateObject(gameObject, "SelectMonsterCallBack", new Vector4(0, -65, 640, 482), 0);
						sceneManager.m_MonsterBoxManager.transform.localPosition = new Vector3(0, 121, 0);	
					}
					else
					{
						sceneManager.m_MonsterBoxManager.GetComponent<NGUIListManager>().m_SetDelegateObject(gameObject, "SelectMonsterCallBack", new Vector4(0, -65, 640, 650), 0);
						sceneManager.m_MonsterBoxManager.transform.localPosition = new Vector3(0, 200, 0);
					}
					
					if(ProjectData.g_iOSPosition)
					{	

						StartCoroutine(	sceneManager.m_ListTabBoard.m_Scrollbar.Initialize(sceneManager.m_MonsterBoxManager, 620));	

					}
					else
					{
				
						StartCoroutine(	sceneManager.m_ListTabBoard.m_Scrollbar.Initialize(sceneManager.m_MonsterBoxManager, 458));		
					
					}
					
					sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[e_StrongSceneEvent.ToString()];
					sceneManager.nguiSceneInfo.ChangeUIPanelSize(false);
					
					BoxListBase.m_ResetStrongCheck(false, false);
					StrongCheck.TargetUserMonsterId = 0;
					M_UpdateBoxList();
					
					
					m_PageChange.gameObject.SetActiveRecursively(true);
					m_PageChange.m_SetParam(gameObject, userData.m_CurrentMonsterBoxPage, 1, (userData.MonsterBoxCount - 1) / 100 + 1);
					
				}
				
				break;
			
			case e_SceneEvent.Direction :
						
				// During the result animation, back only closes an open detail view. The step
				// stays Direction.
				sceneManager.m_EndMonsterDetail(false);
				
				break;
			
			//NGUISceneStrong_Detail
			case e_SceneEvent.Detail :
				// After the result animation, back rebuilds the whole screen through Initialize
				// and destroys the leftover detail info object.
				sceneManager.m_EndMonsterDetail(false);
				Initialize();
				if(sceneManager.m_DetailInfo != null)
				{
					
					Destroy(sceneManager.m_DetailInfo.gameObject);
					sceneManager.m_DetailInfo = null;
				}
				
				BoxListBase.m_ResetStrongCheck(false, false);
			
				sceneManager.m_MonsterBoxManager.gameObject.gameObject.SetActiveRecursively(true);
				m_MonsterCount.gameObject.SetActiveRecursively(true);
				m_StrongController.gameObject.gameObject.SetActiveRecursively(true);
				m_SortLabelSprite.transform.parent.gameObject.SetActiveRecursively(true);
				
				M_UpdateBoxList();
				
				m_PageChange.gameObject.SetActiveRecursively(true);
				m_PageChange.m_SetParam(gameObject, userData.m_CurrentMonsterBoxPage, 1, (userData.MonsterBoxCount - 1) / 100 + 1);
				
				break;
		}
	}
	
	/*
	 *	強化開始処理
	 */  
	void StartStrongCheckCallBack()
	{
		// Does nothing while no material is selected. Otherwise the confirmation chain runs: a
		// favorite warning first, then the rarity check, then the request. Each dialog calls the
		// next step by method name when it is accepted.
		if(materialList.Count == 0)
		{
			return;
		}
		for(int count = 0;count < materialmonsterIDList.Count; count++)
		{
			if(materialmonsterIDList[count].favorite)
			{
				// The favorite warning is shown once, however many favorites are selected. Its
				// dialog calls m_CheckRarirty to continue.
				sceneManager.m_SetDialogWindow("[FF0000]警告", "[FFFFFF]含有登錄在我的最愛的魔物，\n是否確定？", gameObject, "m_CheckRarirty", 2);
				return;
			}			
		}		
		m_CheckRarirty();
	}
	
	/// <summary>
	/// When any material has rarity 3 or higher, a second warning comes first. Otherwise the
	/// request is sent directly.
	/// </summary>
	void m_CheckRarirty()
	{
		if(m_CheckRareThreeMonster())
		{
			StartCoroutine(m_CheckRarityThree());
		}
		else
		{
			m_CheckEveryCallBack();
		}
	}
	
	IEnumerator m_CheckRarityThree()
	{
		// Waits one frame, then opens the rarity warning. Accepting it calls m_CheckEveryCallBack.
		yield return null;
		sceneManager.m_SetDialogWindow("[FF0000]警告", "[FFFFFF]含有★3以上的珍貴魔物，\n是否確定？", gameObject, "m_CheckEveryCallBack", 2);
		
	}
	
	bool m_CheckRareThreeMonster()
	{
		for(int count = 0; count < materialmonsterIDList.Count; count++)
		{
			if(materialmonsterIDList[count].data.rarity >= 3)
			{
				return true;
			}	
		}
		return false;
	}
	
	void m_CheckEveryCallBack()
	{
		// Builds the compose request from the target id and materialList itself. The request
		// helper gets both colliders and returns the response to StartStrongInitCallBack by name.
		m_PageChange.gameObject.SetActiveRecursively(false);
		
		SocialSendMonsterComposeParams param = new SocialSendMonsterComposeParams();
		
		param.base_user_monster_id = StrongCheck.TargetUserMonsterId;
		
		param.use_user_monster_ids = materialList;
		
		StartCoroutine(socialHelper.m_SendMonsterBuildup(gameObject, "StartStrongInitCallBack", param, strongButtonCollider, strongBackCollider));	
	}

	/*
	 *	強化開始
	 */
	void StartStrongInitCallBack(SocialMonsterComposeResponseJsonContainer.m_Result _response)
	{
		// Applies the compose response to local data, then loads the target's model.
		sceneManager.m_MonsterBoxManager.gameObject.SetActiveRecursively(false);
		composeResult = _response;
					
		ManagerStatusProxy oldMs = userData.M_GetMonsterStatusForUserMonsterId(_response.base_user_monster.user_monster_id);
		
		// ms is a copy taken before user data is updated with the response's base monster. The
		// copy and oldMs both go to the result parameters.
		ManagerStatusProxy ms = new ManagerStatusProxy(oldMs, true);
		userData.m_UpdateMonsterList(userData.M_UpdateMonsterProxyParams(oldMs, _response.base_user_monster));
		  
		ms.ability_level = oldMs.ability_level;
		
		strongResultParam.m_SetBuildUpParam(ms, oldMs);
		
		materialListProxy = new List<ManagerStatusProxy>();
		
		
		// The material proxies must be collected before the loop below deletes those monsters from
		// user data.
		for(int i = 0; i < materialList.Count; i++)
		{
			materialListProxy.Add(userData.M_GetMonsterStatusForUserMonsterId(materialList[i]));	
		}
		
		for(int i = 0; i < materialList.Count; i++)
		{
			userData.M_DeleteMonster(materialList[i]);
		}
		
		
		// The rupee total is replaced with the server's value from the response, not recomputed
		// locally.
		socialHelper.m_SocialUserData.rupee = composeResult.user_rupee.rupee;
		
		sceneManager.m_SceneUserInfo.m_UpdateParams();
		
		StrongCheck.TargetUserMonsterId = 0;
		
		BattleQuestArrangeBase.g_SceneScaleType = SceneScaleType.AddExp;
		
		userData.m_UpdateMonsterList(oldMs);	
		userData.m_UpdateDeckMonsterParam(oldMs.user_monster_id);
		// The cached model is delivered to StartStrongCallBack by name.
		StartCoroutine(SingleObject<CacheManager>.instance.m_GetCacheMonster(gameObject, "StartStrongCallBack", oldMs));
		
	}
	
	void StartStrongCallBack(GameObject _monster)
	{
        // Hides the list UI and shows the result animation prefab on the overlay layer. The scene
        // label sprite is swapped and resized to that sprite's inner size.
        StrongCheck.gameObject.SetActiveRecursively(false);
		m_StrongController.gameObject.gameObject.SetActiveRecursively(false);
		m_SortLabelSprite.transform.parent.gameObject.SetActiveRecursively(false);
		
		
        m_backButton.gameObject.SetActiveRecursively(false);
        m_MonsterCount.gameObject.SetActiveRecursively(false);
		
		sceneManager.m_ListTabBoard.gameObject.SetActiveRecursively(false);
		m_PageChange.gameObject.SetActiveRecursively(false);
			
		sceneLabel.spriteName = "UI05000_00";
		sceneLabel.transform.localScale = new Vector3(sceneLabel.sprite.inner.width, sceneLabel.sprite.inner.height, 1);
	
		m_strongDirection = Instantiate(Resources.Load("Prefab/Strong/StrongDirection")) as GameObject;
		m_strongDirection.transform.parent = m_OverLayerEvent;
		m_strongDirection.transform.localPosition = Vector3.zero;		
		m_strongDirection.transform.localScale = Vector3.one;
		
		// This object is passed along with the model, the material proxies, the big-win flag and
		// the result parameters.
		m_strongDirection.GetComponent<NGUIStrongdirection>().Initialize(_monster, materialListProxy, composeResult.big_win_flag, strongResultParam, gameObject);
		
		// With the step set to Direction, the back button only closes detail views until
		// DirectionFinishCallBack runs.
		e_StrongSceneEvent = e_SceneEvent.Direction;
	}
	
	
	void ChangeSortCallBack()
	{
		// Cycles through the sort types and wraps around. With four names, type 3 goes back to 0.
		// The choice is stored in SceneManager so that later scenes use it.
		if(M_SortType + 1 < System.Enum.GetNames(typeof(e_MonsterSortType)).Length)
		{

			M_SortType++;
		}
		else
		{
			M_SortType = 0;
		}
		
		sceneManager.m_MonsterSortType = (e_MonsterSortType)M_SortType;
			
		m_ChangeMonsterSort();			
	}
	
	void m_ChangeMonsterSort()
	{
		// Updates the label, re-sorts user data, then rebuilds the list in the new order.
		NGUIHelper.g_GetBoxListSortLabelSprite(m_SortLabelSprite, M_SortType, 0);
		userData.m_SortMonsterData(M_SortType);
		
		M_UpdateBoxList();
	}
	

	void SetSelectOption()
	{
		// Copies the step, sort type, target id and the materialList reference, not a copy of it,
		// into the option the box list reads.
		m_SelectOption.sceneEvent = e_StrongSceneEvent;
			
		m_SelectOption.sortType = (e_MonsterSortType)M_SortType;
			
		m_SelectOption.selectList = materialList;
		m_SelectOption.targetId = StrongCheck.TargetUserMonsterId;
	
	}
	/*
	 *	ボックスリスト再構築
	 */
	void M_UpdateBoxList()
	{
		// Pushes the current selection into the option and has the box list rebuild, so the item
		// marks match materialList.
		if(!sceneManager.m_MonsterBoxManager.gameObject)
		{
			sceneManager.m_MonsterBoxManager.gameObject.SetActiveRecursively(true);
		}	
		
		SetSelectOption();
		
		BoxListBase.ResetList(m_SelectOption);
	}
	
	/*
	 *	同一画面のみ更新
	 */
	void UpdateStrong()
	{
		// Refreshes the option only; the list is not rebuilt.
		if(!sceneManager.m_MonsterBoxManager.gameObject)
		{
			sceneManager.m_MonsterBoxManager.gameObject.SetActiveRecursively(true);
		}	
		
		SetSelectOption();
	}
		
	void ItemBoxCallBack()
	{
		// Taps are ignored until InitWait has set isInitialize. The move to the evolution scene
		// keeps the list tab board.
		if(!isInitialize)
		{
			return ;	
		}
		m_SceneEnd(e_Scene.SceneEvolution);
	}
	/*
	 *	強化演出終了処理
	 */
	void DirectionFinishCallBack()
	{
		// Called when the result animation finishes. Setting the step to Detail makes the next
		// back press run Initialize again.
		e_StrongSceneEvent = e_SceneEvent.Detail;
	
        m_backButton.gameObject.SetActiveRecursively(true);
		
		sceneLabel.spriteName = "UI05001_00";
		sceneLabel.transform.localScale = new Vector3(sceneLabel.sprite.inner.width, sceneLabel.sprite.inner.height, 1);
	}
	
	void BackPageCallBack()
	{
		DebugManager.G_SetDebugLog("BackPageCallBack");
		// Moves to the previous page. The page control gets 1 as the minimum and the page count
		// from the formula used in Initialize.
		userData.m_CurrentMonsterBoxPage --;
		
		m_PageChange.m_SetParam(gameObject, userData.m_CurrentMonsterBoxPage, 1, (userData.MonsterBoxCount - 1) / 100 + 1);
		
		M_UpdateBoxList();
		
		if(ProjectData.g_iOSPosition)
		{	

			StartCoroutine(	sceneManager.m_ListTabBoard.m_Scrollbar.Initialize(sceneManager.m_MonsterBoxManager, 620));	

		}
		else
		{
	
			StartCoroutine(	sceneManager.m_ListTabBoard.m_Scrollbar.Initialize(sceneManager.m_MonsterBoxManager, 458));		
		
		}
		
	}
	void NextChangeCallBack()
	{
		DebugManager.G_SetDebugLog("NextPageCallBack");
		// Moves to the next page. The page control gets the same minimum and page count as in
		// BackPageCallBack.
		userData.m_CurrentMonsterBoxPage ++;
		
		
		m_PageChange.m_SetParam(gameObject, userData.m_CurrentMonsterBoxPage, 1, (userData.MonsterBoxCount - 1) / 100 + 1);
		
		M_UpdateBoxList();
	
		if(ProjectData.g_iOSPosition)
		{	

			StartCoroutine(	sceneManager.m_ListTabBoard.m_Scrollbar.Initialize(sceneManager.m_MonsterBoxManager, 620));	

		}
		else
		{
	
			StartCoroutine(	sceneManager.m_ListTabBoard.m_Scrollbar.Initialize(sceneManager.m_MonsterBoxManager, 338));		
		
		}
	}
	
	
	void OnDestroy()
	{
		// Drops the references held in the fields, in four groups, when this object is destroyed.
		GameObjectDestroy();
		NGUIDestroy();
		ClassDestroy();
		ListDestroy();
	}
	
	void GameObjectDestroy()
	{
		m_ObjectLayerUIEvent = null;
		m_OverLayerEvent = null;
		m_MonsterCount = null;
		m_StrongController = null;
		m_backButton = null;
	}
	
	void NGUIDestroy()
	{
		sceneLabel = null;
		m_SortLabelSprite = null;
		monster_count = null;
		count = null;
		get_exp = null;
		use_rupee = null;
		m_NowRupee = null;
		m_StrongRupee = null;
	}
	
	void ClassDestroy()
	{
		BoxListBase = null;
		m_SelectOption = null;
	
		LabelSlideAnim = null;
		ControllerSlideAnim = null;
		StrongCheck = null;
		sellController = null;
	}
	
	void ListDestroy()
	{
		// Only these two lists are cleared. materialListProxy is assigned only in
		// StartStrongInitCallBack.
		materialListProxy.Clear();
		materialmonsterIDList.Clear();
	}
	
}
