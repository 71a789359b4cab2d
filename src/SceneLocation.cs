/*
 * Runs a deck-editing screen with three decks, a pageable monster box, a formation list, a team
 * status panel and a formation-type tab (normal, attack or defense). m_LocationEvent holds the
 * current sub-state, and m_UpdateEvent switches between sub-states. Each switch rebuilds the deck
 * views from userData and shows or hides the list, arrows, scrollbar and page controls. The
 * private CallBack methods read SceneManager.g_ActiveButton to find the pressed button, and they
 * share selection state in SelectDeckMonster, SelectListMonster, DeckTargetPosition and
 * SelectLocation. Update watches userData.M_UseDeck so any change of deck re-points the arrows on
 * the next frame. Leaving the scene checks cost, restores an unconfirmed formation, sends all
 * three decks and then posts the scene change.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms;
using System;
using JsonFx.Json;

[System.Serializable]
public class SceneLocation : SceneBase
{
	public const string g_CostumeChangePrefab = "Prefab/NGUI/common/ProfileInfo";

	public UILabel LocationCost;
	
	public NGUISlideAnim m_LabelSlideAnim;
	public GameObject SceneLabel;
	
	public NGUISlideAnim m_teamFormationSlide;
	public NGUISlideAnim m_teamStatusSlide;
	public NGUITeamStatus m_nGUITeamStatus;
	public NGUIStorageArrow[] m_StorageArrow;
	
	public NGUIPageChange m_PageChange;
	
	public Transform m_ObjectLayerUIEvent;
	public Transform m_OverLayerEvent;
	
	public NGUIScrollbar m_nguiScrollBar;
	
	/// <summary>
	/// Current sub-state of the screen. m_UpdateEvent and several callbacks write it, and
	/// BackCallBack reads it to choose where the back button goes.
	/// </summary>
	public e_LocationEvent m_LocationEvent;
	/// <summary>
	/// Status type passed to m_GetActiveMonsterDeck on every rebuild. Formation callbacks set it to
	/// Attack just before a rebuild, and m_SelectTeam, m_XChangeFormation and
	/// m_BackXChangeFormation reset it to None after their rebuilds.
	/// </summary>
	public e_StatusType m_ActiveDeckStatus = e_StatusType.None;
	
	public Transform m_ObjectEvent;
	
	private NGUIBoxListBase BoxListBase;
	private NGUIBoxListBase.m_SelectOption m_SelectOption;
	
	public NGUIBoxItemBase m_nGUIBoxItemBase;
	
	private UserData userData;
	private SocialHelper socialHelper;

	/// <summary>
	/// Monster positions of the current deck, saved by m_SelectFormation when formation editing
	/// starts. m_SceneEndCoroutine writes them back together with BeforeFormationId.
	/// </summary>
	public int[] BeforePosition = new int[6];
	
	private ScrollCamera scrollCamera;
	private SystemPlayerPrefs playerPrefs;

	public GameObject m_ColiderParent;
	
	/// <summary>
	/// Slot index parsed from the name of the pressed deck slot in m_SelectMonster. SetSelectOption
	/// allows removal only when it is below 2.
	/// </summary>
	public int m_ChengeSelectMonster;
	
	public ManagerFormationStatus FormationStatus = null;
	/// <summary>
	/// Formation id saved before a formation preview. 0 means nothing is saved, and a positive
	/// value is the id to restore on back or scene end. -1 marks a confirmed choice: it skips the
	/// restore, and the next FormationOKCallBack saves a new id because -1 is below 1.
	/// </summary>
	public int BeforeFormationId = 0;
	/// <summary>
	/// Deck slot taken from the pressed button's parent name, or -1 when no slot is chosen.
	/// SelectTeamMonsterCallBack compares it with its old value to spot a second tap on the same
	/// slot.
	/// </summary>
	public int DeckTargetPosition = -1;
	/// <summary>
	/// Deck index last handled by Update. It starts at -1 so the first Update in this scene always
	/// runs the deck-change branch.
	/// </summary>
	public int StockDeck = -1;
	
	/// <summary>
	/// First slot tapped in the two-tap move or swap in SelectLocationCallBack. It is null when no
	/// slot is waiting for a second tap.
	/// </summary>
	public ManagerStatus SelectLocation = null;
	/// <summary>
	/// Deck monster and box monster chosen for a replacement. ChangeDeckMonsterCallBack passes
	/// both, with DeckTargetPosition, to m_ReplacementLocation.
	/// </summary>
	public ManagerStatusProxy SelectDeckMonster = null;
	public ManagerStatusProxy SelectListMonster = null;
	
	/// <summary>
	/// Together with EndDeck, gives the range of deck indices rebuilt by SetDeckInit for each
	/// current deck: a start value from DeckNo and an exclusive end from EndDeck. For deck 1 the
	/// range is 0 up to 3, so decks 0, 1 and 2 are rebuilt. For deck 0 it is decks 0 and 1.
	/// </summary>
	private int[] DeckNo = new int[] { 0, 0, 1, 2, 3 };
	private int[] EndDeck = new int[] { 2, 3, 4, 5, 5};
	
	/// <summary>
	/// Dragging component of the deck list. m_UpdateEvent enables it only in the SelectTeam state.
	/// </summary>
	private UIDraggablePanel m_UIDraggablePanel=null;

	public GameObject boxCollider;
	
	public Transform m_formationList;
	public Transform Contents;
	
	/// <summary>
	/// Holds the friend flag of the first tapped slot, set in SelectLocationCallBack.
	/// </summary>
	public bool StockSelectFrined;
	public bool StockSelectActive;

	//--------------------------------------------------
	// 破棄時アンロード
	//--------------------------------------------------
	void	OnDestroy()
	{
		// Drops the references this component keeps. The storage arrows are passed to
		// ClearResource instead of being set to null.
		this.LocationCost				= null;
		this.m_LabelSlideAnim			= null;
		this.SceneLabel					= null;

		this.m_teamFormationSlide		= null;
		this.m_teamStatusSlide			= null;
		this.m_nGUITeamStatus			= null;

		this.m_ObjectLayerUIEvent		= null;
		this.m_OverLayerEvent			= null;

		this.m_nguiScrollBar			= null;

		this.m_ObjectEvent				= null;

		this.m_nGUIBoxItemBase			= null;

		this.m_ColiderParent			= null;

		this.FormationStatus			= null;

		this.SelectLocation				= null;
		this.SelectDeckMonster			= null;
		this.m_UIDraggablePanel			= null;

		this.m_formationList			= null;
		this.Contents					= null;

		this.BoxListBase				= null;
		this.m_SelectOption				= null;

		ClearResource.g_CheckDestroyObject(this.m_StorageArrow);
	}
	
	//--------------------------------------------------
	// 初期処理
	//--------------------------------------------------
	protected	void	Awake()
	{
		// Caches the shared singletons, takes the dragging panel from the deck list manager, and
		// then switches this object and its children off. Initialize does the real setup later,
		// when the scene is opened.
		m_Awake();
		
		PanelOff();
		
		userData = SingleObject<UserData>.instance;
		socialHelper = SingleObject<SocialHelper>.instance;
		sceneManager = SingleObject<SceneManager>.instance;
		playerPrefs	= SingleObject<SystemPlayerPrefs>.instance;
		scrollCamera = SingleObject<ScrollCamera>.instance;

		m_UIDraggablePanel = sceneManager.m_DeckListManager.GetComponent<UIDraggablePanel>();
	
		this.gameObject.SetActiveRecursively(false);
	}
	
	//--------------------------------------------------
	// 毎フレーム更新
	//--------------------------------------------------
	void Update()
	{
		// Does nothing unless this scene is the active one, so a deck change made elsewhere is not
		// handled here.
		if (sceneManager.m_PlayScene != e_Scene.SceneLocation)
		{
			return ;
		}
		
		// Runs once after each change of M_UseDeck, for example after ChangeFormationCallback
		// moves the deck index. SelectLocation is cleared on the old deck, whose index is still in
		// StockDeck, before StockDeck is updated.
		if (StockDeck != userData.M_UseDeck)
		{
			if (SelectLocation != null)
			{
				sceneManager.m_DeckList.m_DeckItemArray[StockDeck].TeamFormation.m_DisableLocationBase(int.Parse(SelectLocation.name));
				SelectLocation = null;
			}
			
			StockDeck = userData.M_UseDeck;
			userData.m_SaveUseDeckCount = userData.M_UseDeck;
			sceneManager.m_DeckListManager.GetComponent<NGUIStoragePosition>().m_ChangeEditDeck();
			
			// Only arrows that are already visible get the new deck index. Hidden arrows keep
			// their old settings until m_SelectTeam shows them again.
			for (int i = 0 ; i < m_StorageArrow.Length ; ++i)
			{
				if (m_StorageArrow[i].gameObject.active)
				{
					m_StorageArrow[i].m_SetParam(this.gameObject, StockDeck, 0, 3);
				}
			}

			// Reloads the new deck's monsters and pushes each one back into the user's monster
			// list.
			ManagerStatusProxy[] monsters = userData.m_GetActiveMonsterDeck(StockDeck, userData.m_UseFormation, m_ActiveDeckStatus, false, false);

			foreach (ManagerStatusProxy status in monsters)
			{
				userData.m_UpdateMonsterList(status);
			}
		}
	}
	
	/// <summary>
	/// Sets the scene up for display and leaves it in the SelectTeam state. The deck items are
	/// built first. Next the monster box gets its select callback, and then the box list is set up
	/// with a fresh select option. The final m_UpdateEvent and m_SceneStart need that list and the
	/// deck items to exist already.
	/// </summary>
	public void	Initialize()
	{
		SceneBase.g_SelfObject = this.gameObject;
		
		m_CreateList();

		// Starts each visit with no saved formation, so a stale restore cannot happen at scene
		// end.
		BeforeFormationId = 0;
		BeforePosition = new int[6];

		sceneManager.m_DeckListManager.GetComponent<NGUIStoragePosition>().Initialize(LocationCost);

		m_nguiScrollBar.gameObject.SetActiveRecursively(false);

		sceneManager.m_DisableMonsterDetailInfo();
		// The monster box is switched on only while its select delegate is registered and switched
		// off again at once. The Vector4 is the list area, which is taller when g_iOSPosition is
		// set (474 against 354).
		sceneManager.m_MonsterBoxManager.gameObject.SetActiveRecursively(true);
		sceneManager.m_MonsterBoxManager.GetComponent<NGUIListManager>().m_SetDelegateObject
		(
			this.gameObject,
			"SelectMonsterCallBack",
			new Vector4(0.0f, ProjectData.g_iOSPosition ? -135.0f : -108.0f, 640.0f, ProjectData.g_iOSPosition ? 474.0f : 354.0f),
			0.0f,
			null
		);

		sceneManager.m_MonsterBoxManager.gameObject.SetActiveRecursively(false);

		sceneManager.nguiSceneInfo.ChangeUIPanelSize(false);

		this.boxCollider.SetActiveRecursively(false);

		this.m_SelectOption = new NGUIBoxListBase.m_SelectOption(e_Scene.SceneLocation);

		BoxListBase = sceneManager.m_MonsterBoxManager.GetComponent<NGUIListManager>().M_Grid.GetComponent<NGUIBoxListBase>();
		BoxListBase.Initialize(m_SelectOption, false);

		m_UpdateEvent(e_LocationEvent.SelectTeam);

		m_SceneStart();

		m_PageChange.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Places the three deck items 640 units apart on x (0, 640 and 1280) and fills each one with
	/// its monsters and its formation for the current formation type. The deck list clip region is
	/// also 640 wide, so one deck fills the view at a time.
	/// </summary>
	private void	m_CreateList()
	{
		NGUIHelper.g_SetButtonDelegate(this.gameObject, sceneManager.m_DeckListManager.gameObject, false);
		sceneManager.m_DeckListManager.GetComponent<NGUIStoragePosition>().Clipping = new Vector4(0.0f, -40.0f, 640.0f, 600.0f);
		
		for (int i = 0 ; i < 3 ; ++i)
		{
			sceneManager.m_DeckList.m_DeckItemArray[i].transform.localPosition = new Vector3(640.0f * i, 83.0f, 80.0f);
			ManagerStatusProxy[] _monsters = userData.m_GetActiveMonsterDeck(i, userData.m_UseFormation, m_ActiveDeckStatus, false, false);
			sceneManager.m_DeckList.m_DeckItemArray[i].TeamManager.Initialize();
			NGUIHelper.g_SetButtonDelegate(this.gameObject, sceneManager.m_DeckList.m_DeckItemArray[i].gameObject, false);
			sceneManager.m_DeckList.m_DeckItemArray[i].m_ActiveTeamTabMask(false, false, false);
			sceneManager.m_DeckList.m_DeckItemArray[i].m_SetTeamNumber(i);
			sceneManager.m_DeckList.m_DeckItemArray[i].TeamManager.m_SetDeckParam(i, _monsters, false, m_LocationEvent, DeckTargetPosition);
			sceneManager.m_DeckList.m_DeckItemArray[i].TeamFormation.m_SetParam(this.gameObject, i, _monsters, userData.m_UseFormationStatus[(int)userData.m_UseFormation, i], false);
			sceneManager.m_DeckList.m_DeckItemArray[i].m_SetTeamTabDepth(userData.m_UseFormation);
			sceneManager.m_DeckList.m_DeckItemArray[i].m_ActiveTeamTabMask(false, false, false);
		}
		
		m_LabelSlideAnim.Initialize(0.0f, false, 0.0f);
		// The scrollbar length follows the same iOS switch as the list area: 446 or 338.
		if (ProjectData.g_iOSPosition)
		{
			StartCoroutine(m_nguiScrollBar.Initialize(sceneManager.m_MonsterBoxManager, 446.0f));
		}
		else
		{
			StartCoroutine(m_nguiScrollBar.Initialize(sceneManager.m_MonsterBoxManager, 338.0f));
		}

		m_nguiScrollBar.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Rebuilds only the window of decks around the current one, as given by DeckNo and EndDeck,
	/// with the same calls m_SelectTeam uses per deck.
	/// </summary>
	private void	SetDeckInit()
	{
		for (int i = DeckNo[userData.M_UseDeck] ; i < EndDeck[userData.M_UseDeck] ; ++i)
		{
			ManagerStatusProxy[] _monsters = userData.m_GetActiveMonsterDeck(i, userData.m_UseFormation, m_ActiveDeckStatus, false, false);
			
			sceneManager.m_DeckList.m_DeckItemArray[i].TeamManager.m_SetDeckParam(i, _monsters, false, m_LocationEvent, DeckTargetPosition);
			sceneManager.m_DeckList.m_DeckItemArray[i].TeamFormation.m_SetParam(this.gameObject, i, _monsters, userData.m_UseFormationStatus[(int)userData.m_UseFormation, i], false);
			
			sceneManager.m_DeckList.m_DeckItemArray[i].m_SetTeamTabDepth(userData.m_UseFormation);
			sceneManager.m_DeckList.m_DeckItemArray[i].m_ActiveTeamTabMask(false, false, false);
		}
	}
		
	/// <summary>
	/// Opens a monster's detail view from outside the normal slot flow. The deck list moves to the
	/// load layer, and the ShortCutDetailEnd state makes BackCallBack run m_ShortCutDetailEnd,
	/// which moves the deck list back.
	/// </summary>
	public	void	ShowMonsterDetail(ManagerStatusProxy status)
	{
		m_LocationEvent = e_LocationEvent.ShortCutDetailEnd;
		
		NGUIHelper.g_SetUILayer(sceneManager.m_DeckListManager, E_LayerTags.cLoadLayer);
		
		m_PageChange.gameObject.SetActiveRecursively(false);

		m_nguiScrollBar.gameObject.SetActiveRecursively(false);
		
		sceneManager.m_OpenMonsterDetail(status);
	}
	
	private	void	m_SceneStart()
	{
		m_LabelSlideAnim.AnimAction = e_AnimAction.In;
		
		sceneManager.isSceneInit = true;
	}
	
	/// <summary>
	/// Leaves the scene in a fixed order. First comes the cost check, which aborts everything and
	/// keeps the user here with a dialog. Then the formation list and the team status panel are
	/// closed, an unconfirmed formation is restored, all three decks are sent, and finally the
	/// scene message is posted.
	/// </summary>
	private	IEnumerator	m_SceneEndCoroutine(e_Scene _Scene)
	{
		if (SceneBase.g_SelfObject == null)
		{
			SceneBase.g_SelfObject = this.gameObject;
		}

		for (int i = 0 ; i < 3 ; ++i)
		{
			if (userData.m_GetLocationCost(userData.M_UseDeck) > socialHelper.m_SocialUserData.cost)
			{
				sceneManager.m_SetDialogWindow(string.Empty, "超出隊伍COST的上限。", null, null, 0);

				yield break;
			}
		}

		sceneManager.EndFormationListManager();
		
		if (m_nGUITeamStatus != null)
		{
			Destroy(m_nGUITeamStatus.gameObject);
			m_nGUITeamStatus = null;
		}

		// A positive id means a formation was previewed but never confirmed with
		// SelectFormationCallBack, so the saved id and positions are written back before the decks
		// are sent.
		if (BeforeFormationId > 0)
		{
			userData.m_UseFormationStatus[(int)userData.m_UseFormation, userData.M_UseDeck] = new ManagerFormationStatus(BeforeFormationId);
			
			userData.m_SetDeckMonsterPosition(userData.M_UseDeck, BeforePosition);
			
			BeforeFormationId = 0;
			BeforePosition = new int[6];
		}

		// The decks are sent one at a time, with each send finished before the next starts. The
		// scene change waits until all three are done.
		for (int i = 0; i < 3; ++i)
		{
			yield return StartCoroutine(socialHelper.m_SendMonsterDeck(i, null));
		}
		
		m_LabelSlideAnim.AnimAction = e_AnimAction.Out;
		
		sceneManager.m_DeckListManager.gameObject.SetActiveRecursively(false);

		m_SendSceneMessage(_Scene);
	}

	private	void	m_SceneEnd(e_Scene	_Scene)
	{
		StartCoroutine(m_SceneEndCoroutine(_Scene));
	}
	
	private	void	m_SetCostumeSceneCallBack()
	{
		m_SceneEnd(e_Scene.SceneCostume);
	}
	
	/// <summary>
	/// Hides the deck and list views and opens the detail of the monster on the pressed button's
	/// parent. The new state records where the detail came from, so BackCallBack can restore the
	/// team status view (StatusDetailInfo) or the monster selection view (MonsterDetailInfo).
	/// </summary>
	private	void	MonsterDetailOpenCallBack()
	{
		sceneManager.m_DisableMonsterListInfo();
		
		m_PageChange.gameObject.SetActiveRecursively(false);
		m_nguiScrollBar.gameObject.SetActiveRecursively(false);

		if (m_nGUITeamStatus != null)
		{
			m_nGUITeamStatus.gameObject.SetActiveRecursively(false);
		}
		
		sceneManager.m_DeckList.gameObject.SetActiveRecursively(false);
		sceneManager.m_MonsterBoxManager.gameObject.SetActiveRecursively(false);
		
		Transform	_ButtonParent = SceneManager.g_ActiveButton.transform.parent;
		ManagerStatus _status = _ButtonParent.GetComponent<ManagerStatus>();
		
		scrollCamera.Reset();

		switch (m_LocationEvent)
		{
			case e_LocationEvent.TeamStatus:
			{
				m_LocationEvent = e_LocationEvent.StatusDetailInfo;
				sceneManager.m_OpenMonsterDetail(_status.status);
			}
			break;
			
			default:
			{
				m_LocationEvent = e_LocationEvent.MonsterDetailInfo;
				sceneManager.m_OpenMonsterDetail(_status.status);
			}
			break;
		}
	}
	
	/// <summary>
	/// Sets the new state and runs the setup helper for it. Any event without a case here, such as
	/// ShortCutDetailEnd or StatusDetailInfo, leaves m_LocationEvent unchanged. Only SelectTeam
	/// leaves the deck list draggable; every other event switches dragging off.
	/// </summary>
	public	void	m_UpdateEvent(e_LocationEvent _LocationEvent)
	{
		bool flag = false;
		
		switch (_LocationEvent)
		{
			case e_LocationEvent.SelectTeam:
			{
				m_LocationEvent = _LocationEvent;
				m_SelectTeam();

				flag = true;
			}
			break;
			
			case e_LocationEvent.SelectMonster:
			{
				m_LocationEvent = _LocationEvent;
				m_SelectMonster();

				// The scrollbar is set up again for the monster box each time selection starts,
				// with the iOS length (446) or the other length (338).
				if (ProjectData.g_iOSPosition)
				{
					StartCoroutine(m_nguiScrollBar.Initialize(sceneManager.m_MonsterBoxManager, 446.0f));
				}
				else
				{
					StartCoroutine(m_nguiScrollBar.Initialize(sceneManager.m_MonsterBoxManager, 338.0f));
				}

				m_nguiScrollBar.gameObject.SetActiveRecursively(true);
			}
			break;
			
			case e_LocationEvent.SelectFormation:
			{
				m_LocationEvent = _LocationEvent;
				m_SelectFormation();
			}
			break;
			
			case e_LocationEvent.XChangeFormation:
			{
				m_LocationEvent = _LocationEvent;
				m_XChangeFormation();
			}
			break;
			
			case e_LocationEvent.FormationInfo:
			{
				m_LocationEvent = _LocationEvent;
				m_FormationInfo();
			}
			break;
			
			case e_LocationEvent.TeamStatus:
			{
				m_LocationEvent = _LocationEvent;
				// Clears any chosen slot before the team status view is built.
				DeckTargetPosition = -1;
				m_TeamStatus();
				m_nguiScrollBar.gameObject.SetActiveRecursively(false);
				m_teamStatusSlide.AnimAction = e_AnimAction.In;
			}
			break;
			
			case e_LocationEvent.MonsterListInfo:
			{
				m_LocationEvent = _LocationEvent;
				m_MonsterListInfo();
			}
			break;
			
			case e_LocationEvent.MonsterDetailInfo:
			{
				m_LocationEvent = _LocationEvent;
			}
			break;
		}
		
		if( m_UIDraggablePanel ){
			m_UIDraggablePanel.enabled = flag;
		}
	}

	/// <summary>
	/// Rebuilds only the current deck with monsters ordered by the given status type and clears any
	/// selection. It then closes the monster list and the formation list.
	/// </summary>
	private void	AutomateFormation(e_StatusType	_StatusType)
	{
		m_nguiScrollBar.gameObject.SetActiveRecursively(false);

		SelectDeckMonster = null;
		SelectListMonster = null;
		DeckTargetPosition = -1;
		
		ManagerStatusProxy[] _monsters = userData.m_GetActiveMonsterDeck(userData.M_UseDeck, userData.m_UseFormation, _StatusType, false, false);
		
		sceneManager.m_DeckList.m_DeckItemArray[userData.M_UseDeck].m_ActiveTeamObject(true, true, false);

		sceneManager.m_DeckList.m_DeckItemArray[userData.M_UseDeck].TeamManager.m_SetDeckParam(userData.M_UseDeck, _monsters, false, m_LocationEvent, DeckTargetPosition);
		sceneManager.m_DeckList.m_DeckItemArray[userData.M_UseDeck].TeamFormation.m_SetParam(this.gameObject, userData.M_UseDeck, _monsters, userData.m_UseFormationStatus[(int)userData.m_UseFormation, userData.M_UseDeck], false);
		
		sceneManager.m_DeckList.m_DeckItemArray[userData.M_UseDeck].m_SetTeamTabDepth(userData.m_UseFormation);
		sceneManager.m_DeckList.m_DeckItemArray[userData.M_UseDeck].m_ActiveTeamTabMask(false, false, false);
		
		sceneManager.m_DisableMonsterListInfo();
		sceneManager.m_MonsterBoxManager.gameObject.SetActiveRecursively(false);
		
		sceneManager.m_DisableFormationListInfo();
	}
	
	/// <summary>
	/// Returns to the deck overview. The selection is cleared, all three decks are rebuilt with the
	/// current m_ActiveDeckStatus, and then that status is reset to None, so an Attack set by a
	/// formation callback affects only this one rebuild. Every storage arrow is shown and pointed
	/// at StockDeck.
	/// </summary>
	private void	m_SelectTeam()
	{
		m_PageChange.gameObject.SetActiveRecursively(false);
		m_nguiScrollBar.gameObject.SetActiveRecursively(false);

		SelectDeckMonster = null;
		SelectListMonster = null;
		DeckTargetPosition = -1;
		
		for (int i = 0 ; i < 3 ; ++i)
		{
			ManagerStatusProxy[] _monsters = userData.m_GetActiveMonsterDeck(i, userData.m_UseFormation, m_ActiveDeckStatus, false, false);
		
			sceneManager.m_DeckList.m_DeckItemArray[i].m_ActiveTeamObject(true, true, false);

			sceneManager.m_DeckList.m_DeckItemArray[i].TeamManager.m_SetDeckParam(i, _monsters, false, m_LocationEvent, DeckTargetPosition);
			sceneManager.m_DeckList.m_DeckItemArray[i].TeamFormation.m_SetParam(this.gameObject, i, _monsters, userData.m_UseFormationStatus[(int)userData.m_UseFormation, i], false);
			sceneManager.m_DeckList.m_DeckItemArray[i].m_ActiveTeamTabMask(false, false, false);
		
			if (m_nGUITeamStatus != null)
			{
				m_nGUITeamStatus.gameObject.SetActiveRecursively(false);
			}
			
			sceneManager.m_DeckList.m_DeckItemArray[i].m_SetTeamTabDepth(userData.m_UseFormation);
		}
		
		m_ActiveDeckStatus = e_StatusType.None;
		
		for (int i = 0 ; i < m_StorageArrow.Length ; ++i)
		{
			if (m_StorageArrow[i].gameObject.active)
			{
				m_StorageArrow[i].m_SetParam(this.gameObject, StockDeck, 0, 3);
			}
			else
			{
				m_StorageArrow[i].gameObject.SetActiveRecursively(true);
				m_StorageArrow[i].m_SetParam(this.gameObject, StockDeck, 0, 3);
			}
		}
		
		sceneManager.m_DisableMonsterListInfo();
		sceneManager.m_MonsterBoxManager.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Cancels formation editing without restoring anything. The saved id, the saved positions and
	/// the chosen formation are cleared, and the screen goes back to SelectTeam.
	/// </summary>
	private void FormationXChangeCallBack()
	{
		DebugManager.G_SetDebugWarning("FornationXChangeCallBack");

		BeforeFormationId = 0;
		BeforePosition = new int[6];
		FormationStatus = null;
		
		sceneManager.EndFormationListManager();
		m_UpdateEvent(e_LocationEvent.SelectTeam);
	}
	
	/// <summary>
	/// Redraws the current deck's formation from userData, which BackCallBack has already reset to
	/// the saved id, and returns to the formation list state.
	/// </summary>
	private void m_BackXChangeFormation()
	{
		ManagerStatusProxy[] _monsters = userData.m_GetActiveMonsterDeck(userData.M_UseDeck, userData.m_UseFormation, m_ActiveDeckStatus, false, false);
		sceneManager.m_DeckList.m_DeckItemArray[userData.M_UseDeck].TeamFormation.m_SetParam(this.gameObject, userData.M_UseDeck, _monsters, userData.m_UseFormationStatus[(int)userData.m_UseFormation, userData.M_UseDeck], false);
		m_ActiveDeckStatus = e_StatusType.None;
		m_LocationEvent = e_LocationEvent.SelectFormation;
		
		sceneManager.ResetFormationListManager();
	}
	
	/// <summary>
	/// Shows all three decks with the formation now stored in userData as a preview. The formation
	/// list is closed, and the pressed formation image is masked as the chosen one. Storage arrows
	/// are hidden while the preview is shown.
	/// </summary>
	private void	m_XChangeFormation()
	{
		for (int i = 0 ; i < 3 ; ++i)
		{
			ManagerStatusProxy[] _monsters = userData.m_GetActiveMonsterDeck(i, userData.m_UseFormation, m_ActiveDeckStatus, false, false);
			sceneManager.m_DeckList.m_DeckItemArray[i].TeamFormation.m_SetParam(this.gameObject, i, _monsters, userData.m_UseFormationStatus[(int)userData.m_UseFormation, i], false);
		}
		
		m_ActiveDeckStatus = e_StatusType.None;
		
		sceneManager.m_DisableMonsterListInfo();
		sceneManager.m_MonsterBoxManager.gameObject.SetActiveRecursively(false);
		
		sceneManager.XChangeMask(false);
		
		sceneManager.m_DisableFormationListInfo();
		
		SceneManager.g_ActiveButton.transform.parent.GetComponent<NGUIFormationImage>().m_SetActiveMask(true);
		
		for (int i = 0 ; i < m_StorageArrow.Length ; ++i)
		{
			if (m_StorageArrow[i].gameObject.active)
			{
				m_StorageArrow[i].gameObject.SetActiveRecursively(false);
			}
		}
	}

	/// <summary>
	/// Prepares the swap of the tapped deck slot. The current team is shown, the slot index is
	/// parsed from the pressed button's parent name, and the monster box opens on the current page.
	/// Arrows and formation views are hidden.
	/// </summary>
	private	void	m_SelectMonster()
	{
		NGUITeamManager manager = sceneManager.m_DeckList.m_DeckItemArray[userData.M_UseDeck].TeamManager;
		manager.gameObject.SetActiveRecursively(true);
		manager.m_SetDeckParam(userData.M_UseDeck, false, m_LocationEvent, DeckTargetPosition);
		
		this.m_ChengeSelectMonster = int.Parse(SceneManager.g_ActiveButton.transform.parent.name);
		
		// The first opening of the box reloads the whole list. If the box is already open, only
		// the remove option is checked again against the new slot.
		if (!sceneManager.m_MonsterBoxManager.gameObject.active)
		{
			sceneManager.m_MonsterBoxManager.gameObject.SetActiveRecursively(true);
			
			SetSelectOption(e_DisableType.UsedDisable);
			BoxListBase.ResetList(m_SelectOption);
		}
		else
		{
			SetSelectOption(e_DisableType.UsedDisable);
			BoxListBase.m_CheckRemoveOption(m_SelectOption);
		}
		
		for (int i = 0 ; i < 3 ; ++i)
		{
			sceneManager.m_DeckList.m_DeckItemArray[i].m_ActiveTeamTabMask(true, true, true);
			sceneManager.m_DeckList.m_DeckItemArray[i].TeamFormation.gameObject.SetActiveRecursively(false);
		}
		
		for (int i = 0 ; i < m_StorageArrow.Length ; ++i)
		{
			if (m_StorageArrow[i].gameObject.active)
			{
				m_StorageArrow[i].gameObject.SetActiveRecursively(false);
			}
		}
		
		sceneManager.m_DisableFormationListInfo();

		m_PageChange.gameObject.SetActiveRecursively(true);
		// The last value is the page count at 100 monsters per page. For 250 monsters it is (249 /
		// 100) + 1 = 3. For 0 monsters the integer division of -1 by 100 gives 0, so the count is
		// 1.
		m_PageChange.m_SetParam(this.gameObject, userData.m_CurrentMonsterBoxPage, 1, ((userData.MonsterBoxCount - 1) / 100) + 1);
	}
	
	/// <summary>
	/// Starts formation editing. The current deck's positions are saved in BeforePosition and the
	/// saved id is cleared, so FormationOKCallBack saves the formation in use when the first
	/// preview is made.
	/// </summary>
	private	void	m_SelectFormation()
	{
		sceneManager.m_DeckList.m_DeckItemArray[userData.M_UseDeck].m_ActiveTeamTabMask(true, true, true);
		sceneManager.m_DeckList.m_DeckItemArray[userData.M_UseDeck].TeamFormation.FormationImage.gameObject.SetActiveRecursively(false);
		sceneManager.StartFormationListManager(this.gameObject);

		//	フォーメーション再編集処理
		BeforePosition = userData.m_GetDeckMonsterPosition(userData.M_UseDeck);
		BeforeFormationId = 0;
		
		sceneManager.ResetFormationListManager();

		for (int i = 0 ; i < m_StorageArrow.Length ; ++i)
		{
			if (m_StorageArrow[i].gameObject.active)
			{
				m_StorageArrow[i].gameObject.SetActiveRecursively(false);
			}
		}
		
		sceneManager.XChangeMask(true);
	}
	
	/// <summary>
	/// Opens the info panel for the formation on the pressed button's parent, and keeps that
	/// formation in FormationStatus for SelectFormationCallBack.
	/// </summary>
	private	void	m_FormationInfo()
	{
		FormationStatus = SceneManager.g_ActiveButton.transform.parent.GetComponent<NGUIFormationImage>().FormationStatus;
		sceneManager.m_CreateFormationListInfo(this.gameObject, FormationStatus);

		for (int i = 0 ; i < m_StorageArrow.Length ; ++i)
		{
			if (m_StorageArrow[i].gameObject.active)
			{
				m_StorageArrow[i].gameObject.SetActiveRecursively(false);
			}
		}
	}
	
	/// <summary>
	/// Creates the team status panel from its prefab on first use and reuses it after that. Its
	/// slide animation replaces m_teamStatusSlide. m_SceneEndCoroutine destroys the panel and sets
	/// the field to null, so the next visit creates it again.
	/// </summary>
	private void m_CheckTeamStatusObject(ManagerStatusProxy[] _Monsters)
	{
		if (m_nGUITeamStatus == null)
		{
			GameObject _UIObject = Instantiate(Resources.Load("Prefab/Location/TeamStatus")) as GameObject;
			
			Transform	_TeamStatus = _UIObject.transform;
			_TeamStatus.parent = m_ObjectLayerUIEvent;
			_TeamStatus.localPosition = new Vector3(0.0f, -210.0f, -380.0f);
			_TeamStatus.localScale = Vector3.one;
			
			m_teamStatusSlide = _TeamStatus.GetComponent<NGUISlideAnim>();
			m_teamStatusSlide.Initialize(0.0f, false, 0.0f);
			m_nGUITeamStatus = _TeamStatus.GetComponent<NGUITeamStatus>();
		
			NGUIHelper.g_SetUILayer(_UIObject, E_LayerTags.cObjectTopLayer);
		}
		else
		{
			m_nGUITeamStatus.gameObject.SetActiveRecursively(true);
		}
		
		m_nGUITeamStatus.m_SetStatus(m_Scene, _Monsters);
	}
	
	/// <summary>
	/// Shows stats for the current deck. The team is rebuilt with the status flag set to true, the
	/// team status panel is filled, and every deck's formation view and the monster box are hidden.
	/// </summary>
	private	void	m_TeamStatus()
	{
		ManagerStatusProxy[] _Monsters = userData.m_GetActiveMonsterDeck(userData.M_UseDeck, userData.m_UseFormation, m_ActiveDeckStatus, false, false);
		
		m_CheckTeamStatusObject(_Monsters);
		
		sceneManager.m_DeckList.m_DeckItemArray[userData.M_UseDeck].TeamManager.gameObject.SetActiveRecursively(true);
		
		sceneManager.m_DeckList.m_DeckItemArray[userData.M_UseDeck].TeamManager.m_SetDeckParam(userData.M_UseDeck, _Monsters, true, m_LocationEvent, DeckTargetPosition);
		
		sceneManager.m_MonsterBoxManager.gameObject.SetActiveRecursively(false);
		
		for (int i = 0 ; i < 3 ; ++i)
		{
			sceneManager.m_DeckList.m_DeckItemArray[i].m_ActiveTeamTabMask(false, true, true);
			sceneManager.m_DeckList.m_DeckItemArray[i].TeamFormation.gameObject.SetActiveRecursively(false);
		}
		
		for (int i = 0 ; i < m_StorageArrow.Length ; ++i)
		{
			if (m_StorageArrow[i].gameObject.active)
			{
				m_StorageArrow[i].gameObject.SetActiveRecursively(false);
			}
		}
		
		sceneManager.m_DisableFormationListInfo();
	}

	/// <summary>
	/// Returns from a detail view opened through ShowMonsterDetail. The deck list moves back to the
	/// top layer, the page controls and scrollbar come back, and the box list is reloaded with the
	/// Used disable type.
	/// </summary>
	private	void	m_ShortCutDetailEnd()
	{
		NGUIHelper.g_SetUILayer(sceneManager.m_DeckListManager, E_LayerTags.cObjectTopLayer);

		m_PageChange.gameObject.SetActiveRecursively(true);
		m_PageChange.m_SetParam(this.gameObject, userData.m_CurrentMonsterBoxPage, 1, ((userData.MonsterBoxCount - 1) / 100) + 1);
		
		m_nguiScrollBar.gameObject.SetActiveRecursively(true);

		sceneManager.m_EndMonsterDetail(false);

		SetSelectOption(e_DisableType.Used);
		BoxListBase.ResetList(this.m_SelectOption);
		
		m_LocationEvent = e_LocationEvent.SelectMonster;
	}
	
	/// <summary>
	/// Rebuilds the monster selection view after a detail view opened from it. The deck list is
	/// switched off and on again, the current team is refilled, and the box list is reloaded with
	/// the Used disable type.
	/// </summary>
	private	void	m_ResetMonsterDetailInfo()
	{		
		scrollCamera.Reset();
		
		sceneManager.m_DisableMonsterDetailInfo();
		m_nguiScrollBar.gameObject.SetActiveRecursively(false);
		sceneManager.m_DeckList.gameObject.SetActiveRecursively(false);
		
		m_LocationEvent = e_LocationEvent.SelectMonster;

		sceneManager.m_DeckList.gameObject.SetActiveRecursively(true);
		ManagerStatusProxy[] _monsters = userData.m_GetActiveMonsterDeck(userData.M_UseDeck, userData.m_UseFormation, m_ActiveDeckStatus, false, false);
		
		sceneManager.m_DeckList.m_DeckItemArray[userData.M_UseDeck].TeamManager.gameObject.SetActiveRecursively(true);
		sceneManager.m_DeckList.m_DeckItemArray[userData.M_UseDeck].TeamManager.m_SetDeckParam(userData.M_UseDeck, _monsters, false, m_LocationEvent, DeckTargetPosition);

		sceneManager.m_MonsterBoxManager.gameObject.SetActiveRecursively(true);
		
		SetSelectOption(e_DisableType.Used);
		BoxListBase.ResetList(this.m_SelectOption);
		
		for (int i = 0 ; i < 3 ; ++i)
		{
			sceneManager.m_DeckList.m_DeckItemArray[i].m_ActiveTeamTabMask(true, true, true);
			sceneManager.m_DeckList.m_DeckItemArray[i].m_SetTeamTabDepth(userData.m_UseFormation);
			sceneManager.m_DeckList.m_DeckItemArray[i].TeamFormation.gameObject.SetActiveRecursively(false);
		}
         
		sceneManager.m_DeckList.m_DeckItemArray[userData.M_UseDeck].m_SetTeamTabDepth(userData.m_UseFormation);
		
		if (m_nGUITeamStatus != null)
		{
			m_nGUITeamStatus.gameObject.SetActiveRecursively(false);
		}
		
		sceneManager.m_DisableFormationListInfo();
	}
	
	/// <summary>
	/// Rebuilds the team status view after a detail view opened from it, in the same way as
	/// m_ResetMonsterDetailInfo, but with the status flag set to true and a target position of -1.
	/// </summary>
	private	void	m_ResetPlayerDetailInfo()
	{
		scrollCamera.Reset();
		
		sceneManager.m_DisableMonsterDetailInfo();
		m_nguiScrollBar.gameObject.SetActiveRecursively(false);
		sceneManager.m_DeckList.gameObject.SetActiveRecursively(false);
		
		m_LocationEvent = e_LocationEvent.TeamStatus;

		sceneManager.m_DeckList.gameObject.SetActiveRecursively(true);
		
		ManagerStatusProxy[] _monsters = userData.m_GetActiveMonsterDeck(userData.M_UseDeck, userData.m_UseFormation, m_ActiveDeckStatus, false, false);

		sceneManager.m_DeckList.m_DeckItemArray[userData.M_UseDeck].TeamManager.gameObject.SetActiveRecursively(true);
		sceneManager.m_DeckList.m_DeckItemArray[userData.M_UseDeck].TeamManager.m_SetDeckParam(userData.M_UseDeck, _monsters, true, m_LocationEvent, -1);
		
		for (int i = 0 ; i < 3 ; ++i)
		{
			sceneManager.m_DeckList.m_DeckItemArray[i].m_ActiveTeamTabMask(false, true, true);
			sceneManager.m_DeckList.m_DeckItemArray[i].TeamFormation.gameObject.SetActiveRecursively(false);
		}
		
		sceneManager.m_DeckList.m_DeckItemArray[userData.M_UseDeck].m_SetTeamTabDepth(userData.m_UseFormation);
		
		m_CheckTeamStatusObject(_monsters);

		if (m_nGUITeamStatus != null)
		{
			m_nGUITeamStatus.gameObject.SetActiveRecursively(true);
			m_nGUITeamStatus.m_SetStatus(m_Scene, _monsters);
		}
		
		sceneManager.m_DisableFormationListInfo();
	}
	
	/// <summary>
	/// Opens the info panel for the box monster chosen in SelectMonsterCallBack. It looks that
	/// monster up in the current deck to decide whether the change button is usable.
	/// </summary>
	private	void	m_MonsterListInfo()
	{
		sceneManager.m_CreateMonsterListInfo(this.gameObject, SelectListMonster, e_ListInfoMode.Select);
		
		for (int i = 0 ; i < 3 ; ++i)
		{
			sceneManager.m_DeckList.m_DeckItemArray[userData.M_UseDeck].TeamFormation.gameObject.SetActiveRecursively(false);
			sceneManager.m_DeckList.m_DeckItemArray[userData.M_UseDeck].TeamFormation.gameObject.SetActiveRecursively(false);
		}
		
		sceneManager.m_DisableFormationListInfo();
		
		Transform 	ChangeDeckMonsterButton = sceneManager.m_ListInfo.transform.FindChild("ChangeDeckMonsterButton");
		
		ManagerStatusProxy	_Monster = userData.m_GetDeckMonsterData(userData.M_UseDeck, SelectListMonster.user_monster_id);
		
		// Stops early when the chosen deck slot holds no placed monster and the box monster is
		// either not placed in the deck or not its leader. The storage arrows and the change
		// button then stay as they were.
		if (!SelectDeckMonster.m_CheckPutLocation())
		{
			if (!_Monster.m_CheckPutLocation() || !_Monster.leader_flag)
			{
				return ;
			}
		}
		
		for (int i = 0 ; i < m_StorageArrow.Length ; ++i)
		{
			if (m_StorageArrow[i].gameObject.active)
			{
				m_StorageArrow[i].gameObject.SetActiveRecursively(false);
			}
		}
		
		// A leader cannot be swapped out: its change button loses its collider and is greyed out.
		ChangeDeckMonsterButton.GetComponent<BoxCollider>().enabled = !_Monster.leader_flag;
		sceneManager.m_ListInfo.m_SelectButton.color = !_Monster.leader_flag ? Color.white : Color.gray;
	}
	
	/// <summary>
	/// Removes the chosen deck monster, but only if it is placed. Its organization id is read
	/// before it is set to -1, because the icon reset and the deck delete both need the old id.
	/// </summary>
	private void	RemoveMonsterCallBack()
	{
		DebugManager.G_SetDebugLog("CallBack : RemoveMonsterCallBack");

		boxCollider.SetActiveRecursively(false);
		
		if (SelectDeckMonster.m_CheckPutLocation())
		{
			int org_id = SelectDeckMonster.organizaition_id;
			sceneManager.m_DeckList.m_DeckItemArray[userData.M_UseDeck].TeamManager.m_ResetMonsterIcons(org_id);
			SelectDeckMonster.organizaition_id = -1;
			SelectDeckMonster.m_ResetFormationPosition();
			userData.m_UpdateMonsterList(SelectDeckMonster);
			userData.m_DeleteMonster(userData.M_UseDeck, org_id);
			m_UpdateEvent(e_LocationEvent.SelectTeam);
		}
	}
	
	/// <summary>
	/// Steps the current deck left or right and clamps the index to 0–2, so Left at deck 0 or Right
	/// at deck 2 leaves the deck unchanged. Update notices the new index on the next frame and
	/// updates the arrows and the monster list.
	/// </summary>
	private void ChangeFormationCallback()
	{
		GameObject _buttonObject = SceneManager.g_ActiveButton;
		e_ArrowDirection direction = _buttonObject.GetComponent<NGUIStorageArrow>().m_ArrowDirection;
		
		switch (direction)
		{
			case e_ArrowDirection.Left:
				userData.M_UseDeck = Mathf.Max(userData.M_UseDeck - 1, 0);
				break;
			case e_ArrowDirection.Right:
				userData.M_UseDeck = Mathf.Min(userData.M_UseDeck + 1, 2);
				break;
		}
		
		StartCoroutine(sceneManager.m_DeckListManager.GetComponent<NGUIStoragePosition>().m_ChangeEditDeck());
	}
	
	private void AutomateFormationCallBack()
	{
		AutomateFormation(e_StatusType.Attack);
	}
		
	private void ChangeFormationCallBack()
	{
		DebugManager.G_SetDebugLog("Location : ChangeFormationCallBack");

		m_UpdateEvent(e_LocationEvent.SelectFormation);
	}
	
	/// <summary>
	/// The string passed here must match the ResetMonsterDoneCallback method name, which is run
	/// after the dialog.
	/// </summary>
	private void ResetMonsterCallBack()
	{
		sceneManager.m_SetDialogWindow("變更陣型", "清空隊伍", this.gameObject, "ResetMonsterDoneCallback", 2);
	}

	/// <summary>
	/// Clears all icons of the current deck, empties the active deck in userData, and redraws the
	/// overview.
	/// </summary>
	private void ResetMonsterDoneCallback()
	{
		sceneManager.m_DeckList.m_DeckItemArray[userData.M_UseDeck].TeamManager.m_ResetMonsterIcons();
		userData.m_ResetActiveDeck();
		m_UpdateEvent(e_LocationEvent.SelectTeam);
	}
	
	private void	StatusCallBack()
	{
		DebugManager.G_SetDebugWarning("CallBack : StatusCallBack");
		
		m_UpdateEvent(e_LocationEvent.TeamStatus);
	}
	
	/// <summary>
	/// Confirms the formation chosen in FormationInfo and stores it for the current deck and
	/// formation type. BeforeFormationId is set to -1 so scene end does not undo it. The Attack
	/// status is set before m_UpdateEvent so the SelectTeam rebuild uses it.
	/// </summary>
	private void	SelectFormationCallBack()
	{
		DebugManager.G_SetDebugWarning("SelectFormationCallBack ; " + this.FormationStatus.m_Formation.id);
		
		userData.m_UseFormationStatus[(int)userData.m_UseFormation, userData.M_UseDeck] = new ManagerFormationStatus(FormationStatus.m_Formation.id);

		FormationStatus = null;
		BeforeFormationId = -1;
		sceneManager.m_DisableFormationListInfo();
		sceneManager.EndFormationListManager();
		m_ActiveDeckStatus = e_StatusType.Attack;
		m_UpdateEvent(e_LocationEvent.SelectTeam);
	}
	
	private	void	SelectFormationInfoCallBack()
	{
		DebugManager.G_SetDebugWarning("CallBack : SelectFormationInfoCallBack");
		
		Transform	_ParentButton = SceneManager.g_ActiveButton.transform;
		_ParentButton.FindChild("Mask").gameObject.SetActiveRecursively(true);
		
		m_UpdateEvent(e_LocationEvent.FormationInfo);
	}
	
	/// <summary>
	/// Closes the info panel and unmasks the box item chosen in SelectMonsterCallBack. The state
	/// goes back to SelectMonster without rebuilding the list.
	/// </summary>
	private	void 	MonsterListInfoBackCallBack()
	{
		sceneManager.m_DisableMonsterListInfo();
		m_LocationEvent = e_LocationEvent.SelectMonster;
		m_nGUIBoxItemBase.m_NoActiveMask();
		m_nGUIBoxItemBase = null;
	}
	
	private	void	FormationInfoBackCallBack()
	{
		DebugManager.G_SetDebugWarning("CallBack : FormationInfoBackCallBack");
		
		sceneManager.m_DisableFormationListInfo();
		
		sceneManager.ResetFormationListManager();
		
		m_LocationEvent = e_LocationEvent.SelectFormation;
	}
	
	/// <summary>
	/// Handles a tap on a deck slot and sets SelectDeckMonster and DeckTargetPosition from the
	/// slot. The old slot is read first because it is overwritten before the comparison.
	/// </summary>
	void	SelectTeamMonsterCallBack()
	{
		DebugManager.G_SetDebugLog("SelectTeamMonsterCallBack");
		
		boxCollider.SetActiveRecursively(true);
		
		ManagerStatusProxy BeforeMonster = null;
		int	BeforeTargetUnit = 0;
		
		if (m_LocationEvent == e_LocationEvent.SelectMonster)
		{
			BeforeMonster = SelectDeckMonster;
			BeforeTargetUnit = DeckTargetPosition;
		}

		sceneManager.EndFormationListManager();
		
		SelectDeckMonster = SceneManager.g_ActiveButton.transform.parent.GetComponent<ManagerStatus>().status;
		DeckTargetPosition = int.Parse(SceneManager.g_ActiveButton.transform.parent.name);
		
		switch (m_LocationEvent)
		{
			case e_LocationEvent.TeamStatus:
			{
				MonsterDetailOpenCallBack();
			}
			break;
			
			// A second tap on the same slot acts as back. For example, tapping slot 2 twice gives
			// BeforeTargetUnit 2 = DeckTargetPosition 2, so BackCallBack returns to SelectTeam.
			// Tapping a different slot restarts selection for that slot.
			case e_LocationEvent.SelectMonster:
			{
				if (BeforeTargetUnit == DeckTargetPosition)
				{
					BackCallBack();
					
					return ;
				}
				else
				{
					m_UpdateEvent(e_LocationEvent.SelectMonster);
				}
			}
			break;
			
			default:
			{
				m_UpdateEvent(e_LocationEvent.SelectMonster);
			}
			break;
		}
	}
	
	
	/// <summary>
	/// Maps the current state to its parent view. SelectTeam ends the scene toward MyPage. A
	/// formation preview is undone by storing BeforeFormationId again. Each detail view goes back
	/// to the view its open step recorded.
	/// </summary>
	private void	BackCallBack()
	{
		switch (m_LocationEvent)
		{
			case e_LocationEvent.SelectTeam:
			{
				m_SceneEnd(e_Scene.SceneMyPage);
			}
			break;
			
			case e_LocationEvent.SelectMonster:
			case e_LocationEvent.MonsterListInfo:
			{
				m_UpdateEvent(e_LocationEvent.SelectTeam);
				m_nguiScrollBar.gameObject.SetActiveRecursively(false);
				boxCollider.SetActiveRecursively(false);
			}
			break;
			
			case e_LocationEvent.SelectFormation:
			{
				m_UpdateEvent(e_LocationEvent.SelectTeam);
				sceneManager.EndFormationListManager();
			}
			break;
			
			case e_LocationEvent.XChangeFormation:
			{	
				// Puts back the formation that FormationOKCallBack saved before the preview, and
				// then redraws with the Attack status.
				userData.m_UseFormationStatus[(int)userData.m_UseFormation, userData.M_UseDeck] = new ManagerFormationStatus(BeforeFormationId);				
				FormationStatus = null;
				m_ActiveDeckStatus = e_StatusType.Attack;
				m_BackXChangeFormation();
			}
			break;
			
			case e_LocationEvent.FormationInfo:
			{
				m_UpdateEvent(e_LocationEvent.SelectFormation);
			}
			break;
			
			case e_LocationEvent.TeamStatus:
			{
				m_teamStatusSlide.Initialize(0.0f, false, 0.0f);
				m_UpdateEvent(e_LocationEvent.SelectTeam);
			}
			break;
			
			case e_LocationEvent.ShortCutDetailEnd:
			{
				m_ShortCutDetailEnd();
			}
			break;
			
			case e_LocationEvent.MonsterDetailInfo:
			{
				m_ResetMonsterDetailInfo();
			}
			break;
			
			case e_LocationEvent.StatusDetailInfo:
			{
				m_ResetPlayerDetailInfo();
			}
			break;
		}
	}

	/// <summary>
	/// Moves or swaps deck members with two taps. The first tap highlights a slot and remembers it.
	/// The second tap on another slot swaps two placed monsters, or moves a placed monster into an
	/// empty slot. After any second tap, including one on the same slot, the formation is redrawn
	/// and the selection is cleared.
	/// </summary>
	private	void	SelectLocationCallBack()
	{				
		ManagerStatus _SelectMonster = SceneManager.g_ActiveButton.transform.parent.GetComponent<ManagerStatus>();

		if (SelectLocation == null)
		{
			sceneManager.m_DeckList.m_DeckItemArray[userData.M_UseDeck].TeamFormation.m_SelectLocationBase(int.Parse(_SelectMonster.name));
			SelectLocation = _SelectMonster;

			StockSelectFrined = SelectLocation.status.friend_flag;
		}
		else
		{
			if (SelectLocation.name != _SelectMonster.name)
			{
				if (SelectLocation.status.m_CheckPutLocation())
				{
					// When both slots hold placed monsters they trade formation positions. Each
					// monster's leader flag follows its own friend flag.
					if (_SelectMonster.status.m_CheckPutLocation())
					{
						int SelectPos = this.SelectLocation.status.m_GetActiveFormationPosition((int)userData.m_UseFormation, userData.M_UseDeck);
						int	SceneTapPos = _SelectMonster.status.m_GetActiveFormationPosition((int)userData.m_UseFormation, userData.M_UseDeck);
                        
						bool Flag1 = this.SelectLocation.status.friend_flag;
						bool Flag2 = _SelectMonster.status.friend_flag;
						
						_SelectMonster.status.friend_flag = Flag2;
						this.SelectLocation.status.friend_flag = Flag1;

						if (_SelectMonster.status.friend_flag)
						{
							_SelectMonster.status.leader_flag = true;
						}
						else
						{
							_SelectMonster.status.leader_flag = false;
						}

						if (this.SelectLocation.status.friend_flag)
						{
							this.SelectLocation.status.leader_flag = true;
						}
						else
						{
							this.SelectLocation.status.leader_flag = false;
						}
                       
						this.SelectLocation.status.m_SetActiveFormationPosition(SceneTapPos, -1);
						_SelectMonster.status.m_SetActiveFormationPosition(SelectPos, -1);
					}
					else
					{
						int	SelectPos = this.SelectLocation.status.m_GetActiveFormationPosition((int)userData.m_UseFormation, userData.M_UseDeck);
						// An empty slot has no formation position, so one is taken from its name
						// plus one: slot "3" becomes position 4. The vacated position is cleared
						// with an empty proxy at SelectPos - 1, which turns the position back into
						// a slot index.
						int	SceneTapPos = int.Parse(_SelectMonster.name) + 1;
						
						bool Flag = this.SelectLocation.status.friend_flag;
						this.SelectLocation.status.friend_flag = Flag;
						
						this.SelectLocation.status.m_SetActiveFormationPosition(SceneTapPos, -1);
						sceneManager.m_DeckList.m_DeckItemArray[userData.M_UseDeck].TeamFormation.m_SetTargetParam(new ManagerStatusProxy(), SelectPos - 1, false);
					}
				}
			}

			ManagerStatusProxy[] _monsters = userData.m_GetActiveMonsterDeck(userData.M_UseDeck, userData.m_UseFormation, m_ActiveDeckStatus, false, false);
			sceneManager.m_DeckList.m_DeckItemArray[userData.M_UseDeck].TeamFormation.m_SetParam(this.gameObject, userData.M_UseDeck, _monsters, userData.m_GetActiveFormation(-1, -1), false);
		
			SelectLocation = null;
			_SelectMonster = null;
		}
	}
			            
	private	void	RecommendCallBack()
	{
		DebugManager.G_SetDebugWarning("RecommendCallBack");
	}
	
	/// <summary>
	/// Works like SelectFormationInfoCallBack, except that the Mask is looked up under the button's
	/// parent and not under the button itself.
	/// </summary>
	private void FormationInfoCallBack()
	{
		DebugManager.G_SetDebugWarning("FormationInfoCallBack");
		
		Transform	_ParentButton = SceneManager.g_ActiveButton.transform.parent;
		_ParentButton.FindChild("Mask").gameObject.SetActiveRecursively(true);
		
		m_UpdateEvent(e_LocationEvent.FormationInfo);
	}
		
	/// <summary>
	/// Previews the pressed formation on the current deck. The formation in use is saved first, but
	/// only when no id is saved yet (BeforeFormationId below 1), so repeated previews keep the
	/// first one. Back or scene end can then restore it.
	/// </summary>
	private	void	FormationOKCallBack()
	{						
		sceneManager.m_ResetSelectMask();

		NGUIFormationImage _nguiFormationImage = SceneManager.g_ActiveButton.transform.parent.GetComponent<NGUIFormationImage>();
		
		int image_id = _nguiFormationImage.FormationStatus.m_Formation.id;
		
		if (BeforeFormationId < 1)
		{
			BeforeFormationId = userData.m_UseFormationStatus[(int)userData.m_UseFormation, userData.M_UseDeck].m_Formation.id;
		}
		
		ManagerFormationStatus _setFormationStatus = new ManagerFormationStatus(image_id);
		
		userData.m_UseFormationStatus[(int)userData.m_UseFormation, userData.M_UseDeck] = new ManagerFormationStatus(image_id);
		
		m_ActiveDeckStatus = e_StatusType.Attack;
		
		m_UpdateEvent(e_LocationEvent.XChangeFormation);
	}
	
	/// <summary>
	/// Records the tapped box monster as SelectListMonster, looked up by its user monster id, and
	/// opens its info panel. The item stays masked until MonsterListInfoBackCallBack.
	/// </summary>
	private void SelectMonsterCallBack()
	{
		Transform _parentObject = SceneManager.g_ActiveButton.transform.parent;
		m_nGUIBoxItemBase = _parentObject.GetComponent<NGUIBoxItemBase>();
		
		playerPrefs.m_ClearNewMonster(m_nGUIBoxItemBase.m_UserMonsterId);
		
		SelectListMonster = userData.M_MonsterDic[m_nGUIBoxItemBase.m_UserMonsterId];
		
		m_UpdateEvent(e_LocationEvent.MonsterListInfo);
		
		playerPrefs.m_ClearNewMonster(m_nGUIBoxItemBase.m_UserMonsterId);
		
		m_nGUIBoxItemBase.m_ActiveMask();
	}

	/// <summary>
	/// Runs the replacement with the deck slot chosen in SelectTeamMonsterCallBack and the box
	/// monster chosen in SelectMonsterCallBack, and then returns to the overview.
	/// </summary>
	private void ChangeDeckMonsterCallBack()
	{	
		DebugManager.G_SetDebugWarning("DeckTargetPosition : " + DeckTargetPosition);
		
		boxCollider.SetActiveRecursively(false);

		userData.m_ReplacementLocation(SelectDeckMonster, SelectListMonster, DeckTargetPosition);	
		
		m_UpdateEvent(e_LocationEvent.SelectTeam);
	}
	
	/// <summary>
	/// Switches the formation type of the current deck tab and runs the current state again, so the
	/// view is rebuilt for the new type. The two-tap selection is dropped first, since its slot
	/// belongs to the old layout.
	/// </summary>
	private	void	NormalFormationCallBack()
	{
		SelectLocation = null;
		sceneManager.m_DeckList.m_DeckItemArray[userData.M_UseDeck].m_SetTeamTabDepth(e_formation_type.normal);
		userData.m_UseFormation = e_formation_type.normal;
		m_UpdateEvent(m_LocationEvent);
	}

	private	void	AttackFormationCallBack()
	{
		SelectLocation = null;
		sceneManager.m_DeckList.m_DeckItemArray[userData.M_UseDeck].m_SetTeamTabDepth(e_formation_type.attack);
		userData.m_UseFormation = e_formation_type.attack;
		m_UpdateEvent(m_LocationEvent);
	}

	private	void	DefenseFormationCallBack()
	{
		SelectLocation = null;
		sceneManager.m_DeckList.m_DeckItemArray[userData.M_UseDeck].m_SetTeamTabDepth(e_formation_type.defense);
		userData.m_UseFormation = e_formation_type.defense;
		m_UpdateEvent(m_LocationEvent);
	}

	
	/// <summary>
	/// Fills the shared select option for the box list. The target cost is the cost of the monster
	/// on the pressed button's parent, or 0 when there is no button or no ManagerStatus.
	/// </summary>
	private void	SetSelectOption(e_DisableType _disable)
	{		
		GameObject _buttonObject = SceneManager.g_ActiveButton;
		
		ManagerStatus _Status = (_buttonObject) ? _buttonObject.transform.parent.GetComponent<ManagerStatus>() : null;

		int _cost = (_Status) ? _Status.status.data.cost : 0;

		m_SelectOption.removeEnableFlag = (m_ChengeSelectMonster < 2) ? true : false;
		m_SelectOption.sortType = e_MonsterSortType.Every;
		m_SelectOption.disableType = _disable;
		m_SelectOption.targetCost = _cost;
	}
	
	/// <summary>
	/// Reopens the monster box and reloads it for the current page with the UsedDisable option.
	/// </summary>
	private	void	M_UpdateBoxList()
	{
		sceneManager.m_MonsterBoxManager.gameObject.SetActiveRecursively(true);

		SetSelectOption(e_DisableType.UsedDisable);
		BoxListBase.ResetList(this.m_SelectOption);
	}

	/// <summary>
	/// Steps the page, recomputes the page count at 100 monsters per page (as in m_SelectMonster),
	/// and reloads the box for the new page.
	/// </summary>
	private	void	BackPageCallBack()
	{
		DebugManager.G_SetDebugLog("BackPageCallBack");
		userData.m_CurrentMonsterBoxPage--;
		m_PageChange.m_SetParam(this.gameObject, userData.m_CurrentMonsterBoxPage, 1, ((userData.MonsterBoxCount - 1) / 100) + 1);

		this.M_UpdateBoxList();
	}
	
	private	void	NextChangeCallBack()
	{
		DebugManager.G_SetDebugLog("NextPageCallBack");
		userData.m_CurrentMonsterBoxPage++;
		m_PageChange.m_SetParam(this.gameObject, userData.m_CurrentMonsterBoxPage, 1, ((userData.MonsterBoxCount - 1) / 100) + 1);

		this.M_UpdateBoxList();
	}
}
