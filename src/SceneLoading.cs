/*
 * Runs the loading scene that stands between other scenes and the game's main screens. Awake shows
 * a black overlay and starts m_LoadWait, which either asks the cache manager for a loading object
 * or goes straight to m_SetLoadingObject with null. m_SetLoadingObject places that object under an
 * overlay layer and calls Initialize, which starts m_SceneStartCoroutine. That coroutine fades in,
 * fetches user data, registers push on Android, loads the master database, checks the app version
 * and rebuilds icons. It then branches to the tutorial, QuestInitialize or GameInitialize, and
 * each of these leaves through m_SceneEnd, which fades out before switching scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/*
 * シーンクラス
 * シーンに有するコンポーネント
 */
[System.Serializable]
public class SceneLoading : SceneBase {
	// ユーザ
	private UserData userData = null;
	//通信
	private SocialHelper socialHelper = null;
	//キャッシュ
	private CacheManager cacheManager = null;
	// ダイアログ
	private NGUIPopUpWindow dialogWindow = null;

	// ロード画面オブジェクト
	public GameObject	m_Loading		= null;
	/// <summary>
	/// Holds the loading object adopted in m_SetLoadingObject; once set, later callbacks reactivate
	/// it instead of re-parenting a new one.
	/// </summary>
	public GameObject	m_RaidLoading	= null;
	/// <summary>
	/// Shown from Awake and hidden only at the end of m_LoadWait, so it covers the screen while the
	/// loading object is fetched.
	/// </summary>
	public GameObject	m_OverBlackSprite = null;
	// NPC会話用レイアウト
	public Transform	m_OverLayerEvent = null;
	public GameObject normalLoadingObj = null;
	/// <summary>
	/// Destroyed the first time a raid loading object is adopted.
	/// </summary>
	public GameObject smallLoadingObj = null;

	// Debug.Log用変数
	string DebugLog = string.Empty;
	/// <summary>
	/// Seconds accumulated in Update; DebugLogTimeStamp prints this running total, not the time
	/// between labels.
	/// </summary>
	float DebugTime;

	/*
	 * 初期化
	 */
	private void Awake() {
		// 基底クラスのAwake
		m_Awake();
		// シングルトンの基本情報
		userData = SingleObject<UserData>.instance;
		// sceneManager is not declared in this class; it is assigned here so that Start, the
		// callbacks and the coroutines can use it.
		sceneManager = SingleObject<SceneManager>.instance;
		//キャッシュ
		cacheManager = SingleObject<CacheManager>.instance;
		socialHelper = SingleObject<SocialHelper>.instance;

		//黒フレームをコルーチン終了まで表示させておく
		m_OverBlackSprite.SetActiveRecursively(true);
		//ロードが終わってから
		StartCoroutine(m_LoadWait());
	}

	/*
	 * 開始
	 */
	private void Start() {
		// Read in Start rather than Awake, after sceneManager has been set in Awake.
		dialogWindow = sceneManager.m_DialogWindow;
	}

	private void Update() {
		DebugTime += SystemTime.G_GetDeltaTime();
	}

	// イニシャライズ
	public void Initialize() {
		//ゲームオブジェクトを取得
		g_SelfObject = this.gameObject;

		// Root/SceneUserInfoを非アクティブにする
		sceneManager.m_SceneUserInfo.gameObject.SetActiveRecursively(false);

		//基底クラスのスタート関数
		m_SceneStart();
	}

