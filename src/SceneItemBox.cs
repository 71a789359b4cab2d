/*
 * Drives the item box screen: it lists the user's items on the scene manager's shared box list
 * grid, opens a detail panel when an item is tapped, and lets the user pick items to sell and
 * sells them through the server. The field e_itemBox (Top, Info or ListSelect) is the screen's
 * state, and it decides what a tap, the back button and the news text do. The user_item_id values
 * of the picked items are kept in M_SellList, and m_SelectOption carries both this list and the
 * state into BoxListBase whenever the list is refreshed. A sale runs as a chain:
 * SellDecisionCheckCallBack, an optional rarity dialog, a price dialog, then m_SendItemSell, whose
 * result reaches SellDecisionDoneCallBack. The dialog and server steps call methods by their
 * string names on this gameObject, so those methods must keep their names.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

// The value + 4 is the sort label frame, the same as Get and Every of e_MonsterSortType.
public enum E_ItemSortType { Get = 0, Every = 1 }

/// <summary>
/// アイテムボックス選択画面、および選択したアイテムの状態を表示する画面
/// 売却処理
/// </summary>
[System.Serializable]
public class SceneItemBox : SceneBase
{
	public Transform m_ObjectLayerUIEvent;		// アイテムボックス画面の操作を抑制するためのオブジェクトレイヤー

	/// <summary>
	/// Screen state; its ToString() is the key used to look up the news text in m_sceneInfoDic, so
	/// every state set here needs an entry in that dictionary.
	/// </summary>
	public e_SceneEvent e_itemBox;				// アイテムボックス内での遷移用

	public NGUIListManager m_nGUIListManager;		// アイテムボックス一覧の生成オブジェクト
	public NGUIItemListInfo m_nGUIItemListInfo;		// アイテムボックス内の一つのオブジェクトの表示動作

	public NGUISlideAnim m_SlideAnim;			// 売却用コントローラー
	public NGUISlideAnim m_LabelSlideAnim;		// ラベルのスライダー

	public NGUIPageChange m_PageChange;			// ページ切替

	public UILabel m_ItemCount;					// アイテム一覧におけるカウント
	public UILabel m_SortLabel;					// 並び替えのラベル	

	public NGUIScrollbar m_ScrollBar;			// 画面備え付けのスクロールバー

	/// <summary>
	/// Keyed by e_SceneEvent names, e.g. "Top" or "ListSelect", and filled from NGUISceneInfo for
	/// this scene.
	/// </summary>
	public Dictionary<string, string> m_sceneInfoDic;	// 情報設定

	/// <summary>
	/// SetSelectOption hands this same list instance to m_SelectOption.selectList, and the code
	/// only ever Clear()s it; assigning a new list would leave the box list reading the old one.
	/// </summary>
	public List<int> M_SellList = new List<int>();	// 売却用リスト

	/// <summary>
	/// Index into E_ItemSortType, cycled by ChangeAttributeViewCallBack.
	/// </summary>
	public int M_SortType = 0;					// 並び替えの種類
	public UISprite m_SortLabelSprite;			// 並び替え用のラベルスプライト

	/// <summary>
	/// Stays false until InitWait has waited 0.5 s; until then MonsterBoxCallBack ignores taps.
	/// </summary>
	private bool isInitialize = false;			// 初期化フラグ

	private NGUIBoxListBase BoxListBase;		// アイテムアイコン管理クラス
	private NGUIBoxListBase.m_SelectOption m_SelectOption;	// アイテムアイコン管理用オプション

	private SocialHelper socialHelper = null;			// ソーシャルクラス
	private UserData userData = null;							// ユーザー情報


	#region 初期化

	void Awake()
	{
		m_Awake();

		// The singletons must be fetched before Initialize, which reads userData and sceneManager
		// right away.
		userData = SingleObject<UserData>.instance;
		socialHelper = SingleObject<SocialHelper>.instance;

		sceneManager = SingleObject<SceneManager>.instance;

		Initialize();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize()
	{
		isInitialize = false;

		g_SelfObject = gameObject;

		e_itemBox = e_SceneEvent.Top;

		// リストの初期化
		M_SellList.Clear();
		// The sell list is emptied before the list tab board and box list are built, so no item
		// starts out marked for sale.
		sceneManager.m_CreateListTabBoard(gameObject);

		// 売却用コントローラーの初期化
		sceneManager.m_SellController.gameObject.SetActiveRecursively(true);
		NGUIHelper.g_SetButtonDelegate(gameObject, sceneManager.m_SellController.gameObject, false);

		// リスト表示画面を初期化
		m_nGUIItemListInfo.gameObject.SetActiveRecursively(false);
		m_UpdateItemCount();
		// The monster box manager object is shared with other scenes, so it is switched back on
		// before its NGUIListManager is taken.
		if( !sceneManager.m_MonsterBoxManager.gameObject.active ) sceneManager.m_MonsterBoxManager.gameObject.SetActiveRecursively(true);
		m_nGUIListManager = sceneManager.m_MonsterBoxManager.GetComponent<NGUIListManager>();

		m_SelectOption = new NGUIBoxListBase.m_SelectOption(e_Scene.SceneItemBox);

		// アイコン管理用クラスを初期化して一覧を作成
		SetSelectOption();
		BoxListBase = m_nGUIListManager.M_Grid.GetComponent<NGUIBoxListBase>();
		// The box list is built from m_SelectOption, so SetSelectOption must run before this line
		// to fill in the state and the sell list.
		BoxListBase.Initialize(m_SelectOption, true);

		// モンスターのリスト画面にセット
		if (!ProjectData.g_iOSPosition) {
			// iOS layouts use a taller clip rect (512 instead of 358) and a taller scrollbar range
			// (508 instead of 372); the same pair of scrollbar heights is repeated after a sale
			// and on each page change.
			sceneManager.m_MonsterBoxManager.GetComponent<NGUIListManager>().m_SetDelegateObject(gameObject, "SelectItemCallBack", new Vector4(0f, 18f, 640f, 358f), 0.0f);
		} else {
			sceneManager.m_MonsterBoxManager.GetComponent<NGUIListManager>().m_SetDelegateObject(gameObject, "SelectItemCallBack", new Vector4(0f, 18f, 640f, 512f), 0.0f);
		}
		if (ProjectData.g_iOSPosition) {
			StartCoroutine(sceneManager.m_ListTabBoard.m_Scrollbar.Initialize(sceneManager.m_MonsterBoxManager, 508f));
		} else {
			StartCoroutine(sceneManager.m_ListTabBoard.m_Scrollbar.Initialize(sceneManager.m_MonsterBoxManager, 372f));
		}

		// 情報関係
		m_sceneInfoDic = sceneManager.transform.GetComponent<NGUISceneInfo>().GetSceneInfo(m_Scene);
		// The text for the Top state is shown at start.
		sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[e_itemBox.ToString()];
		sceneManager.m_SceneUserInfo.Init();
		sceneManager.nguiSceneInfo.ChangeUIPanelSize(false);

		m_SlideAnim = sceneManager.m_SellController.GetComponent<NGUISlideAnim>();
		m_SlideAnim.Initialize((-50), true);
		m_LabelSlideAnim.Initialize((-50), true);

		// リストの並び替え
		m_ChangeMonsterSort();

		m_SceneStart();

		// Page count is (countMax-1)/100+1, i.e. 100 items per page: 250 gives 249/100=2, plus 1 =
		// 3 pages; 100 gives 0+1 = 1 page.
		int countMax = ((int)m_SelectOption.boxType == (int)e_BoxListType.MonsterBox) ? userData.MonsterBoxCount : userData.ItemBoxCount;
		m_PageChange.m_SetParam(gameObject, userData.m_CurrentItemBoxPage, 1, (countMax-1) / 100 + 1);
	}

	protected IEnumerator InitWait()
	{
		yield return new WaitForSeconds(0.5f);
		isInitialize = true;
		// Marks both this screen and the scene manager as ready once the half-second delay is
		// over.
		sceneManager.isSceneInit = true;
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	void m_SceneStart()
	{
		sceneManager.m_ListTabBoard.m_SetTabDepth(e_Scene.SceneItemBox);
		m_LabelSlideAnim.AnimAction = e_AnimAction.In;

		// If another screen asked for sell mode through m_OverListType, the screen opens straight
		// into the sell controller, and the flag is reset so the next entry starts at Top.
		if(sceneManager.m_OverListType != e_BoxListType.None) {
			ShowSellController();
			sceneManager.m_OverListType = e_BoxListType.None;
		}

		StartCoroutine(InitWait());
	}

	/// <summary>
	/// 売却画面表示
	/// </summary>
	private void ShowSellController()
	{
		SellCallBack();
	}

	/// <summary>
	/// シーン終了
	/// </summary>
	/// <param name="_Scene"></param>
	void m_SceneEnd(e_Scene _Scene)
	{
		if(g_SelfObject == null) g_SelfObject = this.gameObject;

		// The list tab board is kept when moving to the monster box screen and destroyed for any
		// other target.
		if(_Scene != e_Scene.SceneMonsterBox) sceneManager.m_DestroyListTabBoard();

		sceneManager.m_SellController.gameObject.SetActiveRecursively(false);

		m_LabelSlideAnim.AnimAction = e_AnimAction.Out;

		m_SendSceneMessage(_Scene);
	}

	/// <summary>
	/// アイテム数の表示
	/// </summary>
	void m_UpdateItemCount()
	{
		// The count is drawn in red when the items held exceed the box capacity, e.g.
		// "[ff0000]105[ffffff]/100".
		if(userData.ItemList.Count > userData.ItemBoxCount) {
			m_ItemCount.text = string.Format("[ff0000]{0}[ffffff]/{1}", userData.ItemList.Count, userData.ItemBoxCount);
		} else {
			m_ItemCount.text = string.Format("{0}/{1}", userData.ItemList.Count, userData.ItemBoxCount);
		}
	}


	#endregion

	#region リストビュー

	/// <summary>
	/// リスト用オプションを変更
	/// </summary>
	void SetSelectOption()
	{
		// This refresh is called before every list rebuild so the box list sees the current state
		// and selections.
		m_SelectOption.sceneEvent = e_itemBox;
		m_SelectOption.selectList = M_SellList;
	}

	/// <summary>
	/// 一覧を表示
	/// </summary>
	/// <param name="_CheckReset"></param>
	void M_UpdateBoxList(bool _CheckReset = true)
	{
		if(!sceneManager.m_MonsterBoxManager.gameObject.active) sceneManager.m_MonsterBoxManager.gameObject.SetActiveRecursively(true);

		SetSelectOption();

		// With false, only the options are refreshed and the grid is not rebuilt.
		if(!_CheckReset) return;

		// アイコン管理用クラスを初期化(一覧再構成)
		BoxListBase.ResetList(m_SelectOption);
	}

	/// <summary>
	/// 一覧表示の更新（再生成はしない）
	/// </summary>
	void UpdateItem()
	{
		if(!sceneManager.m_MonsterBoxManager.gameObject) sceneManager.m_MonsterBoxManager.gameObject.SetActiveRecursively(true);

		SetSelectOption();
	}

	#endregion

	#region 選択時コールバック・ボタンコールバック

	/// <summary>
	/// モンスターボックス画面へ進む
	/// </summary>
	void MonsterBoxCallBack()
	{
		if(!isInitialize) return;

		m_SceneEnd(e_Scene.SceneMonsterBox);
	}

	/// <summary>
	/// 売却用コントローラーを表示
	/// </summary>
	void SellCallBack()
	{
		// The grid is not rebuilt here; the rebuild comes at the end through SelectClearCallBack,
		// after e_itemBox has become ListSelect, so the grid is redrawn in selection mode.
		M_UpdateBoxList(false);
		sceneManager.m_SellController.gameObject.SetActiveRecursively(true);
		m_SlideAnim.AnimAction = e_AnimAction.In;

		// 各テキストを切り替え
		e_itemBox = e_SceneEvent.ListSelect;
		sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[e_itemBox.ToString()];
		sceneManager.m_SceneUserInfo.Init();

		// 売却ボタンを非表示にする
		sceneManager.m_ListTabBoard.m_SellButton.SetActiveRecursively(false);
		SelectClearCallBack();
	}

	/// <summary>
	/// 戻るボタン押下
	/// </summary>
	void BackCallBack()
	{
		// Back steps down one level: from Top it leaves for My Page, from Info it returns to the
		// list, and from ListSelect it leaves sell mode, drops every pick and rebuilds the list.
		switch(e_itemBox) {
		case e_SceneEvent.Top:
			m_LabelSlideAnim.AnimAction = e_AnimAction.Out;
			m_SceneEnd(e_Scene.SceneMyPage);
			break;
		case e_SceneEvent.Info:
			e_itemBox = e_SceneEvent.Top;
			List();
			m_nGUIItemListInfo.gameObject.SetActiveRecursively(false);
			break;
		case e_SceneEvent.ListSelect:
			e_itemBox = e_SceneEvent.Top;
			m_SlideAnim.AnimAction = e_AnimAction.Out;
			sceneManager.m_ListTabBoard.m_SellButton.SetActiveRecursively(true);
			sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[e_itemBox.ToString()];
			sceneManager.m_SceneUserInfo.Init();
			BoxListBase.M_ResetSellCheck();
			M_SellList.Clear();
			M_UpdateBoxList();
			break;
		}
	}

    #region アイテム操作

	/// <summary>
	/// アイテム選択時コールバック
	/// </summary>
	void SelectItemCallBack()
	{
		// The tapped button's parent panel holds both the box item view and the item data it
		// shows.
		Transform activePanel = SceneManager.g_ActiveButton.transform.parent;

        NGUIBoxItemBase boxItemBase = activePanel.GetComponent<NGUIBoxItemBase>();
		ManagerItemStatus managerItemStatus = activePanel.GetComponent<ManagerItemStatus>();
		switch(e_itemBox) {
		case e_SceneEvent.Top:
			// 選択画面へ
			e_itemBox = e_SceneEvent.Info;
			m_nGUIItemListInfo.gameObject.SetActiveRecursively(true);
			m_nGUIItemListInfo.m_SetParam(managerItemStatus);
			boxItemBase.m_ActiveMask();
			break;
		case e_SceneEvent.ListSelect:
			// 売却リストへ
			if(!boxItemBase.M_CheckSelect) {
				if(boxItemBase.M_CheckSellSelect < 1) {
					// 選択
					if(M_SellList.Count <= 10) {
						// 選択中
						M_UpdateSellList(true);
					}
				} else {
					// 選択解除
					M_UpdateSellList(false);
					sceneManager.m_SellController.M_UpdateItemInfo(managerItemStatus, M_SellList, true);
				}
			}
			break;
		}
	}

	/// <summary>
	/// お気に入り切替コールバック
	/// </summary>
	void DecisionItemCallBack()
	{
		// Sends the flipped favorite flag to the server. On success, the copy in UserData is set
		// to the new value first, and the panel's status is flipped next; e.g. false becomes true
		// in both.
		var status = SceneManager.g_ActiveButton.transform.parent.GetComponent<ManagerItemStatus>().status;
		StartCoroutine(socialHelper.m_SetFavorite(e_BoxListType.ItemBox, status.user_item_id, !status.favorite, () =>
		{
			// 成功時の処理
			var item = SingleObject<UserData>.instance.M_GetItemStatusForUserItemId(status.user_item_id);
			item.favorite = !status.favorite;
			
			status.favorite = !status.favorite;
			e_itemBox = e_SceneEvent.Top;
			// The state goes back to Top and the grid is rebuilt so the favorite mark shows.
			M_UpdateBoxList();
			List();
		}));
	}

	/// <summary>
	/// 売却リストを更新
	/// </summary>
	/// <param name="_SellFlag"></param>
	void M_UpdateSellList(bool _SellFlag)
	{
		Transform activePanel = SceneManager.g_ActiveButton.transform.parent;

		NGUIBoxItemBase boxItemBase = activePanel.GetComponent<NGUIBoxItemBase>();
		ManagerItemStatus managerItemStatus = activePanel.GetComponent<ManagerItemStatus>();
		if(_SellFlag) {
			// 選択
			if((M_SellList.Count < ProjectData.G_SellSelectMax) && !M_CheckSellList(managerItemStatus) && !managerItemStatus.status.favorite)
			{
				M_SellList.Add(managerItemStatus.status.user_item_id);
				sceneManager.m_SellController.M_UpdateItemInfo(managerItemStatus, M_SellList, false);
				// The number shown on the panel is its 1-based place in the sell list, e.g. the
				// third item picked shows 3.
				boxItemBase.M_UpdateSellBoxItem(true, M_SellList.IndexOf(managerItemStatus.status.user_item_id) + 1);
			} else {
				boxItemBase.m_NoActiveMask();
				sceneManager.m_SetDialogWindow(string.Empty, "超過選擇\n上限。", null, null);
			}
		} else {
			// 選択解除
			for(int i = M_SellList.Count - 1; -1 < i; i--) {
				if(managerItemStatus.status.user_item_id == M_SellList[i]) {
					M_SellList.RemoveAt(i);
					boxItemBase.M_UpdateSellBoxItem(false, (-1));
					break;
				}
			}

			M_UpdateBoxList();
		}
	}

	/// <summary>
	/// 売却リストチェック
	/// </summary>
	/// <param name="_managerItemStatus"></param>
	/// <returns></returns>
	bool M_CheckSellList(ManagerItemStatus _managerItemStatus)
	{
		foreach(int i in M_SellList) {
			if(_managerItemStatus.status.user_item_id == i) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// 選択したアイテムを全解除
	/// </summary>
	void SelectClearCallBack()
	{
		DebugManager.G_SetDebugLog("Selected CallBack--> SelectClearCallBack");
		M_AllResetSellSelect();
	}

	/// <summary>
	/// ★3以上チェック
	/// </summary>
	/// <returns></returns>
	bool m_CheckRareThreeMonster()
	{
		// Returns true as soon as any picked item reaches the rarity threshold G_CheckSellRarity;
		// an empty list gives false.
		for(int i = 0; i < M_SellList.Count; i++) {
			if(userData.M_GetItemStatusForUserItemId(M_SellList[i]).item_rarity >= ProjectData.g_CheckSellRarity) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// 売却実行コールバック
	/// </summary>
	void SellDecisionCheckCallBack()
	{
		// An empty selection only shows a prompt, and no sale starts.
		if(M_SellList.Count < 1) {
			sceneManager.m_SetDialogWindow(string.Empty, "請選擇要出售的素材。", null, null);
			return;
		}

		if(m_CheckRareThreeMonster()) {
			// When a rare item is present, the confirm dialog calls m_CheckRerlityCallBack by
			// name; otherwise the price dialog opens at once.
			sceneManager.m_SetDialogWindow("※注意", "[FFFFFF]含有★3以上的珍貴素材。\n是否確定？", gameObject, "m_CheckRerlityCallBack", 2);
			return;
		}

		m_CheckRerlityCallBack();

	}

	/// <summary>
	/// アイテム削除確認
	/// </summary>
	void m_CheckRerlityCallBack()
	{
		StartCoroutine(m_WaitCheckRerlityCallBack());
	}

	/// <summary>
	/// 削除確認待機
	/// </summary>
	/// <returns></returns>
	IEnumerator m_WaitCheckRerlityCallBack()
	{
		// Waits one frame before opening the price dialog, which shows the controller's
		// SellRupeeValue for the current picks.
		yield return null;
		sceneManager.m_SetDialogWindow("出售素材", string.Format("出售已選素材。\n售價為金幣{0}。\n\n確定要出售嗎？", sceneManager.m_SellController.SellRupeeValue), gameObject, "StartSellDecisionCallBack", 2);
	}

	/// <summary>
	/// 売却決定
	/// </summary>
	void StartSellDecisionCallBack()
	{
		// The server request gets this gameObject and the method name, so SellDecisionDoneCallBack
		// runs once the sale is done.
		StartCoroutine(socialHelper.m_SendItemSell(gameObject, "SellDecisionDoneCallBack", M_SellList));
	}

	/// <summary>
	/// 売却完了
	/// </summary>
	void SellDecisionDoneCallBack()
	{
		// 削除
		foreach(int i in M_SellList) {
			userData.M_DeleteItem(i);
		}

		// The coin value is read and credited before SellCallBack, because that call clears the
		// sell list and calls M_UpdateItemInfo() on the controller.
		userData.m_ChangeRupee(sceneManager.m_SellController.SellRupeeValue);
		SellCallBack();
		m_UpdateItemCount();
		if (ProjectData.g_iOSPosition) {
			StartCoroutine(sceneManager.m_ListTabBoard.m_Scrollbar.Initialize(sceneManager.m_MonsterBoxManager, 508f));
		} else {
			StartCoroutine(sceneManager.m_ListTabBoard.m_Scrollbar.Initialize(sceneManager.m_MonsterBoxManager, 372f));
		}

		M_AllResetSellSelect();
	}

	/// <summary>
	/// 売却選択の初期化
	/// </summary>
	void M_AllResetSellSelect()
	{
		// Clears the picks, refreshes the controller with no arguments and then rebuilds the grid.
		M_SellList.Clear();
		sceneManager.m_SellController.M_UpdateItemInfo();
		M_UpdateBoxList();
	}

	#endregion

	#endregion

	#region リストの表示動作

	/// <summary>
	/// アイテム一覧選択
	/// </summary>
	void MonsterListInfoOpenCallBack()
	{
		// Detail hides the whole list manager object; List or M_UpdateBoxList turn it back on.
		Detail();
	}

	/// <summary>
	/// 一覧表示
	/// </summary>
	void List()
	{
		m_nGUIItemListInfo.gameObject.SetActiveRecursively(false);
		M_UpdateBoxList();
	}

	/// <summary>
	/// 情報表示
	/// </summary>
	void Info()
	{
		M_UpdateBoxList();
	}

	/// <summary>
	/// 詳細表示
	/// </summary>
	void Detail()
	{
		m_nGUIListManager.gameObject.SetActiveRecursively(false);
	}

	#endregion

	#region ページの切り替え・並び替えアイコン

	/// <summary>
	/// 並び替えの種類を切替
	/// </summary>
	void ChangeAttributeViewCallBack()
	{
		// Cycles through the enum: with its two names, 0 becomes 1 and 1 wraps to 0.
		if(M_SortType + 1 < System.Enum.GetNames(typeof(E_ItemSortType)).Length) {
			M_SortType++;
		} else {
			M_SortType = 0;
		}

		m_ChangeMonsterSort();
	}

	/// <summary>
	/// 並び替え
	/// </summary>
	void m_ChangeMonsterSort()
	{
		NGUIHelper.g_GetBoxListSortLabelSprite(m_SortLabelSprite, M_SortType, 4);
		// Sorts UserData.ItemList in place, then rebuilds the grid so the new order shows.
		switch((E_ItemSortType)M_SortType) {
		case E_ItemSortType.Get:
			userData.ItemList.Sort(ManagerItemStatusProxy.CompareDataTime);
			break;
		case E_ItemSortType.Every:
			userData.ItemList.Sort(ManagerItemStatusProxy.CompareEvery);
			break;
		}

		M_UpdateBoxList();
	}

	/// <summary>
	/// 前のページへコールバック
	/// </summary>
	void BackPageCallBack()
	{
		DebugManager.G_SetDebugLog("BackPageCallBack");
		// Unlike Initialize, the page count here is always based on ItemBoxCount, again at 100
		// items per page.
		userData.m_CurrentItemBoxPage--;
		m_PageChange.m_SetParam(gameObject, userData.m_CurrentItemBoxPage, 1, (userData.ItemBoxCount-1) / 100 + 1);
		M_UpdateBoxList();

		if (ProjectData.g_iOSPosition) {
			StartCoroutine(sceneManager.m_ListTabBoard.m_Scrollbar.Initialize(sceneManager.m_MonsterBoxManager, 508f));
		} else {
			StartCoroutine(sceneManager.m_ListTabBoard.m_Scrollbar.Initialize(sceneManager.m_MonsterBoxManager, 372f));
		}
	}

	/// <summary>
	/// 次のページへコールバック
	/// </summary>
	void NextChangeCallBack()
	{
		DebugManager.G_SetDebugLog("NextPageCallBack");
		// Same steps as BackPageCallBack, but one page forward: update the pager, rebuild the
		// grid, then reset the scrollbar for the platform height.
		userData.m_CurrentItemBoxPage++;
		m_PageChange.m_SetParam(gameObject, userData.m_CurrentItemBoxPage, 1, (userData.ItemBoxCount-1) / 100 + 1);
		M_UpdateBoxList();
		if (ProjectData.g_iOSPosition) {
			StartCoroutine(sceneManager.m_ListTabBoard.m_Scrollbar.Initialize(sceneManager.m_MonsterBoxManager, 508f));
		} else {
			StartCoroutine(sceneManager.m_ListTabBoard.m_Scrollbar.Initialize(sceneManager.m_MonsterBoxManager, 372f));
		}
	}

	#endregion

	#region シーンのメモリを解放

	void OnDestroy()
	{
		// Drops the references to scene objects and singletons so they are not held through this
		// component after it is destroyed.
		m_ObjectLayerUIEvent = null;
		m_nGUIListManager = null;
		m_nGUIItemListInfo = null;
		m_SlideAnim = null;
		m_LabelSlideAnim = null;
		m_PageChange = null;
		m_ItemCount = null;
		m_SortLabel = null;
		m_ScrollBar = null;
		m_SortLabelSprite = null;
		BoxListBase = null;
		m_SelectOption = null;
		socialHelper = null;
		userData = null;
	}

	#endregion
}
