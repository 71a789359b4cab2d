/*
 * Acts as the persistent hub that switches the game's screens and owns the overlay panels and
 * raid-setup flow that those screens share. OnSceneChangeCallBack checks capacity, tears down
 * shared panels and then runs m_SceneChangeCoroutine. That coroutine either reactivates a cached
 * scene root from m_SceneList or loads the level additively, and it then hides or destroys the
 * previous root. Most panels are created on first use from a Resources prefab, kept in a field and
 * only reactivated on later calls; m_DestroyCommonObject destroys them and resets their fields to
 * null. The *CallBack methods receive button messages that NGUIHelper.g_SetButtonDelegate routes
 * to this gameObject, and most of them find the pressed item through g_ActiveButton's parent. Raid
 * setup keeps state across callbacks: m_BeforeRaidEvent records the last step so the back button
 * can undo it, m_RaidFriendArray holds up to four helpers, and SelectLocation/SelectRaidMember
 * hold a pending two-tap swap.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Context passed to m_CreateList; the raid flow passes Raid.
/// </summary>
public enum e_LocationScene { Location, Quest, Raid }

/// <summary>
/// Raid setup steps; m_BeforeRaidEvent stores one of these, and RaidBackButtonCallBack switches on
/// it to decide which panels to hide and which data to restore.
/// </summary>
public enum e_RaidEvent { None, Info, Detail, Location, LocationFormationInfo, LocationFormationSelect, LocationStatus, MemberSelect }

public class SceneManager : SingleObject<SceneManager>
{
	/// <summary>
	/// Holds the name of the public OnSceneChangeCallBack method as a string, for callers that
	/// reach it by message rather than by a direct call.
	/// </summary>
	public const string m_SendSceneFunction = "OnSceneChangeCallBack";

	/// <summary>
	/// Resources paths for the shared panels. Each m_Create* method instantiates its prefab only
	/// while the matching field is null and otherwise reactivates the instance it already has.
	/// </summary>
	public const string g_ListInfoPrefab = "Prefab/NGUI/common/ListInfo";
	public const string g_DetailInfoPrefab = "Prefab/NGUI/common/MonsterDetail";
	public const string g_FormationSelectPrefab = "Prefab/NGUI/common/FormationSelect";
	public const string g_RewardObjectPrefab = "Prefab/NGUI/common/Reward_Object";
	public const string g_ReWardOverPrefab = "Prefab/NGUI/common/Reward_Over";
	public const string g_ProfileInfoPrefab = "Prefab/NGUI/common/ProfileInfo";
	public const string g_FriendListInfoPrefab = "Prefab/NGUI/common/FriendListInfo";
	public const string g_FriendChangeBoardPrefab = "Prefab/NGUI/common/FriendChangeBoard";
	public const string g_SendFriendMailPrefab = "Prefab/NGUI/common/SendFriendMail";
	public const string g_ListTabBoardPrefab = "Prefab/NGUI/common/ListTabBoard";

	public const string g_FormationInfoPrefab = "Prefab/NGUI/common/FormationInfo";

	/// <summary>
	/// Prefab paths for the raid flow's panels, buttons and battle controller, loaded on demand by
	/// the raid creation methods below.
	/// </summary>
	public const string g_RaidFriendBoardPrefab = "Prefab/Raid/RaidFriendBoard";
	public const string g_RaidBattleControllerPrefab = "Prefab/Raid/RaidBattleController";
	public const string g_RaidMemberChangePrefab = "Prefab/Raid/RaidMemberChange";
	public const string g_RaidBackButtonPrefab = "Prefab/Raid/RaidBackButton";
	public const string g_RaidBorad = "Prefab/Raid/RaidBoard";
	public const string g_RaidButton = "Prefab/Raid/RaidButton";

	/// <summary>
	/// Path of the quest event symbol prefab that m_CreateQuestEvent instantiates once and then
	/// reuses.
	/// </summary>
	public const string g_QuestEventPrefab = "Data/quest_event_symbol";
	public const string g_QuestEventLabel = "Data/quest_event_label";

	/// <summary>
	/// Scene currently shown. It stays SceneNone until the first change, and m_CheckOverList treats
	/// SceneNone as "nothing to check". m_SceneChangeCoroutine sets it as its final step.
	/// </summary>
	public e_Scene m_PlayScene = e_Scene.SceneNone;
	/// <summary>
	/// Scene that was showing before the latest change, captured at the start of
	/// m_SceneChangeCoroutine. It drives the asset unload after the tutorial and the skipped cost
	/// check after a quest result.
	/// </summary>
	public e_Scene m_BeforeScene = e_Scene.SceneNone;
	public Transform m_ObjectLayerEvent;
	public Transform m_OverBackLayerEvent;
	public Transform m_OverLayerEvent;
	public Transform m_MonsterIconParent;
	public Transform m_BannerParent;

	/// <summary>
	/// Template icon clones keyed by resource id as a string. m_SetLocalCacheMonsterIcon stores
	/// each one inactive under m_MonsterIconParent, and m_GetLocalCacheMonsterIcon instantiates
	/// copies of it.
	/// </summary>
	public Dictionary<string, GameObject> m_MonsterIconContainer = new Dictionary<string, GameObject>();

	/// <summary>
	/// Static icon sheet holders shared by every instance; g_CheckIconData reports whether any of
	/// them is still missing.
	/// </summary>
	public static List<Transform> g_mPlayerSheet = new List<Transform>();

	public static List<Transform> g_PlayerSheet = new List<Transform>();

	public static Transform g_CostumeSheet = null;

	public static List<Transform> g_MonsterSheet = new List<Transform>();

	public static Transform g_RaidSheet = null;
	public static Transform g_ItemSheet = null;


	/// <summary>
	/// True while UserData holds a raid battle start record. It fetches UserData itself when the
	/// cached field is still empty, so it also works if read before Awake has run.
	/// </summary>
	public bool m_CheckRaidIn
	{
		get
		{
			if (!userData)
			{
				userData = SingleObject<UserData>.instance;
			}

			return userData.m_BattleRaidQuestStartInfo != null;
		}
	}

	public GameObject m_myPageBanner;
	public GameObject m_gachaBanner;

	/// <summary>
	/// Returns true when any sheet holder is null, so true means the icon data is incomplete. The
	/// lists start non-null but the Transform holders start null, so this is true until those are
	/// assigned.
	/// </summary>
	public static bool g_CheckIconData
	{
		get
		{
			return g_mPlayerSheet == null || g_PlayerSheet == null || g_MonsterSheet == null || g_ItemSheet == null || g_CostumeSheet == null;
		}
	}

	public SceneUserInfo m_SceneUserInfo;
	/// <summary>
	/// Stored in player prefs under "MonsterSortType" as the enum's integer text. An empty stored
	/// value maps to 0 (the first enum value), for example stored "2" reads back as
	/// (e_MonsterSortType)2. A non-numeric stored value would make int.Parse throw.
	/// </summary>
	public e_MonsterSortType m_MonsterSortType
	{
		get
		{
			return (e_MonsterSortType)(Prefs.m_LoadData("MonsterSortType") != string.Empty ? int.Parse(Prefs.m_LoadData("MonsterSortType")) : 0);
		}
		set
		{
			Prefs.m_SaveData("MonsterSortType", ((int)value).ToString());
		}
	}

	/// <summary>
	/// The tutorial counts as running while the social helper's tutorial counter is 0 or more. The
	/// setter can only end it: false sets the counter to -1, and true is ignored.
	/// </summary>
	public bool m_TutorialFlag
	{
		get
		{
			return socialHelper.m_CurrentTutorialCount >= 0;
		}
		set
		{
			if (!value) {
				socialHelper.m_CurrentTutorialCount = -1;			
			}
		}
	}

	/// <summary>
	/// Scene roots indexed by (int)e_Scene and allocated with 27 slots in Awake. A null entry means
	/// the scene is not loaded, so m_SceneChangeCoroutine loads its level additively instead of
	/// reactivating it.
	/// </summary>
	public GameObject[] m_SceneList;

	public ScrollCamera m_ScrollCamera;

	/// <summary>
	/// Last pressed button, shared statically. Callbacks read a component on its parent to learn
	/// which list item, formation image or slot was tapped.
	/// </summary>
	public static GameObject g_ActiveButton;

	public Transform m_MonsterBoxManager;

	public NGUIBoxListBase m_BoxListGrid;
	
	public NGUITeamStatus m_nGUITeamStatus;

	public NGUIMonsterListInfo m_ListInfo;

	public NGUIMonsterDetail m_DetailInfo;

	public GameObject m_Background;

	/// <summary>
	/// Holds the formation being picked plus a snapshot of the formation id and monster positions
	/// taken before the pick, so m_ResetFormationData can undo an uncommitted change.
	/// </summary>
	private FormationSetting m_FormationSetting = new FormationSetting();
	public GameObject m_FormationListManager;
	public GameObject m_FormationSelect;

	public GameObject m_DeckListManager;

	public NGUIDeckListBase m_DeckList;
	
	public GameObject m_RewardObject;
	public GameObject m_RewardOver;
	public NGUIProfileInfo m_ProfileInfo;
	public NGUIFriendListInfo m_FriendListInfo;
	public NGUIFriendChangeBoard m_FriendChangeBoard;
	public NGUISendFriendMail m_SendFriendMail;
	public NGUISellController m_SellController;
	public NGUISellController m_StrongController;
	public NGUIListTabBoard m_ListTabBoard;

	public NGUIFormationInfo m_FormationInfo;
	public NGUIOverListWindow m_OverListWindow;

	public NGUIRaidFriendBorad m_RaidFriendBorad;
	/// <summary>
	/// Four helper slots for a raid. A slot counts as empty when it is null, has no leader monster,
	/// or has a leader monster id of 0 or less.
	/// </summary>
	public SocialFriendData[] m_RaidFriendArray = new SocialFriendData[4];

	public GameObject m_RaidBattleController;
	public NGUIRaidMemberChange m_RaidMemberChange;

	public GameObject m_RaidBackButton;
	public NGUIRaidBoard m_RaidBoard;

	public NGUIRaidButton m_RaidButton;

	public NGUISceneInfo nguiSceneInfo;
	public TextAsset m_sceneInfoText;

	public GameObject m_GachaBannerObject;

	/// <summary>
	/// Set to false at the start of every scene change coroutine.
	/// </summary>
	public bool isSceneInit;

	/// <summary>
	/// Becomes true once m_LoadSceneForMemCache has finished preloading its scenes.
	/// </summary>
	public bool m_LoadSceneFlag;
	public bool m_LoadAssetFlag;
	public bool m_CheckMypageFlag;
	public e_TabType m_SceneTabType;

	/// <summary>
	/// True while the full-screen detail view opened by m_OpenDetailWindow is up;
	/// m_CloseDetailWindow does nothing while it is false.
	/// </summary>
	private bool CheckDetail = false;

	private SystemPlayerPrefs Prefs;
	private SocialHelper socialHelper;
	private UserData userData;
	private MonsterEvolutionDetail m_EvolutionDetail;

	private CacheManager cacheManager;

	public UISprite m_QuestEventBanner;
	public Vector3 miniButtonSize;
	public NGUIPopUpWindow m_DialogWindow;
	public NGUIFadeAnim m_FadeMask;

	/// <summary>
	/// Colliders that m_OpenDetailWindow switched off. EndSceneDetail turns them back on and
	/// empties the list so the next open starts clean.
	/// </summary>
	public List<BoxCollider> cacheCollidrList;

	/// <summary>
	/// News label text saved when the detail view opens and written back when it closes.
	/// </summary>
	public string cacheSceneinfo;

	public bool m_CheckRaidFailure;

	/// <summary>
	/// Raid encounter id used by RaidHelpCallBack's party request; the challenge and help-close
	/// paths reset it to 0.
	/// </summary>
	public int m_RaidHelpEncount;

	/// <summary>
	/// A non-zero value makes OnSceneChangeCallBack skip the capacity check in m_CheckOverList.
	/// </summary>
	public int m_RaidEncountID;

	public bool m_RaidEncountFlag;

	/// <summary>
	/// Raid encounter the player is preparing for. It is set from a boss list item or the raid
	/// board's detail, and cleared when leaving the raid or changing scene outside a raid battle.
	/// </summary>
	public SocialRaidEncountData encountData;

	public Dictionary<int, List<AchievementInfo>> m_RewardItemCache = new Dictionary<int, List<AchievementInfo>>();

	public List<SocialFriendData> m_RaidHelpMember = new List<SocialFriendData>();

	/// <summary>
	/// Current event id per event type. RaidCallBack reads the Raid entry through the indexer, so
	/// that key must be present or it throws.
	/// </summary>
	public Dictionary<e_EventType, int> m_CurrentEventId = new Dictionary<e_EventType, int>();
	public GameObject m_QuestEventSymbol;


	public e_BoxListType m_OverListType = e_BoxListType.None;

	/// <summary>
	/// Friend flag of the slot picked first in SelectLocationCallBack, stored when that first tap
	/// is recorded.
	/// </summary>
	public bool StockSelectFrined;

	/// <summary>
	/// Pending halves of a two-tap swap in the raid member editor. One tap stores a slot or a
	/// candidate and the next tap completes or replaces it; both are set to null after each
	/// completed action.
	/// </summary>
	public ManagerStatus SelectLocation;
	public ManagerStatus SelectRaidMember;

	private SocialFriendData FriendData;

	/// <summary>
	/// Last raid setup step. RaidBackButtonCallBack uses it to know what to undo.
	/// </summary>
	public e_RaidEvent m_BeforeRaidEvent = e_RaidEvent.None;
	
	/// <summary>
	/// Time this component was created. OnSceneChangeCallBack compares the current time with it to
	/// offer a restart after the date has changed.
	/// </summary>
	public DateTime m_LoginDateTime = DateTime.Now;

	/// <summary>
	/// Undoes the detail view's input lock. It re-enables every child camera outside the default,
	/// scene-render and battle-camera layers, turns the cached colliders back on, resets the scroll
	/// camera and hides the detail panel. Scene changes call it too, so it runs even when no detail
	/// view was open.
	/// </summary>
	private void EndSceneDetail()
	{
		foreach (Camera obj in GetComponentsInChildren<Camera>())
		{
			if (obj.gameObject.layer != (int)E_LayerTags.cDefaultLayer
			    && obj.gameObject.layer != (int)E_LayerTags.CSceneRenderLayer
			    && obj.gameObject.layer != (int)E_LayerTags.cBattleCameraLayer)
			{
				obj.enabled = true;
			}
		}	
	
		// Entries can be null here if their objects were destroyed while the detail view was open,
		// so each one is checked before it is enabled.
		for (int i =0; i < cacheCollidrList.Count; i++) {
			if (cacheCollidrList[i] != null) {
				cacheCollidrList[i].enabled = true;
			}
		}

		// Clearing the list stops a later close from re-enabling colliders that a newer open did
		// not switch off.
		cacheCollidrList.Clear();

		m_ScrollCamera.Reset();

		m_DisableMonsterDetailInfo();
	}

	/// <summary>
	/// Rebuilds the three deck pages for location or raid editing. It forces the normal formation
	/// type, lays the pages 640 units apart so the draggable panel can page between them, fills
	/// each page with its active monsters, hides the team status panel and unlocks dragging. It
	/// also records Location as the raid step, so the back button treats this as the deck screen.
	/// </summary>
	public void m_CreateList(e_LocationScene _LocationScene)
	{
		e_StatusType _StatusType = e_StatusType.None;

		m_DeckList.m_DeckItemArray[userData.M_UseDeck].m_SetTeamTabDepth(e_formation_type.normal);
		userData.m_UseFormation = e_formation_type.normal;

		// Routes button messages from the deck list to this object so its *CallBack methods
		// receive them.
		NGUIHelper.g_SetButtonDelegate(gameObject, m_DeckListManager.gameObject);

		m_DeckListManager.GetComponent<NGUIStoragePosition>().Clipping = new Vector4(0, -8f, 640f, 660f);

		for (int i = 0; i < 3; i++)
		{
			// The x offset is 640 * i, giving 0, 640 and 1280 for the three decks; y is 258 in the
			// iOS layout and 219 otherwise.
			m_DeckList.m_DeckItemArray[i].transform.localPosition = new Vector3(640 * i, (ProjectData.g_iOSPosition) ? 258f : 219f, 80);

			ManagerStatusProxy[] _ClassStatusProxy = userData.m_GetActiveMonsterDeck(i, userData.m_UseFormation, _StatusType, true);

			NGUIDeckItemBase _DeckBase = m_DeckList.m_DeckItemArray[i];

			NGUIHelper.g_SetButtonDelegate(gameObject, _DeckBase.gameObject);

			_DeckBase.TeamFormation.gameObject.SetActiveRecursively(true);
			_DeckBase.TeamFormation.m_SetParam(gameObject, i, _ClassStatusProxy, userData.m_UseFormationStatus[(int)userData.m_UseFormation, i], true);
			m_DeckList.m_DeckItemArray[i].TeamManager.gameObject.SetActiveRecursively(false);
			m_DeckList.m_DeckItemArray[i].m_SetTeamTabDepth(userData.m_UseFormation);
			_DeckBase.m_SetTeamTabDepth(userData.m_UseFormation);
			_DeckBase.m_ActiveTeamTabMask(false, true, false);
		}

		if (m_nGUITeamStatus != null)
		{
			m_nGUITeamStatus.gameObject.SetActiveRecursively(false);
		}

		m_DeckListManager.GetComponent<UIDraggablePanel>().enabled = true;
		// The switch below takes no branch-specific action, so every context ends in the same
		// state.
		m_BeforeRaidEvent = e_RaidEvent.Location;

		switch (_LocationScene)
		{
			case e_LocationScene.Location:
			case e_LocationScene.Quest:
				break;
			case e_LocationScene.Raid:
				break;
		}
	}

	/// <summary>
	/// Opens the formation picker for the current deck. It first snapshots the current formation id
	/// and the deck's monster positions, so that the back button (through m_ResetFormationData) can
	/// restore them if the pick is not committed. It then masks every tab, hides the formation
	/// images and locks paging while the picker is up.
	/// </summary>
	private void SelectFormation()
	{
		StartFormationListManager(gameObject);

		// The 2D status array is indexed [formation type, deck], so this reads the formation of
		// the active type for the deck in use.
		m_FormationSetting.m_SetFormationData(userData.m_UseFormationStatus[(int)userData.m_UseFormation, userData.M_UseDeck].m_Formation.id, userData.m_GetDeckMonsterPosition(userData.M_UseDeck));

		for (int i = 0; i < 3; i++)
		{
			m_DeckList.m_DeckItemArray[i].m_ActiveTeamTabMask(true, true, true);
			m_DeckList.m_DeckItemArray[i].TeamFormation.FormationImage.gameObject.SetActiveRecursively(false);
		}

		// Paging is locked so the visible deck cannot change while a formation is being chosen for
		// it.
		m_DeckListManager.GetComponent<UIDraggablePanel>().enabled = false;
		m_BeforeRaidEvent = e_RaidEvent.LocationFormationSelect;
	}

	/// <summary>
	/// Applies the formation whose image was tapped. It reads the formation from the
	/// NGUIFormationImage on the pressed button's parent and stores a new status for the current
	/// type and deck. m_XChangeFormation then redraws the decks and closes the info panel.
	/// </summary>
	private void FormationOKCallBack()
	{
		DebugManager.G_SetDebugLog("SceneManager : FormationOKCallBack");
		m_ResetSelectMask();

		// The pressed button's parent must carry an NGUIFormationImage; otherwise this lookup
		// returns null and the next line throws.
		NGUIFormationImage _Image = g_ActiveButton.transform.parent.GetComponent<NGUIFormationImage>();

		m_FormationSetting.FormationId = _Image.FormationStatus.m_Formation.id;

		ManagerFormationStatus _status = new ManagerFormationStatus(m_FormationSetting.FormationId);

		userData.m_UseFormationStatus[(int)userData.m_UseFormation, userData.M_UseDeck] = new ManagerFormationStatus(m_FormationSetting.FormationId);

		m_XChangeFormation();
	}

	/// <summary>
	/// Redraws all three decks with the Attack status type after a formation change. It hides the
	/// monster box and the exchange mask, closes formation info and shows the selection mask on the
	/// tapped image.
	/// </summary>
	private void m_XChangeFormation()
	{
		e_StatusType _StatusType = e_StatusType.Attack;

		for (int i = 0; i < 3; i++)
		{
			ManagerStatusProxy[] _ClassStatusProxy = userData.m_GetActiveMonsterDeck(i, userData.m_UseFormation, _StatusType, true);

			m_DeckList.m_DeckItemArray[i].TeamFormation.m_SetParam(gameObject, i, _ClassStatusProxy, userData.m_UseFormationStatus[(int)userData.m_UseFormation, i], true);
		}

		m_MonsterBoxManager.gameObject.SetActiveRecursively(false);
		XChangeMask();


		m_DisableFormationListInfo();

		g_ActiveButton.transform.parent.GetComponent<NGUIFormationImage>().m_SetActiveMask(true);
	}

	/// <summary>
	/// Commits the exchanged formation. It clears the undo snapshot so a later back press cannot
	/// revert it, and hides the picker without destroying it.
	/// </summary>
	private void FormationXChangeCallBack()
	{
		DebugManager.G_SetDebugWarning("FornationXChangeCallBack");
		m_SetFormation();

		// Resetting here zeroes BeforeFormationId, which makes m_ResetFormationData a no-op from
		// now on.
		m_FormationSetting.m_ResetData();

		m_DisableFormationListManager();
		m_DeckList.m_DeckItemArray[userData.M_UseDeck].m_SetTeamTabDepth(userData.m_UseFormation);
	}

	/// <summary>
	/// Closes formation info, refreshes the user info header and reshows every deck's formation
	/// with masked tabs. It then redraws through FormationRefresh, hides the picker and unlocks
	/// paging.
	/// </summary>
	private void m_SetFormation()
	{
		e_StatusType _StatusType = e_StatusType.Attack;

		m_DisableFormationListInfo();
		m_SceneUserInfo.Init();

		for (int i = 0; i < 3; i++)
		{
			ManagerStatusProxy[] _ClassStatusProxy = userData.m_GetActiveMonsterDeck(i, userData.m_UseFormation, _StatusType, true);

			m_DeckList.m_DeckItemArray[i].TeamFormation.gameObject.SetActiveRecursively(true);
			m_DeckList.m_DeckItemArray[i].TeamFormation.m_SetParam(gameObject, i, _ClassStatusProxy, userData.m_UseFormationStatus[(int)userData.m_UseFormation, i], true);
			m_DeckList.m_DeckItemArray[i].m_ActiveTeamTabMask(true, true, true);
		}
		
		FormationRefresh();
		
		m_DisableFormationListManager();

		m_DeckListManager.GetComponent<UIDraggablePanel>().enabled = true;
	}

	/// <summary>
	/// Pushes each of the three decks' active monsters and formation status into its TeamFormation
	/// widget. Call it after any write to m_UseFormationStatus so the view matches the data.
	/// </summary>
	private void FormationRefresh()
	{
		e_StatusType _StatusType = e_StatusType.Attack;
		for (int i = 0; i < 3; i++)
		{
			ManagerStatusProxy[] _ClassStatusProxy = userData.m_GetActiveMonsterDeck(i, userData.m_UseFormation, _StatusType, true);
			
			m_DeckList.m_DeckItemArray[i].TeamFormation.m_SetParam(gameObject, i, _ClassStatusProxy, userData.m_UseFormationStatus[(int)userData.m_UseFormation, i], true);
		}
	}

	/// <summary>
	/// Shows the detail panel for the tapped formation. Only the id is kept, because the
	/// FormationStatus getter builds a fresh status object from that id each time it is read.
	/// </summary>
	private void FormationInfoCallBack()
	{
		m_FormationSetting.FormationStatus = g_ActiveButton.transform.parent.GetComponent<NGUIFormationImage>().FormationStatus;

		m_CreateFormationListInfo(gameObject, m_FormationSetting.FormationStatus);
	}

	/// <summary>
	/// Commits the formation chosen from the info panel into the current type and deck slot. Unlike
	/// FormationXChangeCallBack it destroys the picker instead of hiding it, and it clears the undo
	/// snapshot afterwards.
	/// </summary>
	private void SelectFormationCallBack()
	{
		userData.m_UseFormationStatus[(int)userData.m_UseFormation, userData.M_UseDeck] = m_FormationSetting.FormationStatus;

		m_SceneUserInfo.Init();

		m_DisableFormationListInfo();

		for (int i = 0; i < 3; i++)
		{
			m_DeckList.m_DeckItemArray[i].TeamFormation.gameObject.SetActiveRecursively(true);
			m_DeckList.m_DeckItemArray[i].m_ActiveTeamTabMask(true, true, true);
		}

		// Destroying the picker before the refresh means m_FormationSelect is null afterwards, so
		// the next StartFormationListManager instantiates it again.
		EndFormationListManager();
		FormationRefresh();

		m_DeckList.m_DeckItemArray[userData.M_UseDeck].m_SetTeamTabDepth(userData.m_UseFormation);
		m_FormationSetting.m_ResetData();
	}

	/// <summary>
	/// Cancels formation info. Only the deck in use is redrawn, with the None status type, before
	/// the picker and info are hidden and that deck's formation image is shown again.
	/// </summary>
	private void FormationInfoBackCallBack()
	{
		e_StatusType _StatusType = e_StatusType.None;

		ManagerStatusProxy[] _ClassStatusProxy = userData.m_GetActiveMonsterDeck(userData.M_UseDeck, userData.m_UseFormation, _StatusType, true);
		m_DeckList.m_DeckItemArray[userData.M_UseDeck].TeamFormation.m_SetParam(gameObject, userData.M_UseDeck, _ClassStatusProxy, userData.m_UseFormationStatus[(int)userData.m_UseFormation, userData.M_UseDeck], true);
		m_DisableFormationListManager();
		m_DisableFormationListInfo();

		m_DeckList.m_DeckItemArray[userData.M_UseDeck].TeamFormation.FormationImage.gameObject.SetActiveRecursively(true);
	}

	/// <summary>
	/// Shows the team status panel for the given monsters, creating it on first use under the
	/// object layer and copying that layer onto the new panel.
	/// </summary>
	private void m_CheckTeamStatusObject(ManagerStatusProxy[] _Monsters)
	{
		if (m_nGUITeamStatus == null)
		{
			GameObject _TeamStatus = Instantiate(Resources.Load("Prefab/Location/TeamStatus")) as GameObject;
			Transform _TeamStatusTransform = _TeamStatus.transform;

			_TeamStatusTransform.parent = m_ObjectLayerEvent;
			// The panel sits lower (y -210) on the location scene than elsewhere (y -70).
			_TeamStatusTransform.localPosition = new Vector3(0, (m_PlayScene == e_Scene.SceneLocation) ? -210 : -70, -380);
			_TeamStatusTransform.localScale = Vector3.one;
			m_nGUITeamStatus = _TeamStatusTransform.GetComponent<NGUITeamStatus>();
			NGUIHelper.g_SetUILayer(_TeamStatus, (E_LayerTags)m_ObjectLayerEvent.gameObject.layer);
		}
		else
		{
			m_nGUITeamStatus.gameObject.SetActiveRecursively(true);
		}

		m_nGUITeamStatus.m_SetStatus(m_PlayScene, _Monsters);
	}

	private void StatusCallBack()
	{
		m_TeamStatus();
	}

	/// <summary>
	/// Switches the current deck page to its team status view. Every deck's formation widget is
	/// hidden and paging is locked. The member change panel is shown in its disabled state, and
	/// LocationStatus is recorded so the back button rebuilds the deck list.
	/// </summary>
	private void m_TeamStatus()
	{
		e_StatusType _StatusType = e_StatusType.None;

		ManagerStatusProxy[] _ClassStatusProxy = userData.m_GetActiveMonsterDeck(userData.M_UseDeck, userData.m_UseFormation, _StatusType, true);

		m_CheckTeamStatusObject(_ClassStatusProxy);
		m_MonsterBoxManager.gameObject.SetActiveRecursively(false);

		for (int i = 0; i < 3; i++)
		{
			m_DeckList.m_DeckItemArray[i].m_ActiveTeamTabMask(false, true, true);
			m_DeckList.m_DeckItemArray[i].TeamFormation.gameObject.SetActiveRecursively(false);
		}

		m_nGUITeamStatus.m_SetStatus(m_PlayScene, _ClassStatusProxy);

		m_DeckList.m_DeckItemArray[userData.M_UseDeck].m_SetTeamTabDepth(userData.m_UseFormation);
		m_DisableFormationListInfo();

		m_BeforeRaidEvent = e_RaidEvent.LocationStatus;
		m_DeckListManager.GetComponent<UIDraggablePanel>().enabled = false;

		// m_RaidMemberChange must already exist here; it is created by m_CreateRaidMemberChange in
		// the raid flow.
		m_RaidMemberChange.gameObject.SetActiveRecursively(true);
		m_RaidMemberChange.m_SetMemberChangeDisable();
	}

	private void ChangeFormationCallBack()
	{
		SelectFormation();
	}

	private void AutomateFormationCallBack()
	{
		FormationRefresh();
	}

	/// <summary>
	/// The formation type buttons set the tab depth and m_UseFormation for the deck in use, then
	/// redraw through m_ChangeStatus.
	/// </summary>
	private void NormalFormationCallBack()
	{
		m_DeckList.m_DeckItemArray[userData.M_UseDeck].m_SetTeamTabDepth(e_formation_type.normal);
		userData.m_UseFormation = e_formation_type.normal;
		// SendMessage reaches the private m_ChangeStatus on this object. The argument is true only
		// when the status panel exists and is active, so the view that is currently visible is the
		// one redrawn.
		gameObject.SendMessage("m_ChangeStatus", m_nGUITeamStatus && m_nGUITeamStatus.gameObject.active);
	}

	private void AttackFormationCallBack()
	{
		m_DeckList.m_DeckItemArray[userData.M_UseDeck].m_SetTeamTabDepth(e_formation_type.attack);
		userData.m_UseFormation = e_formation_type.attack;
		gameObject.SendMessage("m_ChangeStatus", m_nGUITeamStatus && m_nGUITeamStatus.gameObject.active);
	}

	private void DefenseFormationCallBack()
	{
		m_DeckList.m_DeckItemArray[userData.M_UseDeck].m_SetTeamTabDepth(e_formation_type.defense);
		userData.m_UseFormation = e_formation_type.defense;
		gameObject.SendMessage("m_ChangeStatus", m_nGUITeamStatus && m_nGUITeamStatus.gameObject.active);
	}

	/// <summary>
	/// Redraws for a new formation type. If the status panel is up it is rebuilt through
	/// StatusCallBack; otherwise all three decks' formation widgets are refreshed with the None
	/// status type.
	/// </summary>
	private void m_ChangeStatus(bool _StatusActive)
	{
		e_StatusType _StatusType = e_StatusType.None;
		DebugManager.G_SetDebugWarning("m_ChangeStatus : " + _StatusActive);

		if (_StatusActive)
		{
			StatusCallBack();
		}
		else
		{
			for (int i = 0; i < 3; i++)
			{
				ManagerStatusProxy[] _ClassStatusProxy = userData.m_GetActiveMonsterDeck(i, userData.m_UseFormation, _StatusType, true);
				
				m_DeckList.m_DeckItemArray[i].TeamFormation.m_SetParam(gameObject, i, _ClassStatusProxy, userData.m_UseFormationStatus[(int)userData.m_UseFormation, i], true);
			}

		}
	}

	/// <summary>
	/// Enters member editing. It masks tabs, hides formation images, locks paging and opens the
	/// member change panel with a fresh four-entry list built from m_RaidFriendArray.
	/// </summary>
	private void RaidMemberChangeCallBack()
	{
		for (int i = 0; i < 3; i++)
		{
			m_DeckList.m_DeckItemArray[i].m_ActiveTeamTabMask(true, true, true);
			m_DeckList.m_DeckItemArray[i].TeamFormation.FormationImage.gameObject.SetActiveRecursively(false);
		}
		
		m_DeckListManager.GetComponent<UIDraggablePanel>().enabled = false;
		m_CreateRaidMemberChange(gameObject, m_GetRaidMembers);
	}
	

	/// <summary>
	/// Leaves member editing. Every deck gets its tab depth and unmasked tabs back, the formation
	/// images reappear and the member panel is hidden.
	/// </summary>
	private void MenberOKCallBack()
	{
		for (int i = 0; i < 3; i++)
		{
			m_DeckList.m_DeckItemArray[i].m_SetTeamTabDepth(userData.m_UseFormation);
			m_DeckList.m_DeckItemArray[i].m_ActiveTeamTabMask(false, false, false);
			m_DeckList.m_DeckItemArray[i].TeamFormation.FormationImage.gameObject.SetActiveRecursively(true);
		}

		m_RaidMemberChange.gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Shows the quest event symbol, instantiating it once under the given parent. The symbol's
	/// button target is the quest scene root, so that entry of m_SceneList must be loaded before
	/// the first call.
	/// </summary>
	public void m_CreateQuestEvent(Transform _Parent, int _quest_event_id)
	{
		if (m_QuestEventSymbol == null)
		{
			GameObject _QuestEvent = Instantiate(Resources.Load(g_QuestEventPrefab)) as GameObject;
			Transform _QuestEventTransform = _QuestEvent.transform;
			
			_QuestEventTransform.parent = _Parent;
			_QuestEventTransform.localPosition = new Vector3(278, 206, -80);
			_QuestEventTransform.localScale = Vector3.one;
			// The quest scene root receives the symbol's button message.
			_QuestEvent.GetComponent<UIButtonMessage>().target = m_SceneList[(int)e_Scene.SceneQuest];

			NGUIHelper.g_SetUILayer(_QuestEvent, E_LayerTags.cUIObjectLayer);

			m_QuestEventSymbol = _QuestEvent;
		}
		
		m_QuestEventSymbol.SetActiveRecursively(true);

		// Child index 1 of the symbol is its new-reward mark, shown when the stored prefs flag is
		// set.
		m_QuestEventSymbol.transform.GetChild(1).gameObject.SetActiveRecursively(m_CheckRewardMark());
	}


	/// <summary>
	/// Reports the persisted "new quest event reward" flag from player prefs.
	/// </summary>
	public bool m_CheckRewardMark()
	{

		return Prefs.m_CheckQuestEventSymbol;
	}

	/// <summary>
	/// Stores the new-mark flag and refreshes the symbol's mark. The symbol must already exist from
	/// m_CreateQuestEvent, since it is dereferenced without a check.
	/// </summary>
	public void m_CheckQuestEventSymbolNewMark(bool _Active)
	{		
		Prefs.m_CheckQuestEventSymbol = _Active;
		
		m_QuestEventSymbol.SetActiveRecursively(true);
		
		m_QuestEventSymbol.transform.GetChild(1).gameObject.SetActiveRecursively(m_CheckRewardMark());
	}

	/// <summary>
	/// Writes the quest event end date into the reward object's label when the label exists and the
	/// id is positive.
	/// </summary>
	public void m_SetQuestEventLabel(int _quest_event_id)
	{
		DebugManager.G_SetDebugWarning("m_SetQuestEventLabel");
		NGUIRewardObject _NGUIRewardObject = SingleObject<NGUIRewardObject>.instance;

		if (_NGUIRewardObject.m_end_date_label != null && _quest_event_id > 0)
		{
			MasterAchievementData _MasterASchievementData = new MasterAchievementData();
			MasterAchievementData.s_QuestEventMaster _QuestEventMaster = _MasterASchievementData.m_GetQuestEventMasterDetail(_quest_event_id);
			
			// Dashes become slashes, and then the last three characters are cut, so a 16-character
			// value ends up 13 characters long. The value must be at least three characters long
			// or Remove throws.
			string _TempDate = _QuestEventMaster.quest_event_end_date.Replace('-', '/');
			
			_NGUIRewardObject.m_end_date_label.text = _TempDate.Remove(_TempDate.Length - 3);
			
			DebugManager.G_SetDebugWarning("m_SetQuestEventLabel : Set end_date");
		}
	}

	/// <summary>
	/// Closes the full-screen detail view opened by m_OpenDetailWindow. It brings the friend change
	/// board back on screen, restores input through EndSceneDetail, recreates the leader monster on
	/// MyPage when not in a raid and puts back the saved news text.
	/// </summary>
	public void m_CloseDetailWindow()
	{
		Debug.Log("m_CloseDetailWindow()");
		if (!CheckDetail)
		{
			return;
		}

		// m_OpenDetailWindow moves the board to x 6000; putting it back at x 0 makes it visible
		// again.
		if (m_FriendChangeBoard)
		{
			m_FriendChangeBoard.transform.localPosition = new Vector3(0, 0, -800);
		}

		CheckDetail = false;
		EndSceneDetail();

		// Only MyPage reacts, and only outside a raid, because its leader model is rebuilt after
		// the detail model has been used.
		switch (m_PlayScene)
		{
			case e_Scene.SceneMyPage : 
				if (!m_CheckRaidIn)
				{
					GetComponentInChildren<SceneMyPage>().m_CreateLeaderMonster();
				}
				break;
			default:
				break;	
		}
		
		m_SceneUserInfo.m_NewsInfo.text = cacheSceneinfo;
	}

	/// <summary>
	/// Opens a full-screen 3D detail view for one monster or the player character. Other cameras
	/// are disabled and every enabled collider outside the excluded layers is switched off and
	/// recorded, so the background cannot be tapped. The model comes from the cache manager
	/// asynchronously, and CheckDetail is set before it arrives so a close request still works
	/// while it is loading.
	/// </summary>
	public void m_OpenDetailWindow(ManagerStatusProxy _status)
	{
		cacheSceneinfo = m_SceneUserInfo.m_NewsInfo.text;
		m_SceneUserInfo.m_NewsInfo.text = string.Empty;

		// Both ids must be missing to skip, for example data.id 0 with organization id -1; an
		// entry with either one valid still opens.
		if (_status.data.id < 1 && _status.organizaition_id < 0)
		{
			DebugManager.G_SetDebugWarning("detail pass 1");
			return;
		}

		// The monster book and item box scenes never open this view.
		switch (m_PlayScene)
		{
			case e_Scene.SceneMonsterBook:
			case e_Scene.SceneItemBox:
				DebugManager.G_SetDebugWarning("detail pass 2");
				return;	
		}

		DebugManager.G_SetDebugWarning("detail pass 3");
		// Cameras on the default, scene-render and battle-camera layers keep running, since they
		// are needed to render the detail model.
		foreach (Camera _Camera in GetComponentsInChildren<Camera>())
		{
			if (_Camera.gameObject.layer != (int)E_LayerTags.cDefaultLayer
			    && _Camera.gameObject.layer != (int)E_LayerTags.CSceneRenderLayer
			    && _Camera.gameObject.layer != (int)E_LayerTags.cBattleCameraLayer)
			{
				_Camera.enabled = false;
			}
		}

		// Only colliders that were enabled are recorded, so EndSceneDetail re-enables exactly
		// those and leaves already-disabled ones off.
		foreach (BoxCollider _Box in GetComponentsInChildren<BoxCollider>())
		{
			
			int objLayer = _Box.gameObject.layer;
			
			if (objLayer != (int)E_LayerTags.cDefaultLayer
			    && objLayer != (int)E_LayerTags.CSceneRenderLayer
			    && objLayer != (int)E_LayerTags.cBattleCameraLayer
			    && _Box.enabled)
			{
				cacheCollidrList.Add(_Box);

				_Box.enabled = false;
			}
		}

		DebugManager.G_SetDebugWarning("detail pass 4");
		// The scene scale type is switched to Detail before the model is placed.
		BattleQuestArrangeBase.g_SceneScaleType = SceneScaleType.Detail;

		// When MonsterDetail already has this model, the view is marked open and nothing is
		// loaded.
		if (MonsterDetail.g_CheckCreateDetail(_status.resource_name)) 
		{
			CheckDetail = true;
			return;
		}

		// The friend change board is pushed far off screen instead of being hidden, so its state
		// survives until the view closes.
		if (m_FriendChangeBoard)
		{
			m_FriendChangeBoard.transform.localPosition = new Vector3(6000, 0, -800);
		}

		// The callback runs when the cached model is ready: it enables the scroll camera, puts the
		// model under the detail root and moves every child to the scene-render layer so only the
		// detail camera draws it.
		StartCoroutine(cacheManager.m_GetCacheMonster(_status, delegate(GameObject _monster) {

			DebugManager.G_SetDebugWarning("detail pass 4");
			m_ScrollCamera.gameObject.SetActiveRecursively(true);

			m_ScrollCamera.Reset();

			m_ScrollCamera.enabled = true;
			
			m_ScrollCamera.GetComponent<Camera>().enabled = true;         

			// Monsters get their detail position, status and stand animation. The player character
			// instead gets a status built from the user's active attack data.
			if (!_status.m_CheckPlayerCharacter())
			{
				BattleQuestMonster _QuestMonster = _monster.GetComponent<BattleQuestMonster>();

				MonsterDetail.g_SetMonsterModel(_monster.transform);
				
				// The layer is set on every descendant, not just the root, because Unity camera
				// culling checks each renderer's own layer.
				foreach (Transform _MonsterObject in _monster.GetComponentsInChildren<Transform>())
				{
					_MonsterObject.gameObject.layer = (int)E_LayerTags.cSceneRenderLayer;
				}
				
				_monster.transform.localPosition = Vector3.zero;
				_monster.transform.localRotation = Quaternion.identity;
				_monster.transform.Rotate(new Vector3(0, ProjectData.g_DetailRat, 0));

                DebugManager.G_SetDebugWarning("QuestMonster is NOT NULL");
                g_SetMonsterModelPosition(e_MonsterPositionType.Detail, _QuestMonster);
                _QuestMonster._Status.m_SetParam(_status, false);
                _QuestMonster.SetAnimation(MonsterMotion.STAND, AnimMode.PLAY);
			}
			else
			{
				MonsterDetail.g_SetMonsterModel(_monster.transform);
				
				foreach (Transform _MonsterObject in _monster.GetComponentsInChildren<Transform>())
				{
					_MonsterObject.gameObject.layer = (int)E_LayerTags.cSceneRenderLayer;
				}
				
				_monster.transform.localPosition = Vector3.zero;
				_monster.transform.localRotation = Quaternion.identity;
				_monster.transform.Rotate(new Vector3(0, ProjectData.g_DetailRat, 0));

				DebugManager.G_SetDebugWarning("QuestMonster is NOT NULL");
				_monster.GetComponent<BattleQuestPlayer>()._Status = new ManagerStatusProxy().m_GetPlayerManagerStatusProxy(userData.m_GetActiveMonsterAttack());
			}

			DebugManager.G_SetDebugWarning("detail pass 5");
			g_DeleteMonsterShadow(_monster);

			// The back button is shown in this path, and the type passed is Player or Monster to
			// match the branch above.
			m_CreateMonsterDetailInfo(_monster, _status.m_CheckPlayerCharacter() ? e_CharType.Player : e_CharType.Monster, true);
		}));

		// Set after the coroutine has started, so a close can happen before the model callback has
		// run.
		CheckDetail = true;
	}

	/// <summary>
	/// Keeps this object alive across level loads and looks up any unassigned panels by fixed child
	/// paths. It then allocates the scene table and caches the singletons that the rest of the
	/// class dereferences.
	/// </summary>
	private void Awake()
	{
		// Without this, the additive and single level loads started here would destroy the manager
		// and every cached panel.
		DontDestroyOnLoad(gameObject);

		if (m_SellController == null)
		{
			m_SellController = transform.Find("SceneObjectLayer/UICamera/Anchor/UIEvent/SellController").GetComponent<NGUISellController>();
		}

		if (m_StrongController == null)
		{
			m_StrongController = transform.Find("SceneObjectLayer/UICamera/Anchor/UIEvent/StrongController").GetComponent<NGUISellController>();
		}

		if (nguiSceneInfo == null)
		{
			nguiSceneInfo = transform.GetComponent<NGUISceneInfo>();
		}

		if (m_BoxListGrid == null)
		{
			m_BoxListGrid = transform.Find("SceneObjectLayer/UICamera/Anchor/UIEvent/BoxListManager/Grid").GetComponent<NGUIBoxListBase>();
		}

		if (m_ObjectLayerEvent == null)
		{
			m_ObjectLayerEvent = transform.Find("SceneObjectLayer/UICamera/Anchor/UIEvent");
		}	
		
		if (m_OverLayerEvent == null)
		{
			m_OverLayerEvent = transform.Find("SceneOverLayer/UICamera/Anchor/UIEvent");
		}

		// Every (int)e_Scene cast indexes this array, so 27 must be larger than the highest
		// e_Scene value used.
		int SceneCount = 27;

		m_SceneList = new GameObject[SceneCount];
		Prefs = SingleObject<SystemPlayerPrefs>.instance;
		userData = SingleObject<UserData>.instance;
		cacheManager = SingleObject<CacheManager>.instance;
		socialHelper = SingleObject<SocialHelper>.instance;
		m_ScrollCamera = SingleObject<ScrollCamera>.instance;
		m_EvolutionDetail = SingleObject<MonsterEvolutionDetail>.instance;
	}

	/// <summary>
	/// Hides the sell and strengthen controllers, the background and the user info bar until a
	/// scene shows them.
	/// </summary>
	private void Start()
	{
		m_SellController.gameObject.SetActiveRecursively(false);
		m_StrongController.gameObject.SetActiveRecursively(false);

		m_Background.gameObject.SetActiveRecursively(false);
		m_SceneUserInfo.gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Enables or disables every child UI camera except those whose culling mask equals Layer
	/// exactly. The default of 3 is the bitmask for layers 0 and 1, so a camera with mask 3 is left
	/// alone.
	/// </summary>
	public void m_ActiveCamera(bool _Active, int Layer = 3)
	{
		foreach (UICamera _UICamera in GetComponentsInChildren<UICamera>())
		{
			// The comparison is on the whole mask: a camera whose mask is 3 plus any other layer
			// bit does not match and is toggled.
			if (_UICamera.camera.cullingMask != Layer)
			{
				_UICamera.camera.enabled = _Active;
			}
		}
	}

	/// <summary>
	/// Root object of the scene now playing, taken from m_SceneList.
	/// </summary>
	public GameObject m_GetPlaySceneObject
	{
		get
		{
			return m_SceneList[(int)m_PlayScene];
		}
	}

	/// <summary>
	/// Opens the mail form for a friend, creating it once on the over layer at its top sort layer
	/// and then passing the friend's name and user id.
	/// </summary>
	public void m_CreateSendFriendMail(string _Name, int ViewUserId)
	{
		if (m_SendFriendMail == null)
		{
			GameObject _SendFriendMail = Instantiate(Resources.Load(g_SendFriendMailPrefab)) as GameObject;
			Transform _SendFriendMailTransform = _SendFriendMail.transform;
			
			_SendFriendMailTransform.parent = m_OverLayerEvent;
			_SendFriendMailTransform.localPosition = new Vector3(0, 46, -600);
			_SendFriendMailTransform.localScale = Vector3.one;
			m_SendFriendMail = _SendFriendMailTransform.GetComponent<NGUISendFriendMail>();
			
			NGUIHelper.g_SetUILayer(_SendFriendMail, E_LayerTags.COverTopLayer);
		}
		else
		{
			m_SendFriendMail.gameObject.SetActiveRecursively(true);
		}

		m_SendFriendMail.m_SetSendFriendData(_Name, ViewUserId);
	}

	public void m_DisableSendFriendMail()
	{
		if (m_SendFriendMail != null)
		{
			m_SendFriendMail.gameObject.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Opens the friend info panel on the over layer. The panel is passed itself as its delegate,
	/// and _SendObject is forwarded as the object that receives its result.
	/// </summary>
	public void m_CreateFriendListInfo(GameObject _delegate, GameObject _SendObject, SocialFriendData _friend, bool _Active, BoxCollider _box = null)
	{
		if (m_FriendListInfo == null)
		{
			GameObject _FriendListInfo = Instantiate(Resources.Load(g_FriendListInfoPrefab)) as GameObject;
			Transform _FriendListInfoTransform = _FriendListInfo.transform;
			
			_FriendListInfoTransform.parent = m_OverLayerEvent;
			_FriendListInfoTransform.localPosition = new Vector3(0, 46.5f, -600);
			_FriendListInfoTransform.localScale = Vector3.one;
			m_FriendListInfo = _FriendListInfoTransform.GetComponent<NGUIFriendListInfo>();
			
			NGUIHelper.g_SetUILayer(_FriendListInfo, E_LayerTags.cUIOverLayer);
		}
		else
		{
			m_FriendListInfo.gameObject.SetActiveRecursively(true);
		}

		m_FriendListInfo.Initialize(m_FriendListInfo.gameObject, _SendObject, _friend, _Active, _box);
	}

	public void m_DisableFriendListInfo() {
		if (m_FriendListInfo != null) {
			m_FriendListInfo.gameObject.SetActiveRecursively(false);
		}			
	}

	/// <summary>
	/// Overload for a friend taken from a quest friend list item. Both overloads share one instance
	/// on the over-back layer, bind its buttons to _delegate and replay the scale-in animation on
	/// every call.
	/// </summary>
	public void m_CreateFriendChangeBoard(GameObject _delegate, NGUIQuestFriend _friend, changeBoardType _type)
	{
		if (m_FriendChangeBoard == null)
		{
			GameObject _FriendChangeBoard = Instantiate(Resources.Load(g_FriendChangeBoardPrefab)) as GameObject;
			Transform _FriendChangeBoardTransform = _FriendChangeBoard.transform;
			
			_FriendChangeBoardTransform.parent = m_OverBackLayerEvent;
			_FriendChangeBoardTransform.localPosition = new Vector3(0, 0, -800);
			_FriendChangeBoardTransform.localScale = Vector3.one;
			m_FriendChangeBoard = _FriendChangeBoardTransform.GetComponent<NGUIFriendChangeBoard>();
			
			NGUIHelper.g_SetUILayer(_FriendChangeBoard, E_LayerTags.cOverBackLayer);
		}
		else
		{
			m_FriendChangeBoard.gameObject.SetActiveRecursively(true);
		}

		NGUIHelper.g_SetButtonDelegate(_delegate, m_FriendChangeBoard.gameObject, true);
		
		m_FriendChangeBoard.m_nGUIScaleAnim.AnimAction = e_AnimAction.In;

		m_FriendChangeBoard.m_SetParam(_delegate, _friend, _type);
	}

	/// <summary>
	/// Same as the overload above, but takes the friend's SocialFriendData directly.
	/// </summary>
	public void m_CreateFriendChangeBoard(GameObject _delegate, SocialFriendData _friend, changeBoardType _type)
	{
		if (m_FriendChangeBoard == null)
		{
			GameObject _FriendChangeBoard = Instantiate(Resources.Load(g_FriendChangeBoardPrefab)) as GameObject;
			Transform _FriendChangeBoardTransform = _FriendChangeBoard.transform;
			
			_FriendChangeBoardTransform.parent = m_OverBackLayerEvent;
			_FriendChangeBoardTransform.localPosition = new Vector3(0, 0, -800);
			_FriendChangeBoardTransform.localScale = Vector3.one;
			m_FriendChangeBoard = _FriendChangeBoardTransform.GetComponent<NGUIFriendChangeBoard>();
			
			NGUIHelper.g_SetUILayer(_FriendChangeBoard, E_LayerTags.cOverBackLayer);
		}
		else
		{
			m_FriendChangeBoard.gameObject.SetActiveRecursively(true);
		}

		NGUIHelper.g_SetButtonDelegate(_delegate, m_FriendChangeBoard.gameObject, true);
		
		m_FriendChangeBoard.m_nGUIScaleAnim.AnimAction = e_AnimAction.In;

		m_FriendChangeBoard.m_SetParam(_delegate, _friend, _type);
	}

	public void m_DisableFriendChangeBoard()
	{
		if (m_FriendChangeBoard != null)
		{
			m_FriendChangeBoard.gameObject.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Shows the tab board for list screens on the object layer, placed higher in the iOS layout.
	/// </summary>
	public void m_CreateListTabBoard(GameObject _delegate)
	{
		if (m_ListTabBoard == null)
		{
			GameObject _ListTabBoard = Instantiate(Resources.Load(g_ListTabBoardPrefab)) as GameObject;
			Transform _ListTabBoardTransform = _ListTabBoard.transform;
			
			_ListTabBoardTransform.parent = m_ObjectLayerEvent;

			// y -17.5 outside the iOS layout, 64.5 inside it.
			if (!ProjectData.g_iOSPosition)
			{
				_ListTabBoardTransform.localPosition = new Vector3(0, -17.5f, -100);
			}
			else
			{
				_ListTabBoardTransform.localPosition = new Vector3(0, 64.5f, -100);
			}
			_ListTabBoardTransform.localScale = Vector3.one;
			m_ListTabBoard = _ListTabBoardTransform.GetComponent<NGUIListTabBoard>();
			
			NGUIHelper.g_SetUILayer(_ListTabBoard, E_LayerTags.cObjectTopLayer);
		}
		else
		{
			m_ListTabBoard.gameObject.SetActiveRecursively(true);
		}

		NGUIHelper.g_SetButtonDelegate(_delegate, m_ListTabBoard.gameObject, true);
	}

	public void m_DisableListTabBoard()
	{
		if (m_ListTabBoard != null)
		{
			m_ListTabBoard.gameObject.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Unlike m_DisableListTabBoard, this destroys the board and resets the field to null, so the
	/// next m_CreateListTabBoard loads the prefab again.
	/// </summary>
	public void m_DestroyListTabBoard()
	{
		if (m_ListTabBoard != null)
		{
			Destroy(m_ListTabBoard.gameObject);
			m_ListTabBoard = null;
		}
	}

	/// <summary>
	/// Shows a profile: with no argument the panel fills itself through its parameterless
	/// m_SetParam, otherwise it shows the given friend.
	/// </summary>
	public void m_CreateProfileInfo(SocialFriendData _SocialFriendData = null)
	{
		if (m_ProfileInfo == null)
		{
			GameObject _ProfileInfo = Instantiate(Resources.Load(g_ProfileInfoPrefab)) as GameObject;
			Transform _ProfileInfoTransform = _ProfileInfo.transform;
			
			_ProfileInfoTransform.parent = m_OverLayerEvent;
			_ProfileInfoTransform.localPosition = new Vector3(0, 42f, -800);
			_ProfileInfoTransform.localScale = Vector3.one;
			m_ProfileInfo = _ProfileInfoTransform.GetComponent<NGUIProfileInfo>();
			
			NGUIHelper.g_SetUILayer(_ProfileInfo, E_LayerTags.cUIOverLayer);
		}
		else
		{
			m_ProfileInfo.gameObject.SetActiveRecursively(true);
		}

		// null selects the parameterless m_SetParam path rather than passing null on.
		if (_SocialFriendData == null)
		{
			m_ProfileInfo.m_SetParam();
		}
		else
		{
			if (m_ProfileInfo == null)
			{
				DebugManager.G_SetDebugLog("m_ProfileInfo NULL");
			}

			if (_SocialFriendData == null)
			{
				DebugManager.G_SetDebugLog("_SocialFriendData NULL");
			}

			m_ProfileInfo.m_SetParam(_SocialFriendData);
		}

		// The panel is set as the receiver of its own button messages.
		NGUIHelper.g_SetButtonDelegate(m_ProfileInfo.gameObject, m_ProfileInfo.gameObject, true);
	}

	public void m_DisableProfileInfo()
	{
		if (m_ProfileInfo != null)
		{
			m_ProfileInfo.gameObject.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Shows the compact monster info popup on the over layer's top sort layer, updates it for the
	/// monster and mode, then binds its buttons to _delegate.
	/// </summary>
	public void m_CreateMonsterListInfo(GameObject _delegate, ManagerStatusProxy _ms, e_ListInfoMode _ListInfoMode)
	{
		if (m_ListInfo == null)
		{
			GameObject _ListInfo = Instantiate(Resources.Load(g_ListInfoPrefab)) as GameObject;
			Transform _ListInfoTransform = _ListInfo.transform;

			_ListInfoTransform.parent = m_OverLayerEvent;
			_ListInfoTransform.localPosition = new Vector3(0, 45, -0);
			_ListInfoTransform.localScale = Vector3.one;
			m_ListInfo = _ListInfoTransform.GetComponent<NGUIMonsterListInfo>();

			NGUIHelper.g_SetUILayer(_ListInfo, E_LayerTags.COverTopLayer);
		}
		else
		{
			m_ListInfo.gameObject.SetActiveRecursively(true);
		}

		m_ListInfo.M_UpdateMonsterInfo(_ms, _ListInfoMode);
		NGUIHelper.g_SetButtonDelegate(_delegate, m_ListInfo.gameObject, true);
	}

	public void m_DisableMonsterListInfo()
	{
		if (m_ListInfo != null)
		{
			m_ListInfo.gameObject.SetActiveRecursively(false);
		}
	}
    
	/// <summary>
	/// Shows the detail info panel for a model that is already in place. The back button appears
	/// only when _BackButton is true, and the strengthen result and tutorial flag are passed on to
	/// the panel.
	/// </summary>
	public void m_CreateMonsterDetailInfo(GameObject _ModelObject, e_CharType _CharType = e_CharType.Monster, bool _BackButton = false, StrongResultParam _StrongResultParam = null, bool _isTutorial = false)
	{
		if (m_DetailInfo == null)
		{
			GameObject _DetailInfo = Instantiate(Resources.Load(g_DetailInfoPrefab)) as GameObject;
			Transform _DetailInfoTransform = _DetailInfo.transform;
			
			_DetailInfoTransform.parent = m_OverLayerEvent;
			_DetailInfoTransform.localPosition = Vector3.zero;
			_DetailInfoTransform.localScale = Vector3.one;
			m_DetailInfo = _DetailInfoTransform.GetComponent<NGUIMonsterDetail>();
			
			NGUIHelper.g_SetUILayer(_DetailInfo, E_LayerTags.COverTopLayer);
		}
		else
		{
			m_DetailInfo.gameObject.SetActiveRecursively(true);
		}

		m_DetailInfo.Initialize(_ModelObject, _CharType, _StrongResultParam, _isTutorial);
		// The back button is set on every call, so a hidden back button from an earlier call does
		// not carry over.
		m_DetailInfo.BackButton.gameObject.SetActiveRecursively(_BackButton);
	}

	public void m_DisableMonsterDetailInfo()
	{
		if (m_DetailInfo != null)
		{
			m_DetailInfo.gameObject.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Shows information about one formation on the over layer and binds its buttons to _delegate.
	/// </summary>
	public void m_CreateFormationListInfo(GameObject _delegate, ManagerFormationStatus _ms)
	{
		if (m_FormationInfo == null)
		{
			GameObject _FormationInfo = Instantiate(Resources.Load(g_FormationInfoPrefab)) as GameObject;
			Transform _FormationInfoTransform = _FormationInfo.transform;

			_FormationInfoTransform.parent = m_OverLayerEvent;
			_FormationInfoTransform.localPosition = new Vector3(0, 45, -600);
			_FormationInfoTransform.localScale = Vector3.one;
			m_FormationInfo = _FormationInfoTransform.GetComponent<NGUIFormationInfo>();

			NGUIHelper.g_SetUILayer(_FormationInfo, E_LayerTags.COverTopLayer);
		}
		else
		{
			m_FormationInfo.gameObject.SetActiveRecursively(true);
		}

		m_FormationInfo.m_SetParam(_ms);
		NGUIHelper.g_SetButtonDelegate(_delegate, m_FormationInfo.gameObject, true);
	}

	/// <summary>
	/// Returns true when any non-empty helper slot has a leader monster with this user monster id.
	/// </summary>
	private bool m_CheckUseRaidFriend(int _UserMonsterId)
	{
		for (int i = 0; i < 4; i++)
		{
			if (m_RaidFriendArray[i] == null || m_RaidFriendArray[i].leader_monster == null)
			{
				continue;
			}

			if (m_RaidFriendArray[i].leader_monster.user_monster_id == _UserMonsterId)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Counts helper slots whose leader monster id is positive. For example, slots holding leaders
	/// 12 and 30 plus two blank slots give 2.
	/// </summary>
	private int m_GetSelectRaidFriendCount()
	{
		int _Count = 0;

		for (int i = 0; i < 4; i++)
		{
			if (m_RaidFriendArray[i] == null || m_RaidFriendArray[i].leader_monster == null)
			{
				continue;
			}
			if (m_RaidFriendArray[i].leader_monster.user_monster_id > 0)
			{
				_Count++;
			}
		}

		Debug.Log(_Count);
		return _Count;
	}

	/// <summary>
	/// Returns true as soon as any slot with a leader monster has a positive user id, so it answers
	/// "is anyone chosen" rather than giving a count.
	/// </summary>
	private bool m_CheckRaidFriendCount()
	{
		for (int i = 0; i < 4; i++)
		{
			if (m_RaidFriendArray[i] == null || m_RaidFriendArray[i].leader_monster == null)
			{
				continue;
			}
			if (m_RaidFriendArray[i].user_id > 0)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Stores a helper in the first usable slot. A slot is skipped when it is null or already holds
	/// a leader with a positive id. If every slot is skipped, nothing is stored.
	/// </summary>
	private void m_AddRaidFriend(SocialFriendData _Data)
	{
		for (int i = 0; i < m_RaidFriendArray.Length; i++)
		{
			// After m_ClearRaidFriend all four slots are blank objects, so the first add lands in
			// slot 0, the next in slot 1, and so on.
			if (m_RaidFriendArray[i] == null || (m_RaidFriendArray[i].leader_monster != null && m_RaidFriendArray[i].leader_monster.user_monster_id > 0))
			{
				continue;
			}

			m_RaidFriendArray[i] = _Data;
			break;
		}
	}

	/// <summary>
	/// Replaces every slot whose leader matches the old id with the new data; duplicates are all
	/// replaced.
	/// </summary>
	private void m_ChangeRaidFriend(int _BeforeUserMonsterId, SocialFriendData _AfterFriendData)
	{
		for (int i = 0; i < 4; i++)
		{
			if (m_RaidFriendArray[i] == null || m_RaidFriendArray[i].leader_monster == null)
			{
				continue;
			}

			if (m_RaidFriendArray[i].leader_monster.user_monster_id == _BeforeUserMonsterId)
			{
				m_RaidFriendArray[i] = _AfterFriendData;
			}
		}
	}

	/// <summary>
	/// Frees the slot holding this leader monster id.
	/// </summary>
	private void m_RemoveRaidFriend(int _UserMonsterId)
	{
		for (int i = 0; i < 4; i++)
		{
			if (m_RaidFriendArray[i] == null || m_RaidFriendArray[i].leader_monster == null)
			{
				continue;
			}

			if (m_RaidFriendArray[i].leader_monster.user_monster_id == _UserMonsterId)
			{
				// A blank object is stored instead of null so that m_AddRaidFriend, which skips
				// null slots, can fill this slot again.
				m_RaidFriendArray[i] = new SocialFriendData();
			}
		}
	}

	/// <summary>
	/// Sets all four slots to blank data and keeps none of the previous helpers.
	/// </summary>
	private void m_ClearRaidFriend()
	{
		for (int i = 0; i < 4; i++)
		{
			m_RaidFriendArray[i] = new SocialFriendData();
		}
	}

	/// <summary>
	/// When at least one helper is chosen, snapshots all three location decks into m_StockDeck so
	/// m_ResetRaidDeckData can restore them after raid editing.
	/// </summary>
	public void m_SetRaidFriendData()
	{
		if (!m_CheckRaidFriendCount())
		{
			return;
		}

		for (int i = 0; i < 3; i++)
		{
			userData.m_StockDeck[i] = new UserData.LocationDeck(userData.m_LocationDeck[i]);
		}
	}

	/// <summary>
	/// Builds a new four-entry list on every read, including blank or null slots, so callers can
	/// change the list without touching m_RaidFriendArray.
	/// </summary>
	public List<SocialFriendData> m_GetRaidMembers
	{
		get
		{
			List<SocialFriendData> _MemberList = new List<SocialFriendData>();

			foreach (SocialFriendData _FriendData in m_RaidFriendArray)
			{
				_MemberList.Add(_FriendData);
			}

			return _MemberList;
		}
	}

    /// <summary>
    /// Shows the raid entry button only while a Raid event is current. It creates the button once
    /// on the object layer, reactivates it if hidden and rebinds its messages to this object.
    /// </summary>
    public void CreateRaidButton()
    {
        MasterEventData _MasterEventData = new MasterEventData();

        // Without a current Raid event id nothing is created, and an existing button is left in
        // whatever state it had.
        if (!_MasterEventData.m_GetCurrentEventIds().ContainsKey(e_EventType.Raid))
        {
            return;
        }
        
        if (!m_RaidButton)
        {
            GameObject _RaidButton = Instantiate(Resources.Load(g_RaidButton)) as GameObject;
            Transform _RaidButtonTransform = _RaidButton.transform;
        
            _RaidButtonTransform.parent = m_ObjectLayerEvent;
            _RaidButtonTransform.localScale = Vector3.one;
        
            // y 370 in the iOS layout, 285 otherwise.
            if (ProjectData.g_iOSPosition)
            {
                _RaidButtonTransform.localPosition = new Vector3(-239, 370, -100);
            }
            else
            {
                _RaidButtonTransform.localPosition = new Vector3(-239, 285, -100);
            }
        
            m_RaidButton = _RaidButtonTransform.GetComponent<NGUIRaidButton>();
        
            NGUIHelper.g_SetUILayer(_RaidButton, E_LayerTags.cObjectTopLayer);
        }
        
        // Reactivation is skipped when the button is already active.
        if (!m_RaidButton.gameObject.active)
        {
            m_RaidButton.gameObject.SetActiveRecursively(true);
        }
        
        m_RaidButton.SetParam(gameObject);
        NGUIHelper.g_SetButtonDelegate(gameObject, m_RaidButton.gameObject, true);
    }

	/// <summary>
	/// Shows the raid board, creating it once on the over layer. Every call rebinds its messages to
	/// this object and reinitializes it, with detail selecting the board's detail mode.
	/// </summary>
	public void CreateRaidBoard(bool detail = false)
	{
		if (!m_RaidBoard)
		{
			GameObject _RaidBoard = Instantiate(Resources.Load(g_RaidBorad)) as GameObject;
			Transform _RaidBoardTransform = _RaidBoard.transform;
			
			_RaidBoardTransform.parent = m_OverLayerEvent;
			_RaidBoardTransform.localScale = Vector3.one;
			_RaidBoardTransform.localPosition = new Vector3(0, -16, -500);
			
			m_RaidBoard = _RaidBoardTransform.GetComponent<NGUIRaidBoard>();
			
			NGUIHelper.g_SetUILayer(_RaidBoard, E_LayerTags.cUIOverLayer);
		}

        MasterEventData _MasterEventData = new MasterEventData();

		NGUIHelper.g_SetButtonDelegate(gameObject, m_RaidBoard.gameObject, true);

		m_RaidBoard.Initialize(gameObject, detail);
	}

	/// <summary>
	/// Shows the back button for raid setup. The UI panel is shrunk first, and the MemberSelect
	/// back step expands it again.
	/// </summary>
	public void m_CreateRaidaBackButton()
	{
		// Passing false shrinks the panel; RaidBackButtonCallBack passes true when leaving member
		// selection.
		nguiSceneInfo.ChangeUIPanelSize(false);

		if (!m_RaidBackButton)
		{
			GameObject _RaidBackButton = Instantiate(Resources.Load(g_RaidBackButtonPrefab)) as GameObject;
			Transform _RaidBackButtonTransform = _RaidBackButton.transform;
			
			_RaidBackButtonTransform.parent = m_OverLayerEvent;

			if (ProjectData.g_iOSPosition)
			{
				_RaidBackButtonTransform.localPosition = new Vector3(218, -405, -500);
			}
			else
			{
				_RaidBackButtonTransform.localPosition = new Vector3(218, -317, -500);
			}

			_RaidBackButtonTransform.localScale = Vector3.one;
			m_RaidBackButton = _RaidBackButton;
			
			NGUIHelper.g_SetUILayer(m_RaidBackButton, E_LayerTags.cUIOverLayer);
		}
		else
		{
			m_RaidBackButton.SetActiveRecursively(true);
		}

        NGUIHelper.g_SetButtonDelegate(gameObject, m_RaidBackButton, true);
	}

	/// <summary>
	/// Shows the helper picker for a raid from the state the server returned, creating it once on
	/// the object layer.
	/// </summary>
	public void m_CreateRaidFriendBoard(GameObject _delegate, SocialRaidCheckState _RaidCheckState)
	{
		if (m_RaidFriendBorad == null)
		{
			GameObject m_RaidFriendObject = Instantiate(Resources.Load(g_RaidFriendBoardPrefab)) as GameObject;
			Transform m_RaidFriendTransform = m_RaidFriendObject.transform;
			
			m_RaidFriendTransform.parent = m_ObjectLayerEvent;
			m_RaidFriendTransform.localPosition = Vector3.zero;
			m_RaidFriendTransform.localScale = Vector3.one;
			m_RaidFriendBorad = m_RaidFriendTransform.GetComponent<NGUIRaidFriendBorad>();
			
			NGUIHelper.g_SetUILayer(m_RaidFriendObject, E_LayerTags.cObjectTopLayer);
		}
		else
		{
			m_RaidFriendBorad.gameObject.SetActiveRecursively(true);
		}

		m_RaidFriendBorad.Initialize(_RaidCheckState);

        NGUIHelper.g_SetButtonDelegate(_delegate, m_RaidFriendBorad.gameObject, true);
    }

	/// <summary>
	/// Shows the raid battle start controller, creating it once on the object layer.
	/// </summary>
	public void m_CreateRaidBattleController(GameObject _delegate)
	{
		if (m_RaidBattleController == null)
		{
			m_RaidBattleController = Instantiate(Resources.Load(g_RaidBattleControllerPrefab)) as GameObject;
			Transform m_RaidBattleControllerTransform = m_RaidBattleController.transform;
			
			m_RaidBattleControllerTransform.parent = m_ObjectLayerEvent;
			m_RaidBattleControllerTransform.localPosition = new Vector3(0, 20f, 0);
			m_RaidBattleControllerTransform.localScale = Vector3.one;
			
			NGUIHelper.g_SetUILayer(m_RaidBattleController, E_LayerTags.cObjectTopLayer);
		}
		else
		{
			m_RaidBattleController.gameObject.SetActiveRecursively(true);
		}
        
		// For raid_id 2 the start label uses a different sprite and is resized to its pixel size;
		// other raids keep the prefab's sprite.
		if (encountData != null && encountData.raid_id == 2)
		{
			UISprite _UISprite = m_RaidBattleController.transform.FindChild("RaidBattleStart/SpriteFont").GetComponent<UISprite>();
			_UISprite.spriteName = "UI50000_00";
			_UISprite.MakePixelPerfect();
		}

        NGUIHelper.g_SetButtonDelegate(_delegate, m_RaidBattleController, true);
    }


	/// <summary>
	/// Opens the member change panel with the given four helper entries, creating it once at the
	/// over layer's top sort layer.
	/// </summary>
	public void m_CreateRaidMemberChange(GameObject _delegate, List<SocialFriendData> _MemberMonsters)
	{
		if (m_RaidMemberChange == null)
		{
			GameObject m_RaidMemberChangeObject =Instantiate(Resources.Load(g_RaidMemberChangePrefab)) as GameObject;
			Transform m_RaidMemberChangeTransform = m_RaidMemberChangeObject.transform;
			
			m_RaidMemberChangeTransform.parent = m_OverLayerEvent;
			m_RaidMemberChangeTransform.localPosition = new Vector3(0, 134.5f, 0);
			m_RaidMemberChangeTransform.localScale = Vector3.one;

			m_RaidMemberChange = m_RaidMemberChangeTransform.GetComponent<NGUIRaidMemberChange>();
			
			NGUIHelper.g_SetUILayer(m_RaidMemberChangeObject, E_LayerTags.COverTopLayer);
		}
		else
		{
			m_RaidMemberChange.gameObject.SetActiveRecursively(true);
		}

		m_RaidMemberChange.m_SetFriendMonsters(_MemberMonsters);
		NGUIHelper.g_SetButtonDelegate(_delegate, m_RaidMemberChange.gameObject, true);
	}

	/// <summary>
	/// Toggles the tapped friend as a raid helper. An already chosen friend is removed. A new one
	/// is added only if fewer than four are chosen and the event points cover one more helper. The
	/// board's counter is updated only when the toggle succeeds.
	/// </summary>
	private void FriendJoinCallBack()
	{
		DebugManager.G_SetDebugWarning("SceneManager : FriendJoinCallBack");
		NGUIQuestFriend _Image = g_ActiveButton.transform.parent.GetComponent<NGUIQuestFriend>();
		SocialFriendData _FriendDAta = _Image.m_FriendData;
		int _UserMonsterId = _FriendDAta.leader_monster.user_monster_id;

		// Friends without a leader monster cannot be selected.
		if (_UserMonsterId < 1)
		{
			return;
		}

		// Tapping a chosen friend removes them and turns the button back to white.
		if (m_CheckUseRaidFriend(_UserMonsterId))
		{
			m_RemoveRaidFriend(_UserMonsterId);
			_Image.m_SetButtonColor(Color.white, NGUIQuestFriend.e_ButtonAngle.Left, false);
			DebugManager.G_SetDebugWarning("RAID FRIEND DELETE - SUCCESS");
		}
		else
		{
			// With four slots, a fifth pick is refused with a limit dialog.
			if (m_GetSelectRaidFriendCount() >= 4)
			{
				m_SetDialogWindow("戰友超出上限", "超過可選戰友的數量。", null, null, 0);
				DebugManager.G_SetDebugWarning("RAID FRIEND ADD - ERROR(FRIEND OVER)");
				return;
			}

			// Each chosen helper uses one event point. With 3 points and 2 chosen, 3-2=1 allows
			// the add; with 3 chosen, 0 shows the shortage dialog.
			if (socialHelper.m_SocialUserData.event_point - m_GetSelectRaidFriendCount() < 1)
			{
				// A player who has beast stones is offered a recovery through RecoverySelecter;
				// otherwise the dialog offers the shop through MoveSceneShop.
				if (socialHelper.m_SocialUserData.user_beast_stone > 0)
				{
					string bodyStaminaRecovery = string.Format("可使用{0}個魔獸幣，\n回復突擊點數。", ProjectData.multipurposeCoinNum);

					m_SetDialogWindow("突擊點數不足", bodyStaminaRecovery, gameObject, "RecoverySelecter", 2);
				}
				else
				{
					string bodyStaminaRecovery = string.Format("可在商城頁面購買。\n要移去商城頁面嗎？");
					
					m_SetDialogWindow("魔獸幣不足", bodyStaminaRecovery, gameObject, "MoveSceneShop", 2);
				}

				return;
			}
			else
			{
				m_AddRaidFriend(_FriendDAta);
				// Chosen friends are tinted orange; removal sets them back to white.
				_Image.m_SetButtonColor(new Color(1f, 0.6352f, 0f, 1), NGUIQuestFriend.e_ButtonAngle.Left, true);
				DebugManager.G_SetDebugWarning("RAID FRIEND ADD - SUCCESS");
				DebugManager.G_SetDebugWarning("m_RaidFriendDic.Count :" + m_GetSelectRaidFriendCount());
			}
		}

		// The early returns above skip this, so the counter changes only after an add or a
		// removal.
		m_RaidFriendBorad.m_UpdateController(m_GetSelectRaidFriendCount());
	}

	/// <summary>
	/// Shows a plain dialog after a 0.01-second wait instead of in the current call.
	/// </summary>
	private IEnumerator m_SetDialogForWait(string _title, string _body)
	{
		yield return new WaitForSeconds(0.01f);
		
		m_SetDialogWindow(_title, _body, null, null, 0);
		
		yield break;
	}


	/// <summary>
	/// Opens the shop. If the shop is already the playing scene it reinitializes it in place;
	/// otherwise it runs a normal scene change.
	/// </summary>
	private void MoveSceneShop()
	{
		if (m_SceneList[(int)e_Scene.SceneShop] != null
			&& m_PlayScene == e_Scene.SceneShop)
		{
			m_SceneList[(int)e_Scene.SceneShop].SetActiveRecursively(true);
			m_SceneList[(int)e_Scene.SceneShop].GetComponent<SceneShop>().Initialize();
		}
		else
		{
			OnSceneChangeCallBack(e_Scene.SceneShop);
			
		}
	}

	/// <summary>
	/// Restores event points with beast stones. When points are already at the maximum, only a
	/// message is shown. On a successful server reply the points are set to the maximum, the coin
	/// price is deducted locally and the stamina display is refreshed.
	/// </summary>
	private void RecoverySelecter()
	{
		// At the maximum no request is sent; the message goes through the delayed helper instead.
		if (socialHelper.m_SocialUserData.event_point == socialHelper.m_SocialUserData.event_point_max)
		{
			StartCoroutine(m_SetDialogForWait(string.Empty, "突擊點數已經回復。"));
			return;
		}


		// The delegate runs only on success, so local points and stones change only after the
		// server has accepted the request.
		StartCoroutine(socialHelper.m_SendRecoverPoint(E_ShopButton.RecoverStamina, delegate() 
		{
			socialHelper.m_SocialUserData.event_point = socialHelper.m_SocialUserData.event_point_max;

			socialHelper.m_SocialUserData.m_PlayBeastStone(ProjectData.g_CoinPrice);
			m_SceneUserInfo.m_UpdateStaminaPoint();

			m_SetDialogWindow(string.Empty, "回復了突擊點數", null, null, 0);
		}));
	}

	/// <summary>
	/// Moves from helper selection to deck editing for the raid. It requires at least one helper,
	/// hides world-layer cameras in the quest scene, shows the back button and battle controller,
	/// snapshots the decks, rebuilds the deck list and opens member editing.
	/// </summary>
	private void RaidFriendSelectCallBack()
	{

		if (!m_CheckRaidFriendCount())
		{
			m_SetDialogWindow("未選擇戰友", "至少需要一位戰友。", null, null, 0);
			return;
		}

		// The world-layer cameras of the quest scene are turned off while the raid deck editor
		// covers it; the Location back step turns them on again.
		if (GetComponentInChildren<SceneQuest>())
		{
			foreach (Camera _Camera in m_SceneList[(int)e_Scene.SceneQuest].GetComponentsInChildren<Camera>())
			{
				if (_Camera.enabled && _Camera.gameObject.layer == (int)E_LayerTags.cWorldLayer)
				{
					_Camera.enabled = false;
				}
			}
		}

		m_CreateRaidaBackButton();
		m_BeforeRaidEvent = e_RaidEvent.Location;
		m_RaidFriendBorad.gameObject.SetActiveRecursively(false);

		m_CreateRaidBattleController(gameObject);

		// The snapshot comes before m_CreateList so that it holds the decks as they were before
		// any raid editing.
		m_SetRaidFriendData();
		m_CreateList(e_LocationScene.Raid);
		RaidMemberChangeCallBack();
	}

	/// <summary>
	/// Handles a tap on a deck slot during raid member editing as a two-tap state machine. A first
	/// tap records the slot, or completes a swap if a helper candidate is pending. A second tap
	/// either places the candidate, moves the monster to another slot or exchanges two slots. Every
	/// branch that completes an action clears the pending selections and redraws the current deck.
	/// </summary>
	private void SelectLocationCallBack()
	{
		e_StatusType _StatusType = e_StatusType.None;
		ManagerStatus m_Location = g_ActiveButton.transform.parent.GetComponent<ManagerStatus>();
		
		// No slot is pending yet.
		if (!SelectLocation)
		{
			DebugManager.G_SetDebugWarning("Pass 1");
			// No helper candidate is pending either, so this tap only records and highlights the
			// slot. The slot's object name is parsed as its zero-based index.
			if (SelectRaidMember == null || SelectRaidMember.status.user_id < 1)
			{
				DebugManager.G_SetDebugWarning("Pass 2");
				// int.Parse throws unless the slot's object name is numeric.
				m_DeckList.m_DeckItemArray[userData.M_UseDeck].TeamFormation.m_SelectLocationBase(int.Parse(m_Location.name));
				SelectLocation = m_Location;
				StockSelectFrined = SelectLocation.status.friend_flag;
			}
			else
			{

				// The player's own leader slot (leader and not a friend) cannot take a helper.
				if (m_Location.status.leader_flag && !m_Location.status.friend_flag) {
					return;
				}

				DebugManager.G_SetDebugWarning("Pass 3");
				SelectLocation = m_Location;

				SelectLocation.status.m_SetParam(m_Location.status);

				// For an occupied slot, the pending candidate takes over that slot's organization
				// id and position, and the monster that was there replaces the candidate in
				// m_RaidFriendArray.
				if (SelectLocation.status.m_CheckPutLocation())
				{
					DebugManager.G_SetDebugWarning("Pass 4");

					#region RaidMemberChange

					// The outgoing monster is wrapped as helper data so it stays in the helper
					// pool.
					SocialFriendData _SocialFriendData = new SocialFriendData();
					_SocialFriendData.m_SetParam(SelectLocation.status.user_id, SelectLocation.status.data.id, SelectLocation.status.monster_exp, SelectLocation.status.user_monster_id, SelectLocation.status.ability_level);

					m_ChangeRaidFriend(SelectRaidMember.status.user_monster_id, _SocialFriendData);
					#endregion


					// Positions are one-based while slot names are zero-based: slot "2" becomes
					// position 3. _BeforeLocation - 1 turns it back into the widget index.
					int _BeforeLocation = SelectLocation.status.m_GetActiveFormationPosition((int)userData.m_UseFormation, userData.M_UseDeck);
					int _CurrentLocation = int.Parse(m_Location.name) + 1;

					bool _FriendFlag = _SocialFriendData.user_id != socialHelper.m_SocialUserData.user_id;
					SelectLocation.status.friend_flag = _FriendFlag;
					SelectLocation.status.m_SetActiveFormationPosition(_CurrentLocation, -1);

					SelectRaidMember.status.organizaition_id = SelectLocation.status.organizaition_id;
					SelectRaidMember.status.Position = SelectLocation.status.ClonePosition;

					m_DeckList.m_DeckItemArray[userData.M_UseDeck].TeamFormation.m_SetTargetParam(SelectRaidMember.status, _BeforeLocation - 1, false);
					userData.m_ChangeMonster(userData.M_UseDeck, SelectLocation.status.organizaition_id, SelectRaidMember.status);

					SelectRaidMember.status = new ManagerStatusProxy();
					SelectLocation = null;
					m_Location = null;

					SelectRaidMember = null;
				}
				else
				{
					// An empty slot receives the candidate as a new deck monster in the deck's
					// open organization id.
					DebugManager.G_SetDebugWarning("Pass 5");
					int _Value;

					// A non-numeric slot name falls back to 0, which places the monster at
					// position 1.
					if (!int.TryParse(SelectLocation.name, out _Value))
					{
						_Value = 0;
					}

					// m_SetNewDeckMonster builds the entry and m_UpdateMonster writes it into the
					// deck in use.
					userData.m_UpdateMonster(userData.M_UseDeck, userData.m_SetNewDeckMonster(SelectRaidMember.status, userData.m_GetOpenOrganizationId(userData.M_UseDeck), _Value + 1));

					#region RaidMemberChange
					SocialFriendData _SocialFriendData = new SocialFriendData();
					_SocialFriendData.m_SetParam(SelectLocation.status.user_id, SelectLocation.status.data.id, SelectLocation.status.monster_exp, SelectLocation.status.user_monster_id, SelectLocation.status.ability_level);

					m_ChangeRaidFriend(SelectRaidMember.status.user_monster_id, _SocialFriendData);
					#endregion

					SelectRaidMember.status = new ManagerStatusProxy();
					SelectLocation = null;
					m_Location = null;

					SelectRaidMember = null;
				}
				// The member panel is reopened so it shows the updated helper pool.
				RaidMemberChangeCallBack();

				ManagerStatusProxy[] _ClassStatusProxy = userData.m_GetActiveMonsterDeck(userData.M_UseDeck, userData.m_UseFormation, _StatusType, true);
				
				m_DeckList.m_DeckItemArray[userData.M_UseDeck].TeamFormation.m_SetParam(gameObject, userData.M_UseDeck, _ClassStatusProxy, userData.m_GetActiveFormation(), true);

				SelectLocation = null;
				m_Location = null;

				SelectRaidMember = null;
			}

		}
		else
		{
			// A slot is already pending, so this tap completes an action against it.
			DebugManager.G_SetDebugWarning("Pass 6");

			// A candidate is pending as well: the tapped slot's monster joins the helper pool and
			// the candidate is placed by the slot's index. This path passes the parsed name
			// without adding 1.
			if (SelectRaidMember != null && SelectRaidMember.status.user_id > 0)
			{
				DebugManager.G_SetDebugWarning("Pass 7");	
				SelectLocation = m_Location;
				
				SelectLocation.status.m_SetParam(m_Location.status);

				SocialFriendData _SocialFriendData = new SocialFriendData();
				_SocialFriendData.m_SetParam(SelectLocation.status.user_id, SelectLocation.status.data.id, SelectLocation.status.monster_exp, SelectLocation.status.user_monster_id, SelectLocation.status.ability_level);
				m_AddRaidFriend(_SocialFriendData);

				// int.Parse throws unless the tapped slot's name is numeric.
				userData.m_SetNewDeckMonster(SelectRaidMember.status, int.Parse(m_Location.name));

				SelectLocation = null;
				SelectRaidMember = null;
			}
			else
			{
				DebugManager.G_SetDebugWarning("Pass 8");

				// Tapping the pending slot again only clears the selection, since both names
				// match.
				if (SelectLocation.name != m_Location.name)
				{
					DebugManager.G_SetDebugWarning("Pass 9");

					if (SelectLocation.status.m_CheckPutLocation())
					{
						DebugManager.G_SetDebugWarning("Pass 10");
						// Both slots hold monsters, so their formation positions are exchanged.
						if (m_Location.status.m_CheckPutLocation())
						{
							DebugManager.G_SetDebugWarning("Pass 11");
							int _BeforeLocation = SelectLocation.status.m_GetActiveFormationPosition((int)userData.m_UseFormation, userData.M_UseDeck);
							int _CurrentLocation = m_Location.status.m_GetActiveFormationPosition((int)userData.m_UseFormation, userData.M_UseDeck);
							
							SelectLocation.status.m_SetActiveFormationPosition(_CurrentLocation, -1);
							m_Location.status.m_SetActiveFormationPosition(_BeforeLocation, -1);
						}
						else
						{
							// The target is empty, so the monster moves to index+1 and its old
							// widget position is cleared with a blank status.
							DebugManager.G_SetDebugWarning("Pass 12");
							int _BeforeLocation = SelectLocation.status.m_GetActiveFormationPosition((int)userData.m_UseFormation, userData.M_UseDeck);
							int _CurrentLocation = int.Parse(m_Location.name) + 1;

							bool _FriendFlag = SelectLocation.status.friend_flag;
							SelectLocation.status.friend_flag =  _FriendFlag;
							SelectLocation.status.m_SetActiveFormationPosition(_CurrentLocation, -1);
							m_DeckList.m_DeckItemArray[userData.M_UseDeck].TeamFormation.m_SetTargetParam(new ManagerStatusProxy(), _BeforeLocation - 1, false);
						}
					}
				}
			}

			// Every branch of the pending-slot case ends by redrawing the deck in use and clearing
			// both selections.
			ManagerStatusProxy[] _ClassStatusProxy = userData.m_GetActiveMonsterDeck(userData.M_UseDeck, userData.m_UseFormation, _StatusType, true);
			m_DeckList.m_DeckItemArray[userData.M_UseDeck].TeamFormation.m_SetParam(gameObject, userData.M_UseDeck, _ClassStatusProxy, userData.m_GetActiveFormation(), true);

			SelectLocation = null;
			m_Location = null;

			SelectRaidMember = null;
		}
	}

	/// <summary>
	/// Handles a tap on a helper candidate in the member change panel. With no slot pending it
	/// highlights and stores the candidate, clearing other highlights when a different one was
	/// pending. With a slot pending it swaps the candidate into an occupied slot and then redraws.
	/// </summary>
	private void SelectRaidMemberCallBack()
	{
		e_StatusType _StatusType = e_StatusType.None;
		NGUILocationBase m_Location = g_ActiveButton.transform.parent.GetComponent<NGUILocationBase>();
		ManagerStatus _ManagerStatus = m_Location.GetComponent<ManagerStatus>();

		// Entries without a monster are ignored.
		if (_ManagerStatus.status.user_monster_id < 1)
		{
			return;	
		}

		// No slot is pending, so this tap only selects a candidate.
		if (!SelectLocation)
		{
			if (SelectRaidMember == null || SelectRaidMember.status.user_monster_id == _ManagerStatus.status.user_monster_id)
			{
				m_Location.m_SetActiveMask(true);
				SelectRaidMember = _ManagerStatus;
			}
			else
			{
				// Switching candidates removes the mask from every other stock entry before the
				// new one is masked.
				foreach (NGUILocationBase _NGUILocationBase in m_RaidMemberChange.m_StockMonsters)
				{
					if (_NGUILocationBase.m_ManagerStatus.status.user_monster_id != _ManagerStatus.status.user_monster_id)
					{
						_NGUILocationBase.m_SetActiveMask(false);	
					}	
				}

				m_Location.m_SetActiveMask(true);
				SelectRaidMember = _ManagerStatus;
			}

			DebugManager.G_SetDebugWarning("Pass 21");
		}
		else
		{
			// The player's own leader slot never takes a helper.
			if (SelectLocation.status.leader_flag && !SelectLocation.status.friend_flag)
			{
				return;
			}

			DebugManager.G_SetDebugWarning("Pass 22");

			// The swap runs only when both monster ids are greater than 1 and the slot is
			// occupied; otherwise only the redraw and reset below run.
			if (SelectLocation.status.user_monster_id > 1 && _ManagerStatus.status.user_monster_id > 1)
			{
				DebugManager.G_SetDebugWarning("Pass 23");

				if (SelectLocation.status.m_CheckPutLocation())
				{
					SelectRaidMember = _ManagerStatus;

					DebugManager.G_SetDebugWarning("Pass 24");
					if (SelectRaidMember != null)
					{

						if (SelectLocation.status.leader_flag && !SelectLocation.status.friend_flag && SelectLocation.status.user_id < 1 && SelectRaidMember.status.user_id == socialHelper.m_SocialUserData.user_id)
						{
							SelectRaidMember = null;
							return;
						}

						DebugManager.G_SetDebugWarning("Pass 25");

						#region RaidMemberChange

						SocialFriendData _SocialFriendData = new SocialFriendData();
						_SocialFriendData.m_SetParam(SelectLocation.status.user_id, SelectLocation.status.data.id, SelectLocation.status.monster_exp, SelectLocation.status.user_monster_id, SelectLocation.status.ability_level);

						m_ChangeRaidFriend(SelectRaidMember.status.user_monster_id, _SocialFriendData);
						#endregion
						
						// Position arithmetic matches SelectLocationCallBack: slot name "2"
						// becomes position 3, and _BeforeLocation - 1 is the widget index.
						int _BeforeLocation = SelectLocation.status.m_GetActiveFormationPosition((int)userData.m_UseFormation, userData.M_UseDeck);
						int _CurrentLocation = int.Parse(SelectLocation.name) + 1;

						bool _FriendFlag = _SocialFriendData.user_id != socialHelper.m_SocialUserData.user_id;
						SelectLocation.status.friend_flag = _FriendFlag;
						SelectLocation.status.m_SetActiveFormationPosition(_CurrentLocation, -1);

						SelectRaidMember.status.organizaition_id = SelectLocation.status.organizaition_id;
						SelectRaidMember.status.Position = SelectLocation.status.ClonePosition;

						m_DeckList.m_DeckItemArray[userData.M_UseDeck].TeamFormation.m_SetTargetParam(SelectRaidMember.status, _BeforeLocation - 1, false);
						userData.m_ChangeMonster(userData.M_UseDeck, SelectLocation.status.organizaition_id, SelectRaidMember.status);

						SelectLocation = null;
						_ManagerStatus = null;

						SelectRaidMember = null;
					
					}
				}
			}

			// Reached whether or not a swap happened, so the panel and the deck in use always
			// refresh and the pending state is cleared.
			RaidMemberChangeCallBack();

			ManagerStatusProxy[] _ClassStatusProxy = userData.m_GetActiveMonsterDeck(userData.M_UseDeck, userData.m_UseFormation, _StatusType, true);
			
			m_DeckList.m_DeckItemArray[userData.M_UseDeck].TeamFormation.m_SetParam(gameObject, userData.M_UseDeck, _ClassStatusProxy, userData.m_GetActiveFormation(), true);

			SelectLocation = null;
			_ManagerStatus = null;
			
			SelectRaidMember = null;
		}
	}

	private void m_SetRaidDetailStartCallBack(SocialRaidDetail _Detail)
	{
	}

	/// <summary>
	/// Sends the raid start request. The encounter comes from the board's detail when none is set
	/// yet. The request includes the deck string and every monster in the deck in use that belongs
	/// to another user. With no such monster it shows the "no helper" dialog and sends nothing.
	/// </summary>
	private void StartRaidCallBack()
	{
		// An encounter already chosen from a boss list item is kept rather than replaced by the
		// board's detail.
		if (m_RaidBoard.m_RaidDetail != null && encountData == null)
		{
			encountData = m_RaidBoard.m_RaidDetail.encount;
		}
		
		SocialRaidBattleStartSendParam _RaidStart = new SocialRaidBattleStartSendParam();
		_RaidStart.encount_id = encountData.encount_id;
		_RaidStart.deck = userData.m_GetRaidDeckString();
		_RaidStart.members = new SocialRaidMemberData[m_GetSelectRaidFriendCount()];

		e_StatusType _StatusType = e_StatusType.None;


		ManagerStatusProxy[] _ClassStatusProxy = userData.m_GetActiveMonsterDeck(userData.M_UseDeck, userData.m_UseFormation, _StatusType, true);
		List<SocialRaidMemberData> _RaidMembers = new List<SocialRaidMemberData>();

		// Only monsters owned by another positive user id count as members; the player's own
		// monsters are left out.
		foreach (ManagerStatusProxy _m in _ClassStatusProxy)
		{
			if (_m.user_id > 0 && _m.user_id != socialHelper.m_SocialUserData.user_id)
			{
				SocialRaidMemberData _RaidData = new SocialRaidMemberData();

				_RaidData.user_id = _m.user_id;
				_RaidData.user_monster_id = _m.user_monster_id;
 
				_RaidMembers.Add(_RaidData);
			}
		}
		

		_RaidStart.members = new SocialRaidMemberData[_RaidMembers.Count];

		for (int i = 0; i < _RaidMembers.Count; i++)
		{
			int _UserId = _RaidMembers[i].user_id;
			int _monsterId = _RaidMembers[i].user_monster_id;

			_RaidStart.members[i] = new SocialRaidMemberData();
			_RaidStart.members[i].user_id = _UserId;
			_RaidStart.members[i].user_monster_id = _monsterId;
		}

		// The member array is built before this check, but it is sent only when at least one
		// member exists.
		if (_RaidMembers.Count < 1)
		{
			m_SetDialogWindow("未選擇戰友", "至少需要一位戰友。", null, null, 0);
			return;
		}

		// The step is set to Info before the request coroutine starts.
		m_BeforeRaidEvent = e_RaidEvent.Info;
		StartCoroutine(socialHelper.m_SendRaidStart(_RaidStart));
	}

	/// <summary>
	/// Called once the raid start succeeds: it hides the monster box if it is showing and moves to
	/// the loading scene.
	/// </summary>
	public void RaidBattleStartUpCallBack()
	{
		if (m_MonsterBoxManager.gameObject.active)
		{
			m_MonsterBoxManager.gameObject.SetActiveRecursively(false);
		}

		OnSceneChangeCallBack(e_Scene.SceneLoading);
	}

	/// <summary>
	/// Re-queries the current encounter's state. The reply is delivered to SendRaidStateOK on this
	/// object, which reopens the helper picker.
	/// </summary>
	private IEnumerator m_BackRaidStateCoroutine()
	{

		yield return StartCoroutine(socialHelper.m_CheckRaidState(gameObject, "SendRaidStateOK", encountData.encount_id));
	}

	/// <summary>
	/// Takes the encounter from the tapped boss list item, then queries its state; the reply goes
	/// to SendRaidStateOK.
	/// </summary>
	private IEnumerator m_RaidStateCoroutine()
	{
		encountData = g_ActiveButton.transform.parent.GetComponent<NGUIRaidBossListItem>().encountData;
		DebugManager.G_SetDebugWarning("encountData.encount_id :" + encountData.encount_id);
		yield return StartCoroutine(socialHelper.m_CheckRaidState(gameObject, "SendRaidStateOK", encountData.encount_id));
	}


	/// <summary>
	/// Starts a raid challenge from the board's detail view. It stops when box capacity is exceeded
	/// or no event points remain. Otherwise it checks the encounter state, closes the detail view
	/// and resets the help request fields.
	/// </summary>
	private IEnumerator m_RaidChallengeStateCoroutine()
	{
		// The capacity check runs without hiding the current scene. When it fails, the team status
		// panel is destroyed and not merely hidden.
		if (!m_CheckOverList(e_Scene.SceneQuest, false))
		{
			if (m_nGUITeamStatus != null)
			{
				Destroy(m_nGUITeamStatus.gameObject);
				m_nGUITeamStatus = null;
			}

			yield break;
		}


		// Same recovery or shop offer as in FriendJoinCallBack, but the threshold ignores chosen
		// helpers: fewer than 1 point stops here.
		if (socialHelper.m_SocialUserData.event_point < 1)
		{
			if (socialHelper.m_SocialUserData.user_beast_stone > 0)
			{
				string bodyStaminaRecovery = string.Format("可使用{0}個魔獸幣，\n回復突擊點數。", ProjectData.multipurposeCoinNum);

				m_SetDialogWindow("突擊點數不足", bodyStaminaRecovery, gameObject, "RecoverySelecter", 2);
			}
			else
			{
				string bodyStaminaRecovery = string.Format("可在商城頁面購買。\n要移去商城頁面嗎？");
				
				m_SetDialogWindow("魔獸幣不足", bodyStaminaRecovery, gameObject, "MoveSceneShop", 2);
			}
			
			yield break;
		}

		// Without board detail no state is queried, but the help fields below are still reset.
		if (m_RaidBoard.m_RaidDetail != null)
		{
			encountData = m_RaidBoard.m_RaidDetail.encount;

			yield return StartCoroutine(socialHelper.m_CheckRaidState(gameObject, "SendRaidStateOK", m_RaidBoard.m_RaidDetail.encount.encount_id));
			m_RaidBoard.DetailDestroy();
		}
		else
		{
			DebugManager.G_SetDebugWarning("no encount data");
		}

		// The help fields are reset through the singleton instance, which is the same object when
		// only one manager exists.
		SingleObject<SceneManager>.instance.m_RaidHelpEncount  = 0;
		SingleObject<SceneManager>.instance.m_CheckRaidFailure = false;
		SingleObject<SceneManager>.instance.m_RaidHelpMember.Clear();
	}

	public void m_RaidClose()
	{
		m_RaidBoard.gameObject.SetActiveRecursively(false);
	}

	private void RaidChallengeButton()
	{
		StartCoroutine(m_RaidChallengeStateCoroutine());
	}

	/// <summary>
	/// Starts member selection for the tapped boss after the same capacity and event point gates as
	/// the challenge path.
	/// </summary>
	private void SelectRaidMembers()
	{
		if (!m_CheckOverList(e_Scene.SceneQuest, false))
		{
			if (m_nGUITeamStatus != null)
			{
				Destroy(m_nGUITeamStatus.gameObject);
				m_nGUITeamStatus = null;
			}

			return;
		}
		
		if (socialHelper.m_SocialUserData.event_point < 1)
		{
			if (socialHelper.m_SocialUserData.user_beast_stone > 0)
			{
				string bodyStaminaRecovery = string.Format("可使用{0}個魔獸幣，\n回復突擊點數。", ProjectData.multipurposeCoinNum);

				m_SetDialogWindow("突擊點數不足", bodyStaminaRecovery, gameObject, "RecoverySelecter", 2);
			}
			else
			{
				string bodyStaminaRecovery = string.Format("可在商城頁面購買。\n要移去商城頁面嗎？");
				
				m_SetDialogWindow("魔獸幣不足", bodyStaminaRecovery, gameObject, "MoveSceneShop", 2);
			}
			
			return;
		}

		StartCoroutine(m_RaidStateCoroutine());
	}

	/// <summary>
	/// Opens the raid ranking page in the in-app web view with no extra options.
	/// </summary>
	private void RaidRankingCallBack()
	{
		socialHelper.m_ShowWebViewWithFullPath("http://ranking.example/MonsterTakt/event/ranking/redirect.html", null, e_WebViewOption.None);
	}

	/// <summary>
	/// Reply from the raid state check: it shows the back button, records MemberSelect, opens the
	/// helper picker with the returned state and hides the raid board.
	/// </summary>
	private void SendRaidStateOK(SocialRaidCheckState _RaidCheckState)
	{
		m_CreateRaidaBackButton();
		m_BeforeRaidEvent = e_RaidEvent.MemberSelect;
		m_CreateRaidFriendBoard(gameObject, _RaidCheckState);
		
		m_RaidBoard.gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Leaves the raid UI. It restores the MyPage raid window, destroys the back button and ranking
	/// rows, clears the encounter, hides the board, resets the step and shows the raid button again
	/// outside the event scene. MyPage also drops the battle controller and deck list; from Quest
	/// the player is sent to MyPage.
	/// </summary>
	private void RaidCloseCallBack()
	{

		// ChangeRaidWindow(true) on MyPage undoes the false that CreateRaidUI passes.
		switch (m_PlayScene)
		{
			case e_Scene.SceneMyPage :
				GetComponentInChildren<SceneMyPage>().ChangeRaidWindow(true);
				break;
            case e_Scene.SceneQuest:
                break;
			default:
				break;	
		}

		if (m_RaidBackButton)
		{
			Destroy(m_RaidBackButton);
			m_RaidBackButton = null;
		}
		encountData = null;
		// Ranking rows are destroyed and the list cleared, so the board starts with no rows the
		// next time it opens.
		foreach (NGUIRaidRankingItem _Ranking in m_RaidBoard.rankingItemList)
		{
			if (_Ranking)
			{
				Destroy(_Ranking.gameObject);
			}
		}

		m_RaidBoard.rankingItemList.Clear();
		m_RaidBoard.gameObject.SetActiveRecursively(false);
		m_BeforeRaidEvent = e_RaidEvent.None;
        // The event scene does not get the raid button back.
        if (m_PlayScene != e_Scene.SceneEvent)
        {
            CreateRaidButton();
        }

        // A second switch runs after the common cleanup, because the scene-specific teardown and
        // the return to MyPage must come last.
        switch (m_PlayScene)
		{
			case e_Scene.SceneMyPage :
				if (m_RaidBattleController)
				{
					Destroy(m_RaidBattleController);
					m_RaidBattleController = null;
				}

				if (m_DeckListManager)
				{
					m_DeckListManager.gameObject.SetActiveRecursively(false);
				}
				break;
            case e_Scene.SceneQuest:
                OnSceneChangeCallBack(e_Scene.SceneMyPage);
                break;
            default:
				break;	
		}
	}

	/// <summary>
	/// Asks the chosen helpers to join the encounter. The user ids are copied in list order, and
	/// the reply is delivered to RaidHelpCloseCallBack.
	/// </summary>
	private void RaidHelpCallBack()
	{
		DebugManager.G_SetDebugWarning("RaidHelpCallBack");

		int[] HelpMembers = new int[m_RaidHelpMember.Count];

		for (int i = 0; i < HelpMembers.Length; i++)
		{
			HelpMembers[i] = m_RaidHelpMember[i].user_id;
		}

		// The encounter id is read from the singleton instance's m_RaidHelpEncount.
		StartCoroutine(socialHelper.m_SendRaidSetParty(gameObject, "RaidHelpCloseCallBack", SingleObject<SceneManager>.instance.m_RaidHelpEncount, HelpMembers));
	}

	/// <summary>
	/// Closes the help window after the party request returns. The helper labels are hidden, the
	/// ranking rows shown again, the help fields reset and the detail scroll bar refreshed.
	/// </summary>
	private void RaidHelpCloseCallBack()
	{
		m_RaidBoard.helperWindow.SetActiveRecursively(false);

		for (int i = 0; i < m_RaidBoard.helperLabelList.Count; i++)
		{
			m_RaidBoard.helperLabelList[i].gameObject.SetActiveRecursively(false);
		}

		for (int i = 0; i < m_RaidBoard.rankingItemList.Count; i++)
		{
			m_RaidBoard.rankingItemList[i].gameObject.SetActiveRecursively(true);
		}

		SingleObject<SceneManager>.instance.m_RaidHelpEncount = 0;
		SingleObject<SceneManager>.instance.m_CheckRaidFailure = false;
		SingleObject<SceneManager>.instance.m_RaidHelpMember.Clear();
		m_RaidBoard.DetailScrollBar();
	}

	/// <summary>
	/// Requests fresh detail for the tapped boss and records Detail as the step.
	/// </summary>
	private void DetailUpdate()
	{
		DebugManager.G_SetDebugLog("DetailUpdate");
		SocialRaidEncountData RaidBossData = g_ActiveButton.transform.parent.GetComponent<NGUIRaidBossListItem>().encountData;

		// The reply goes to the raid board's object as "DetailUpdate", not to this manager.
		StartCoroutine(socialHelper.m_GetRaidGetDetail(m_RaidBoard.gameObject, "DetailUpdate", RaidBossData.encount_id));
		m_BeforeRaidEvent = e_RaidEvent.Detail;
	}

	private void RaidDetailCallBack()
	{
		RaidCallBack();
	}

	

	/// <summary>
	/// Fetches the player's raid event info and then rebuilds the raid UI in list mode. The back
	/// button is destroyed and Info recorded immediately, without waiting for the reply.
	/// </summary>
	public void RaidCallBack()
	{
		// Throws KeyNotFoundException when no Raid event id has been stored.
		int _Id = m_CurrentEventId[e_EventType.Raid];


		// The lambda passes detail=false, so CreateRaidUI runs in list mode once the info has
		// loaded.
		StartCoroutine(SingleObject<SocialHelper>.instance.m_EventGetMyInfo(_Id, true, () => {CreateRaidUI(false);}));
		
		if (m_RaidBackButton)
		{
			Destroy(m_RaidBackButton);
			m_RaidBackButton = null;
		}
		
		m_BeforeRaidEvent = e_RaidEvent.Info;
	}

	/// <summary>
	/// Shows the raid board and, on MyPage, switches the page's raid window with false.
	/// </summary>
	public void CreateRaidUI(bool detail = false)
	{
		CreateRaidBoard(detail);
		
		switch (m_PlayScene)
		{
			case e_Scene.SceneMyPage :
				GetComponentInChildren<SceneMyPage>().ChangeRaidWindow(false);
				break;
			case e_Scene.SceneQuest :
				break;
			default:
				break;	
		}
	}

	public void m_DisableFormationListInfo()
	{
		if (m_FormationInfo != null)
		{
			m_FormationInfo.gameObject.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Opens the formation picker and makes _delegate the receiver of its messages. It is created
	/// once on the object layer's top sort layer. Its first child is the sliding list, which is
	/// reset and played in with the user's formations.
	/// </summary>
	public void StartFormationListManager(GameObject _delegate)
	{
		if (m_FormationSelect == null)
		{
			GameObject _FormationSelect = Instantiate(Resources.Load(g_FormationSelectPrefab)) as GameObject;
			Transform _FormationSelectTransform = _FormationSelect.transform;
			
			_FormationSelectTransform.parent = m_ObjectLayerEvent;
			_FormationSelectTransform.localScale = Vector3.one;
			m_FormationSelect = _FormationSelect;
			// The first child of the prefab is taken as the list manager that slides; XChangeMask
			// and m_ResetSelectMask depend on it.
			m_FormationListManager = _FormationSelectTransform.GetChild(0).gameObject;
			
			NGUIHelper.g_SetUILayer(_FormationSelect, E_LayerTags.cObjectTopLayer);
		}
		else
		{
			m_FormationSelect.SetActiveRecursively(true);
		}

		// On the quest scene or with a raid encounter set, the picker sits at y 165.5 (205 in the
		// iOS layout); elsewhere it stays at 29.7 in both layouts.
		m_FormationSelect.transform.localPosition = new Vector3(0, m_PlayScene == e_Scene.SceneQuest || encountData != null ? 165.5f : 29.7f, 0);

		if (ProjectData.g_iOSPosition)
		{
			m_FormationSelect.transform.localPosition = new Vector3(0, m_PlayScene == e_Scene.SceneQuest || encountData != null ? 205f : 29.7f, 0);
		}
		
		NGUIHelper.g_SetButtonDelegate(_delegate, m_FormationSelect, true);
		
		// The slide is initialized with 0 and 181 before the In action is set.
		m_FormationListManager.GetComponent<NGUISlideAnim>().Initialize(0f, false, 181f);
		m_FormationListManager.GetComponent<NGUISlideAnim>().m_AnimAction = e_AnimAction.In;
		
		m_FormationListManager.GetComponentInChildren<NGUIFormationSubList>().m_SetUserFormation(_delegate);
	}

	/// <summary>
	/// Shows the quest event banner. The first call with a parent adopts the given banner object
	/// rather than instantiating one; later calls reactivate it. Each call sets the sprite from the
	/// event's banner id and scales it to 80 percent of the sprite's inner size.
	/// </summary>
	public void m_CreateQuestEventBanner(GameObject _banner, Transform _parent, int _master_id)
	{
		// When a banner is already held, _banner and _parent are not used.
		if (m_QuestEventBanner == null && _parent != null)
		{
            _banner.transform.parent = _parent.transform;

            if (ProjectData.g_iOSPosition)
            {
				_banner.transform.localPosition = new Vector3(-16.5f, 244f, -500f);
            }
            else
            {
            	_banner.transform.localPosition = new Vector3(-16.5f, 164f, -500f);
            }

            m_QuestEventBanner = _banner.GetComponent<UISprite>();			
			NGUIHelper.g_SetUILayer(_banner, E_LayerTags.cObjectTopLayer);
		}
		else
		{
			m_QuestEventBanner.gameObject.SetActiveRecursively(true);
		}
		
		MasterAchievementData _MasterData = new MasterAchievementData();
		MasterAchievementData.s_QuestEventMaster _MasterEntity = _MasterData.m_GetQuestEventMasterData(_master_id);
		
		MasterBannerData _MasterBannerData = new MasterBannerData();
		
		m_QuestEventBanner.spriteName = _MasterBannerData.m_GetBannerDetail(_MasterEntity.banner_id).sprite_name;
		m_QuestEventBanner.MakePixelPerfect();
		
		// Scale is 0.8 times the inner rect: an inner size of 200x50 gives a localScale of 160x40.
		m_QuestEventBanner.transform.localScale = new Vector3(m_QuestEventBanner.sprite.inner.width * 0.8f, m_QuestEventBanner.sprite.inner.height * 0.8f, 1);
		
		DebugManager.G_SetDebugWarning(m_QuestEventBanner.spriteName);	
	}

	/// <summary>
	/// Shows the rewards for the given quest event master ids. The object-layer part and its
	/// over-layer counterpart are created together; m_DestroyCommonObject also removes them
	/// together.
	/// </summary>
	public void m_CreateReward(GameObject _delegate, List<int> _quest_event_master_ids)
	{
		if (m_RewardObject == null)
		{
			GameObject _RewardObject = Instantiate(Resources.Load(g_RewardObjectPrefab)) as GameObject;
			m_RewardObject = _RewardObject;
			_RewardObject.transform.parent = m_ObjectLayerEvent;
			_RewardObject.transform.localScale = Vector3.one;
			_RewardObject.transform.localPosition = Vector3.zero;
			
			GameObject _RewardOver = Instantiate(Resources.Load(g_ReWardOverPrefab)) as GameObject;
			m_RewardOver = _RewardOver;
			_RewardOver.transform.parent = m_OverLayerEvent;
			_RewardOver.transform.localScale = Vector3.one;
			_RewardOver.transform.localPosition = Vector3.zero;
		}
		else
		{
			m_RewardObject.SetActiveRecursively(true);
			m_RewardOver.SetActiveRecursively(true);
		}
		
		// The reward object is disabled through NGUIHelper before it is initialized with its
		// over-layer counterpart.
		NGUIHelper.g_SetEnable(m_RewardObject, false);
		
		m_RewardObject.GetComponent<NGUIRewardObject>().Initialize(_delegate, m_RewardOver.GetComponent<NGUIRewardOver>(), _quest_event_master_ids);
	}


	/// <summary>
	/// Hides the formation picker but keeps its instance; EndFormationListManager destroys it.
	/// </summary>
	public void m_DisableFormationListManager()
	{
		if (m_FormationSelect != null)
		{
			m_FormationSelect.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Shows or hides the exchange mask inside the picker, hiding it by default. The picker must
	/// exist, since the lookup is not checked.
	/// </summary>
	public void XChangeMask(bool _Active = false)
	{
		m_FormationSelect.transform.Find("MoveObject/XChangeMask").gameObject.SetActiveRecursively(_Active);
	}

	public void m_ResetSelectMask()
	{
		m_FormationListManager.GetComponentInChildren<NGUIFormationSubList>().m_ResetMask();
	}

	public void ResetFormationListManager()
	{
		m_FormationListManager.GetComponentInChildren<NGUIFormationSubList>().m_ResetMask();
	}

	/// <summary>
	/// Destroys the picker, so the next StartFormationListManager rebuilds it and its list manager
	/// child.
	/// </summary>
	public void EndFormationListManager()
	{
		if (m_FormationSelect != null)
		{
			Destroy(m_FormationSelect);
			m_FormationSelect = null;
		}
	}

	/// <summary>
	/// Hides the deck list and resets the detail model with false, the value m_EndMonsterDetail
	/// also uses.
	/// </summary>
	public void m_NoActiveCommonObject(e_Scene _Scene)
	{
		if (m_DeckListManager)
		{
			m_DeckListManager.SetActiveRecursively(false);
		}
		
		MonsterDetail.m_ResetDetail(false);
	}

	/// <summary>
	/// Remembers the tapped friend in FriendData and opens their info panel with the playing scene
	/// as the receiver. GetDetailMonsterCallBack later reads FriendData, so this call must come
	/// first.
	/// </summary>
	private void FriendInfomationCallBack()
	{
		FriendData = g_ActiveButton.transform.parent.GetComponent<NGUIQuestFriend>().m_FriendData;
		m_CreateFriendListInfo(gameObject, m_GetPlaySceneObject, FriendData, true, null);
	}

	/// <summary>
	/// Places a loaded friend monster in the detail root, on the scene-render layer and in the
	/// detail pose with its shadow removed. Its status is built from the remembered friend's leader
	/// monster, and the detail info replaces the friend info panel.
	/// </summary>
	private void GetDetailMonsterCallBack(GameObject _monster)
	{
		BattleQuestMonster _BattleQuestMonster = _monster.GetComponent<BattleQuestMonster>();
		_monster.transform.parent = SingleObject<MonsterDetail>.instance.transform;
		
		
		foreach (Transform _MonsterObject in _monster.GetComponentsInChildren<Transform>())
		{
			_MonsterObject.gameObject.layer = (int)E_LayerTags.cSceneRenderLayer;
		}
		
		_monster.transform.localPosition = Vector3.zero;
		_monster.transform.localRotation = Quaternion.identity;
		_monster.transform.Rotate(new Vector3(0, ProjectData.g_DetailRat, 0));
		
		g_SetMonsterModelPosition(e_MonsterPositionType.Detail, _BattleQuestMonster);
		g_DeleteMonsterShadow(_monster);
		
		ManagerStatusProxy _ClassStatus = new ManagerStatusProxy();
		// FriendData must be set by FriendInfomationCallBack first, otherwise this throws.
		_ClassStatus.m_SetFriendManagerStatusProxy(FriendData.leader_monster, true);
		_BattleQuestMonster._Status = _ClassStatus;
		_BattleQuestMonster.SetAnimation(MonsterMotion.STAND, AnimMode.PLAY);		
		
		m_CreateMonsterDetailInfo(_monster);
		m_DisableFriendListInfo();
	}

	/// <summary>
	/// Tears down every lazily created panel on a scene change. Each destroyed panel's field is
	/// reset to null so the next m_Create* call instantiates it again, and the raid helper slots
	/// are cleared and the detail model reset.
	/// </summary>
	public void m_DestroyCommonObject()
	{
		MonsterDetail.m_ResetDetail(true);
		
		m_ClearRaidFriend();

		if (m_RaidBackButton)
		{
			Destroy(m_RaidBackButton);
			m_RaidBackButton = null;
		}

		if (m_RaidBoard != null)
		{
			Destroy(m_RaidBoard.gameObject);
			m_RaidBoard = null;
		}

		if (m_RaidButton != null)
		{
			Destroy(m_RaidButton.gameObject);
			m_RaidButton = null;
		}

		if (m_RaidMemberChange != null)
		{
			Destroy(m_RaidMemberChange.gameObject);
			m_RaidMemberChange = null;
		}

		if (m_nGUITeamStatus != null)
		{
			Destroy(m_nGUITeamStatus.gameObject);
			m_nGUITeamStatus = null;
		}

		if (m_RaidBattleController != null)
		{
			Destroy(m_RaidBattleController);
			m_RaidBattleController = null;
		}

		if (m_RaidFriendBorad != null)
		{
			Destroy(m_RaidFriendBorad.gameObject);
			m_RaidFriendBorad = null;
		}
		
		if (m_ListInfo != null)
		{
			Destroy(m_ListInfo.gameObject);
			m_ListInfo = null;
		}
		
		if (m_DetailInfo != null)
		{
			Destroy(m_DetailInfo.gameObject);
			m_ListInfo = null;
		}
		
		if (m_FormationInfo != null)
		{
			Destroy(m_FormationInfo.gameObject);
			m_FormationInfo = null;
		}

		if (m_FormationSelect != null)
		{
			Destroy(m_FormationSelect);
			m_FormationSelect = null;
		}

		if (m_ProfileInfo != null)
		{
			Destroy(m_ProfileInfo.gameObject);
			m_ProfileInfo = null;
		}

		if (m_FriendListInfo != null)
		{
			Destroy(m_FriendListInfo.gameObject);
			m_FriendListInfo = null;
		}

		if (m_FriendChangeBoard != null)
		{
			Destroy(m_FriendChangeBoard.gameObject);
			m_FriendChangeBoard = null;
		}

		if (m_SendFriendMail != null)
		{
			Destroy(m_SendFriendMail.gameObject);
			m_SendFriendMail = null;
		}
		

		
		// The reward pair is destroyed together and the social reward container is cleared.
		if (m_RewardOver != null)
		{
			Destroy(m_RewardObject);
			Destroy(m_RewardOver);
			
			m_RewardObject = null;
			m_RewardOver = null;
			
			socialHelper.m_RewardContainer.Clear();
		}


		if (m_QuestEventSymbol != null)
		{
			Destroy(m_QuestEventSymbol.gameObject);
			m_QuestEventSymbol = null;
		}
	}

	/// <summary>
	/// Over-capacity window choice for more space: it animates the window out, re-enables the
	/// footer, sets the center tab and opens the shop.
	/// </summary>
	private void OverExtensionCallBack()
	{
		m_OverListWindow.m_nGUIScaleAnim.AnimAction = e_AnimAction.Out;
		
		m_SwitchFooterButton(true);

		m_SceneTabType = e_TabType.Center;

		if (m_SceneList[(int)e_Scene.SceneShop] != null
		    && m_PlayScene == e_Scene.SceneShop)
		{
			m_SceneList[(int)e_Scene.SceneShop].SetActiveRecursively(true);
			m_SceneList[(int)e_Scene.SceneShop].GetComponent<SceneShop>().Initialize();
		}
		else
		{
			OnSceneChangeCallBack(e_Scene.SceneShop);
			
		}
	}

	/// <summary>
	/// Over-capacity choice to sell: an ItemBox window leads to the item box, any other type to the
	/// monster box. The target is reinitialized in place when it is already playing.
	/// </summary>
	private void OverSellCallBack()
	{
		m_OverListWindow.m_nGUIScaleAnim.AnimAction = e_AnimAction.Out;
		
		m_SwitchFooterButton(true);

		// Any type other than ItemBox, MonsterBox included, chooses the monster box scene.
		e_Scene _Scene = m_OverListWindow.m_BoxListType != e_BoxListType.ItemBox ? e_Scene.SceneMonsterBox : e_Scene.SceneItemBox;

		if (m_SceneList[(int)_Scene] != null
		    && m_PlayScene == _Scene)
		{
			m_SceneList[(int)_Scene].SetActiveRecursively(true);
			switch (_Scene)
			{
				case e_Scene.SceneMonsterBox :
					m_SceneList[(int)_Scene].GetComponent<SceneMonsterBox>().Initialize();
					break;
				
				case e_Scene.SceneItemBox :
					m_SceneList[(int)_Scene].GetComponent<SceneItemBox>().Initialize();
					break;
			}
		}
		else
		{
			OnSceneChangeCallBack(_Scene);
			
		}
	}

	/// <summary>
	/// Over-capacity choice to combine monsters: it opens the strengthen scene, or reinitializes it
	/// when it is already playing.
	/// </summary>
	private void OverSynthesisCallBack()
	{
		m_OverListWindow.m_nGUIScaleAnim.AnimAction = e_AnimAction.Out;
		
		m_SwitchFooterButton(true);

		if (m_SceneList[(int)e_Scene.SceneStrong] != null
		    && m_PlayScene == e_Scene.SceneStrong)
		{
			m_SceneList[(int)e_Scene.SceneStrong].SetActiveRecursively(true);
			m_SceneList[(int)e_Scene.SceneStrong].GetComponent<SceneStrong>().Initialize();
		}
		else
		{
			OnSceneChangeCallBack(e_Scene.SceneStrong);

		}
	}

	

	/// <summary>
	/// Stores a template clone of an icon once per resource id. Before cloning it copies every
	/// atlas sprite's inner rect into its outer rect, which changes the shared atlas for all its
	/// users. The clone is kept inactive on the load layer.
	/// </summary>
	public void m_SetLocalCacheMonsterIcon(GameObject _Icon, int _Resource_id)
	{		
		if (!m_MonsterIconContainer.ContainsKey(_Resource_id.ToString()))
		{
			UISprite _sprite = _Icon.GetComponent<UISprite>();
			
			// Setting outer to inner removes the padding between the two rects for every sprite in
			// the atlas.
			foreach (UIAtlas.Sprite _UpdateSprite in _sprite.mAtlas.sprites)
			{
				_UpdateSprite.outer = _UpdateSprite.inner;
			}
			
			// Only the first icon for an id is stored; later calls with the same id do nothing.
			GameObject _Clone = (GameObject)Instantiate((UnityEngine.Object)_Icon);
			_Clone.transform.parent = m_MonsterIconParent;
			_Clone.name = _Resource_id.ToString();
			NGUIHelper.g_SetUILayer(_Clone, E_LayerTags.cLoadLayer);
			m_MonsterIconContainer.Add(_Resource_id.ToString(), _Clone);
			_Clone.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Returns a new copy of the cached template for the id under the given parent, or null for id
	/// 0 or an id that has not been cached.
	/// </summary>
	public GameObject m_GetLocalCacheMonsterIcon(GameObject _ParentObject, int _Resource_id)
	{
		if (_Resource_id == 0)
		{
			return null;	
		}
		
		if (m_MonsterIconContainer.ContainsKey(_Resource_id.ToString()))
		{
			GameObject _ItemClone = Instantiate(m_MonsterIconContainer[_Resource_id.ToString()]) as GameObject;
			_ItemClone.transform.parent = _ParentObject.transform;
			// Only the clone's root takes the parent's layer; its children keep the layers copied
			// from the template.
			_ItemClone.layer = _ParentObject.layer;
			return _ItemClone;
		}
		
		return null;
	}

	/// <summary>
	/// Hides the monster box manager on a scene change, except when moving between paired scenes
	/// that share it: strengthen and evolution, or monster box and item box.
	/// </summary>
	private void m_NotActiveBoxManager(e_Scene _NextScene)
	{
		if (m_MonsterBoxManager == null)
		{
			return;
		}

		switch (m_PlayScene)
		{
			case e_Scene.SceneStrong:
				if (_NextScene != e_Scene.SceneEvolution)	
				{
					m_MonsterBoxManager.gameObject.SetActiveRecursively(false);
				}

				break;
				
			case e_Scene.SceneEvolution:
				if (_NextScene != e_Scene.SceneStrong)
				{
					m_MonsterBoxManager.gameObject.SetActiveRecursively(false);
				}
				
				break;


			case e_Scene.SceneMonsterBox:
				if (_NextScene != e_Scene.SceneItemBox)	
				{
					m_MonsterBoxManager.gameObject.SetActiveRecursively(false);
				}
				
				break;
				
			case e_Scene.SceneItemBox:
				if (_NextScene != e_Scene.SceneMonsterBox)
				{
					m_MonsterBoxManager.gameObject.SetActiveRecursively(false);
				}
				
				break;
				
			default:
				m_MonsterBoxManager.gameObject.SetActiveRecursively(false);
				break;
		}
	}

	/// <summary>
	/// Resets shared state before any scene change: time scale, scroll camera, detail model and
	/// evolution detail. The box manager is hidden unless the next scene shares it.
	/// </summary>
	private void m_EndSceneInactive(e_Scene _Scene)
	{
		SystemTime.G_SetDefaultTimeScale();

		m_ScrollCamera.Reset();

		MonsterDetail.m_ResetDetail(true);
		
		m_NotActiveBoxManager(_Scene);

		if (m_EvolutionDetail != null)
		{
			m_EvolutionDetail.gameObject.SetActiveRecursively(false);
		}
	}

	public void m_SetLoadSceneForMemCache()
	{
		StartCoroutine(m_LoadSceneForMemCache());
	}

	/// <summary>
	/// Preloads MyPage, Quest and Location additively when their roots are missing, then sets
	/// m_LoadSceneFlag.
	/// </summary>
	public IEnumerator m_LoadSceneForMemCache()
	{
		List<e_Scene> _sceneList = new List<e_Scene>
		{
			e_Scene.SceneMyPage,
			e_Scene.SceneQuest,
			e_Scene.SceneLocation
		};

		foreach (e_Scene _scene in _sceneList)
		{
			// Scenes already held in m_SceneList are not loaded again.
			if (m_SceneList[(int)_scene] == null)
			{
				AsyncOperation async = Application.LoadLevelAdditiveAsync(_scene.ToString());
				
				yield return async;
				// One extra frame passes after the load before m_SceneList is checked. A root that
				// is present is switched on with PanelOn and then deactivated, so it waits hidden
				// until it is needed.
				yield return null;
				
				if (m_SceneList[(int)_scene] != null)
				{
					m_SceneList[(int)_scene].GetComponent<SceneBase>().PanelOn();
					m_SceneList[(int)_scene].SetActiveRecursively(false);
				}
			}
		}
				
		m_LoadSceneFlag = true;
		yield break;
	}

	/// <summary>
	/// During the tutorial it loads the gacha scene additively and synchronously; outside the
	/// tutorial it does nothing.
	/// </summary>
	public IEnumerator OnTutorialGachaCallBack()
	{
		if (!m_TutorialFlag) {
			yield break;
		}
		
		Application.LoadLevelAdditive(e_Scene.SceneGacha.ToString());
	}
	
	/// <summary>
	/// Moves the tutorial's navigation arrow into the gacha grid. It marks the arrow finished,
	/// removes the arrow's own UIPanel, puts its children on the world layer and restarts its
	/// motion over the target sprites.
	/// </summary>
	public void TutorialArrowMove(List<UISprite> _ArrowTargetSprites)
	{
		GetComponentInChildren<SceneTutorial>().naviArrow.transform.parent = GetComponentInChildren<SceneGacha>().m_GridContents;
		GetComponentInChildren<SceneTutorial>().naviArrow.isFinish = true;
		// In NGUI a widget is drawn by its nearest parent UIPanel, so removing this one lets the
		// grid's panel draw the arrow.
		Destroy(GetComponentInChildren<SceneTutorial>().naviArrow.GetComponent<UIPanel>());
		
		foreach (Transform _Button in GetComponentInChildren<SceneTutorial>().naviArrow.transform)
		{
			_Button.gameObject.layer = (int)E_LayerTags.cWorldLayer;
		}
		
		// With ArrowPosition 0 the arrow moves from (124, 500, -250) to (124, 450, -250); each
		// step of ArrowPosition would lower both ends by 230.
		int ArrowPosition = 0;
		
		
		GetComponentInChildren<SceneTutorial>().naviArrow.Initialize(new Vector3(124, 500f + (ArrowPosition * -230), -250), new Vector3(124f, 450f + (ArrowPosition * -230), -250), 100f, null, _ArrowTargetSprites);
	}

	/// <summary>
	/// During the tutorial it destroys the gacha scene root and clears its slot, so a later change
	/// loads the scene again.
	/// </summary>
	public void OnTutorialGachaCallDestory()
	{
		if (!m_TutorialFlag) {
			return;
		}
		
		DestroyObject(m_SceneList[(int)e_Scene.SceneGacha]);
		m_SceneList[(int)e_Scene.SceneGacha] = null;
	}
	

	/// <summary>
	/// Entry point for every scene change. It resets leftover state, restores raid decks when
	/// outside a raid battle, and (outside the tutorial) offers a restart after a date change and
	/// checks capacity. It then destroys shared panels, hides shared objects, sends a remarketing
	/// ping and starts the change coroutine.
	/// </summary>
	public void OnSceneChangeCallBack(e_Scene _scene)
	{
		m_EndSceneInactive(_scene);

		m_ChangeRaidEndDeck(_scene);

		// During the tutorial both the date check and the capacity check are skipped.
		if (!m_TutorialFlag)
		{
			switch (_scene)
			{
			case e_Scene.SceneTitle:
			case e_Scene.SceneLoading:
			case e_Scene.SceneQuestResult:
			case e_Scene.SceneBattleQuest:
			case e_Scene.SceneLoginBonus:
			case e_Scene.SceneLogo:
				break;
				
			default:
				// DateTime.Compare is positive when the current time is later than
				// m_LoginDateTime. In that case the dialog offers m_ChangeSceneOnLogin, and the
				// change below still goes ahead.
				if (System.DateTime.Compare(System.DateTime.Now, m_LoginDateTime) > 0)
				{
					m_SetDialogWindow(string.Empty, "已變更日期", gameObject, "m_ChangeSceneOnLogin");
				}
				break;
			}

			// A set m_RaidEncountID skips the capacity check. When the check fails the change is
			// abandoned, and this single-argument overload has already deactivated the playing
			// scene.
			if (m_RaidEncountID == 0 && !m_CheckOverList(_scene))
			{
				return;
			}
		}

		// Shared panels are destroyed before the new scene starts, so the new scene builds its own
		// from scratch.
		m_DestroyCommonObject();
		
		m_NoActiveCommonObject(_scene);

		// Sends a remarketing ping whose path is "/" plus the scene name.
		AdWordsAndroidInterface.RecodeRemarketingPing("/" + _scene.ToString());

		StartCoroutine(m_SceneChangeCoroutine(_scene));
	}

	private void RaidGachaCallBack()
	{
		OnSceneChangeCallBack(e_Scene.SceneGacha);
	}
	
	/// <summary>
	/// Outside a raid battle, leaving a screen drops the raid encounter and puts back any decks
	/// saved before raid editing.
	/// </summary>
	private void m_ChangeRaidEndDeck(e_Scene _Scene)
	{
		if (m_CheckRaidIn)
		{
			return;
		}

		encountData = null;
		m_ResetRaidDeckData();
	}

	/// <summary>
	/// Copies the three decks saved by m_SetRaidFriendData back into the location decks. It runs
	/// only when a stock array exists and the entry for the deck in use has at least one monster;
	/// otherwise the decks are left as they are.
	/// </summary>
	private void m_ResetRaidDeckData()
	{
		if (userData.m_StockDeck == null || userData.m_StockDeck.Length < 1)
		{
			return;
		}

		if (userData.m_StockDeck[userData.M_UseDeck] == null)
		{
			return;
		}

		if (userData.m_StockDeck[userData.M_UseDeck].m_Monsters == null)
		{
			return;
		}

		if (userData.m_StockDeck[userData.M_UseDeck].m_Monsters.Length < 1)
		{
			return;
		}
		
		// All three decks are copied back, not only the one in use.
		for (int i = 0; i < 3; i++)
		{
			userData.m_LocationDeck[i] = new UserData.LocationDeck(userData.m_StockDeck[i]);
		}

		// A new empty three-slot array replaces the stock, so a second call finds no monsters and
		// returns early.
		userData.m_StockDeck = null;
		userData.m_StockDeck = new UserData.LocationDeck[3];
	}
	
	/// <summary>
	/// Undoes the last raid setup step recorded in m_BeforeRaidEvent. Info, Detail and
	/// LocationFormationInfo need no undo.
	/// </summary>
	private void RaidBackButtonCallBack()
	{
		DebugManager.G_SetDebugWarning("RaidBackButtonCallBack");
		
		switch (m_BeforeRaidEvent)
		{
			case e_RaidEvent.Info:
				break;
			
			case e_RaidEvent.Detail:
				break;

			// Leaving helper selection closes the picker, restores the panel size, clears helpers,
			// restores decks and returns to the raid board.
			case e_RaidEvent.MemberSelect :
				m_RaidFriendBorad.gameObject.SetActiveRecursively(false);
				nguiSceneInfo.ChangeUIPanelSize(true);
				
				m_ClearRaidFriend();
				m_ResetRaidDeckData();
				RaidCallBack();
				break;

			// Leaving deck editing hides the editor, re-queries the encounter state so the helper
			// picker reopens, turns the quest world cameras back on, clears helpers and restores
			// decks.
			case e_RaidEvent.Location :
				m_DeckListManager.gameObject.SetActiveRecursively(false);
				m_RaidMemberChange.gameObject.SetActiveRecursively(false);
				m_RaidBattleController.gameObject.SetActiveRecursively(false);

				StartCoroutine(m_BackRaidStateCoroutine());

				if (GetComponentInChildren<SceneQuest>())
				{
					foreach (Camera _Camera in m_SceneList[(int)e_Scene.SceneQuest].GetComponentsInChildren<Camera>())
					{
						if (!_Camera.enabled && _Camera.gameObject.layer == (int)E_LayerTags.cWorldLayer)
						{
							_Camera.enabled = true;
						}
					}
				}

				m_ClearRaidFriend();
				m_ResetRaidDeckData();
				break;

			case e_RaidEvent.LocationFormationInfo :
				break;

			// Leaving the formation picker restores the snapshot taken by SelectFormation,
			// rebuilds the deck list and destroys the picker.
			case e_RaidEvent.LocationFormationSelect:
				m_RaidMemberChange.gameObject.SetActiveRecursively(false);


				m_FormationSetting.m_ResetFormationData();

				m_CreateList(e_LocationScene.Raid);
				EndFormationListManager();
				break;
	

			// Leaving team status returns to the deck list.
			case e_RaidEvent.LocationStatus :
				m_RaidMemberChange.gameObject.SetActiveRecursively(false);
				m_CreateList(e_LocationScene.Raid);
				break;
			
			default:
				DebugManager.G_SetDebugWarning("NO EVENT");
				break;
		}
	}

	private void m_CheckRaidFlag(e_Scene _scene)
	{
			switch (_scene)
			{
				case e_Scene.SceneLoading:

					break;
					
			}
	}
	
	/// <summary>
	/// Performs the scene swap. It reopens the raid UI after a failure on MyPage or Quest, frees
	/// assets after the tutorial, then reactivates and initializes the cached target root or loads
	/// its level additively. Finally it hides or destroys the previous root and sets m_PlayScene.
	/// </summary>
	private IEnumerator m_SceneChangeCoroutine(e_Scene _scene)
	{
		isSceneInit = false;

		// After a raid failure the raid UI is reopened when landing on MyPage or Quest.
		if (m_CheckRaidFailure)
		{
			if (_scene == e_Scene.SceneMyPage || _scene == e_Scene.SceneQuest)
			{
				RaidCallBack();	
			}
		}

		// The tutorial's assets are released once, on the first change after the tutorial has
		// ended.
		if (m_BeforeScene == e_Scene.SceneTutorial && !m_TutorialFlag)	
		{
			AsyncOperation async = Resources.UnloadUnusedAssets();
			yield return async;
		}
		
		// Captured before m_PlayScene changes, because the branches below still read the old
		// value.
		m_BeforeScene = m_PlayScene;	
		

		// A cached root is reactivated and reinitialized, since a scene loaded earlier does not
		// run its setup again.
		if (m_SceneList[(int)_scene] != null)
		{
			m_SceneList[(int)_scene].SetActiveRecursively(true);
			
			switch (_scene)
			{
				case e_Scene.SceneTitle :				
					m_SceneList[(int)_scene].GetComponent<SceneTitle>().Initialize();
					break;
				
				case e_Scene.SceneMyPage :				
					m_SceneList[(int)_scene].GetComponent<SceneMyPage>().Initialize();
					break;
					
				case e_Scene.SceneQuest :				
					m_SceneList[(int)_scene].GetComponent<SceneQuest>().Initialize();
					break;
					
				case e_Scene.SceneLocation :		
					m_SceneList[(int)_scene].GetComponent<SceneLocation>().Initialize();
					break;
					
				case e_Scene.SceneMenu :			
					m_SceneList[(int)_scene].GetComponent<SceneMenu>().Initialize();
					break;
					
				case e_Scene.SceneGacha :
					m_SceneList[(int)_scene].GetComponent<SceneGacha>().Initialize();				
					break;
					
				case e_Scene.SceneShop :
					m_SceneList[(int)_scene].GetComponent<SceneShop>().Initialize();					
					break;
					
				// The costume scene is initialized through its SceneShop component.
				case e_Scene.SceneCostume :		
					m_SceneList[(int)_scene].GetComponent<SceneShop>().Initialize();					
					break;
			}
		}
		else
		{
			// One extra frame after the additive load, before the previous root is handled.
			AsyncOperation async = Application.LoadLevelAdditiveAsync(_scene.ToString());
			
			yield return async;
			yield return null;
		}

		// Restores input and hides detail in every case, even when no detail view was open.
		EndSceneDetail();

		// The previous root is handled only when it differs from the target, so re-entering the
		// same scene keeps it.
		if (m_PlayScene != e_Scene.SceneNone && _scene != m_PlayScene)
		{
			int Scene = (int)m_PlayScene;
			
			switch (m_PlayScene)
			{
				case e_Scene.SceneMyPage:
				case e_Scene.SceneQuest:		
				case e_Scene.SceneLocation:
				case e_Scene.SceneGacha:
					if (m_SceneList[Scene] != null) {
						m_SceneList[Scene].SetActiveRecursively(false);
					}
					
					break;
					
				// The battle quest root is destroyed and unused assets are released; MyPage,
				// Quest, Location and Gacha are only hidden, and every other scene is destroyed.
				case e_Scene.SceneBattleQuest:
					Destroy(m_SceneList[Scene]);
					m_SceneList[Scene] = null;
					AsyncOperation async = Resources.UnloadUnusedAssets();
					yield return async;
					
					break;

				default :
					Destroy(m_SceneList[Scene]);
					m_SceneList[Scene] = null;
					break;
			}
		}

		// m_PlayScene changes only at the very end, so code run during the swap still sees the old
		// scene.
		m_PlayScene = _scene;
	}

    /// <summary>
    /// Restart after a date change: it replaces the local SQLite connection, destroys every scene
    /// root and shared panel, hides the object layer and returns to the loading scene.
    /// </summary>
    private void m_ChangeSceneOnLogin()
	{
		socialHelper.dbConnection.Close();
		socialHelper.dbConnection = new SQLiteDB();

		foreach (GameObject _scene in m_SceneList)
		{
			if (_scene)
			{
				Destroy(_scene);
			}
		}
		
		m_DestroyCommonObject();
		m_ObjectLayerEvent.gameObject.SetActiveRecursively(false);
		OnSceneChangeCallBack(e_Scene.SceneLoading);
	}
	
	public bool m_CheckOverList(e_Scene _Scene)
	{
		return m_CheckOverList(_Scene, true);
	}

	/// <summary>
	/// Returns false, after showing a message, when the target scene cannot be entered. With
	/// nothing playing it returns true without checking. When _SceneDeactivate is true, the playing
	/// scene is hidden before the check whatever the outcome. Only the quest scene has conditions.
	/// </summary>
	public bool m_CheckOverList(e_Scene _Scene, bool _SceneDeactivate)
	{
		int Num;

	    // The playing scene is hidden even if the check below passes, so callers rely on the
	    // coming scene change to show something.
	    if (m_PlayScene != e_Scene.SceneNone)
	    {
	        if (_SceneDeactivate)
	        {
	            m_SceneList[(int)m_PlayScene].SetActiveRecursively(false);
	        }
	    }
	    else
	    {
	        return true;
	    }

		switch (_Scene)
		{
			case e_Scene.SceneQuest :
				// Num is free monster space. With a maximum of 100 and 103 monsters, Num is -3 and
				// the over window opens for the monster box.
				Num = socialHelper.m_SocialUserData.monster_max - userData.M_MonsterDic.Count;
				
				if (Num < 0)
				{
					m_ShowOverWindow(e_BoxListType.MonsterBox, Num);

					return false;
				}
				
				 Num = socialHelper.m_SocialUserData.item_max - userData.ItemList.Count;
				
				if (Num < 0)
				{
					m_ShowOverWindow(e_BoxListType.ItemBox, Num);

					return false;
				}

				// The deck cost check applies outside raids and not when coming back from a quest
				// result. A deck over the cost limit shows a dialog and redirects to the location
				// scene.
				if (encountData == null && m_BeforeScene != e_Scene.SceneQuestResult)
				{
					for (int i = 0; i < 3; i++)
					{
						if (userData.m_GetLocationCost(userData.M_UseDeck) > socialHelper.m_SocialUserData.cost)
						{
							m_SetDialogWindow(string.Empty, "使用的隊伍超出COST的上限。");
							OnSceneChangeCallBack(e_Scene.SceneLocation);	

							return false;
						}
					}
				}

				return true;
		}

		return true;
	}

	/// <summary>
	/// Shows the over-capacity window for a box type and disables the footer buttons until a choice
	/// is made. The count arrives negative from m_CheckOverList.
	/// </summary>
	public void m_ShowOverWindow(e_BoxListType type, int count)
	{
		socialHelper.m_miniLoadingBoard.gameObject.SetActiveRecursively(false);
		DebugManager.G_SetDebugLog("pass");
		m_OverListType = type;

		m_OverListWindow.gameObject.SetActiveRecursively(true);

		// The negative overflow is flipped, so -3 is shown as 3.
		m_OverListWindow.m_SetParam(type, count * -1);

		m_OverListWindow.m_nGUIScaleAnim.AnimAction = e_AnimAction.In;

		m_SwitchFooterButton(false);
	}

	/// <summary>
	/// Enables or disables every button under the footer shortcut bar; the path must exist.
	/// </summary>
	private void m_SwitchFooterButton(bool _flag)
	{
		Transform _childTransform = transform.Find("SceneLayout/UICamera/Anchor/UIEvent/ShortCut");
		
		for (int i = 0; i < _childTransform.childCount; i++)
		{
			Transform _ChildTransform = _childTransform.GetChild(i);
			NGUIHelper.g_SetButtonEnable(_ChildTransform, _flag);	
		}
	}

	/// <summary>
	/// Activates the dialog and its first child before initializing it. _delegate and _callback
	/// name the object and method to call when the dialog is confirmed.
	/// </summary>
	public void m_SetDialogWindow(string _subHead, string _text, GameObject _delegate = null, string _callback = null, int type = 0)
	{
		m_DialogWindow.gameObject.SetActiveRecursively(true);
		m_DialogWindow.transform.GetChild(0).gameObject.SetActiveRecursively(true);
		m_DialogWindow.Initialize(_subHead, _text, _delegate, _callback, type);
	}

	/// <summary>
	/// Activates the fade mask and waits for its fade animation to finish.
	/// </summary>
	public IEnumerator m_SetFadeAnimation(e_FadeMode _fade)
	{
		m_FadeMask.gameObject.SetActiveRecursively(true);
		m_FadeMask.enabled = true;
		yield return StartCoroutine(m_FadeMask.m_FadeAnimation(_fade));
	}

	/// <summary>
	/// Unlocks formations and shows one summary dialog. Each id is added to the user's formations
	/// when m_CheckUserFormation returns true and is saved to the book. Level-reward and
	/// book-reward entries use different texts, and the header comes from the first id only. An
	/// empty array shows nothing.
	/// </summary>
	public void m_SetFormationBonus(int[] _formationId, GameObject _Delegate = null, string _CallBack = null)
	{
		if (_formationId.Length < 1)
		{
			return;
		}

		bool _first = false;
		string _head = string.Empty;
		string _value = string.Empty;

		foreach (int _id in _formationId)
		{
			ManagerFormationStatus _status = new ManagerFormationStatus(_id);
			// Addition depends on the value m_CheckUserFormation returns for the id.
			if (userData.m_CheckUserFormation(_status.m_Formation.id))
			{
				userData.m_UserFormationStatus.Add(_status);
			}
			Prefs.m_SaveBookFormation(_id);

			// A positive formation level marks a level-up reward. Level 0 marks a book bonus,
			// whose text uses the race name and collection count from master data.
			if (_status.m_Formation.formation_level > 0)
			{
				if (!_first)
				{
					_head = "■升級獎勵■";
					_first = true;
				}
				_value += string.Format("到達等級：{0} ，\n\n陣型「{1}」 \n", _status.m_Formation.formation_level, _status.m_Formation.name);
			}
			else 
			{
				if (!_first)
				{
					_head = "■圖鑑獎勵■";
					_first = true;
				}
				
				MasterFormationBookBonusData _MasterFormationData = new MasterFormationBookBonusData();
				
				MasterFormationBookBonusData.s_FormationBonus _entity = _MasterFormationData.m_GetFormationBonusForFomationId(_id);
				
				MasterMonsterData _MasterMonsterData = new MasterMonsterData();
				string _raceName = _MasterMonsterData.m_GetRaceName(_entity.monster_race_id);
				
				_value += string.Format("搜集數量達到{0}：{1} 個，\n\n陣型「{2}」 \n", _raceName, _entity.bonus_num, _status.m_Formation.name);
			}
		}

		_value += "\n已開放。";

		m_SetDialogWindow(_head, _value, _Delegate, _CallBack);

		_formationId = null;
	}

	/// <summary>
	/// Places a battle model for a given view. Detail, gacha, evolution and exp views set a
	/// position and a Y rotation from the model's settings. ViewEvolution adds an offset to the
	/// current position and corrects its shadow. The iPhone 5 offset is added after every case.
	/// </summary>
	public static void g_SetMonsterModelPosition(e_MonsterPositionType _PositionType, BattleQuestMonster _monster)
	{
		Transform _monsterTransform = _monster.transform;

		_monster._LocalPositionType = _PositionType;

		switch (_PositionType)
		{
			case e_MonsterPositionType.Detail :
				_monsterTransform.localPosition = _monster._Setting.DetailPosition;
				_monsterTransform.localRotation = Quaternion.AngleAxis(ProjectData.g_DetailRat + _monster._Setting.StandRotation, Vector3.up);
				break;

			case e_MonsterPositionType.Gacha :
				_monsterTransform.localPosition = _monster._Setting.GachaPosition;
				_monsterTransform.localRotation = Quaternion.AngleAxis(SingleObject<BattleQuestParameter>.instance.ViewMonsterNotDetailRot + _monster._Setting.StandRotation, Vector3.up);
				break;
				
			case e_MonsterPositionType.Evolution:
				_monsterTransform.localPosition = _monster._Setting.EvolutionPosition;
				_monsterTransform.localRotation = Quaternion.AngleAxis(SingleObject<BattleQuestParameter>.instance.ViewMonsterNotDetailRot + _monster._Setting.StandRotation, Vector3.up);
				break;

			case e_MonsterPositionType.AddExp:
				_monsterTransform.localPosition = _monster._Setting.AddExpPosition;
				_monsterTransform.localRotation = Quaternion.AngleAxis(SingleObject<BattleQuestParameter>.instance.ViewMonsterNotDetailRot + _monster._Setting.StandRotation, Vector3.up);
				break;
			// This case adds to the current position instead of replacing it, so calling it twice
			// moves the model twice.
			case e_MonsterPositionType.ViewEvolution:
				_monsterTransform.localPosition += _monster._Setting.ViewEvolutionPosition;
				_monster.ViewEvolutionInverseOffSetShadow();
				break;
		}

		// Applied after the switch, so it stacks on whichever position was set.
		if (DebugManager.isIPhone5)
		{
			_monsterTransform.localPosition += _monster._Setting.iPhoneOffSetPosition;	
		}
	}
	
	/// <summary>
	/// Destroys the first descendant whose name contains "OBJ000_SD"; a model without such a child
	/// is left untouched.
	/// </summary>
	public static void g_DeleteMonsterShadow(GameObject _monster)
	{
		Transform[] _monsterTransformList = _monster.GetComponentsInChildren<Transform>();
		// FindIndex returns the first match only, so later children with that name are kept.
		int _Value = Array.FindIndex(_monsterTransformList, delegate(Transform obj) {
			return obj.name.IndexOf("OBJ000_SD") != -1;
		});
		
		if (_Value == -1)
		{
			return;
		}

		Destroy(_monsterTransformList[_Value].gameObject);
	}

	/// <summary>
	/// Shows a button as pressed or released by overwriting its normal sprite with its pressed or
	/// hover sprite. The original normal sprite name is not kept.
	/// </summary>
	public void m_ChangeUIButtonSprite(GameObject _ButtonObect, bool _Pressed)
	{
		UIImageButton _ImageButton = _ButtonObect.GetComponent<UIImageButton>();
		UISprite _Sprite = _ButtonObect.GetComponentInChildren<UISprite>();

		if (_Pressed)
		{
			_ImageButton.normalSprite = _ImageButton.pressedSprite;
			_Sprite.spriteName = _ImageButton.pressedSprite;

		}
		else
		{
			_ImageButton.normalSprite = _ImageButton.hoverSprite;
			_Sprite.spriteName = _ImageButton.hoverSprite;
		}
	}

	/// <summary>
	/// Opens the detail view from a list screen. Unlike m_OpenDetailWindow it hides the list info,
	/// tab board and box instead of disabling colliders, and it shows no back button.
	/// </summary>
	public void m_OpenMonsterDetail(ManagerStatusProxy _status)
	{
		m_ScrollCamera.gameObject.SetActiveRecursively(true);
		m_ScrollCamera.enabled = true;
		m_ScrollCamera.Reset();
		m_ScrollCamera.camera.enabled = true;

		m_DisableMonsterListInfo();

		if (m_ListTabBoard != null)
		{
			m_ListTabBoard.gameObject.SetActiveRecursively(false);
		}

		m_MonsterBoxManager.gameObject.SetActiveRecursively(false);

		BattleQuestArrangeBase.g_SceneScaleType = SceneScaleType.Detail;

		// When MonsterDetail already has the model, nothing is loaded and no info panel is opened.
		if (MonsterDetail.g_CheckCreateDetail(_status.resource_name)) 
		{
			return;
		}
		
		StartCoroutine(cacheManager.m_GetCacheMonster(_status, delegate(GameObject _monster) {
			BattleQuestMonster _QuestMonster = _monster.GetComponent<BattleQuestMonster>();
			MonsterDetail.g_SetMonsterModel(_monster.transform);
			
			foreach (Transform _MonsterObject in _monster.GetComponentsInChildren<Transform>())
			{
				_MonsterObject.gameObject.layer = (int)E_LayerTags.cSceneRenderLayer;
			}
			
			_monster.transform.localPosition = Vector3.zero;
			_monster.transform.localRotation = Quaternion.identity;
			_monster.transform.Rotate(new Vector3(0, ProjectData.g_DetailRat, 0));
			
			if (!_status.m_CheckPlayerCharacter())
			{
				DebugManager.G_SetDebugWarning("QuestMonster is NOT NULL");
				g_SetMonsterModelPosition(e_MonsterPositionType.Detail, _QuestMonster);
				_QuestMonster._Status.m_SetParam(_status, false);
				_QuestMonster.SetAnimation(MonsterMotion.STAND, AnimMode.PLAY);
			}
			else
			{
				_monster.GetComponent<BattleQuestPlayer>()._Status = new ManagerStatusProxy().m_GetPlayerManagerStatusProxy(userData.m_GetActiveMonsterAttack());	
			}
			
			
			g_DeleteMonsterShadow(_monster);
			m_CreateMonsterDetailInfo(_monster, _status.m_CheckPlayerCharacter() ? e_CharType.Player : e_CharType.Monster);
		}));
	}

	/// <summary>
	/// Closes the list detail view and brings back the box (except in the monster book) and the tab
	/// board, with the sell button set from the argument.
	/// </summary>
	public void m_EndMonsterDetail(bool _SellButtonActive = true)
	{
		m_DisableMonsterDetailInfo();

		if (m_PlayScene != e_Scene.SceneMonsterBook)
		{
			m_MonsterBoxManager.gameObject.SetActiveRecursively(true);
		}

		if (m_ListTabBoard != null)
		{
			m_ListTabBoard.gameObject.SetActiveRecursively(true);
			m_ListTabBoard.m_SellButton.SetActiveRecursively(_SellButtonActive);
		}

		MonsterDetail.m_ResetDetail(false);
		m_ScrollCamera.Reset();
		m_ScrollCamera.camera.enabled = false;
	}

	/// <summary>
	/// Warms shaders and then builds the icon sheets up to the master data's maximum sheet value.
	/// It runs only when the cache manager reports that icons should load.
	/// </summary>
	public IEnumerator m_RemakeIcon()
	{
		if (!cacheManager.m_CheckIconLoad())
		{
			yield break;
		}

		yield return StartCoroutine(cacheManager.m_WarmupShader());
		
		MasterMonsterData masterMonster = new MasterMonsterData();

		yield return StartCoroutine(SingleObject<CacheManager>.instance.m_GetIconSheet(masterMonster.m_GetSheetMaxValue()));
		
		yield break;
	}

	public Dictionary<string, string> dicSceneInfo = new Dictionary<string, string>();

	/// <summary>
	/// Maps each line of the text asset to an e_Scene name by counting m_PlayScene upward from its
	/// current value, then resets it to SceneNone. Dictionary.Add throws if a key is already
	/// present, so it can run only once.
	/// </summary>
	private void InitializeSceneInfo()
	{
		string[] _InfoSceneInitializeSplit = m_sceneInfoText.text.Split('\n');
		int _i = 0;
		
		foreach (string _Text in _InfoSceneInitializeSplit)
		{
			dicSceneInfo.Add(m_PlayScene.ToString(), _InfoSceneInitializeSplit[_i]);
			_i ++;
			// Line i is keyed by the scene whose value is start + i; values with no enum member
			// become their number as text.
			m_PlayScene = (e_Scene)((int)m_PlayScene + 1);
		}

		m_PlayScene = e_Scene.SceneNone;
	}

	/// <summary>
	/// Builds the action and event intervals from second counts in master data, plus a one-second
	/// adjustment.
	/// </summary>
	public void SetInterval()
	{
		MasterIntervalData masterInterval = new MasterIntervalData();
		int nomalIntervalTime = masterInterval.m_GetIntervalTime(e_IntervalType.Action);
		int eventIntervalTime = masterInterval.m_GetIntervalTime(e_IntervalType.Event);
		// Seconds are split into minutes and seconds: 90 gives TimeSpan(0, 1, 30).
		INTERVAL = new TimeSpan(0, nomalIntervalTime / 60, nomalIntervalTime % 60);
		INTERVAL_EVENT = new TimeSpan(0, eventIntervalTime / 60, eventIntervalTime % 60);
		ADJUSTED = new TimeSpan(0, 0, 1);
	}

	public TimeSpan INTERVAL;
	public TimeSpan INTERVAL_EVENT;
	public TimeSpan ADJUSTED;
	
	/// <summary>
	/// Pending formation choice plus an undo snapshot of the previous formation id and six monster
	/// positions.
	/// </summary>
	public class FormationSetting
	{
		public int FormationId;

		private int BeforeFormationId;
		private int[] BeforePosition = new int[6];

		/// <summary>
		/// The getter builds a new status from FormationId on every read; setting null zeroes the
		/// id.
		/// </summary>
		public ManagerFormationStatus FormationStatus
		{
			get
			{
				return new ManagerFormationStatus(FormationId);
			} set
			{
				if (value == null)
				{
					FormationId = 0;
					return;
				}
				
				FormationId = value.m_Formation.id;
			}
		}
		

		/// <summary>
		/// Stores the caller's position array itself, without copying it, so later changes to that
		/// array change the snapshot.
		/// </summary>
		public void m_SetFormationData(int _BeforeFormationId, int[] _BeforePosition)
		{
			BeforeFormationId = _BeforeFormationId;
			BeforePosition = _BeforePosition;
		}

		public void m_ResetData()
		{
			FormationId = 0;
			BeforeFormationId = 0;
			BeforePosition = new int[6];
		}

		/// <summary>
		/// Restores the snapshot into the deck in use and clears it, but only when one was taken
		/// (id &gt; 0); after m_ResetData it does nothing.
		/// </summary>
		public void m_ResetFormationData()
		{
			if (BeforeFormationId > 0)
			{
				UserData _UserData = SingleObject<UserData>.instance;

				_UserData.m_UseFormationStatus[(int)_UserData.m_UseFormation, _UserData.M_UseDeck] = new ManagerFormationStatus(BeforeFormationId);
				_UserData.m_SetDeckMonsterPosition(_UserData.M_UseDeck, BeforePosition);
				BeforeFormationId = 0;
				BeforePosition = new int[6];
			}
		}
	}
}