	/*
	 * メモリキャッシュ作成
	 */
	private IEnumerator m_LoadWait() {
		//ログインボタン初期非アクティブ
		m_Loading.SetActiveRecursively(false);

		// When this check fails, no loading object is requested and the callback runs directly
		// with null, which shows m_Loading instead.
		if(socialHelper.m_CheckLoadMasterDB() == true) {
			// -1 stands in for the raid id when there is no raid start info.
			int RaidId = userData.m_BattleRaidQuestStartInfo != null ? userData.m_BattleRaidQuestStartInfo.value.raid.encount.raid_id : -1;
			// The callback is passed by name as a string together with this object, so renaming
			// m_SetLoadingObject needs this string changed too.
			yield return StartCoroutine(cacheManager.m_GetLoadingMotion(this.gameObject, "m_SetLoadingObject", RaidId));
		} else {
			//戻り先がなければNULL
			m_SetLoadingObject(null);
		}
		//黒フレーム非表示
		m_OverBlackSprite.SetActiveRecursively(false);
		//フェードイン
		sceneManager.m_SetFadeAnimation(e_FadeMode.In);
	}

	/*
	 * メモリキャッシュ作成後コールバック
	 */
	private void m_SetLoadingObject(GameObject _gameOblect = null) {
		// Null comes from m_LoadWait when the master DB check fails.
		if(_gameOblect	== null) {
			//ログインボタンアクティブ
			m_Loading.SetActiveRecursively(true);
		} else {
			if(sceneManager.m_CheckRaidIn == true) {
				// The component type name is built from the raid id; for example, raid_id 12 gives
				// "NGUIRaidLoading12", which AddComponent then adds by name.
				string raidspirte = "NGUIRaidLoading" + userData.m_BattleRaidQuestStartInfo.value.raid.encount.raid_id;
				if(m_RaidLoading == null) {
					GameObject raidLoading = _gameOblect;
					Transform raidTransform = raidLoading.transform;
					// The parent is the overlay of the SceneLoading found under the scene manager,
					// and it is reset to zero position and unit scale so that the object sits
					// exactly on that layer.
					raidTransform.parent = sceneManager.GetComponentInChildren<SceneLoading>().m_OverLayerEvent;
					raidTransform.localPosition	= Vector3.zero;
					raidTransform.localScale = Vector3.one;
					raidLoading.AddComponent(raidspirte);
					m_RaidLoading = raidLoading;
					NGUIHelper.g_SetUILayer(m_RaidLoading, E_LayerTags.COverTopLayer);
					// On the first raid load, the small loading object of that same SceneLoading
					// is removed.
					GameObject.Destroy(sceneManager.GetComponentInChildren<SceneLoading>().smallLoadingObj);
				} else {
					m_RaidLoading.SetActiveRecursively(true);
					// On a repeat raid load, any earlier raid component is destroyed and then
					// added fresh.
					if (m_RaidLoading.GetComponent(raidspirte) != null) {
						GameObject.Destroy(m_RaidLoading.GetComponent(raidspirte));
					}
					m_RaidLoading.AddComponent(raidspirte);
				}
			}else{
				//レイドでなくて初
				if(m_RaidLoading == null) {
					GameObject raidLoading = _gameOblect;
					Transform raidTransform = raidLoading.transform;
					raidTransform.parent = sceneManager.GetComponentInChildren<SceneLoading>().m_OverLayerEvent;
					raidTransform.localPosition = Vector3.zero;
					raidTransform.localScale = Vector3.one;
					m_RaidLoading = raidLoading;
					// Non-raid loading goes on cUIOverLayer, while raid loading goes on
					// COverTopLayer above.
					NGUIHelper.g_SetUILayer(m_RaidLoading, E_LayerTags.cUIOverLayer);
				} else {
					//２回目以降もあるかもしれない
					m_RaidLoading.SetActiveRecursively(true);
				}
			}
			// m_Loading stays visible only outside a raid, where the raid object replaces it.
			m_Loading.SetActiveRecursively(!sceneManager.m_CheckRaidIn);
		}
		// 初回Initializeへ
		Initialize();
	}

	/*
	 * ログイン開始
	 */
	private void m_SceneStart() {
		StartCoroutine(m_SceneStartCoroutine());
	}

