/*
 * Runs the achievement screen with three tabs. Their TAB_MODE values 0, 1 and 2 index
 * itemParentList, itemListSlide, tabButtonSpriteList and newMarkList, and map to the Left, Center
 * and Right lists from achievementBase. Awake registers the scene through SceneBase, and
 * Initialize opens the quest tab. Each tab builds its items once from a prefab and reuses them
 * afterwards. Receiving one reward or all of them goes through SocialHelper coroutines whose
 * replies come back to methods named by string; after that the screen refreshes its items and New
 * marks.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SceneAchievement : SceneBase
{
	/// <summary>
	/// Current tab; its value also picks the scene info text in Initialize before being reset
	/// there.
	/// </summary>
	public TAB_MODE e_tabMode;

	//ラベル類
	public GameObject achieveDetail;			//詳細
	public GameObject disableAllRecieveMask;	//一括受け取りマスク
	public List<UISprite> tabButtonSpriteList;	//タブ画像
	public NGUIScrollbar scrollBar;				//スクロールバー
	public UISprite ignoreSprite;				//空のスプライト（タブの下ぼかし用）

	public List<NGUISlideAnim> itemListSlide;	//リスト用スライドアニメ
	public List<Transform> itemParentList;		//一覧入れ用ペアレント
	public NGUISlideAnim sceneLabelSlide;		//画面右上のスライドアニメーション

	/// <summary>
	/// Read from NGUISceneInfo for m_Scene and looked up by the name of the tab mode.
	/// </summary>
	public Dictionary<string, string> m_sceneInfoDic;

	public UILabel achieveDetailTitleLabel;			//詳細のデータ
	public UILabel achieveDetailRequirementLabel;
	public UILabel achieveDetailStateLabel;
	public UILabel achieveRewardLabel;

	public GameObject allReceiveList;				//全部受け取りボタン
	public GameObject allReceiveMask;
	public NGUIAchieveReceiveList receiveListSlide;	//受け取りリスト

	public List<GameObject> newMarkList;			//New！マーク	

	public UISlicedSprite scrollBackSprite;			//リストの背景の切れ目が見えてるやつ

	public UILabel achieveLabel;					//完了数:の文字
	public UILabel rewardLabel;						//獲得アイテム数:の文字

	public List<UIPanel> uiPanel;					//画面比計算用

	// content
	private SocialHelper socialHelper;
	public AchievementBase achievementBase;



	private void Awake()
	{
		// The iOS layout uses a taller list: clip height 660, background height 612, and a scroll
		// height of 612 instead of 458 in the tab callbacks.
		if (ProjectData.g_iOSPosition)
		{
			for (int i = 0; i < uiPanel.Count; ++i)
			{
				uiPanel[i].mClipRange = new Vector4(0, -(388), 640, 660);
			}

			scrollBackSprite.transform.localScale = new Vector3(scrollBackSprite.transform.localScale.x, 612, 1);
		}



		// A reference set in the inspector takes priority; otherwise the component on this object
		// is used. Initialize builds the lists from it, so it is set first.
		if(!achievementBase)
		{
			achievementBase = GetComponent<AchievementBase>();
		}

		// m_Awake parents and registers this scene before Initialize uses sceneManager.
		m_Awake();
		Initialize();

		achieveLabel.text = "完成情況：";
		rewardLabel.text = "獎勵：";
	}


	public void Initialize()
	{
		sceneManager = SingleObject<SceneManager>.instance;
		socialHelper = SingleObject<SocialHelper>.instance;
		g_SelfObject = this.gameObject;

		sceneLabelSlide.Initialize(0, true, 0);
		sceneLabelSlide.AnimAction = e_AnimAction.In;

		m_sceneInfoDic = sceneManager.transform.transform.GetComponent<NGUISceneInfo>().GetSceneInfo (m_Scene);
		// The dictionary must hold a key for the current tab's name, otherwise the indexer throws.
		sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[e_tabMode.ToString()];
		sceneManager.m_SceneUserInfo.Init();
		sceneManager.nguiSceneInfo.ChangeUIPanelSize(false);

		// Both the detail window and the bulk-receive list start hidden.
		achieveDetail.SetActiveRecursively(false);//詳細画面非表示
		allReceiveList.SetActiveRecursively(false);//一括受け取り非表示

		// QuestTabCallBack returns at once when the mode is already QUEST, so forcing OTHER here
		// makes sure the quest tab is set up.
		e_tabMode = TAB_MODE.OTHER;
		QuestTabCallBack();
		AllReceiveCheck();

		// Set last, after the first tab and the New marks are ready.
		sceneManager.isSceneInit = true;
	}


	// << Method >> ==========================================================//

	/// <summary>
	/// 終了イベント
	/// </summary>
	private void m_SceneEnd( e_Scene _Scene )
	{
		// g_SelfObject is static and shared by every scene, so it is restored to this object if it
		// was cleared.
		if( g_SelfObject == null )
		{
			g_SelfObject = this.gameObject;
		}

		//スライド
		sceneLabelSlide.AnimAction = e_AnimAction.Out;
		// The slide-out is started before the scene change is reported.
		m_SendSceneMessage( _Scene );
	}

	//メニュー画面に戻る
	private void BackCallBack()
	{
		// Returns to whichever scene the SceneManager recorded as the previous one.
		m_SceneEnd(sceneManager.m_BeforeScene);
	}

	//クエストタブ
	private void QuestTabCallBack()
	{
		//既にクエストタブならやらない
		if (e_tabMode == TAB_MODE.QUEST)
			return;

		e_tabMode = TAB_MODE.QUEST;
		TabChange();
		// Items are created only while the parent is empty, so each tab builds once and later
		// visits reuse its items.
		if (itemParentList[0].childCount == 0)
		{
			CreateListItem();
		}
		ListItemSlideAnim();

		if (ProjectData.g_iOSPosition)
		{
			// The scrollbar receives the list's grandparent and a height of 612 on the iOS layout,
			// or 458 otherwise.
			StartCoroutine(scrollBar.Initialize(itemParentList[0].parent.parent, 612));
		}
		else
		{
			StartCoroutine(scrollBar.Initialize(itemParentList[0].parent.parent, 458));
		}
	}

	private void MonsterTabCallBack()
	{
		if (e_tabMode != TAB_MODE.MONSTER)
		{
			e_tabMode = TAB_MODE.MONSTER;
			TabChange();
			if (itemParentList[1].childCount == 0)
			{
				CreateListItem();
			}
			ListItemSlideAnim();

			if (ProjectData.g_iOSPosition)
			{
				StartCoroutine(scrollBar.Initialize(itemParentList[1].parent.parent, 612));
			}
			else
			{
				StartCoroutine(scrollBar.Initialize(itemParentList[1].parent.parent, 458));
			}
		}
	}

	private void OtherTabCallBack()
	{
		if (e_tabMode != TAB_MODE.OTHER)
		{
			e_tabMode = TAB_MODE.OTHER;
			TabChange();
			if (itemParentList[2].childCount == 0)
			{
				CreateListItem();
			}
			ListItemSlideAnim();

			if (ProjectData.g_iOSPosition)
			{
				StartCoroutine(scrollBar.Initialize(itemParentList[2].parent.parent, 612));
			}
			else
			{
				StartCoroutine(scrollBar.Initialize(itemParentList[2].parent.parent, 458));
			}
		}
	}

	//全部受け取る
	private void AllReceiveCallBack()
	{
		// Collects every NO_RECEIVE entry from all three tabs, in Left, Center, Right order, and
		// sends them in one request; the reply arrives in allReceiveCallBack.
		MasterAchievementData data = new MasterAchievementData();
		List<AchievementInfo> paramList = new List<AchievementInfo>();
		List<AchievementInfo> sendParam = new List<AchievementInfo>();

		//paramListに詰める
		paramList = achievementBase.m_GetParams(e_TabType.Left);
		foreach (AchievementInfo achi in paramList)
		{
			if (achi.m_ButtonMode == NGUIAchievementItem.BUTTON_MODE.NO_RECEIVE)
			{
				sendParam.Add(achi);
			}
		}

		paramList = achievementBase.m_GetParams(e_TabType.Center);
		foreach (AchievementInfo achi in paramList)
		{
			if (achi.m_ButtonMode == NGUIAchievementItem.BUTTON_MODE.NO_RECEIVE)
			{
				sendParam.Add(achi);
			}
		}

		paramList = achievementBase.m_GetParams(e_TabType.Right);
		foreach (AchievementInfo achi in paramList)
		{
			if (achi.m_ButtonMode == NGUIAchievementItem.BUTTON_MODE.NO_RECEIVE)
			{
				sendParam.Add(achi);
			}
		}



		//送る
		StartCoroutine(socialHelper.m_SetSetAchieve(sendParam, this.gameObject, "allReceiveCallBack"));	//送信
	}

	//成就グレードの詳細ウィンドウ閉じる
	private void DetailCloseCallBack()
	{
		achieveDetail.SetActiveRecursively(false);
	}

	public void DetailSetParam(AchievementInfo _achievementInfo)
	{
		// Created items are handed this method's name through setParam; it fills the detail window
		// from the tapped entry and shows it, and DetailCloseCallBack hides it again.
		achieveDetailTitleLabel.text = _achievementInfo.m_AchieveData.m_Name;
		achieveDetailRequirementLabel.text = _achievementInfo.m_AchieveData.m_Detail;
		achieveDetailStateLabel.text = _achievementInfo.m_AchieveData.m_Progress;
		achieveRewardLabel.text = _achievementInfo.m_AchieveData.m_Reward;
		achieveDetail.SetActiveRecursively(true);
	}

	public void receiveGetCallBack(AchievementInfo _achievementInfo)
	{
		// The reply is delivered to receiveCallBack, named by the string here.
		StartCoroutine(socialHelper.m_SetSetAchieve(_achievementInfo, this.gameObject, "receiveCallBack"));		//送信データ
	}

	//受け取ったぜ
	private void receiveCallBack(AchievementInfo _achievementInfo)
	{
		//送る
		if (_achievementInfo != null)
		{
			// Runs only for a non-null result; a null result means the claim failed and shows the
			// error dialog below instead.
			StartCoroutine(receiveListSlide.Initialize(_achievementInfo, NGUIAchieveConfirmItem.e_AchieveConfirmType.Achievement));
			// The dialog's OK callback, receiveOKCallBack, does nothing.
			sceneManager.m_SetDialogWindow (string.Empty, "達成了成就", this.gameObject, "receiveOKCallBack", 0);

			MasterAchievementData data = new MasterAchievementData();
			List<AchievementInfo> paramList = new List<AchievementInfo>();
			int size = 0;
			// Only the visible tab is refreshed. Its i-th item gets the i-th fresh entry, so the
			// list from m_GetParams must be at least as long as the tab's items and in the order
			// CreateListItem used.
			switch (e_tabMode)
			{
				case TAB_MODE.QUEST:
					NGUIAchievementItem[] arr = itemParentList[0].GetComponentsInChildren<NGUIAchievementItem>();
					size = arr.Length;
					paramList = achievementBase.m_GetParams(e_TabType.Left);
					for (int i = 0; i < size; i++)
					{
						arr[i].setParam(paramList[i], this.gameObject, "DetailSetParam");
					}
					break;
				case TAB_MODE.MONSTER:
					arr = itemParentList[1].GetComponentsInChildren<NGUIAchievementItem>();
					size = arr.Length;
					paramList = achievementBase.m_GetParams(e_TabType.Center);
					for (int i = 0; i < size; i++)
					{
						arr[i].setParam(paramList[i], this.gameObject, "DetailSetParam");
					}
					break;
				case TAB_MODE.OTHER:
					arr = itemParentList[2].GetComponentsInChildren<NGUIAchievementItem>();
					size = arr.Length;
					paramList = achievementBase.m_GetParams(e_TabType.Right);
					for (int i = 0; i < size; i++)
					{
						arr[i].setParam(paramList[i], this.gameObject, "DetailSetParam");
					}
					break;
			}
			AllReceiveCheck();
		}
		else
		{
			sceneManager.m_SetDialogWindow ("無法連線", "含有未完成的成就。", null, null, 0);
		}


	}

	//全部受け取ったぜ
	private void allReceiveCallBack(List<AchievementInfo> _receiveList)
	{
		// A null or empty list is treated as a failure. Otherwise every tab is marked locally
		// through ItemInitialize rather than rebuilt.
		if (_receiveList != null && _receiveList.Count > 0)
		{
			StartCoroutine(receiveListSlide.Initialize(_receiveList, NGUIAchieveConfirmItem.e_AchieveConfirmType.Achievement));
			sceneManager.m_SetDialogWindow(string.Empty, "已領取成就獎勵。", this.gameObject, "receiveOKCallBack", 0);
			ItemInitialize();
			AllReceiveCheck();
		}
		else
		{
			sceneManager.m_SetDialogWindow("無法連線", "含有未完成的成就。", null, null, 0);
		}
	}
	private void receiveOKCallBack()
	{

	}

	//アイテム初期化
	private void ItemInitialize()
	{
		MasterAchievementData data = new MasterAchievementData();
		List<AchievementInfo> paramList = new List<AchievementInfo>();

		paramList = achievementBase.m_GetParams(e_TabType.Left);
		NGUIAchievementItem[] receivedItem = itemParentList[0].GetComponentsInChildren<NGUIAchievementItem>();
		// Items still in NO_RECEIVE are switched to the received state by ReceivedSetParam; items
		// in other modes are left alone.
		foreach (NGUIAchievementItem item in receivedItem)
		{
			if (item.achievementInfo.m_ButtonMode == NGUIAchievementItem.BUTTON_MODE.NO_RECEIVE)
			{
				item.GetComponent<NGUIAchievementItem>().ReceivedSetParam();
			}
		}
		paramList = achievementBase.m_GetParams(e_TabType.Center);
		receivedItem = itemParentList[1].GetComponentsInChildren<NGUIAchievementItem>();
		foreach (NGUIAchievementItem item in receivedItem)
		{
			if (item.achievementInfo.m_ButtonMode == NGUIAchievementItem.BUTTON_MODE.NO_RECEIVE)
			{
				item.GetComponent<NGUIAchievementItem>().ReceivedSetParam();
			}
		}

		paramList = achievementBase.m_GetParams(e_TabType.Right);
		receivedItem = itemParentList[2].GetComponentsInChildren<NGUIAchievementItem>();
		foreach (NGUIAchievementItem item in receivedItem)
		{
			if (item.achievementInfo.m_ButtonMode == NGUIAchievementItem.BUTTON_MODE.NO_RECEIVE)
			{
				item.GetComponent<NGUIAchievementItem>().ReceivedSetParam();
			}
		}
	}

	/// <summary>
	/// タブ横に未受取NEWマークを出す
	/// </summary>
	private void AllReceiveCheck()
	{
		MasterAchievementData data = new MasterAchievementData();
		List<AchievementInfo> paramList = new List<AchievementInfo>();

		// The mask starts shown and every mark hidden; any tab with at least one NO_RECEIVE entry
		// lifts the mask and shows its own mark. If only the Center list has one, the mask goes
		// off and only newMarkList[1] turns on.
		allReceiveMask.SetActiveRecursively(true);

		for (int i = 0; i < newMarkList.Count; i++)
		{
			newMarkList[i].SetActiveRecursively(false);
		}

		//paramListに詰める
		paramList = achievementBase.m_GetParams(e_TabType.Left);
		foreach (AchievementInfo achi in paramList)
		{
			if (achi.m_ButtonMode == NGUIAchievementItem.BUTTON_MODE.NO_RECEIVE)
			{
				allReceiveMask.SetActiveRecursively(false);

				newMarkList[0].SetActiveRecursively(true);
				break;
			}
		}

		paramList = achievementBase.m_GetParams(e_TabType.Center);
		foreach (AchievementInfo achi in paramList)
		{
			if (achi.m_ButtonMode == NGUIAchievementItem.BUTTON_MODE.NO_RECEIVE)
			{
				allReceiveMask.SetActiveRecursively(false);

				newMarkList[1].SetActiveRecursively(true);
				break;
			}
		}

		paramList = achievementBase.m_GetParams(e_TabType.Right);
		foreach (AchievementInfo achi in paramList)
		{
			if (achi.m_ButtonMode == NGUIAchievementItem.BUTTON_MODE.NO_RECEIVE)
			{
				allReceiveMask.SetActiveRecursively(false);

				newMarkList[2].SetActiveRecursively(true);
				break;
			}
		}
	}



	


	//一覧を作成
	private void CreateListItem()
	{
		MasterAchievementData data = new MasterAchievementData();
		List<AchievementInfo> paramList = new List<AchievementInfo>();
		Transform spawnParent = transform;

		switch (e_tabMode)
		{
			case TAB_MODE.QUEST:
				paramList = achievementBase.m_GetParams(e_TabType.Left);
				spawnParent = itemParentList[0];
				break;
			case TAB_MODE.MONSTER:
				paramList = achievementBase.m_GetParams(e_TabType.Center);
				spawnParent = itemParentList[1];
				break;
			case TAB_MODE.OTHER:
				paramList = achievementBase.m_GetParams(e_TabType.Right);
				spawnParent = itemParentList[2];
				break;
		}
		foreach (AchievementInfo info in paramList)
		{
			// Each entry is placed 100 below the previous one, starting at listPosY, and the
			// UIPanel the prefab instance carries is removed.
			GameObject obj = Instantiate(UnityEngine.Resources.Load("Prefab/NGUI/common/AchievementItem")) as GameObject;
			obj.transform.parent = spawnParent;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = new Vector3(0, listPosY, -220);
			obj.GetComponent<NGUIAchievementItem>().setParam(info, this.gameObject, "DetailSetParam");
			Destroy(obj.GetComponent<UIPanel>());


			listPosY -= 100;
		}
		// Reset so the next tab's list starts from 0.
		listPosY = 0;
	}

	//クエスト、モンスター、その他でアイテムのスライドイン
	private void ListItemSlideAnim()
	{
		for (int i = 0; i < itemListSlide.Count; i++)
		{
			itemListSlide[i].Initialize(0, true, 0);
		}
		// Every slide is reset first, then only the one at the tab's enum value slides in.
		itemListSlide[(int)e_tabMode].m_AnimAction = e_AnimAction.In;
	}

	private void TabChange()
	{
		//色戻し
		for (int i = 0; i < tabButtonSpriteList.Count; i++)
		{
			// Every tab goes back to the inactive sprite at depth -1, then the current tab gets
			// its own sprite at depth 1 so it draws above the rest.
			tabButtonSpriteList[i].depth = -1;
			tabButtonSpriteList[i].spriteName = "UI00043_00";
		}

		switch (e_tabMode)
		{
			case TAB_MODE.QUEST:
				tabButtonSpriteList[0].spriteName = "UI00041_00";
				tabButtonSpriteList[0].depth = 1;
				break;
			case TAB_MODE.MONSTER:
				tabButtonSpriteList[1].spriteName = "UI00042_00";
				tabButtonSpriteList[1].depth = 1;
				break;
			case TAB_MODE.OTHER:
				tabButtonSpriteList[2].spriteName = "UI00042_00";
				tabButtonSpriteList[2].depth = 1;
				break;
		}
	}


	private void OnDestroy()
	{
		// Drops the scene's references and empties its lists when the object is destroyed.
		achieveDetail				= null;
		disableAllRecieveMask		= null;
		scrollBar					= null;
		ignoreSprite				= null;
		sceneLabelSlide				= null;
		achieveDetailTitleLabel		= null;
		achieveDetailRequirementLabel = null;
		achieveDetailStateLabel		= null;
		achieveRewardLabel			= null;
		allReceiveList				= null;
		allReceiveMask				= null;


		tabButtonSpriteList.Clear();
		itemListSlide.Clear();
		itemParentList.Clear();
		newMarkList.Clear();
	}


	/// <summary>
	/// Vertical position of the next list item CreateListItem creates.
	/// </summary>
	public float listPosY = -100;
	public enum TAB_MODE
	{ 
		QUEST = 0,

		MONSTER = 1,

		OTHER = 2,
	
	}
}
