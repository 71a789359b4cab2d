/*
 * Runs the present-box screen: it prunes presents that expire within five seconds from
 * socialHelper.m_PresentList and shows the rest in pages of 20 with a page control. Page callbacks
 * change m_CurrentPageCount and rebuild the board. The receive callbacks check presents against
 * the space left in each box or under each cap, then hand up to 20 ids to
 * socialHelper.m_SendPresentPick along with this component. m_PresentReceiveDoneCallback takes the
 * response, shows the received list and rebuilds the board. Every rebuild restarts the scrollbar
 * with a height of 612 or 458, chosen by ProjectData.g_iOSPosition.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class ScenePresent : SceneBase {
	/// <summary>
	/// Each flag is a distinct bit; m_CheckPresentBox tests them with &amp; against the mask
	/// m_PresentReceive produces.
	/// </summary>
	private const int c_MonsterMask = 1;
	private const int c_ItemMask = 1 << 1;
	private const int c_RupeeMask = 1 << 2;
	private const int c_FriendMask = 1 << 3;
	// スライド用
	public NGUISlideAnim m_LabelSlideAnim;
	// プレゼント用
	public NGUIPresentList m_nguiPresentList;
	// 受取用
	public NGUIPresentReceiveList m_PresentReceiveList;
	// スクロールバー
	public NGUIScrollbar scrollBar;
	// マスク
	public Transform m_receiveMask;
	// バックボタン
	public Transform m_backButton;
	// テキスト
	public UILabel m_text;
	
	// ページ送り用
	public int m_CurrentPageCount = 1;
	/// <summary>
	/// Pages are counted from 1; m_SetParam in m_BoardInit passes the current page, 1 and the page
	/// count.
	/// </summary>
	public NGUIPageChange m_PageChange;
	
	private SocialHelper socialHelper;
	private UserData userData;
	private Dictionary<string, string> m_sceneInfoDic;
	
	public UIPanel uiPanel;
	
	void Awake() {
		// The clip range is adjusted before m_Awake and Initialize, so the panel already has this
		// size when the list is built.
		if (ProjectData.g_iOSPosition){
			// Scrollbarの使用不可に伴い高さを調整
			uiPanel.mClipRange = new Vector4(0, -279, 640, 642);
		}
		m_Awake();
		// SocialHelper初期化
		socialHelper = SingleObject<SocialHelper>.instance;
		// SceneManager初期化
		sceneManager = SingleObject<SceneManager>.instance;
		// socialHelper, sceneManager and userData must all be assigned before Initialize, which
		// reads all three through m_BoardInit and the icon cache call.
		userData = SingleObject<UserData>.instance;
		// テキスト初期化
		this.m_text.text = "現在沒有能領取的物品。";
		// その他初期化
		Initialize();
	}
	
	/// <summary>
	/// Resets to page 1 and hides the receive mask first; m_BoardInit turns the mask and the empty
	/// text back on when no presents remain.
	/// </summary>
	public void Initialize(){
		g_SelfObject = gameObject;
		m_CurrentPageCount = 1;
		// 上部プレイヤー情報表示
		sceneManager.m_SceneUserInfo.gameObject.SetActiveRecursively(true);
		m_receiveMask.gameObject.SetActiveRecursively(false);
		m_PresentReceiveList.gameObject.SetActiveRecursively(false);
		// 表示リスト作成
		m_BoardInit();
		
		// The "Top" entry is read with the indexer, so a missing key throws KeyNotFoundException.
		m_sceneInfoDic = sceneManager.GetComponent<NGUISceneInfo>().GetSceneInfo(m_Scene);
		
		// ニュース
		sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic["Top"];
		// 上部プレイヤー情報初期化
		sceneManager.m_SceneUserInfo.Init();
		// スライド用初期化
		m_LabelSlideAnim.Initialize(-50f, true, 0f);
		
		// プレイヤーアイコンキャッシュ
		SingleObject<CacheManager>.instance.m_GetCachePlayerIcon(userData.m_GetTaktLevel(0));
		
		// m_BoardInit has already pruned the list, so the empty text is hidden only if a present
		// is left after pruning.
		if(socialHelper.m_PresentList.Count >= 1) this.m_text.enabled = false;
		
		sceneManager.nguiSceneInfo.ChangeUIPanelSize(false);
		// バックボタン表示設定
		if (sceneManager.m_BeforeScene == e_Scene.SceneLoginBonus) {
			this.m_backButton.gameObject.SetActiveRecursively(false);
			// This comes after the false call above, so arriving from the login bonus leaves the
			// panel at the true size with no back button.
			sceneManager.nguiSceneInfo.ChangeUIPanelSize(true);
		}
		
		
		m_SceneStart();
		// ScrollBarの初期化コールバック追加
		if (ProjectData.g_iOSPosition){
			StartCoroutine(scrollBar.Initialize(612f));
		}else{
			StartCoroutine(scrollBar.Initialize(458f));
		}
		
	}
	
	private void m_SceneStart() {
	    m_LabelSlideAnim.AnimAction		= e_AnimAction.In;
		sceneManager.isSceneInit	= true;
	}
	
	private void m_SceneEnd(e_Scene _Scene) {
		if (g_SelfObject == null) {
			// g_SelfObject is restored if it is null, before the scene message is sent.
			g_SelfObject = gameObject;
		}
	    m_LabelSlideAnim.AnimAction		= e_AnimAction.Out;
		m_SendSceneMessage(_Scene);
	}
	
	private void m_BoardInit(){
		// 期限切れの削除
		int[] removeTarget = socialHelper.m_PresentList.Where(kvp => ( kvp.Value.limit_date - DateTime.Now).TotalSeconds < 5).Select(kvp => kvp.Key).ToArray();
		foreach (int remove in removeTarget){
			socialHelper.m_PresentList.Remove(remove);
		}
		if (socialHelper.m_PresentList.Count < 1){
			this.m_text.enabled = true;
			this.m_receiveMask.gameObject.SetActiveRecursively(true);
		}
		
		// リストを20ずつの要素数で生成する
		m_nguiPresentList.Initialize(socialHelper.m_PresentList, m_CurrentPageCount);

		// ページ送り用設置
		int maxPageCount = (int)Mathf.Ceil((socialHelper.m_PresentList.Count / 20f));
		// maxPageCount = ceil(count / 20): 41 presents give 3 pages and 20 give 1. An empty list
		// gives 0, which the conditional raises to 1.
		m_PageChange.m_SetParam(gameObject, m_CurrentPageCount, 1, maxPageCount + (maxPageCount < 1 ? 1 : 0));
	}
	
	// 前ページへ(コールバック）
	private void BackPageCallBack(){
		DebugManager.G_SetDebugLog("BackPageCallBack");
		// Changes the page and rebuilds it. No bounds are checked here.
		m_CurrentPageCount--;
		m_BoardInit();
		// ScrollBarの初期化コールバック追加
		if (ProjectData.g_iOSPosition){
			StartCoroutine(scrollBar.Initialize(612f));
		}else{
			StartCoroutine(scrollBar.Initialize(458f));
		}
	}
	
	// 次ページへ(コールバック）
	private void NextChangeCallBack(){
		DebugManager.G_SetDebugLog("NextPageCallBack");
		m_CurrentPageCount++;
		m_BoardInit();
		// ScrollBarの初期化コールバック追加
		if (ProjectData.g_iOSPosition){
			StartCoroutine(scrollBar.Initialize(612f));
		}else{
			StartCoroutine(scrollBar.Initialize(458f));
		}
	}
	
	
	// マイページへ移動
	private void m_ChangeSceneMypage() {
	    m_SceneEnd(e_Scene.SceneMyPage);
	}
	
	private void m_PresentReceiveAllCallback(){
		// 配置位置が一緒で画面がおかしくなるので、最初のページに戻す
		if (m_CurrentPageCount > 1) {
			// Going back to page 1 before receiving all presents rebuilds the board and the
			// scrollbar at their first positions.
			m_CurrentPageCount = 1;
			m_BoardInit();
			// ScrollBarの初期化コールバック追加
			if (ProjectData.g_iOSPosition){
				StartCoroutine(scrollBar.Initialize(612f));
			}else{
				StartCoroutine(scrollBar.Initialize(458f));
			}
		}
		
		// Passes the whole list; m_PresentReceive accepts at most 20, in dictionary enumeration
		// order.
		m_PresentReceive(socialHelper.m_PresentList);
	}
	
	private void m_PresentReceiveCallback(){
		// The clicked button's parent carries the NGUIPresentItem. Its id is looked up with the
		// indexer, which throws if that present is no longer in the list.
		Transform button	= SceneManager.g_ActiveButton.transform.parent;
		NGUIPresentItem item	= button.GetComponent<NGUIPresentItem>();
		int key	= item.user_present_id;
		SocialPresentData	data	= socialHelper.m_PresentList[key];
		Dictionary<int, SocialPresentData>	datas	= new Dictionary<int, SocialPresentData>();
		datas.Add(key, data);
		m_PresentReceive(datas);
	}
	
	private void m_PresentReceive(Dictionary<int, SocialPresentData>	presents){
		int index	= 0;
		List<int>	presentIds	= new List<int>();
		int dialogMask	= 0;
		// Holds the space left per type: box size minus held count, or cap minus current value.
		// With MonsterBoxCount 100 and 98 monsters, a monster present with num 3 makes count -1,
		// so that present is skipped.
		Dictionary<e_ItemType, int> dic	= new Dictionary<e_ItemType, int>{
			{ e_ItemType.Monster, userData.MonsterBoxCount - userData.M_MonsterDic.Count },
			{ e_ItemType.Item, userData.ItemBoxCount - userData.ItemList.Count },
			{ e_ItemType.Rupee, UserData.M_MaxRupeeCount - socialHelper.m_SocialUserData.rupee },
			{ e_ItemType.FriendPoint, UserData.M_MaxFriendPoint - socialHelper.m_SocialUserData.friend_point }
		};
		foreach(KeyValuePair<int, SocialPresentData> pair in presents) {
			// Counts only accepted presents. Skipped ones do not use up any of the 20 slots.
			if (index >= 20) break;
			e_ItemType type = (e_ItemType)pair.Value.item_type;
			// Types missing from dic skip the capacity check and are always accepted.
			if(dic.ContainsKey(type)) {
				int count = dic[type];
				if(type == e_ItemType.Monster) {
					dialogMask = c_MonsterMask;
					count -= pair.Value.num;
				} else if(type == e_ItemType.Item) {
					dialogMask = c_ItemMask;
					count -= pair.Value.num;
				} else if(type == e_ItemType.Rupee) {
					dialogMask = c_RupeeMask;
					count -= pair.Value.count;
				} else if(type == e_ItemType.FriendPoint) {
					dialogMask = c_FriendMask;
					count -= pair.Value.count;
				}				
				// Skipping leaves the remaining capacity unchanged for later presents.
				if(count < 0) continue;
				dic[type]	= count;
			}
			index++;
			presentIds.Add(pair.Key);
		}
		// The mask is passed only for a single present. A batch passes 0, so no limit alert
		// appears for it.
		m_SendPresentReceive(presentIds, dic, presents.Count > 1 ? 0 : dialogMask);
	}
	
	private void m_SendPresentReceive(List<int> presentIds, Dictionary<e_ItemType, int> resultContainer, int getMask){
		
		// 受取できるプレゼントチェック
		if(presentIds.Count == 0) {
			// When nothing was accepted, every value is set to 0, so m_CheckPresentBox reports any
			// type whose flag is set in the mask.
			m_CheckPresentBox(resultContainer.ToDictionary(kvp => kvp.Key, kvp => 0), getMask);
			return;
		}
		// The server request runs as a coroutine and is given this component.
		StartCoroutine(socialHelper.m_SendPresentPick(presentIds, this));
	}
	
	// 受け取り完了（コールバック）
	public void m_PresentReceiveDoneCallback(SocialPresentReceive _response){
		m_PresentReceiveList.gameObject.SetActiveRecursively(true);
		StartCoroutine(ReceiveListInit(_response));
		// The board is rebuilt after the received list is shown, and the list is pruned again in
		// the process.
		m_BoardInit();
		
		if (_response.result_present.Length > 0 ){
			// 編成ボーナスがあれば受取ダイアログを表示
			if (socialHelper.m_FormationBonusArray.Length > 0 ){
				// The dialog gets this object and the method name m_AlertFormationBook, so the
				// formation bonus dialog follows this one.
				sceneManager.m_SetDialogWindow(string.Empty, "已成功領取獎勵。", gameObject, "m_AlertFormationBook");
			}else{
				// 空のダイアログを表示して、領取したことを知らせる
				sceneManager.m_SetDialogWindow(string.Empty, "已成功領取獎勵。");
			}
		}
		
		if (ProjectData.g_iOSPosition){
			StartCoroutine(scrollBar.Initialize(612f));
		}else{
			StartCoroutine(scrollBar.Initialize(458f));
		}
		m_PresentReceiveList.m_nGUISlideAnim.AnimAction = e_AnimAction.In;
		m_PresentReceiveList.m_Mask.gameObject.SetActiveRecursively(true);
		
	}
	
	// The received dialog closes itself after this callback, so the formation dialog opens a frame later.
	private IEnumerator m_AlertFormationBook(){
		yield return null;
		sceneManager.m_SetFormationBonus(socialHelper.m_FormationBonusArray);
	}
	
	private IEnumerator ReceiveListInit(SocialPresentReceive _response) {
		// Lets the received list finish its own initialisation coroutine.
		yield return StartCoroutine(m_PresentReceiveList.Initialize(_response));
	}

	
	// 受け取りチェック
	private bool m_CheckPresentBox(Dictionary<e_ItemType, int> _resultContainer, int dialogMask){
		// Each later matching check overwrites alertString, so only the text for the last matching
		// flag is shown. Returns false when an alert was shown.
		string alertString = string.Empty;
		
		if( ( dialogMask & c_MonsterMask) != 0 && _resultContainer[e_ItemType.Monster] <= 0) alertString	= "魔物欄到達上限";
		if( ( dialogMask & c_ItemMask) != 0 && _resultContainer[e_ItemType.Item] <= 0) alertString	= "物品欄到達上限";
		if( ( dialogMask & c_RupeeMask) != 0 && _resultContainer[e_ItemType.Rupee] <= 0) alertString	= "領取後金幣到達上限。";
		if( ( dialogMask & c_FriendMask) != 0 && _resultContainer[e_ItemType.FriendPoint] <= 0) alertString = "領取後友情點數到達上限。";
		
		if (!string.IsNullOrEmpty(alertString)){
			sceneManager.m_SetDialogWindow(string.Empty, alertString);
			return false;
		}
		
		return true;
	}

	// 受け取りリストを閉じる
	private void ListCloseCallback(){
		m_PresentReceiveList.m_nGUISlideAnim.AnimAction = e_AnimAction.Out;
		m_PresentReceiveList.m_Mask.gameObject.SetActiveRecursively(false);
		// ScrollBarの初期化コールバック追加
		if (ProjectData.g_iOSPosition){
			StartCoroutine(scrollBar.Initialize(612f));
		}else{
			StartCoroutine(scrollBar.Initialize(458f));
		}
		string alertString = string.Empty;
		// Adds one line, starting with a newline, for each counter above zero.
		alertString += userData.m_ActionPointUpCount > 0 ? "\n行動力上限" + userData.m_ActionPointUpCount + "增加了。" : string.Empty;
		alertString += userData.m_FriendNumUpCount > 0 ? "\n好友上限" + userData.m_FriendNumUpCount + "增加了。" : string.Empty;
		
		if (!(alertString == string.Empty)){
			sceneManager.m_SetDialogWindow(string.Empty, alertString);
		}
		// Both counters are cleared after they are shown, so each increase is reported only once.
		userData.m_ActionPointUpCount = 0;
		userData.m_FriendNumUpCount = 0;
		
		
	}
	
	private void BackCallBack(){
		m_SceneEnd(e_Scene.SceneMyPage);
	}
	
	// 終了処理
	private void OnDestroy()
	{
		// Clears the references held in the inspector fields when the object is destroyed.
		this.m_LabelSlideAnim = null;
		this.m_nguiPresentList = null;
		this.m_PresentReceiveList = null;
		this.scrollBar = null;
		this.m_receiveMask = null;
		this.m_backButton = null;
		this.m_text = null;
	}
	
}