	/*
	 * ログインカルーチン
	 */
	private IEnumerator m_SceneStartCoroutine() {

		// Each timestamp below is logged only in debug mode.
		DebugLogTimeStamp("start");

		//レイドとかでWindowActiveがTrueのままだと
		//ウインドウ非活性の時に連続でCloseが呼ばれ　スクロールが異常になる
		GameObject Window = sceneManager.m_OverListWindow.gameObject;
		// Closing the list window here keeps it from receiving repeated Close calls while
		// inactive.
		if (Window != null && Window.active == true)
		{
			//非アクティブで呼び出される、エールは直接リストに格納してるのでイベント紐付けが無い
			Window.SetActiveRecursively(false);
		}

		//初回、クエスト受け付けルートのみロード後にページを切り替える
		if(initialLoadingCheck()) 
		{
			//初回はここで開く
			SingleObject<SocialHelper>.instance.m_ShowWebViewWithFullPath("http://www.game-portal.example/MonsterTakt/campaign/eventview.aspx", null, e_WebViewOption.OpenBoard);
			// On first open, the web view's "Button" child is hidden so the board shows without
			// it.
			SingleObject<SocialHelper>.instance.webViewManager.m_WebViewLayer.FindChild("Button").gameObject.SetActiveRecursively(false);
		}
		// スプラッシュのフェードイン
		yield return StartCoroutine(sceneManager.m_SetFadeAnimation(e_FadeMode.In));

		DebugLogTimeStamp("fade");

		//レイド後は手前でOpenBoradしてるだけだから
		if(initialLoadingCheck()) 
		{
			// The same page is opened a second time, now with OpenWeb, once the fade has finished.
			SingleObject<SocialHelper>.instance.m_ShowWebViewWithFullPath("http://www.game-portal.example/MonsterTakt/campaign/eventview.aspx", null, e_WebViewOption.OpenWeb);
		}
		//リソースを開放
		AsyncOperation Loader = Resources.UnloadUnusedAssets();

		DebugLogTimeStamp("unload");
		// ゲームに必要な情報を獲得する
		yield return StartCoroutine(socialHelper.m_GetUserData(socialHelper.m_NetworkFailure));

		DebugLogTimeStamp("login");
		// A user id of zero or below after the fetch counts as a failure; yield break ends the
		// coroutine, so isSceneInit is never set on this path.
		if (socialHelper.m_UserUniqueKey.user_id <= 0)
		{
			//エラー
			socialHelper.m_NetworkFailure(404);
			yield break;
		}

		// Only Android registers push notifications; the iPhone case deliberately does nothing.
		switch (Application.platform)
		{
			case RuntimePlatform.IPhonePlayer:
				break;
			case RuntimePlatform.Android:
				PushNotificationAndroid.Register();
				break;
		}

		DebugLogTimeStamp("push");

		//チュートリアル以外で問題がないのかどうか
		yield return StartCoroutine(socialHelper.m_GetMasterDatabase());

		DebugLogTimeStamp("get_master");


		//バージョンチェック
		switch (Application.platform)
		{
			// The version check runs only on mobile; other platforms go straight on.
			case RuntimePlatform.IPhonePlayer:
			case RuntimePlatform.Android:
				try
				{
					VersionManager versionManager = new VersionManager();
					string version = versionManager.m_GetAppVersion();
					// An empty or null version and a thrown exception end the same way: the DB
					// connection is closed, failure code 30001 is reported, and the coroutine
					// stops.
					if (string.IsNullOrEmpty(version) == true)
					{
						//エラー
						socialHelper.dbConnection.Close();
						socialHelper.m_NetworkFailure(30001);
						yield break;
					}
				}catch(Exception exception)
				{
					//エラー
					DebugManager.G_SetDebugError(exception);
					socialHelper.dbConnection.Close();
					socialHelper.m_NetworkFailure(30001);
					yield break;
				}
				break;
		}
		DebugLogTimeStamp("check_version");

		// In the tutorial, the icon rebuild is awaited; otherwise it runs alongside the rest of
		// the start-up.
		if(sceneManager.m_TutorialFlag == true)
		{
			yield return StartCoroutine(sceneManager.m_RemakeIcon());
		}
		else {
			StartCoroutine(sceneManager.m_RemakeIcon());
		}

		DebugLogTimeStamp("create icon");

		// チュートリアルである？
		if(sceneManager.m_TutorialFlag == true)
		{
			// The tutorial path leaves before SetInterval and isSceneInit below.
			StartCoroutine(socialHelper.m_GetCurrentTutorialCount(this));
			//弾いたタイミングで閉じる
			SingleObject<SocialHelper>.instance.webViewManager.CloseWithOption(e_WebViewOption.CloseWeb);
			yield break;
		}
		else
		{
			//レイドフラグ
			bool isRaid = (userData.m_BattleRaidQuestStartInfo != null && userData.m_BattleRaidQuestStartInfo.battle_continue_flag == false);
			//依頼からの戻るか、レイドだったら
			if((sceneManager.m_BeforeScene == e_Scene.SceneQuest || isRaid) && SingleObject<SystemPlayerPrefs>.instance.QuestEnterFlag == true)
			{
				// This condition is exactly the negation of initialLoadingCheck's true case,
				// outside the tutorial. For example, coming from SceneQuest with QuestEnterFlag
				// true takes the quest path, and the web view was never opened.
				StartCoroutine(QuestInitialize());
			}
			else {
				// ゲームの開始
				StartCoroutine(GameInitialize());
			}
		}
		// 次シーン.マスタキャッシュへの切替
		sceneManager.SetInterval();

		// QuestInitialize or GameInitialize may still be running here, because they were started
		// without being awaited.
		DebugLogTimeStamp("GameInitialize");

		// 初期化完了
		sceneManager.isSceneInit = true;
	}

