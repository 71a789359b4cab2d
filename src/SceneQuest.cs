/*
 * Runs the quest-selection screen as a state machine driven by button callbacks: world maps of
 * three land types, an area's quest list, a helper-friend list, and a confirmation step with deck
 * and formation editing before the quest-start request. The static m_QuestSelect records which
 * window is showing. Callbacks move it forward, BackButtonCallBack moves it one step back, and the
 * same state name is the key for the news text in m_sceneInfoDic. Start builds the maps,
 * Initialize resets per-visit state, and m_SceneStart picks the first world to show. The chosen
 * quest and helper ids gather in sendParams until StartQuestCallBack sends them, and the server
 * callback then ends the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SceneQuest : SceneBase
{
	public Transform						Contents;
	public Camera							m_Camera;
	public Camera							m_overLayerCamera;
	public Transform						m_backButton;					// 戻る
	public Transform						m_scrollManager;				// ワールドリストマネージャ
	public Transform						m_worldMapManager;				// ワールドリストマネージャ
	public Transform						m_statusButton;					// ステータスボタン

	/// <summary>
	/// Parents of the Normal, Special and Event world maps. SelectWorld keeps exactly one of the
	/// three active, and m_SetWorldPosition lays out the children of the active one.
	/// </summary>
	public Transform						WorldGrid;
	public Transform						SpecialWorldGrid;
	public Transform						EventWorldGrid;

	public Transform						m_ObjectLayer;					// 戦力など表示するレイヤー
	public Transform						m_questTabMask;					// クエストタブマスク

	public Transform						m_ObjectEvent;					// イベント発生用オブジェクト

	public GameObject						m_EventQuestMask;

	public NGUITeamStatus					m_nGUITeamStatus;
	public Transform						m_nguiTabBoard;					// パーティボード
	public Transform						m_questStartButton;				// クエスト開始ボタン

	public ManagerFormationStatus			FormationStatus;
	public NGUITeamFormation				m_nguiTeamFormation;
	public NGUISlideAnim					m_teamStatusSlide;

	public NGUISlideAnim					m_LabelSlideAnim;
	public NGUISlideAnim					m_SceneLabelSlideAnim;
	public NGUISlideAnim					m_ListSlideAnim;
	public NGUISlideAnim					m_ConfirmationSlideAnim;
	public NGUISlideAnim					m_FriendListAnim;

	public UILabel							m_QuestAreaTabName;
	public Transform						m_QuestAreaStoryParent;
	public Transform						m_QuestAreaStorySprite;
	public UILabel							m_QuestAreaStoryText;

	public UIPanel							m_UIEvent;

	public Dictionary<string, string> 		m_sceneInfoDic;

	public NGUIListManager					nGUIListManager;
	public NGUIQuestListBase				nGUIQuestListBase;
	public UISprite							NowWorldSprite;
	public UISprite							m_sceneLabelFont;
	public UISprite							MaxWorldSprite;

	public NGUIQuestConfirmation			m_nGUIQuestConfirmation;
	public NGUIFriendListManager			M_nguiFriendListManager;
	public NGUIScrollbar					m_nGUIScrollBar;			// リストスクロールバー
	public UISprite							scrollBarBackSprite;

	/// <summary>
	/// Shown only while an event land is selected and the achievement master reports an open quest
	/// event above zero for the selected area.
	/// </summary>
	public GameObject						m_rewardButton;				// イベント報酬ボタン

	/// <summary>
	/// Enabled in FriendInfomationCallBack while a friend's detail is open, and disabled again by
	/// Initialize.
	/// </summary>
	public BoxCollider						m_friendGuard;				// 戦友リストを開いている時のリスト閉じるボタン

	/// <summary>
	/// Instantiated by Initialize only when the scene manager holds a nonzero raid encounter id.
	/// </summary>
	public GameObject						RaidEncountEffect;

	// ----------

	public static int g_QuestEventIndex = 0;


	// ----------

	[System.Serializable]
	public struct s_QuestSendParams
	{
		/// <summary>
		/// Set from the tapped list row in start_dungeon_callback. Initialize resets it to 1.
		/// </summary>
		public int quest_id;
		public int deck_number;
		/// <summary>
		/// The helper fields are filled in FriendDecisionCallBack from the chosen helper row, and
		/// are 0 after Initialize.
		/// </summary>
		public int help_user_id;
		public int help_user_monster_id;
	}
	
	// Window選択状態.
	public static e_QuestSelect m_QuestSelect = e_QuestSelect.WorldMap;

	/// <summary>
	/// Assigned only when Initialize creates the raid effect. Update waits while it exists and has
	/// not finished.
	/// </summary>
	private NGUIRaidDirection raidDirection;

	// ----------

	private Dictionary<e_LandType, List<NGUIWorldMap>> m_WorldMap = new Dictionary<e_LandType, List<NGUIWorldMap>>()
	{
		{ e_LandType.Normal,	new List<NGUIWorldMap>() },
		{ e_LandType.Special,	new List<NGUIWorldMap>() },
		{ e_LandType.Event,		new List<NGUIWorldMap>() },
	};

	/// <summary>
	/// Resolves through m_LandType on every access, so m_LandType must be changed before indexing
	/// WorldMap for another land type.
	/// </summary>
	public List<NGUIWorldMap> WorldMap
	{
		get
		{
			return m_WorldMap[m_LandType];
		}
	}

	/// <summary>
	/// One page index per land type. All three keys exist from construction, so the ActiveMapIndex
	/// indexer cannot miss. Switching land types keeps each type's own page, and SceneEndCoroutine
	/// saves the current type's page to prefs.
	/// </summary>
	private Dictionary<e_LandType, int> m_ActiveMap = new Dictionary<e_LandType, int>()
	{
		{ e_LandType.Normal,	0 },
		{ e_LandType.Special,	0 },
		{ e_LandType.Event,		0 },
	};

	public int ActiveMapIndex
	{
		get
		{
			return m_ActiveMap[m_LandType];
		}

		set
		{
			m_ActiveMap[m_LandType] = value;
		}
	}

	public e_LandType m_LandType = e_LandType.Normal;

	/// <summary>
	/// Number of maps counted by the last SelectWorld call. Update shows it beside the current page
	/// number.
	/// </summary>
	public int m_MaxMapCount =0;

	private static bool m_WorldCacheFlag = false;

	public string select_area_name;

	/// <summary>
	/// Snapshot of deck positions taken in SelectFormation, so a cancelled formation change can be
	/// written back.
	/// </summary>
	public int[] BeforePosition	= new int[6];		// 変更前の表示位置

	/// <summary>
	/// Passed to every m_GetActiveMonsterDeck call. Callers set Attack just before a refresh, and
	/// FormationRefresh or m_XChangeFormation puts it back to None, so Attack applies to one
	/// rebuild only.
	/// </summary>
	private e_StatusType m_ActiveDeckStatus = e_StatusType.None;

	SystemPlayerPrefs	Prefs;
	SocialHelper		socialHelper;
	CacheManager		cacheManager;
	UserData			userData;

	private NGUIQuestListItemBase	nGUIQuestListItem;

	/// <summary>
	/// First location tapped in SelectLocationCallBack's two-tap move or swap. It is null while
	/// nothing is picked.
	/// </summary>
	public ManagerStatus			SelectLocation = null;

	/// <summary>
	/// Area whose quest list is open. -1 means no area is selected.
	/// </summary>
	private int						m_SelectAreaId = -1;
	private	bool[]					m_CheckInit = new bool[3];

	/// <summary>
	/// Last deck index seen by Update. Starting at -1 makes the first check in Update run the
	/// deck-switch branch unless the used deck is also -1.
	/// </summary>
	private int						StockDeck = -1;

	private SocialFriendData		FriendData;
	
	public NGUIScrollbar			m_nguiScrollBar;			// リストスクロールバー

	/// <summary>
	/// 0 means no formation change is pending. A positive id makes SceneEndCoroutine and the back
	/// paths restore this formation and BeforePosition.
	/// </summary>
	public int						BeforeFormationId;			// 変更前の陣形ID

	private s_QuestSendParams   	sendParams = new s_QuestSendParams();

	private SocialRaidBattleStartSendParam sendRaidParams = new SocialRaidBattleStartSendParam();

	MasterQuestData					masterQuest;

	/// <summary>
	/// Master data of the quest chosen in start_dungeon_callback. FriendDecisionCallBack and the
	/// quest-start request read it later, so that callback must run first.
	/// </summary>
	private MasterQuestData.s_Quest	m_SelectQuest;

	public UIPanel					areaUIPanel;
	public UIPanel					friendUIPanel;

	/// <summary>
	/// Copied from the first tapped location's friend flag in SelectLocationCallBack.
	/// </summary>
	public bool						StockSelectFrined;
	public bool						StockSelectActive;
	
	// ----- < Initialize > -----
	void Awake()
	{
		m_Awake ();

		PanelOff ();

		// With the iOS layout flag set, the clip ranges of the area and friend panels are
		// replaced. NGUI reads these as centre x, centre y, width and height.
		if( ProjectData.g_iOSPosition )
		{
			areaUIPanel.mClipRange = new Vector4( 0 ,-36 ,560 ,410 );
			friendUIPanel.mClipRange = new Vector4( 17.3f ,96 ,553 ,654 );
		}

		// Singletons are cached here because Unity runs Awake before Start, and Start and
		// Initialize both use them.
		Prefs = SingleObject<SystemPlayerPrefs>.instance;
		userData = SingleObject<UserData>.instance;
		socialHelper = SingleObject<SocialHelper>.instance;
		sceneManager = SingleObject<SceneManager>.instance;
		cacheManager = SingleObject<CacheManager>.instance;

		masterQuest = new MasterQuestData();
	}

	void Start()
	{
		// Passes this scene, one grid and the camera for each land type, so the cache manager
		// builds the maps of that type under the matching grid.
		cacheManager.m_CreateWorldMap(this, WorldGrid, m_Camera, e_LandType.Normal);
		cacheManager.m_CreateWorldMap(this, SpecialWorldGrid, m_Camera, e_LandType.Special);
		cacheManager.m_CreateWorldMap(this, EventWorldGrid, m_Camera, e_LandType.Event);

		sceneManager.isSceneInit = true;

		// The land type is set before ActiveMapIndex, because the setter writes into the entry for
		// the current m_LandType. Only the Normal page is restored here.
		m_LandType = e_LandType.Normal;
		ActiveMapIndex = Prefs.m_LoadWorldMapIndex(m_LandType);
	}

	// ---------- < Update > ----------
	void Update()
	{
		// Raid encounter handling. Initialize sets the flag after creating the encounter
		// direction.
		if (SingleObject<SceneManager>.instance.m_RaidEncountFlag)
		{
			// Returns every frame while the direction is still playing, so the steps below wait
			// for it to finish.
			if (raidDirection != null && !raidDirection.isFinish)
				return;

			int raidEventID = SingleObject<SceneManager>.instance.m_CurrentEventId[e_EventType.Raid];

			// When the event info request completes, the raid UI is created and then the direction
			// object is removed.
			StartCoroutine (socialHelper.m_EventGetMyInfo (raidEventID, true, () => {
				sceneManager.CreateRaidUI(true);
				raidDirection.DestroyDirection();
			} ));
			// The flag is cleared right after the request starts, so the request is issued once
			// even though its reply comes frames later.
			SingleObject<SceneManager>.instance.m_RaidEncountFlag = false;
		}

		// The rest of Update is skipped only when another scene is playing and no map has been
		// counted.
		if ( sceneManager.m_PlayScene != e_Scene.SceneQuest && m_MaxMapCount < 1 ) {
			return;
		}

		// The index is zero-based and the sprite is one-based. For example, index 0 of 3 maps
		// shows page 1 of 3.
		NGUIHelper.g_GetQuestNumberSprite(ActiveMapIndex + 1, m_MaxMapCount, NowWorldSprite, MaxWorldSprite);
		
		// Reacts when the used deck changes.
		if (StockDeck != userData.M_UseDeck)
		{
			// A location picked on the previous deck is released first. The location's object name
			// is parsed as its slot number.
			if (SelectLocation != null)
			{
				sceneManager.m_DeckList.m_DeckItemArray[StockDeck].TeamFormation.m_DisableLocationBase(int.Parse(SelectLocation.name));
				SelectLocation = null;
			}
			
			// Syncing StockDeck first stops the branch from running again next frame.
			StockDeck = userData.M_UseDeck;
			
			userData.m_SaveUseDeckCount = userData.M_UseDeck;
			sceneManager.m_DeckListManager.GetComponent<NGUIStoragePosition>().m_ChangeEditDeck();
		}
	}

	public void Initialize()
	{
		// Sets g_SelfObject to this object. SceneEndCoroutine restores it if it becomes null.
		g_SelfObject = gameObject;

		m_SelectAreaId = -1;
		nGUIQuestListItem = null;

		// The state is static and outlives a scene visit, so it is reset to the world map here.
		m_QuestSelect = e_QuestSelect.WorldMap;

		BeforeFormationId = 0;
		// A fresh array is used so no positions from an earlier formation edit can be restored.
		BeforePosition = new int[6];

		// Default request values. Later steps overwrite the quest and helper fields.
		this.sendParams.quest_id = 1;
		this.sendParams.deck_number = 0;
		this.sendParams.help_user_id = 0;
		this.sendParams.help_user_monster_id = 0;

		// scrollManagerの初期化
		m_scrollManager.gameObject.SetActiveRecursively(true);

		// WorldGridの設定
		WorldGrid.gameObject.SetActiveRecursively(true);
		// Lays out the Normal maps now. SelectWorld lays out the grid it activates again later.
		m_SetWorldPosition(WorldGrid);

		// スクロールマネージャの初期化
		SpecialWorldGrid.gameObject.SetActiveRecursively(false);
		m_worldMapManager.gameObject.SetActiveRecursively(true);
		M_nguiFriendListManager.gameObject.SetActiveRecursively(false);

		// ステータスアニメーションを非表示に
		m_ConfirmationSlideAnim.gameObject.SetActiveRecursively(false);

		// リストマネージャの初期化
		nGUIListManager.gameObject.SetActiveRecursively(false);

		m_questTabMask.gameObject.SetActiveRecursively(false);
		m_backButton.gameObject.SetActiveRecursively(false);

		// プロフィール、フォーメーションのウィンドウのクエスト進行中の不具合回避
		sceneManager.m_DisableProfileInfo();
		sceneManager.m_DisableFormationListInfo();

		// デッキリストの初期化
		sceneManager.m_DeckList.gameObject.SetActiveRecursively(false);

		m_friendGuard.enabled = false;

		//--- アニメーションの初期化 ---
		m_ListSlideAnim.Initialize(-50f, true, 0);
		m_LabelSlideAnim.Initialize(0, false, 0);
		m_SceneLabelSlideAnim.Initialize(-50f, true, 0);
		m_FriendListAnim.Initialize(-50f, true, 0);

		m_nGUIQuestConfirmation.Initialize();
		m_ConfirmationSlideAnim.Initialize(-50f, true, 0);

		//--- クエスト関連 ---
		// ワールドの設定
		m_MaxMapCount =0;
		List<MasterQuestData.s_Land> landList = masterQuest.m_GetLandList(e_LandType.Normal);
		// A Normal map object is shown only if a land exists at the same index and passes the
		// challenge check against the progress history. For example, with 5 map objects, 3 lands
		// and 2 of them challengeable, only the first 2 objects are active.
		for(int i = 0; i < m_WorldMap[e_LandType.Normal].Count; ++i)
		{
			if( i < landList.Count && masterQuest.m_CheckChallengeLand(landList[i].id, socialHelper.m_ProgressHistory)) {
				m_WorldMap[e_LandType.Normal][i].gameObject.SetActiveRecursively(true);
				m_WorldMap[e_LandType.Normal][i].Initialize(this, m_Camera, landList[i], i);
			} else {
				m_WorldMap[e_LandType.Normal][i].gameObject.SetActiveRecursively(false);
			}
		}
		List<MasterQuestData.s_Land> specialLandList = masterQuest.m_GetLandList(e_LandType.Special);
		for(int i = 0; i < m_WorldMap[e_LandType.Special].Count; ++i)
		{
			// Special maps need only a land at the same index, with no challenge check.
			if( i < specialLandList.Count ) {
				m_WorldMap[e_LandType.Special][i].gameObject.SetActiveRecursively(true);
				m_WorldMap[e_LandType.Special][i].Initialize(this, m_Camera, specialLandList[i], i);
			} else {
				m_WorldMap[e_LandType.Special][i].gameObject.SetActiveRecursively(false);
			}
		}

		// イベント
		MasterQuestData eventQuest = new MasterQuestData();
		// The mask is active while the event land check reports no open event land.
		m_EventQuestMask.SetActiveRecursively (!eventQuest.m_CheckOpenEventLand());

		// クエストシーンのお知らせの配置
		m_sceneInfoDic = sceneManager.transform.GetComponent<NGUISceneInfo>().GetSceneInfo(m_Scene);
		sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[m_QuestSelect.ToString()];
		sceneManager.m_SceneUserInfo.Init();
		sceneManager.nguiSceneInfo.ChangeUIPanelSize(true);

		// クエストリストスクロールバーの初期化
		m_nguiScrollBar.gameObject.SetActiveRecursively(false);

		// プレイヤーアイコンの取得
		SingleObject<CacheManager>.instance.m_GetCachePlayerIcon (userData.m_GetTaktLevel(0), null);

		SystemAudio.PlayBgm("Sounds/BGM/BGM002", 0.5f, true);
		m_SceneStart();

		// The raid list request runs alongside the rest of this method, which does not wait for
		// it.
		StartCoroutine(RaidGetListCoroutine());

		if (SingleObject<SceneManager>.instance.m_RaidEncountID != 0)
		{
			// The raid encounter direction is created under this scene object, in front of it at z
			// -500, at unit scale.
			RaidEncountEffect = Instantiate (Resources.Load("Prefab/Raid/RaidDiretcion")) as GameObject;
			RaidEncountEffect.transform.parent = gameObject.transform;
			RaidEncountEffect.transform.localPosition = new Vector3 (0, 0, -500);
			RaidEncountEffect.transform.localScale = new Vector3 (1, 1, 1);
			
			// The prefab's objects, the root included, are moved to the UI layer.
			Transform[] child = RaidEncountEffect.GetComponentsInChildren<Transform> ();
			foreach (Transform c in child)
			{
				c.gameObject.layer = (int)E_LayerTags.UI;
			}
			
			raidDirection = RaidEncountEffect.GetComponent<NGUIRaidDirection> ();
			// Setting the flag makes Update wait for this direction and then load the raid event
			// info.
			SingleObject<SceneManager>.instance.m_RaidEncountFlag = true;

			// Event id 2 selects the collaboration mode. Every other id uses the normal mode.
			switch(sceneManager.m_CurrentEventId[e_EventType.Raid] )
			{
			case 2: // コラボ
				raidDirection.Initialize (NGUIRaidDirection.RAID_MODE.COLLABO);
				break;
			default:
				raidDirection.Initialize (NGUIRaidDirection.RAID_MODE.NORMAL);
				break;
			}
		}

		sceneManager.isSceneInit = true;
	}

	IEnumerator RaidGetListCoroutine()
	{
		// The fade step finishes first, the raid list request next, and the raid button is created
		// only after the list has arrived.
		yield return StartCoroutine(sceneManager.m_SetFadeAnimation(e_FadeMode.None));
		yield return StartCoroutine(socialHelper.m_RaidGetList(sceneManager.m_CurrentEventId));

		sceneManager.CreateRaidButton ();
	}

	private void m_SelectWorldMap()
	{
		// Re-enters the world of the current land type. Each branch sets m_LandType to the value
		// it already has.
		switch(m_LandType)
		{
			case e_LandType.Normal:		SelectNormalWorld();		break;
			case e_LandType.Special:	SelectSpecialWorld();		break;
			case e_LandType.Event:		SelectEventWorld();			break;
		}
	}

	/// <summary>
	/// シーンスタート時のアニメーションなどの呼び出し
	/// </summary>
	private void m_SceneStart()
	{
		// Chooses the first view from the scene the player came from. Event goes to the event
		// world, quest result or battle goes back to the played quest, and anything else goes to
		// the normal world.
		socialHelper.m_miniLoadingBoard.gameObject.SetActiveRecursively(false);

		// ラベルアニメーションのIN
		m_LabelSlideAnim.AnimAction = e_AnimAction.In;

		// 表示ステータスを設定（他のシーンで作成したのかどうか）
		if(sceneManager.m_BeforeScene == e_Scene.SceneEvent) {
			SelectEventWorld();
		} else if(sceneManager.m_BeforeScene == e_Scene.SceneQuestResult || sceneManager.m_BeforeScene == e_Scene.SceneBattleQuest ) {
			// A quest id of 0 or less means no quest was recorded, and the current land type is
			// shown again.
			int questId = userData.m_BattleQuestStartInfo.quest_id;
			if (questId > 0)
			{
				MasterQuestData.s_Quest quest = masterQuest.m_GetQuestData(questId);
				// The quest's land gives both the land type and its index within that type. Both
				// are set before m_SelectWorldMap, so WorldMap and ActiveMapIndex refer to the
				// right list.
				MasterQuestData.s_Land  land  = masterQuest.m_GetLandData(quest.land_id);

				m_LandType		= land.type;
				ActiveMapIndex	= masterQuest.m_GetLandIndexFotType(quest.land_id, m_LandType);

				// If the quest is still open, its world and area quest list reopen. Otherwise the
				// normal world is shown.
				if ( masterQuest.m_CheckOpenQuest (questId) ) {
					m_SelectWorldMap ();
					m_SelectAreaId = quest.area_id;
					ShowQuestListBoard ();

				} else {
					SelectNormalWorld();
				}
			} else {
				m_SelectWorldMap ();
			}

		} else {
			SelectNormalWorld();
		}
	}
	
	/// <summary>
	/// シーンの終了
	/// </summary>
	/// <param name="_scene">スーン情報.</param>
	private IEnumerator SceneEndCoroutine(e_Scene _scene)
	{
		// Runs within the frame it is started, because its only yield is the yield break below.
		if (SceneBase.g_SelfObject == null)
		{
			SceneBase.g_SelfObject = gameObject;
		}
		
		// ワールドIDを記憶
		Prefs.m_SaveWorldMapIndex(m_LandType, m_ActiveMap[m_LandType]);
		
		// アニメーションのアウト
		m_LabelSlideAnim.AnimAction = e_AnimAction.Out;

		// A formation change still pending when the scene ends is rolled back to the snapshot from
		// SelectFormation.
		if (BeforeFormationId > 0)
		{
			userData.m_UseFormationStatus[(int)userData.m_UseFormation,userData.M_UseDeck] = new ManagerFormationStatus(BeforeFormationId);
			userData.m_SetDeckMonsterPosition(userData.M_UseDeck, BeforePosition);
		}

		// ステータスの非表示
		if (m_nGUITeamStatus != null)
		{
			Destroy(m_nGUITeamStatus.gameObject);
			m_nGUITeamStatus = null;
		}
		
		// Moving to the loading scene clears the friend list and goes through a fade-out first.
		// Other scenes are switched to directly after hiding the deck list.
		if (_scene == e_Scene.SceneLoading)
		{
			M_nguiFriendListManager.ClearData();
			StartCoroutine(m_SceneEndCallback(_scene));
			yield break;
		}
		sceneManager.m_DeckListManager.gameObject.SetActiveRecursively(false);
		m_SendSceneMessage(_scene);
	}

	private void m_SceneEnd(e_Scene _scene)
	{
		// Unity runs the coroutine body immediately up to its first yield, so the scene end work
		// is done before this call returns.
		StartCoroutine(SceneEndCoroutine(_scene));
	}
	
	IEnumerator m_SceneEndCallback(e_Scene _scene)
	{
		// Waits for the fade-out, then hides the user info, deck list and loading indicator before
		// switching scenes.
		yield return StartCoroutine(sceneManager.m_SetFadeAnimation(e_FadeMode.Out));
		sceneManager.m_SceneUserInfo.gameObject.SetActiveRecursively(false);
		sceneManager.m_DeckListManager.gameObject.SetActiveRecursively(false);
		socialHelper.SetLoading(false);
		m_SendSceneMessage(_scene);
	}
	
	/// <summary>
	/// フォーメーションを作成.
	/// </summary>
	private void m_CreateList()
	{
		// 通常陣形を強制的に設定
		sceneManager.m_DeckList.m_DeckItemArray[userData.M_UseDeck].m_SetTeamTabDepth(e_formation_type.normal);
		// The deck list always opens in normal formation, whatever formation was last used.
		userData.m_UseFormation = e_formation_type.normal;
		
		// 戻るボタン
		NGUIHelper.g_SetButtonDelegate(gameObject, sceneManager.m_DeckListManager.gameObject, false);
		sceneManager.m_DeckListManager.GetComponent<NGUIStoragePosition>().Clipping = new Vector4(0, -8, 640, 660);
		
		// Three decks are placed 640 apart horizontally. Deck 2, for example, is at x 1280, and y
		// is 258 with the iOS layout flag or 219 without it.
		for(int i = 0; i < 3; ++i)
		{
			sceneManager.m_DeckList.m_DeckItemArray[i].transform.localPosition = new Vector3(640 * i, ProjectData.g_iOSPosition ? 258 :219, 80);
			
			// Each deck's monsters are read with the current m_ActiveDeckStatus and drawn with
			// that deck's normal formation.
			ManagerStatusProxy[] statusProxy = userData.m_GetActiveMonsterDeck(i, userData.m_UseFormation, m_ActiveDeckStatus, true, false);
			
			NGUIDeckItemBase DeckItem = sceneManager.m_DeckList.m_DeckItemArray[i];
			
			NGUIHelper.g_SetButtonDelegate(gameObject, DeckItem.gameObject, false);
			DeckItem.TeamFormation.gameObject.SetActiveRecursively(true);
			DeckItem.TeamFormation.m_SetParam(gameObject, i, statusProxy, userData.m_UseFormationStatus[(int)userData.m_UseFormation, i],true);
			sceneManager.m_DeckList.m_DeckItemArray[i].TeamManager.gameObject.SetActiveRecursively(false);

			sceneManager.m_DeckList.m_DeckItemArray[i].m_SetTeamTabDepth(userData.m_UseFormation);
			DeckItem.m_SetTeamTabDepth(userData.m_UseFormation);
			DeckItem.m_ActiveTeamTabMask (false ,true ,false);
		}
		
		m_LabelSlideAnim.Initialize(0, false, 0);
		
		// スクロールバーの設定
		m_nguiScrollBar.Initialize(sceneManager.m_MonsterBoxManager, 65);
		m_nguiScrollBar.gameObject.SetActiveRecursively(false);
		sceneManager.m_DeckListManager.GetComponent<UIDraggablePanel>().enabled = true;
	}

	private void m_SetWorldPosition( Transform _grid )
	{
		// Children are spaced 640 apart on x. For example, child 2 sits at x 1280, and y is 66
		// without the iOS layout flag or 0 with it.
		for(int i = 0; i < _grid.GetChildCount(); ++i)
		{
			_grid.GetChild(i).localPosition = new Vector3(640 * i, ProjectData.g_iOSPosition == false? 66:0, 0);
		}
	}

	public void m_OnCreateMap(NGUIWorldMap nGUIWorldMap)
	{
		// Maps of any other land type are ignored, so each list only receives maps of its own
		// type.
		if( nGUIWorldMap.m_LandData.type != e_LandType.Normal) return;

		m_WorldMap[e_LandType.Normal].Add(nGUIWorldMap);
		m_CheckWorldMap(e_LandType.Normal);
	}

	public void m_OnCreateSpecialMap(NGUIWorldMap nGUIWorldMap)
	{
		if( nGUIWorldMap.m_LandData.type != e_LandType.Special) return;
		
		m_WorldMap[e_LandType.Special].Add(nGUIWorldMap);
		m_CheckWorldMap(e_LandType.Special);
	}

	public void m_OnCreateEventMap(NGUIWorldMap nGUIWorldMap)
	{
		if( nGUIWorldMap.m_LandData.type != e_LandType.Event) return;
		
		m_WorldMap[e_LandType.Event].Add(nGUIWorldMap);
		m_CheckWorldMap(e_LandType.Event);
	}
	
	private void m_CheckWorldMap(e_LandType _type)
	{
		// Walks backwards so RemoveAt does not shift entries not yet visited. Unity's overloaded
		// equality also treats destroyed objects as null, so those are pruned too.
		for(int i = m_WorldMap[_type].Count -1; i > -1; --i)
		{
			if(m_WorldMap[_type][i] == null)
			{
				m_WorldMap[_type].RemoveAt(i);
			}
		}
	}
	
	/// <summary>
	/// 戦友リストのメールボタンコールバック
	/// </summary>
	private void SendMailCallBack()
	{
		// The tapped mail button's parent holds the friend row info. The user id string must parse
		// as an integer, or int.Parse throws.
		sceneManager.m_SendFriendMail.gameObject.SetActiveRecursively(true);
		Transform button = SceneManager.g_ActiveButton.transform.parent;
		NGUIFriendListInfo info = button.GetComponent<NGUIFriendListInfo>();
		sceneManager.m_SendFriendMail.m_SetSendFriendData (info.name.text, int.Parse(info.user_id_str));
	}

	/// <summary>
	/// ステータス情報オブジェクト確認.
	/// </summary>
	private void m_CheckTeamStatusObject(ManagerStatusProxy[] _Monsters)
	{
		// The team status object is created once from a prefab under m_ObjectEvent and reactivated
		// on later calls.
		if (m_nGUITeamStatus == null) {
			GameObject thisObject = Instantiate(Resources.Load("Prefab/Location/TeamStatus")) as GameObject;
			Transform mTransform = thisObject.transform;

			mTransform.parent = m_ObjectEvent;
			// Sits at y -70 in the quest scene and -210 elsewhere, with z -380.
			mTransform.localPosition = new Vector3(0, sceneManager.m_PlayScene == e_Scene.SceneQuest ? -70 : -210, -380);
			mTransform.localScale = Vector3.one;

			m_teamStatusSlide = mTransform.GetComponent<NGUISlideAnim>();
			m_teamStatusSlide.Initialize(0, false, 0);

			m_nGUITeamStatus = mTransform.GetComponent<NGUITeamStatus>();

			// Matches the new object's layer to its parent's layer.
			NGUIHelper.g_SetUILayer( thisObject, (E_LayerTags)m_ObjectEvent.gameObject.layer);

		} else {
			m_nGUITeamStatus.gameObject.SetActiveRecursively(true);
		}
		
		m_nGUITeamStatus.m_SetStatus(m_Scene, _Monsters);
	}
	
	/// <summary>
	/// ステータス確認画面に移行
	/// </summary>
	private void m_TeamStatus()
	{
		// Switches to the team status window for the used deck. The back button's TeamStatus case
		// undoes these steps.
		m_QuestSelect = e_QuestSelect.TeamStatus;
		
		ManagerStatusProxy[] Monsters = userData.m_GetActiveMonsterDeck(userData.M_UseDeck, userData.m_UseFormation, m_ActiveDeckStatus, true, false);

		m_CheckTeamStatusObject(Monsters);

		sceneManager.m_MonsterBoxManager.gameObject.SetActiveRecursively(false);
		
		// All three deck items hide their formation views while the status is shown.
		for(int i = 0; i < 3; ++i)
		{
			sceneManager.m_DeckList.m_DeckItemArray[i].m_ActiveTeamTabMask (false ,true ,true);
			sceneManager.m_DeckList.m_DeckItemArray[i].TeamFormation.gameObject.SetActiveRecursively(false);
		}
		
		m_nGUITeamStatus.m_SetStatus(m_Scene, Monsters);
		
		sceneManager.m_DeckList.m_DeckItemArray[userData.M_UseDeck].m_SetTeamTabDepth(userData.m_UseFormation);
		
		sceneManager.m_DisableFormationListInfo();

		// アニメーション
		if (m_teamStatusSlide != null) {
			m_teamStatusSlide.AnimAction = e_AnimAction.In;
		}
		
		// Dragging between decks is disabled while the status shows. The TeamStatus back case and
		// m_SetFormation turn it on again.
		sceneManager.m_DeckListManager.GetComponent<UIDraggablePanel>().enabled = false;
	}
	
	/// <summary>
	/// フォーメーション選択.
	/// </summary>
	private void SelectFormation()
	{
		// Snapshots the current formation id and positions of the used deck before editing, so
		// BackButtonCallBack, FormationInfoBackCallBack or SceneEndCoroutine can restore them.
		sceneManager.StartFormationListManager(gameObject);
		m_QuestSelect = e_QuestSelect.SelectFormation;
		
		BeforeFormationId = userData.m_UseFormationStatus[(int)userData.m_UseFormation,userData.M_UseDeck].m_Formation.id;
		BeforePosition    = userData.m_GetDeckMonsterPosition(userData.M_UseDeck);
		
		for(int i = 0; i < 3; ++i)
		{
			sceneManager.m_DeckList.m_DeckItemArray[i].m_ActiveTeamTabMask (true ,true ,true);
			sceneManager.m_DeckList.m_DeckItemArray[i].TeamFormation.FormationImage.gameObject.SetActiveRecursively(false);
		}
		
		sceneManager.m_DeckListManager.GetComponent<UIDraggablePanel>().enabled = false;
	}
	
	/// <summary>
	/// ステータスを変更
	/// </summary>
	private void FormationRefresh()
	{
		// Redraws all three decks with the formation type in use. The status mode is then reset,
		// so the next refresh uses None unless a caller sets it again.
		for(int i = 0; i < 3; ++i)
		{
			ManagerStatusProxy[] statusProxy = userData.m_GetActiveMonsterDeck(i, userData.m_UseFormation, m_ActiveDeckStatus, true, false);	
			sceneManager.m_DeckList.m_DeckItemArray[i].TeamFormation.m_SetParam(gameObject, i, statusProxy, userData.m_UseFormationStatus[(int)userData.m_UseFormation, i], true);
		}
		m_ActiveDeckStatus = e_StatusType.None;
	}
	
	/// <summary>
	/// ワールドの表示状態
	/// </summary>
	private void SelectWorld(e_LandType _type)
	{
		// Shows the grid of the given land type, initializes its maps and recounts m_MaxMapCount
		// for the page display in Update.
		m_LandType = _type;

		// Activating a grid recursively also activates all its map objects. The loops below hide
		// those without land data.
		WorldGrid.gameObject.SetActiveRecursively(m_LandType == e_LandType.Normal);
		SpecialWorldGrid.gameObject.SetActiveRecursively(m_LandType == e_LandType.Special);
		EventWorldGrid.gameObject.SetActiveRecursively(m_LandType == e_LandType.Event);

		switch (m_LandType)
		{
		case e_LandType.Normal:
			m_SetWorldPosition(WorldGrid);
			m_worldMapManager.GetComponent<NGUIWorldStoragePosition>().Initialize();
			List<MasterQuestData.s_Land> landList = masterQuest.m_GetLandList(e_LandType.Normal);
			m_MaxMapCount = 0;
			// Normal maps count only when a land exists at the index and is challengeable. For
			// example, 4 map objects and 3 lands with the third not challengeable give a count of
			// 2.
			for(int i = 0; i < WorldMap.Count; ++i)
			{
				if(i < landList.Count && masterQuest.m_CheckChallengeLand(landList[i].id, socialHelper.m_ProgressHistory)) {
					m_MaxMapCount++;
					WorldMap[i].gameObject.SetActiveRecursively(true);
					WorldMap[i].Initialize(this, m_Camera, landList[i], i);
					if ( WorldMap[i].WorldName != null ) GameObject.Destroy( WorldMap[i].WorldName.gameObject );
					if ( WorldMap[i].WorldLabel != null ) GameObject.Destroy( WorldMap[i].WorldLabel.gameObject );
				} else {
					WorldMap[i].gameObject.SetActiveRecursively(false);
				}
				// Runs for every map, hidden ones included.
				WorldMap[i].m_CheckQuestAreaLabel();
			}
			break;
		case e_LandType.Special:
			m_SetWorldPosition(SpecialWorldGrid);
			
			List<MasterQuestData.s_Land> SpecialLandList = masterQuest.m_GetLandList(e_LandType.Special);
			m_worldMapManager.GetComponent<NGUIWorldStoragePosition>().m_UpdateWorkdName();
			m_MaxMapCount = 0;
			// Special and event maps with master data are counted, with no challenge check.
			for(int i = 0; i < WorldMap.Count; ++i)
			{
				// With 4 map objects and 2 special lands, for example, 2 maps are counted and
				// initialized and 2 are hidden.
				if(i >= SpecialLandList.Count) {
					WorldMap[i].gameObject.SetActiveRecursively(false);
					continue;
				}
				m_MaxMapCount++;
				WorldMap[i].Initialize(this, m_Camera, SpecialLandList[i], i);
				if ( WorldMap[i].WorldName != null ) GameObject.Destroy( WorldMap[i].WorldName.gameObject );
				if ( WorldMap[i].WorldLabel != null ) GameObject.Destroy( WorldMap[i].WorldLabel.gameObject );
			}
			break;
		case e_LandType.Event:
			m_SetWorldPosition(EventWorldGrid);

			List<MasterQuestData.s_Land> EventLandList = masterQuest.m_GetLandList(e_LandType.Event);
			m_worldMapManager.GetComponent<NGUIWorldStoragePosition>().m_UpdateWorkdName();
			m_MaxMapCount = 0;
			for(int i = 0; i < WorldMap.Count; ++i)
			{
				if(i >= EventLandList.Count) {
					WorldMap[i].gameObject.SetActiveRecursively(false);
					continue;
				}
				m_MaxMapCount++;
				WorldMap[i].Initialize(this, m_Camera, EventLandList[i], i);
				if ( WorldMap[i].WorldName != null ) GameObject.Destroy( WorldMap[i].WorldName.gameObject );
				if ( WorldMap[i].WorldLabel != null ) GameObject.Destroy( WorldMap[i].WorldLabel.gameObject );
			}
			break;
		}
	}
	
	/// <summary>
	/// These helpers set the land type before SelectWorld, which sets it again from its argument.
	/// </summary>
	private void SelectNormalWorld()
	{
		m_LandType = e_LandType.Normal;
		SelectWorld(m_LandType);
	}
	
	private void SelectSpecialWorld()
	{
		m_LandType = e_LandType.Special;
		SelectWorld(m_LandType);
	}
	
	private void SelectEventWorld()
	{
		m_LandType = e_LandType.Event;
		SelectWorld(m_LandType);
	}
	
	/// <summary>
	/// クエスト詳細のストーリーを表示
	/// </summary>
	/// <param name="_quest_area_id"></param>
	private IEnumerator m_GetAreaStorySprite(int _quest_area_id)
	{
		// If the story sprite already has a child, that sprite is reused with the area's teaser
		// sprite name. Otherwise the parent is renamed with the area id and the cache manager
		// loads the sprite into it.
		if (m_QuestAreaStorySprite.GetChildCount() > 0) {
			
			MasterQuestData.s_Area AreaDetail = masterQuest.m_GetAreaDetail(_quest_area_id);
			m_QuestAreaStorySprite.name = "quest_map_detail";
			m_QuestAreaStoryText.text = AreaDetail.detail;
			UISprite Sprite = m_QuestAreaStorySprite.GetChild(0).GetComponent<UISprite>();
			Sprite.spriteName = "quest_map"+AreaDetail.teaser_id.ToString();
			
			NGUIHelper.g_SetSpriteScale(Sprite, 1);
			yield break;
		}
		
		m_QuestAreaStorySprite.name = "quest_map_detail"+_quest_area_id.ToString();
		MasterQuestData.s_Area AreaDetail2 = masterQuest.m_GetAreaDetail(_quest_area_id);
		m_QuestAreaStoryText.text = AreaDetail2.detail;
		StartCoroutine( cacheManager.m_GetAreaStorySprite(_quest_area_id, AreaDetail2.teaser_id, m_QuestAreaStorySprite) );
	}
	
	/// <summary>
	/// エリア選択コールバック.
	/// </summary>
	private void SelectQuestCallBack ()
	{
		// The tapped quest button carries the area data whose id selects the quest list.
		Transform thisButton = SceneManager.g_ActiveButton.transform;
		m_SelectAreaId = thisButton.GetComponent<NGUIQuestButton>().m_AreaData.id;
		sceneManager.nguiSceneInfo.ChangeUIPanelSize(false);
		ShowQuestListBoard();
	}

	/// <summary>
	/// NGUIListMangerを開く処理
	/// </summary>
	private void ShowQuestListBoard()
	{
		// Opens the quest list of m_SelectAreaId on the current map and moves the state to Cource.
		// Both callers set m_SelectAreaId first.
		m_ListSlideAnim.gameObject.SetActiveRecursively(true);

		m_ListSlideAnim.AnimAction = e_AnimAction.In;
		if(WorldMap[ActiveMapIndex] == null)
			return;

		// チャレンジしているクエストのみ作成
		WorldMap[ActiveMapIndex].m_CheckChallengeQuest (this, nGUIQuestListBase, m_SelectAreaId);

		m_sceneLabelFont.spriteName = "UI10010_00";

		MasterQuestData.s_Area area = masterQuest.m_GetAreaDetail(m_SelectAreaId);
		m_QuestAreaTabName.text = area.name;

		m_QuestAreaStoryParent.gameObject.SetActiveRecursively(true);

		// Event lands show the reward button when the area has an open quest event. Other land
		// types hide it.
		if( m_LandType == e_LandType.Event ) {
			MasterAchievementData masterAchievement = new MasterAchievementData();
			m_rewardButton.SetActiveRecursively (masterAchievement.m_CheckOpenQuestEventMasterId(m_SelectAreaId) > 0);
		} else {
			m_rewardButton.SetActiveRecursively (false);
		}

		StartCoroutine(m_GetAreaStorySprite(m_SelectAreaId));
		m_backButton.gameObject.SetActiveRecursively(true);

		// The world label slides out and the scene label slides in for the list view.
		m_LabelSlideAnim.AnimAction = e_AnimAction.Out;
		m_SceneLabelSlideAnim.AnimAction = e_AnimAction.In;
		
		// The scroll bar moves to y -385 and is bound to the quest list, with 386 under the iOS
		// layout flag or 220 without.
		m_nGUIScrollBar.transform.localPosition = new Vector3(m_nGUIScrollBar.transform.localPosition.x, -385, m_nGUIScrollBar.transform.localPosition.z);

		m_nGUIScrollBar.gameObject.SetActiveRecursively(true);	// スクロールバーを表示

		if ( ProjectData.g_iOSPosition ) {
			StartCoroutine(m_nGUIScrollBar.Initialize(nGUIListManager.transform, 386));
		} else {
			StartCoroutine(m_nGUIScrollBar.Initialize(nGUIListManager.transform, 220));
		}
		
		m_QuestSelect = e_QuestSelect.Cource;
		sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[m_QuestSelect.ToString()];
		sceneManager.m_SceneUserInfo.Init();
		m_questTabMask.gameObject.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// ステージ開始
	/// </summary>
	private void start_dungeon_callback()
	{
		// The row item is two levels above the tapped button.
		Transform thisButton = SceneManager.g_ActiveButton.transform.parent.parent;
		
		nGUIQuestListItem = thisButton.GetComponent<NGUIQuestListItemBase>();
		this.sendParams.quest_id = nGUIQuestListItem.quest_id;
		
		this.m_SelectQuest = masterQuest.m_GetQuestDetail(sendParams.quest_id);

		// A quest costing more than the action point maximum only gets a notice. For example, cost
		// 10 and max 8. If it fits the maximum but not the current points, say max 20 and current
		// 5, a select dialog can call SceneChangeOnHeal on this object. Otherwise the helper list
		// opens.
		if(socialHelper.m_SocialUserData.action_point_max < this.m_SelectQuest.use_action_point) {
			sceneManager.m_SetDialogWindow(string.Empty, "行動力不足", null, null, 0);
		} else if(socialHelper.m_SocialUserData.action_point < this.m_SelectQuest.use_action_point) {
			sceneManager.m_SetDialogWindow("行動力不足","要使用魔獸幣回復行動力嗎？", this.gameObject, "SceneChangeOnHeal" , E_DIALOG_TYPE.SELECT);
		} else {
			m_QuestAreaStoryParent.gameObject.SetActiveRecursively(false);
			ShowHelpUserList ();
		}
	}
	
	/// <summary>
	/// シーン切替.
	/// </summary>
	private void SceneChangeOnHeal()
	{
		// Sets the tab type before ending the scene to the shop.
		sceneManager.m_SceneTabType = e_TabType.Right;
		m_SceneEnd( e_Scene.SceneShop );
	}
	
	/// <summary>
	/// ヘルプ対象一覧NGUIListManagerを開く処理
	/// </summary>
	private void ShowHelpUserList()
	{
		// Builds the helper list and moves the state to Friend.
		m_QuestSelect = e_QuestSelect.Friend;
		sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[m_QuestSelect.ToString()];
		sceneManager.m_SceneUserInfo.Init();
		
		m_ListSlideAnim.AnimAction = e_AnimAction.Out;
		m_sceneLabelFont.spriteName = "UI10010_01";
		M_nguiFriendListManager.gameObject.SetActiveRecursively(true);
		
		List<SocialFriendData> tempDataList = new List<SocialFriendData>();
		// Keeps friends who are not banned and whose last action point update plus the configured
		// hours is still in the future. For example, updated at 10:00 with 24 hours, a friend is
		// kept until 10:00 the next day.
		foreach (SocialFriendData friend in socialHelper.m_FriendList.Values) {
			if (!friend.ban_user_flag)
			{
				DateTime LimitderTime = friend.action_point_updated;
				LimitderTime = LimitderTime.AddHours(SingleObject<ProjectData>.instance.m_QuestFriendLoginHours);
				if (LimitderTime.CompareTo(DateTime.Now) > 0) {
					tempDataList.Add(friend);
				}
			}
		}

		// After shuffling, friends with the quest help flag are removed from the end while the
		// list minus one exceeds half its starting size. For example, 10 friends allow at most 4
		// removals, leaving 6 or more.
		Shuffle( tempDataList );
		int useFriendNum = tempDataList.Count;
		for( int i=(tempDataList.Count-1); i>=0; --i ) {
			SocialFriendData friend = tempDataList[i];
			if( friend.quest_help_flag && tempDataList.Count-1 > useFriendNum/2 ) {
				tempDataList.Remove( friend );
			}
		}

		// Guests are added after trimming and go through neither the filter nor the trim.
		foreach (SocialFriendData friend in socialHelper.m_GuestList.Values) {
			tempDataList.Add( friend );
		}
		
		// An empty list shows an error dialog, but the list is still initialized empty.
		if (tempDataList.Count < 1) {
			sceneManager.m_SetDialogWindow("錯誤","無法讀取戰友列表。\n請重新啟動程式。", null, null, 0);
		}
		
		// A second shuffle mixes the guests in with the friends.
		Shuffle (tempDataList);
		M_nguiFriendListManager.Initialize(tempDataList);
		
		// The scroll bar moves to y -165 and is bound to the friend list, with 604 under the iOS
		// layout flag or 440 without.
		m_nGUIScrollBar.transform.localPosition = new Vector3(m_nGUIScrollBar.transform.localPosition.x, -165, m_nGUIScrollBar.transform.localPosition.z);

		m_nGUIScrollBar.gameObject.SetActiveRecursively(true);	// スクロールバーを表示
		if ( ProjectData.g_iOSPosition ) {
			StartCoroutine(m_nGUIScrollBar.Initialize(m_FriendListAnim.transform.GetChild(0).transform, 604));
		} else {
			StartCoroutine(m_nGUIScrollBar.Initialize(m_FriendListAnim.transform.GetChild(0).transform, 440));
		}
		m_FriendListAnim.AnimAction = e_AnimAction.In;
	}

	/// <summary>
	/// 戦友完了ボタンを押したときに呼ばれる
	/// </summary>
	private void FriendDecisionCallBack()
	{
		// Runs after a helper is chosen. It stores the helper's monster and ids, builds the deck
		// list, hides the map views and opens the confirmation with the area and quest name.
		try {
			userData.m_SetFriendMonsterStatus(
				new ManagerStatusProxy(SceneManager.g_ActiveButton.transform.parent.GetComponent<ManagerStatus>().status, true));

			// 通常陣形を強制的に設定
			m_CreateList();
			m_FriendListAnim.AnimAction = e_AnimAction.Out;
			
			Transform thisButton = SceneManager.g_ActiveButton.transform.parent;
			
			this.sendParams.help_user_id = thisButton.GetComponent<NGUIQuestFriend>().user_id;
			this.sendParams.help_user_monster_id = thisButton.GetComponent<NGUIQuestFriend>().user_monster_id;
			
			this.userData.m_HelpUserData = thisButton.GetComponent<NGUIQuestFriend>().m_FriendData;
			
			// Confirm is the state from which formation editing, team status and quest start
			// proceed.
			m_QuestSelect = e_QuestSelect.Confirm;
			sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[m_QuestSelect.ToString()];
			sceneManager.m_SceneUserInfo.Init();
			
			m_scrollManager.gameObject.SetActiveRecursively(false);
			
			WorldGrid.gameObject.SetActiveRecursively(false);
			SpecialWorldGrid.gameObject.SetActiveRecursively(false);
			EventWorldGrid.gameObject.SetActiveRecursively(false);
			M_nguiFriendListManager.gameObject.SetActiveRecursively(false);
			
			sceneManager.m_DisableMonsterDetailInfo();
			
			m_ConfirmationSlideAnim.gameObject.SetActiveRecursively(true);
			m_ConfirmationSlideAnim.AnimAction = e_AnimAction.In;
			m_SceneLabelSlideAnim.AnimAction = e_AnimAction.Out;
			
			m_nGUIScrollBar.gameObject.SetActiveRecursively(false);	// スクロールバーを表示解除
			
			if (m_nGUITeamStatus != null)
			{
				m_nGUITeamStatus.gameObject.SetActiveRecursively(false);
			}
			
			MasterQuestData.s_Area area = masterQuest.m_GetAreaDetail(m_SelectQuest.area_id);
			string Message = String.Format(@"{0}  ~ {1} ~", area.name, m_SelectQuest.name);
	
			m_nGUIQuestConfirmation.m_ConfirmationStart(Message);
			
			m_questTabMask.gameObject.SetActiveRecursively(false);
			m_nguiScrollBar.gameObject.SetActiveRecursively(false);	// スクロールバーを表示解除
		} catch(Exception e) {
			StartCoroutine(SingleObject<SocialHelper>.instance.m_SendExceptionCode (System.Reflection.MethodBase.GetCurrentMethod().Name, e.ToString()));
			DebugManager.G_SetDebugError (e);
		}
	}
	
	public void Shuffle<T>(IList<T> list)
	{
		// Fisher–Yates shuffle in place. The seed is the millisecond part of the clock, 0 to 999,
		// so a list of a given length can come out in at most 1000 orders.
		System.Random seed = new System.Random(DateTime.Now.Millisecond);
		int count = list.Count;
		while (count > 1)
		{
			--count;
			// Picks from the not-yet-fixed prefix, the current slot included. For 3 items, slot 2
			// swaps with one of 0 to 2, then slot 1 with one of 0 or 1.
			int rand = seed.Next(count + 1);
			T tempValue = list[rand];
			list[rand] = list[count];
			list[count] = tempValue;
		}
	}
	
	/// <summary>
	/// ヘルプユーザーのデータを取得
	/// </summary>
	private SocialFriendData m_GetHelpUserData(NGUIQuestFriend _friend)
	{
		return _friend.m_FriendData;
	}
	
	/// <summary>
	/// 詳細ボタンを押したときに呼ばれる
	/// </summary>
	private void FriendInfomationCallBack()
	{
		m_QuestSelect = e_QuestSelect.FriendInfo;
		
		// Stored so ProfileCallBack can open the profile of the last friend whose details were
		// shown.
		FriendData = SceneManager.g_ActiveButton.transform.parent.GetComponent<NGUIQuestFriend>().m_FriendData;
		sceneManager.m_CreateFriendListInfo(gameObject, sceneManager.m_GetPlaySceneObject, FriendData, true, m_friendGuard);
		m_friendGuard.enabled = true;
	}
	
	/// <summary>
	/// フレンドリストバックボタンCal_back.
	/// </summary>
	private void FriendListBackCallBack()
	{
		sceneManager.m_DisableFormationListInfo();
	}
	
	/// <summary>
	/// プロフル状態を返すCall_Back.
	/// </summary>
	private void ProfileCallBack()
	{
		sceneManager.m_CreateProfileInfo(FriendData);
	}

	/// <summary>
	/// プロフィールを返すCall_Back.
	/// </summary>
	private void ProfileBackCallBack()
	{
		sceneManager.m_DisableProfileInfo();
	}

	/// <summary>
	/// ステータス確認ボタンを押したときに呼ばれる
	/// </summary>
	private void StatusCallBack()
	{
		m_TeamStatus();
	}
	
	/// <summary>
	/// 陣形変更ボタンが押されたときに呼ばれる
	/// </summary>
	private void ChangeFormationCallBack()
	{
		SelectFormation();
	}
	
	/// <summary>
	/// 陣形通常ボタンが押されたときに呼ばれる
	/// </summary>
	private void NormalFormationCallBack()
	{
		// Each formation-type button sets the tab depth and the used formation type, then
		// m_ChangeStatus redraws the status view or the decks.
		sceneManager.m_DeckList.m_DeckItemArray[userData.M_UseDeck].m_SetTeamTabDepth(e_formation_type.normal);
		userData.m_UseFormation = e_formation_type.normal;
		m_ChangeStatus();
	}
	
	/// <summary>
	/// 陣形攻撃ボタンが押されたときに呼ばれる
	/// </summary>
	private void AttackFormationCallBack()
	{
		sceneManager.m_DeckList.m_DeckItemArray[userData.M_UseDeck].m_SetTeamTabDepth(e_formation_type.attack);
		userData.m_UseFormation = e_formation_type.attack;
		m_ChangeStatus();
	}
	
	/// <summary>
	/// 防守ボタンが押されたときに呼ばれる
	/// </summary>
	private void DefenseFormationCallBack()
	{
		sceneManager.m_DeckList.m_DeckItemArray[userData.M_UseDeck].m_SetTeamTabDepth(e_formation_type.defense);
		userData.m_UseFormation = e_formation_type.defense;
		m_ChangeStatus();
	}
	
	/// <summary>
	/// 陣形作成完了ボタンが押されたときに呼ばれる
	/// </summary>
	private void AutomateFormationCallBack()
	{
		// Uses Attack mode for one refresh of all three decks.
		m_ActiveDeckStatus = e_StatusType.Attack;
		FormationRefresh();
	}

	private IEnumerator StartQuestCoroutine()
	{
		if(sceneManager.m_CheckOverList(e_Scene.SceneQuest, false) == false) {
			if( m_nGUITeamStatus != null )
			{
				Destroy(m_nGUITeamStatus.gameObject);
				m_nGUITeamStatus = null;
			}
			yield return null;
		}
		
		yield return StartCoroutine(socialHelper.m_SendQuestStart(this.sendParams, this.m_SelectQuest, new System.Action(()=>{
			BattleQuestStartUpCallBack();
		})));
	}

	/// <summary>
	/// クエスト開始ボタンが押されたときに呼ばれる
	/// </summary>
	private void StartQuestCallBack()
	{
		// If the scene manager's check fails, the team status object is destroyed and no request
		// is sent.
		if(sceneManager.m_CheckOverList(e_Scene.SceneQuest, false) == false) {
			if( m_nGUITeamStatus != null )
			{
				Destroy(m_nGUITeamStatus.gameObject);
				m_nGUITeamStatus = null;
			}
			return;
		}

		// The quest start request carries sendParams and the chosen quest, and
		// BattleQuestStartUpCallBack runs when it completes.
		StartCoroutine(socialHelper.m_SendQuestStart(this.sendParams, this.m_SelectQuest, new System.Action(()=>{
			BattleQuestStartUpCallBack();
		})));
	}

	/// <summary>
	/// 陣形情報ボタンがおされたときの処理
	/// </summary>
	private void FormationInfoCallBack()
	{
		// Stores the formation of the tapped image so SelectFormationCallBack can commit it.
		FormationStatus = SceneManager.g_ActiveButton.transform.parent.GetComponent<NGUIFormationImage>().FormationStatus;
		sceneManager.m_CreateFormationListInfo(gameObject, FormationStatus);
	}
	
	/// <summary>
	/// 陣形決定ボタンが押されたときの処理
	/// </summary>
	private void SelectFormationCallBack()
	{
		// Writes the stored formation into the used formation type and used deck, then returns to
		// the Confirm view with all decks redrawn.
		userData.m_UseFormationStatus[(int)userData.m_UseFormation,userData.M_UseDeck] = FormationStatus;
		
		m_QuestSelect = e_QuestSelect.Confirm;
		sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[m_QuestSelect.ToString()];
		sceneManager.m_SceneUserInfo.Init();
		
		sceneManager.m_DisableFormationListInfo();
		
		for(int i = 0; i < 3; ++i)
		{
			sceneManager.m_DeckList.m_DeckItemArray[i].TeamFormation.gameObject.SetActiveRecursively(true);
			sceneManager.m_DeckList.m_DeckItemArray[i].m_ActiveTeamTabMask (false, true, false);
		}
		m_questStartButton.gameObject.SetActiveRecursively(true);
		
		sceneManager.EndFormationListManager();
		
		m_ActiveDeckStatus = e_StatusType.Attack;
		FormationRefresh();
		
		sceneManager.m_DeckList.m_DeckItemArray[userData.M_UseDeck].m_SetTeamTabDepth(userData.m_UseFormation);
	}
	
	/// <summary>
	/// CALL_BACK
	/// </summary>
	public void BattleQuestStartUpCallBack()
	{
		// Ends the scene towards loading and clears the quest and area selection.
		m_SceneEnd(e_Scene.SceneLoading);
		nGUIQuestListItem = null;
		m_SelectAreaId      = -1;
		m_nGUIQuestConfirmation.m_ConfirmationEnd();
	}
	
	/// <summary>
	/// ステータス画面のNGUIListManagerを閉じる処理
	/// </summary>
	private void MonsterListInfoBackCallBack()
	{
		sceneManager.m_DisableFormationListInfo();
	}
	
	/// <summary>
	/// ステータスを変更する
	/// </summary>
	private void m_ChangeStatus()
	{
		// A formation-type change redraws the status view while it is open, and otherwise redraws
		// the decks.
		switch(m_QuestSelect)
		{
		case e_QuestSelect.TeamStatus:
			StatusCallBack();
			break;
			
		default:
			FormationRefresh();
			break;
		}
	}
	
	/// <summary>
	/// 戻るボタンが押されたときの処理
	/// </summary>
	private void BackButtonCallBack()
	{
		// Moves back one window according to the current state. States not listed here are
		// ignored.
		switch(m_QuestSelect)
		{
		// Quest list back to world map. The world is selected again, which also recounts its maps.
		case e_QuestSelect.Cource: // クエストエリアリストのから戻る
			WorldMap[ActiveMapIndex].m_BackSelectQuest();
			m_backButton.gameObject.SetActiveRecursively(false);
			m_ListSlideAnim.AnimAction = e_AnimAction.Out;
			m_LabelSlideAnim.AnimAction = e_AnimAction.In;
			m_SceneLabelSlideAnim.AnimAction = e_AnimAction.Out;
			m_QuestSelect = e_QuestSelect.WorldMap;
			sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[m_QuestSelect.ToString()];
			sceneManager.m_SceneUserInfo.Init();
			
			sceneManager.nguiSceneInfo.ChangeUIPanelSize(true);
			
			SelectWorld(m_LandType);

			m_questTabMask.gameObject.SetActiveRecursively(false);
			break;

		// Helper list back to quest list, restoring the story, reward button and scroll bar
		// settings used by ShowQuestListBoard.
		case e_QuestSelect.Friend:
			m_QuestAreaStoryParent.gameObject.SetActiveRecursively(true);
			if( m_LandType == e_LandType.Event ) {
				MasterAchievementData masterAchievement = new MasterAchievementData();
				m_rewardButton.SetActiveRecursively (masterAchievement.m_CheckOpenQuestEventMasterId(m_SelectAreaId) > 0);
			} else {
				m_rewardButton.SetActiveRecursively (false);
			}
			m_FriendListAnim.AnimAction = e_AnimAction.Out;
			m_ListSlideAnim.AnimAction = e_AnimAction.In;
			m_SceneLabelSlideAnim.AnimAction = e_AnimAction.In;
			
			m_QuestSelect = e_QuestSelect.Cource;
			sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[m_QuestSelect.ToString()];
			sceneManager.m_SceneUserInfo.Init();
			m_sceneLabelFont.spriteName = "UI10010_00";

			m_nGUIScrollBar.transform.localPosition = new Vector3(m_nGUIScrollBar.transform.localPosition.x, -385, m_nGUIScrollBar.transform.localPosition.z);

			m_nGUIScrollBar.gameObject.SetActiveRecursively(true);	// スクロールバーを表示

			if ( ProjectData.g_iOSPosition ) {
				StartCoroutine(m_nGUIScrollBar.Initialize(nGUIListManager.transform, 386));
			} else {
				StartCoroutine(m_nGUIScrollBar.Initialize(nGUIListManager.transform, 220));
			}
			break;
			
		// Confirmation back to helper list. ShowHelpUserList rebuilds the list in a new order and
		// sets the state to Friend.
		case e_QuestSelect.Confirm:
			m_Camera.enabled = true;

			m_nguiScrollBar.gameObject.SetActiveRecursively(false);	// スクロールバーを表示解除

			m_LabelSlideAnim.AnimAction = e_AnimAction.Out;
			m_SceneLabelSlideAnim.AnimAction = e_AnimAction.In;
			m_ConfirmationSlideAnim.AnimAction = e_AnimAction.Out;
			
			m_scrollManager.gameObject.SetActiveRecursively(true);
			SelectWorld(m_LandType);
			MonsterDetail.m_ResetDetail(false);
			sceneManager.m_DisableMonsterDetailInfo();
			
			sceneManager.m_DeckList.gameObject.SetActiveRecursively(false);
			m_nGUIQuestConfirmation.m_ConfirmationEnd();
			
			m_questTabMask.gameObject.SetActiveRecursively(true);
			
			ShowHelpUserList ();

			// 3Dモデル表示位置を元に戻す
			m_ObjectLayer.localPosition = new Vector3(m_ObjectLayer.localPosition.x, m_ObjectLayer.localPosition.y, 0);
			m_ObjectLayer.localPosition = new Vector3(m_ObjectLayer.localPosition.x, m_ObjectLayer.localPosition.y, 0);
			break;
			
		// Friend detail back to the helper list, showing the scene manager's friend detail object
		// again if it exists.
		case e_QuestSelect.FriendInfo:
			if(sceneManager.m_FriendListInfo != null)
			{
				sceneManager.m_FriendListInfo.gameObject.SetActiveRecursively(true);
			}
			
			m_Camera.enabled = true;

			m_nguiScrollBar.gameObject.SetActiveRecursively(false);	// スクロールバーを表示解除

			m_LabelSlideAnim.AnimAction = e_AnimAction.Out;
			m_ConfirmationSlideAnim.AnimAction = e_AnimAction.Out;
			
			m_scrollManager.gameObject.SetActiveRecursively(true);
			SelectWorld(m_LandType);
			MonsterDetail.m_ResetDetail(false);
			sceneManager.m_DisableMonsterDetailInfo();

			sceneManager.m_DeckList.gameObject.SetActiveRecursively(false);
			m_nGUIQuestConfirmation.m_ConfirmationEnd();
			
			m_questTabMask.gameObject.SetActiveRecursively(true);
			
			ShowHelpUserList ();
			break;

		// Cancels the formation edit by restoring the SelectFormation snapshot. m_SetFormation
		// then returns to Confirm, and the snapshot is cleared.
		case e_QuestSelect.SelectFormation:
			userData.m_UseFormationStatus[(int)userData.m_UseFormation,userData.M_UseDeck] = new ManagerFormationStatus(BeforeFormationId);
			
			userData.m_SetDeckMonsterPosition(userData.M_UseDeck, BeforePosition);
			
			m_SetFormation();
			
			BeforePosition = new int[6];
			BeforeFormationId = 0;
			break;
			
		// Team status back to Confirm, showing the formations again and re-enabling dragging.
		case e_QuestSelect.TeamStatus:
			m_QuestSelect = e_QuestSelect.Confirm;
			sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[m_QuestSelect.ToString()];
			sceneManager.m_SceneUserInfo.Init();
			
			for(int i = 0; i < 3; ++i)
			{
				sceneManager.m_DeckList.m_DeckItemArray[i].TeamFormation.gameObject.SetActiveRecursively(true);
				sceneManager.m_DeckList.m_DeckItemArray[i].m_ActiveTeamTabMask (false, false, false);
			}
			
			if (m_nGUITeamStatus != null)
			{
				m_nGUITeamStatus.gameObject.SetActiveRecursively(false);
			}
			
			FormationRefresh();
			
			sceneManager.m_DeckListManager.GetComponent<UIDraggablePanel>().enabled = true;
			break;
		}
	}
	
	/// <summary>
	/// 陣形変更戻るボタン
	/// </summary>
	private void FormationInfoBackCallBack()
	{
		// Restores the snapshot for the used deck only, redraws that deck and closes the formation
		// list and its info.
		userData.m_UseFormationStatus[(int)userData.m_UseFormation,userData.M_UseDeck] = new ManagerFormationStatus(BeforeFormationId);
		userData.m_SetDeckMonsterPosition(userData.M_UseDeck, BeforePosition);
		
		ManagerStatusProxy[] statusProxy = userData.m_GetActiveMonsterDeck(userData.M_UseDeck, userData.m_UseFormation, m_ActiveDeckStatus, true, false);
		sceneManager.m_DeckList.m_DeckItemArray[userData.M_UseDeck].TeamFormation.m_SetParam(gameObject, userData.M_UseDeck, statusProxy, userData.m_UseFormationStatus[(int)userData.m_UseFormation,userData.M_UseDeck], true);
		
		sceneManager.m_DisableFormationListManager();
		sceneManager.m_DisableFormationListInfo();
		
		sceneManager.m_DeckList.m_DeckItemArray[userData.M_UseDeck].TeamFormation.FormationImage.gameObject.SetActiveRecursively(true);
		BeforeFormationId = 0;
	}
	
	/// <summary>
	/// フォメーションを設定
	/// </summary>
	private void m_SetFormation()
	{
		// Returns to Confirm with all three decks drawn in the used formation type, the start
		// button shown and dragging enabled.
		m_nguiScrollBar.gameObject.SetActiveRecursively(false);	// スクロールバーを表示解除

		sceneManager.m_DisableFormationListInfo();
		
		m_QuestSelect = e_QuestSelect.Confirm;
		sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[m_QuestSelect.ToString()];
		sceneManager.m_SceneUserInfo.Init();
		
		for(int i = 0; i < 3; ++i)
		{
			ManagerStatusProxy[] statusProxy = userData.m_GetActiveMonsterDeck(i, userData.m_UseFormation, m_ActiveDeckStatus, true, false);

			sceneManager.m_DeckList.m_DeckItemArray[i].TeamFormation.gameObject.SetActiveRecursively(true);
			sceneManager.m_DeckList.m_DeckItemArray[i].TeamFormation.m_SetParam(gameObject, i, statusProxy, userData.m_UseFormationStatus[(int)userData.m_UseFormation, i], true);
			sceneManager.m_DeckList.m_DeckItemArray[i].m_SetTeamTabDepth(userData.m_UseFormation);
			sceneManager.m_DeckList.m_DeckItemArray[i].m_ActiveTeamTabMask (false ,false ,false);
		}
		m_questStartButton.gameObject.SetActiveRecursively(true);
		
		FormationRefresh();
		sceneManager.m_DisableFormationListManager();
		
		sceneManager.m_DeckListManager.GetComponent<UIDraggablePanel>().enabled = true;
	}
	
	/// <summary>
	/// 配置場所選択コールバック.
	/// </summary>
	private void SelectLocationCallBack()
	{
		// The first tap picks a location. The second tap moves or swaps it and then clears the
		// pick. Tapping the same location twice only clears it.
		ManagerStatus Location = SceneManager.g_ActiveButton.transform.parent.GetComponent<ManagerStatus>();
		
		if (SelectLocation == null)
		{
			sceneManager.m_DeckList.m_DeckItemArray[userData.M_UseDeck].TeamFormation.m_SelectLocationBase(int.Parse(Location.name));
			SelectLocation = Location;
			StockSelectFrined = SelectLocation.status.friend_flag;
		}
		else
		{
			if (SelectLocation.name != Location.name && SelectLocation.status.m_CheckPutLocation() )
			{
				// 入れ替え時
				if (Location.status.m_CheckPutLocation())
				{
					// Both locations are occupied, so their formation positions are exchanged.
					int selectPosition = SelectLocation.status.m_GetActiveFormationPosition((int)userData.m_UseFormation, userData.M_UseDeck);
					int targetPosition = Location.status.m_GetActiveFormationPosition((int)userData.m_UseFormation, userData.M_UseDeck);
					
					SelectLocation.status.m_SetActiveFormationPosition(targetPosition, -1);
					Location.status.m_SetActiveFormationPosition(selectPosition, -1);
				}
				else
				{
					// 移動時
					int oldLocation = SelectLocation.status.m_GetActiveFormationPosition((int)userData.m_UseFormation, userData.M_UseDeck);
					// Location names are zero-based and formation positions are one-based. For
					// example, moving into location "2" sets position 3, and the old position 3 is
					// cleared at index 2.
					int TargetLocation = int.Parse(Location.name) + 1;
					bool StockFriendFlag = SelectLocation.status.friend_flag;
					SelectLocation.status.friend_flag = StockFriendFlag;
					SelectLocation.status.m_SetActiveFormationPosition(TargetLocation, -1);

					sceneManager.m_DeckList.m_DeckItemArray[userData.M_UseDeck].TeamFormation.m_SetTargetParam(new ManagerStatusProxy(), oldLocation-1, false);
				}
			}
			
			// リスト
			ManagerStatusProxy[] statusProxy = userData.m_GetActiveMonsterDeck(userData.M_UseDeck, userData.m_UseFormation, m_ActiveDeckStatus, true, false);
			// The used deck is redrawn from fresh monster data whichever path ran above.
			sceneManager.m_DeckList.m_DeckItemArray[userData.M_UseDeck].TeamFormation.m_SetParam(gameObject, userData.M_UseDeck, statusProxy, userData.m_GetActiveFormation(-1,-1), true);
			
			SelectLocation = null;
			Location = null;
		}
	}

	/// <summary>
	/// 陣形OKボタンを押した時の挙動
	/// </summary>
	private void FormationOKCallBack()
	{
		sceneManager.m_ResetSelectMask();
		DebugManager.G_SetDebugWarning("FormationOKCallBack");
		
		NGUIFormationImage FormationImage = SceneManager.g_ActiveButton.transform.parent.GetComponent<NGUIFormationImage>();

		// Applies the tapped image's formation id to the used deck, then redraws in Attack mode
		// through m_XChangeFormation.
		int setFormationID = FormationImage.FormationStatus.m_Formation.id;
		ManagerFormationStatus SelectFormation = new ManagerFormationStatus(setFormationID);
		
		userData.m_UseFormationStatus[(int)userData.m_UseFormation,userData.M_UseDeck] = new ManagerFormationStatus(setFormationID);
		m_ActiveDeckStatus = e_StatusType.Attack;
		m_XChangeFormation();
	}
	
	/// <summary>
	/// 陣形XChange
	/// </summary>
	private void m_XChangeFormation()
	{
		// Redraws all three decks, closes the monster box, mask and formation info, and marks the
		// tapped formation image.
		for(int i = 0; i < 3; ++i)
		{
			ManagerStatusProxy[] statusProxy = userData.m_GetActiveMonsterDeck(i, userData.m_UseFormation, m_ActiveDeckStatus, true, false);
			sceneManager.m_DeckList.m_DeckItemArray[i].TeamFormation.m_SetParam(gameObject, i, statusProxy, userData.m_UseFormationStatus[(int)userData.m_UseFormation,i], true);
		}
		m_ActiveDeckStatus = e_StatusType.None;
		sceneManager.m_MonsterBoxManager.gameObject.SetActiveRecursively(false);
		sceneManager.XChangeMask(false);
		sceneManager.m_DisableFormationListInfo();
		
		SceneManager.g_ActiveButton.transform.parent.GetComponent<NGUIFormationImage>().m_SetActiveMask(true);
	}

	/// <summary>
	/// 陣形XChangeに決定したCallBack
	/// </summary>
	private void FormationXChangeCallBack()
	{
		// Commits the formation change and clears the rollback snapshot, so nothing is restored
		// later.
		DebugManager.G_SetDebugWarning("FornationXChangeCallBack");
		m_SetFormation();
		
		BeforeFormationId = 0;
		BeforePosition = new int[6];
		FormationStatus = null;
		
		sceneManager.m_DisableFormationListManager();
		
		sceneManager.m_DeckList.m_DeckItemArray[userData.M_UseDeck].m_SetTeamTabDepth(userData.m_UseFormation);
	}
	
	/// <summary>
	/// 陣形XChange前の陣形に戻す
	/// </summary>
	private void m_BackXChangeFormation()
	{
		// Redraws the used deck with the formation it has now, passing false as the last argument,
		// and resets the formation list manager.
		ManagerStatusProxy[] statusProxy = userData.m_GetActiveMonsterDeck(userData.M_UseDeck, userData.m_UseFormation, m_ActiveDeckStatus, true, false);
		sceneManager.m_DeckList.m_DeckItemArray[userData.M_UseDeck].TeamFormation.m_SetParam(gameObject, userData.M_UseDeck, statusProxy, userData.m_UseFormationStatus[(int)userData.m_UseFormation,userData.M_UseDeck], false);
		m_ActiveDeckStatus = e_StatusType.None;
		
		sceneManager.ResetFormationListManager();
	}


	/// <summary>
	/// イベントの報酬詳細表示  2013/11/05実装
	/// </summary>
	private void RewardCallBack()
	{
		// Returns when the reward view already exists and is active, so it opens once.
		if(sceneManager.m_RewardObject && sceneManager.m_RewardObject.active) {
			return;
		}
		
		MasterAchievementData masterAchievement = new MasterAchievementData();
		sceneManager.m_CreateReward(this.gameObject, masterAchievement.m_CheckOpenQuestEventMasterIdList());
		// Both scene cameras stay off while the reward view is open. RewardBack turns them on
		// again.
		m_Camera.enabled = false;
		m_overLayerCamera.enabled = false;
	}
	
	/// <summary>
	/// イベントの報酬詳細表示のから戻るとき
	/// </summary>
	public void RewardBack()
	{
		// The panel size is restored to match the current window. The quest list view uses the
		// reduced size, as in SelectQuestCallBack, and every other state uses the full size.
		switch( m_QuestSelect )
		{
		case e_QuestSelect.Cource:
			sceneManager.nguiSceneInfo.ChangeUIPanelSize(false);
			break;
		default:
			sceneManager.nguiSceneInfo.ChangeUIPanelSize(true);
			break;
		}
		m_Camera.enabled = true;
		m_overLayerCamera.enabled = true;
	}
}