	private void m_ShowApplicationPlatform() {
		SocialHelper.m_ShowApplicationPlatform();
		m_SceneEnd(e_Scene.SceneTitle);
	}

	/*
	 * 終了
	 */
	public void m_SceneEnd(e_Scene _scene) {
		// This fills g_SelfObject if m_SceneEnd is reached before Initialize has set it.
		if(g_SelfObject == null) {
			//ゲームオブジェクトを取得
			g_SelfObject = this.gameObject;
		}
		StartCoroutine(m_SceneEndCallback(_scene));
	}

	// シーンの終了
	private IEnumerator m_SceneEndCallback(e_Scene _scene) {
		if(g_SelfObject == null) {
			//ゲームオブジェクトを取得
			g_SelfObject = this.gameObject;
		}
		// フェードアウト
		yield return StartCoroutine(sceneManager.m_SetFadeAnimation(e_FadeMode.Out));
		//フェードアウト終了してから閉じる
		//表示と同時に消えるタイミング次第では白くなるケース
		//未ログイン→ログイン済み　もしくは　ログイン済み →未ログイン
		if(initialLoadingCheck()) 
		{
			// The web view is closed only after the fade-out has finished, and only on an initial
			// load, matching where it was opened.
			SingleObject<SocialHelper>.instance.webViewManager.Close();
		}
		//シーン切り替え
		m_SendSceneMessage(_scene);
	}

	private void DebugLogTimeStamp(string _log_label) {
		if (DebugManager.isDebugMode == false) {
			return;
		}

		// The output is formatted as label followed by the running DebugTime, e.g. "fade : 1.25".
		DebugManager.G_SetDebugWarning(_log_label + " : " + DebugTime.ToString());
	}

	/*
	 * ゲームに必要な情報を取得する
	 */
	private IEnumerator GameInitialize() {
		sceneManager.m_TutorialFlag = false;
		// 次の朝４時
		sceneManager.m_LoginDateTime = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, ProjectData.CHANGE_DATETIME, 0, 0);
		// The login date is today at hour CHANGE_DATETIME, moved a day ahead once that hour has
		// passed. With a value of 4, 10:00 gives tomorrow 04:00 and 03:00 gives today 04:00.
		if(System.DateTime.Now.Hour >= ProjectData.CHANGE_DATETIME) {
			sceneManager.m_LoginDateTime += new System.TimeSpan(24, 0, 0);	// 翌朝４時
		}

		DebugLogTimeStamp("GameInitialize LoginTime");

		DebugLogTimeStamp("GameInitialize CacheData");

		// アプリ情報取得
		yield return StartCoroutine(socialHelper.m_GetSocialUserData());

		DebugLogTimeStamp("GameInitialize m_GetSocialUserData");

		//通常キャッシュ(メモリ上でキャッシュする)化
		//整合チェックなどバッサリカットしたので、ユーザー所持数を考える必要が無くなった。
		sceneManager.m_SetLoadSceneForMemCache();

		DebugLogTimeStamp("GameInitialize m_LoadSceneForMemCache");

		//キャッシュが終わったならデッキデータ更新
		//ロードが終わってから再度表示
		sceneManager.m_DeckListManager.SetActiveRecursively(true);
		sceneManager.m_DeckList.m_CreateDecklistItem();
		// The deck list manager is activated only while the deck items are created and the edit
		// deck is refreshed, and it is deactivated again right after.
		yield return StartCoroutine(sceneManager.m_DeckListManager.GetComponent<NGUIStoragePosition>().m_ChangeEditDeck());

		DebugLogTimeStamp("GameInitialize m_ChangeEditDeck");

		sceneManager.m_DeckListManager.SetActiveRecursively(false);

		MasterEventData eventMaster = new MasterEventData();
		sceneManager.m_CurrentEventId = eventMaster.m_GetCurrentEventIds();
		MasterGachaData gachaMaster = new MasterGachaData();
		//すべてのガチャEVENTの状態をローカルに保持する
		List<int> eventIds = gachaMaster.GetEventIds();
		// Each gacha event's info is fetched one after another, each awaited in turn.
		foreach (int eventId in eventIds)
		{
			DebugManager.G_SetDebugWarning("eventId :" + eventId);
			yield return StartCoroutine(socialHelper.m_EventGetMyInfo(eventId, false));
		}

		// クエスト中のRestart。
		if ((userData.m_BattleQuestStartInfo != null) && (userData.m_BattleQuestStartInfo.info != null))
		{
			// When restarting a quest, the stored user quest, local raid and friend leader status
			// are reloaded, with a frame break between each step. Control then passes to
			// QuestInitialize(true) and never reaches the scene choice below.
			if (SingleObject<SystemPlayerPrefs>.instance.QuestEnterFlag == true)
			{
				//スタック対策のためyieldを挟む
				yield return null;
				ModelUserQuest userQuest = new ModelUserQuest();
				// userquestの情報を取る
				userQuest.m_Open();
				ModelUserQuest.s_UserQuest myquestData = userQuest.m_GetUserQuest();
				userQuest.m_Close();
				BattleQuestManager._RestartQuestData = myquestData;

				//スタック対策のためyieldを挟む
				yield return null;

				//ローカルレイドの情報を確認
				LocalRaidData localRaid = new LocalRaidData();
				//m_Close時にローカルレイドは消えるので保持
				localRaid.m_Open();
				LocalRaidData.s_RaidData l_raidData = localRaid.m_GetRaidData();
				localRaid.m_Close();
				BattleQuestManager._LocalRaidData = l_raidData;

				//スタック対策のためyieldを挟む
				yield return null;

				//リーダーステ再取得
				//ロビーでローカルを開放している為、再接続後に再取得する必要がある。
				ManagerStatusProxy status = new ManagerStatusProxy();
				status.m_SetFriendManagerStatusProxy(userData.m_BattleQuestStartInfo.help.user.leader_monster, true);
				userData.m_SetFriendMonsterStatus(status);

				//スタック対策のためyieldを挟む
				yield return null;

				// restart
				StartCoroutine(QuestInitialize(true));
				yield break;
			}
			// Quest start info that is not resumed is cleared after the monster book is repaired.
			yield return StartCoroutine(socialHelper.m_RepairMonsterBook());
			socialHelper.m_ResetQuestData();
		}

		DebugLogTimeStamp("GameInitialize Quest Now");

		//プリロードロードが終わるまで待つ
		while (sceneManager.m_SceneList[3] == null)
		{
			DebugManager.G_SetDebugLog("Wait PreLoading..");
			yield return null;
		}

		// The loop above first waits for this entry to exist, and this one waits for it to become
		// inactive; both poll once per frame with no time limit.
		while (sceneManager.m_SceneList[3].active == true)
		{
			DebugManager.G_SetDebugLog("Wait Inactive..");
			yield return null;
		}

		//閉じておく
		//ログイン系で捌ききれてないタイミングで魚や港が出現して遅延ロードが発生する
		//勢いであちらにCloseを書き足してはあるけれど、特に不具合になる処理でもないのでここで閉じておく
		//ボーナス前に閉じておく
		if (initialLoadingCheck()) 
		{
			SingleObject<SocialHelper>.instance.webViewManager.CloseWithOption(e_WebViewOption.CloseWeb);
		}

		// ログインボーナスの受け取りのご案内
		if(socialHelper.m_LoginBonusData.check_flag == true) {
			// Pending login bonus data sends the player to the bonus scene before the main page.
			m_SceneEnd(e_Scene.SceneLoginBonus);
		} else {
			m_SceneEnd(e_Scene.SceneMyPage);
		}
	}

	/*
	 * クエスト開始情報を取得する
	 */
	private IEnumerator QuestInitialize(bool _activityFlag = false) {

		if (_activityFlag == true)
		{
			//復帰時値を置き換える
			ModelUserQuestMonster monsters = new ModelUserQuestMonster();
			monsters.m_Open();
			// Player monsters come first in the restart list, with enemy monsters appended after
			// them.
			BattleQuestManager._RestartMonsters = monsters.m_GetQuestMonsters(ModelUserQuestMonster.e_TeamType.Player);
			BattleQuestManager._RestartMonsters.AddRange(monsters.m_GetQuestMonsters(ModelUserQuestMonster.e_TeamType.Enemy));
			monsters.m_Close();
		}

		//ラストで作成してるけれどモデルテーブルをまだ作ってない可能性
		//レイド帰り
		if (!SingleObject<BattleQuestManager>.isInstance())
		{
			// The manager is created only if absent and is attached to the root of this hierarchy.
			BattleQuestManager questManager = SingleObject<BattleQuestManager>.instance;
			questManager.transform.parent	= this.transform.root;
		}

		// The quest model must finish initialising before the switch to the battle scene.
		yield return StartCoroutine(cacheManager.m_InitQuestModel());

		// シーン切り替え
		m_SceneEnd(e_Scene.SceneBattleQuest);
	}

	//次の階層へシーンマネージャーから移動したオブジェクト
	private void OnDestroy() {
		//SingleObject内からgameObject.transformを呼び出してる影響でDestroyの際にnullになるので破棄
		socialHelper = null;
		// These references are cleared so that destruction does not go through singletons that are
		// already gone.
		cacheManager = null;
		dialogWindow = null;
	}

	//依頼からの戻り先の条件分岐
	private bool initialLoadingCheck()
	{
		//チュートリアル時以外
		if(sceneManager.m_TutorialFlag == false)
		{
			//レイドフラグ
			bool isRaid = (userData.m_BattleRaidQuestStartInfo != null && userData.m_BattleRaidQuestStartInfo.battle_continue_flag == false);
			//依頼からの戻りでなくてレイドでない時　つまり初起動時
			if((sceneManager.m_BeforeScene != e_Scene.SceneQuest && isRaid == false) || SingleObject<SystemPlayerPrefs>.instance.QuestEnterFlag == false)
			{
				// This is true for a first launch, or whenever QuestEnterFlag is false, even when
				// returning from a quest or raid.
				return true;
			}
		}
		// During the tutorial, this always returns false.
		return false;
	}
}
