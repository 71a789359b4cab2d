/*
 * Runs one quest battle scene as a per-frame state machine. Update moves m_nMode through the
 * intro, floor moves, battles, clear and failure, while button callbacks such as GoBattleCallback,
 * the formation callbacks and SetMonsterClick start each transition. Battle rules live in the
 * BattleQuestManager singleton plus the local QuestManager and BattleManager. This class wires
 * them to the UI controllers, shares m_nWait as the countdown that many states wait on, and tracks
 * loot totals and booty objects. Progress is saved to a local database on a thread-pool worker,
 * and end, continue and abort results go out through SocialHelper coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using UnityEngine;

[System.Serializable]
public class SceneBattleQuest : SceneBase
{
	/// <summary>
	/// Sound names placed after the "Sounds/SE/" path and before BM_Common.RaidAddBGMPath().
	/// FAILED_BGM plays when a battle is lost and CLEAR_BGM when the final floor is cleared.
	/// </summary>
	public const string	CLEAR_BGM	= "SE_MAP000_02";
	public const string	FAILED_BGM	= "SE_MAP000_03";
	
	public	GameObject	m_BattleResult = null;
	public	GameObject	m_BattleMenuInfo = null;
	public	GameObject	m_OptionMenu = null;
	public	GameObject	m_FadePanel = null;
	public	GameObject	m_AbilityInput = null;
	public	GameObject	m_AbilityInfo = null;
	public	GameObject	m_ExitCheck = null;
	public	GameObject	m_DisablePanel = null;
	public	GameObject	m_BuyListTop = null;
	public	GameObject	m_BeastCoins = null;
	
	public	UISprite	m_GoBattleButton = null;

	public	GameObject	m_TutorialUI	= null;
	public	UILabel		m_TutorialText	= null;
	public	GameObject	m_TutorialArrow	= null;

	public	ProgressCtrl		m_ProgressCtrl = null;
	public	FormationViewCtrl	m_FormationViewCtrl = null;
	public	FormationCtrl		m_PlayerFormationCtrl = null;
	public	FormationCtrl		m_EnemryFormationCtrl = null;
	/// <summary>
	/// Taken from m_AbilityInput in Initialize rather than set in the inspector. SetMonsterClick
	/// opens it and checks IsOpen or IsClose before acting on a tap.
	/// </summary>
	private AbilityInputCtrl	m_AbilityInputCtrl = null;
	public	QuestNameCtrl		m_QuestName = null;
	public	LeaderAbilityCtrl	m_LeaderAbilityCtrl = null;
	public	BattleStartCtrl		m_BattleStartCtrl = null;
	public	TopMenuCtrl			m_TopMenuCtrl = null;
	public	SelectPanelCtrl		m_SelectPanelCtrl = null;
	public	SelectPanelCtrl		m_RaidPanelCtrl = null;

	/// <summary>
	/// Banner animations for clear and failure. Initialize hides them and resets them to Init, and
	/// raid ID 2 swaps their sprites.
	/// </summary>
	public NGUIDirectionUIMessage	m_ClearMessage = null;
	public NGUIDirectionUIMessage	m_FailedMessage = null;

	public	AbilityGaugeCtrl	m_PlayerAbilityGaugeCtrl = null;
	public	AbilityGaugeCtrl	m_EnemyAbilityGaugeCtrl = null;

	public	GoButtonCtrl		m_GoButtonCtrl		= null;
	public	NGUIScrollbar		m_BuyButtonScrollBar	= null;

	public	AwakeCtrl			m_AwakeCtrl			= null;
	public	GetInfoCtrl			m_GetInfoCtrl		= null;
	public	NaviInfoCtrl		m_NaviInfoCtrl		= null;
	public	Transform			m_AbilityParamTrans = null;
	public	Transform			m_BattleUIBGTrans = null;
	public	Transform			m_ControlTrans = null;
	public	Transform			m_AbilityEventLayer = null;
	public	Transform			m_AwakeEventLayer = null;
	public	Transform			m_AddAttackEventLayer = null;
	public	UISprite			m_AddAttackSprite = null;
	public	UISprite			m_AddChainSprite = null;
	public	UISprite			m_AddChainSprite_Add = null;
	public	GameObject			speedUpButton;
	public	UISprite			speedUpButtonSprite;

	/// <summary>
	/// Index into TimeDatas for the current game speed. Initialize restores it from the saved
	/// BattleQuestSpeed and ChangeGameTimeButton cycles it.
	/// </summary>
	private int					TimeIndex;
	/// <summary>
	/// Selectable game speeds, cycled in order by the speed button. SetTimeData tints the button
	/// for any value above 1.
	/// </summary>
	private	float[]				TimeDatas = new float[]{1f,2.5f};

	public	RaidChainCtrl		m_RaidChainCtrl = null;

	public	NGUIBattleResult	m_NGUIBattleResult = null;

	private BattleQuestManager	m_BattleQuestManager	= null;
	private SocialHelper		socialHelper			= null;	
	
	/// <summary>
	/// Shared countdown in seconds. Update lowers it only while it is above zero and
	/// BattleQuestManager is not in its social check, so it usually stops a little below zero.
	/// States such as START, MOVE, BATTLE and WAIT_FADE_RESULT wait on it.
	/// </summary>
	private float				m_nWait		= 0f;

	/// <summary>
	/// Floor progress (current position, battle count, saved quest row) and battle resolution for
	/// this scene, created together with the component.
	/// </summary>
	private QuestManager		m_QuestManager		= new QuestManager();
	private BattleManager		m_BattleManager		= new BattleManager();
	
	private AbilityInfoManager	m_AbilityInfoManager = null;

	public	Transform			m_BootyCameraTrans	= null;
	
	public	NGUIDamageEvent		m_DamageEvent		= null;

	/// <summary>
	/// Loot totals for this run. m_SaveQuest stores all four, and a resumed run restores rupee and
	/// exp from the saved quest.
	/// </summary>
	public	int					m_nRupee	{ get; protected set; }
	public	int					m_nExp		{ get; protected set; }
	private int					m_nCrystal	= 0;
	private int					m_nTreasureBox = 0;
	
	private	bool				m_SceneEndFlag = false;
	
	/// <summary>
	/// Frame countdown set to 2 in Awake. When it reaches zero, Update copies the overlay camera's
	/// rect to the result view once.
	/// </summary>
	private int					m_nCamWait	= 0;
	
	/// <summary>
	/// Crystal drops (m_BootyList) and treasure boxes (m_BootyBoxList) shown under
	/// m_BootyCameraTrans. Their counts decide each new item's grid slot, and DestroyBattleData
	/// destroys them.
	/// </summary>
	private List<BattleQuestTreasureBox>	m_BootyList		= new List<BattleQuestTreasureBox>();
	private List<BattleQuestTreasureBox>	m_BootyBoxList	= new List<BattleQuestTreasureBox>();
	
	/// <summary>
	/// Tutorial script chosen in Initialize from the tutorial ID, or null outside tutorials. Most
	/// callbacks check it to limit buttons and advance steps.
	/// </summary>
	public	BattleTutorialBase	m_BattleTutorial		= null;
	/// <summary>
	/// Set while a tutorial message is showing, and cleared in Update when the message ends.
	/// </summary>
	public	bool				m_bTutorial		{ get; protected set; }
	private BattleTutorialBase	m_TutorialCtrl			= null;

	/// <summary>
	/// True while a queued save worker is running. m_SaveQuest skips new saves until
	/// m_SaveQuestBattle clears it.
	/// </summary>
	public bool isThread { get; private set; }

	/// <summary>
	/// Set in Awake when the user data holds raid start info. It switches the end, exit and
	/// continue requests and the continue message to their raid versions.
	/// </summary>
	public	bool				m_RaidBatteleFlag	= false;

	/// <summary>
	/// NORMAL while the player picks actions. ABILITY runs from the moment SetMonsterClick opens
	/// ability input until EndAbilityInput; during it, unit taps choose a target and formation
	/// changes are refused.
	/// </summary>
	private enum BATTLE_MODE
	{
		NORMAL,
		ABILITY,
	}
	private BATTLE_MODE	m_nBattleMode = BATTLE_MODE.NORMAL;
	
	enum MODE
	{
		NONE,
		START,
		START_TITLE,
		START_WAIT,
		LEADER_ABI_WAIT,
		WAIT,
		BATTLE_WAIT,
		MOVE,
		BATTLE,
		CHANGE_FORM,
		BATTLE_START,
		CLEAR,
		CLEAR_WAIT,
		CLEAR_END,
		FAILED,
		FAILED_WAIT,
		RESTART_WAIT,
		CLOSE_DIALOG_WAIT,
		BUY_STONE,
		WAIT_BUY_STONE,
		WAIT_ABILITY,
		WAIT_FADE_RESULT,
		WAIT_AP_UP,
	}
	/// <summary>
	/// Current scene state. Update switches on it every frame, and callbacks move it between
	/// states; WAIT and BATTLE_WAIT do nothing per frame until a callback or a battle end changes
	/// them.
	/// </summary>
	private MODE	m_nMode = MODE.NONE;
	
	//===================================================================================

	public	GameObject	repareButton = null;
	public Transform	repareText = null;

	public int maxSpeedUpCount = 8;

	/******************************************************************************
	 * function:	Awake
	 * summary:		初期化
	 * arguments:	なし
	 * return:		なし
	 *****************************************************************************/
	void Awake()
	{
		// m_Awake runs before Initialize builds the scene. m_nCamWait delays the camera rect copy
		// in Update by two frames.
		m_Awake();
		Initialize();
		m_nCamWait = 2;
		// On iPhone the repareButton object is destroyed and repareText is moved to a fixed local
		// position.
		if( Application.platform == RuntimePlatform.IPhonePlayer )
		{
			Destroy( repareButton );
			repareText.localPosition = new Vector3(0,38,-30);
		}

		if( SingleObject<UserData>.instance.m_BattleRaidQuestStartInfo == null )
		{
			m_RaidBatteleFlag = false;
		}
		else
		{
			m_RaidBatteleFlag = true;
		}
	}
	void OnApplicationQuit()
	{
	}
	
	/******************************************************************************
	 * function:	Start
	 * summary:		初期化終了
	 * arguments:	なし
	 * return:		なし
	 *****************************************************************************/
	void	Start()
	{
		m_SceneEndFlag = false;
		// Tells the scene manager that this scene has finished starting.
		sceneManager.isSceneInit = true;
	}
	
	/******************************************************************************
	 * function:	Update
	 * summary:		更新
	 * arguments:	なし
	 * return:		なし
	 *****************************************************************************/
	void Update()
    {
		// Example: with m_nWait at 0.1 and a 0.3-second frame it becomes -0.2 and then stays
		// there. This is why some states test 0 >= and others 0 >.
		if( (0.0f < m_nWait)
		&&  (BattleQuestManager.isInstance())
		&&  (!BattleQuestManager.instance._isSorcialCheck) )
		{
			m_nWait -= Time.deltaTime;
		}

		// A finished tutorial message releases m_bTutorial. The tutorial object itself is updated
		// every frame regardless of mode.
		if( (m_bTutorial)
		&&  (m_BattleTutorial != null)
		&&  (m_BattleTutorial.IsEndMessage()) )
		{
			m_bTutorial = false;
		}
		if (m_BattleTutorial != null)
		{
			m_BattleTutorial.Update();
		}
		
		// Counts 2, 1, 0 over the first two frames, then copies the rect of the child camera named
		// OverLayerCamera.
		if (m_nCamWait > 0)
		{
			m_nCamWait--;
			if (m_nCamWait <= 0)
			{
				Transform	ChildTrans	= transform.FindChild("OverLayerCamera");

				Camera	LayerCamera	= ChildTrans.GetComponent<Camera>();

				m_NGUIBattleResult.ChangeCameraRect(LayerCamera.rect);
			}
		}

		switch(m_nMode)
		{
		// Fresh start. After the 1-second wait set in Initialize, the quest manager is initialized
		// and the player party is built before the title shows.
		case MODE.START:
			if (0.0f >= m_nWait)
			{
				m_BattleQuestManager.Initialize();
				m_PlayerFormationCtrl.Setup(m_BattleQuestManager._MineMonsters.ToArray());
				m_BattleManager.SetPlayerFormation(m_PlayerFormationCtrl);
				
				m_FadePanel.SetActiveRecursively(true);
				m_nMode = MODE.START_TITLE;
			}
			break;
		case MODE.START_TITLE:
			// isControlCheck gates most transitions; a state that tests it stays where it is until
			// it returns true.
			if (m_BattleQuestManager.isControlCheck())
			{
				m_QuestName.StartAnim();
				m_nMode = MODE.START_WAIT;
			}
			break;
		// Leader skill bonuses are applied once, here, when the quest title finishes. The raid
		// chain display is set up at the same point.
		case MODE.START_WAIT:
			if (m_QuestName.IsEnd())
			{
				m_BattleQuestManager.AddLeaderSkillParameter();
				m_LeaderAbilityCtrl.StartDisp();
				m_nMode = MODE.LEADER_ABI_WAIT;
				ChainInitialize();
			}
			break;
		// Once the leader ability display is done, the fade panel is lifted and the player can
		// press Go in WAIT.
		case MODE.LEADER_ABI_WAIT:
			if (m_LeaderAbilityCtrl.IsEndDisp())
			{
				m_FadePanel.SetActiveRecursively(false);
				m_GoButtonCtrl.StartAnim();
				m_nMode = MODE.WAIT;
				if (m_BattleTutorial != null)
				{
					m_bTutorial = m_BattleTutorial.IsCheckStartMsg(BattleTutorialBase.TIMING.QuestStart, null, string.Empty);
				}
			}
			break;
		case MODE.WAIT:
			break;
		// BATTLE_WAIT normally waits for GoBattleCallback. If BattleManager reports the battle
		// ended by other means, the combo count is reset and the state jumps to BATTLE after 0.1 s
		// to resolve the win or loss.
		case MODE.BATTLE_WAIT:
			if (m_BattleManager.IsEnd())
			{
				// ここでコンボを終了する
				AbilityInfoManager.instance.m_nComboCnt = 0;
				
				m_nMode = MODE.BATTLE;
				m_nWait = 0.1f;
				m_FadePanel.SetActiveRecursively(true);
				
				m_GoButtonCtrl.StopAnimDisp();
				if (m_BattleTutorial != null)
				{
					m_BattleTutorial.NextStep();
				}
			}
			break;
		// Entered from GoBattleCallback after the floor advances. Battle, boss and raid floors
		// load the enemies and play the intro: a battleNum of 0 or below selects the boss intro,
		// otherwise StartBattle is given that number. Other floors go straight back to WAIT.
		case MODE.MOVE:
			if ((0.0f >= m_nWait)
				&& (m_BattleQuestManager.isControlCheck()))
			{
				m_GetInfoCtrl.Reset();
				
				QuestManager.QUEST_TYPE	questType = m_QuestManager.GetCurrentQuestType();
				if ((QuestManager.QUEST_TYPE.TYPE_BATTLE == questType)
				||  (QuestManager.QUEST_TYPE.TYPE_BOSS_BATTLE == questType)
				||  (QuestManager.QUEST_TYPE.TYPE_RAID_BATTLE == questType))
				{
					ChangeButtonName(true);
					
					m_EnemryFormationCtrl.Setup(m_BattleQuestManager.GetAllEnemyMonsters());
					m_BattleManager.SetEnemyFormation(m_EnemryFormationCtrl);
					m_FormationViewCtrl.SetEnemyFormation();
					
					int	battleNum = m_QuestManager.GetBattleNum();
					
					if (0 >= battleNum)
					{
						m_BattleStartCtrl.StartBossBattle();
					}
					else
					{
						m_BattleStartCtrl.StartBattle(battleNum);
					}
					
					m_nMode = MODE.BATTLE_START;
					
					m_PlayerFormationCtrl.StartFormationEffect(false);
				}
				else
				{
					if( (m_BattleTutorial != null)
					&&  (QuestManager.QUEST_TYPE.TYPE_TREASURE == questType) )
					{
						m_bTutorial = m_BattleTutorial.IsCheckStartMsg(BattleTutorialBase.TIMING.TreasureGet, null, string.Empty);
					}

					m_nMode = MODE.WAIT;
					m_FadePanel.SetActiveRecursively(false);
					m_GoButtonCtrl.StartAnim();
				}
			}
			break;
		// Resolves the turn after the attack. A lost battle goes to FAILED. A win on the end point
		// adds drops and goes to CLEAR with a 3.5-second wait. A win elsewhere adds drops and goes
		// to WAIT. An unfinished battle returns to BATTLE_WAIT. The enemy formation is detached
		// and disabled only on a win.
		case MODE.BATTLE:
			if ((0.0f >= m_nWait)
				&& (m_BattleQuestManager.isControlCheck()))
			{
				bool	bFade	= false;
				
				if (m_BattleManager.IsEnd())
				{
					bool	bFailed	= m_BattleManager.IsFailed();
					
					if (!bFailed)
					{
						m_BattleManager.SetEnemyFormation(null);
						m_EnemryFormationCtrl.SetAllDisable();
					}
					
					if (bFailed)
					{
						m_FailedMessage.EvenMessage = e_DirectionMessage.Play;
						m_FailedMessage.gameObject.SetActiveRecursively(true);
						m_nMode = MODE.FAILED;
						
						SystemAudio.PlaySe("Sounds/SE/" + FAILED_BGM + BM_Common.RaidAddBGMPath(), SystemAudio.SeVolumeMax, false, 0);

						bFade = true;
					}
					else if( m_QuestManager.IsEndPoint() )
					{
						AddBootyBattle();
						
						m_ClearMessage.EvenMessage = e_DirectionMessage.Play;
						m_ClearMessage.gameObject.SetActiveRecursively(true);
						
						m_nWait = 3.5f;
						m_nMode = MODE.CLEAR;
						
						SystemAudio.PlayBgm("Sounds/SE/" + CLEAR_BGM + BM_Common.RaidAddBGMPath(), 0.1f, false);

						bFade = true;
					}
					else
					{
						AddBootyBattle();
						ChangeButtonName(false);
						
						m_nMode = MODE.WAIT;
						
						m_NaviInfoCtrl.CheckMsg(NaviInfoCtrl.TIMING.BATTLE_END);
					}
				}
				else
				{
					m_nMode = MODE.BATTLE_WAIT;
					m_NaviInfoCtrl.CheckMsg(NaviInfoCtrl.TIMING.BATTLE_WAIT);
				}
				
				// The fade panel stays up only for the clear and failure sequences. In every other
				// outcome the Go button animation restarts.
				m_FadePanel.SetActiveRecursively(bFade);
				
				if (!bFade)
				{
					m_GoButtonCtrl.StartAnim();
				}
			}
			break;
		// After a formation change, the mode returns to BATTLE_WAIT only when a battle floor has a
		// battle in progress, and to WAIT otherwise. Each branch gives the tutorial its FormChange
		// message.
		case MODE.CHANGE_FORM:
			if ((0.0f >= m_nWait)
				&& (m_BattleQuestManager.isControlCheck()))
			{
				m_FadePanel.SetActiveRecursively(false);
				
				QuestManager.QUEST_TYPE	questType = m_QuestManager.GetCurrentQuestType();
				if ((QuestManager.QUEST_TYPE.TYPE_BATTLE == questType)
				||  (QuestManager.QUEST_TYPE.TYPE_BOSS_BATTLE == questType)
				||  (QuestManager.QUEST_TYPE.TYPE_RAID_BATTLE == questType))
				{
					if (m_BattleManager.IsBattle())
					{
						m_nMode = MODE.BATTLE_WAIT;
						
						if (m_BattleTutorial != null)
						{
							m_bTutorial = m_BattleTutorial.IsCheckStartMsg(BattleTutorialBase.TIMING.FormChange, null, string.Empty);
						}
					}
					else
					{
						m_nMode = MODE.WAIT;
						
						if (m_BattleTutorial != null)
						{
							m_bTutorial = m_BattleTutorial.IsCheckStartMsg(BattleTutorialBase.TIMING.FormChange, null, string.Empty);
						}
					}
				}
				else
				{
					m_nMode = MODE.WAIT;
					
					if (m_BattleTutorial != null)
					{
						m_bTutorial = m_BattleTutorial.IsCheckStartMsg(BattleTutorialBase.TIMING.FormChange, null, string.Empty);
					}
				}
			}
			break;
		// Waits for the battle intro, and holds while the battle has already ended. Raid ability
		// checks start here, and the navigation hint is shown only when no tutorial is running.
		case MODE.BATTLE_START:
			if ((m_BattleStartCtrl.IsEnd()) &&
				(!m_BattleManager.IsEnd()))
			{
				m_FadePanel.SetActiveRecursively(false);
				m_GoButtonCtrl.StartAnim();
				m_nMode = MODE.BATTLE_WAIT;
				m_BattleQuestManager.StartRaidAbilityCheck();
				if (m_BattleTutorial != null)
				{
					m_bTutorial = m_BattleTutorial.IsCheckStartMsg(BattleTutorialBase.TIMING.BattleStart, null, string.Empty);
				}
				else
				{
					m_NaviInfoCtrl.CheckMsg(NaviInfoCtrl.TIMING.BATTLE_START);
				}
			}
			break;
		// Game speed is forced back to 1 for the clear sequence. The state moves on when the
		// 3.5-second wait from BATTLE runs out, or earlier on a touch.
		case MODE.CLEAR:
			Time.timeScale = 1f;
			if (0f >= m_nWait)
			{
				m_nMode	= MODE.CLEAR_WAIT;
				m_nWait	= 0;
			}
			else if( (m_nWait < 8f && SingleObject<InputDevice>.instance.Ivent == TouchAction.TOUCH) )
			{
				m_nMode = MODE.CLEAR_WAIT;
				m_nWait = 0;
			}
			break;
		// m_nWait was zeroed on the way in, so this fires on the next frame. It shows the loading
		// board, blocks input with m_DisablePanel, and sends the quest end once by moving to
		// CLEAR_END.
		case MODE.CLEAR_WAIT:
			if (0 >= m_nWait)
			{
                socialHelper.m_miniLoadingBoard.gameObject.SetActiveRecursively(true);
				m_DisablePanel.SetActiveRecursively(true);
				m_nMode = MODE.CLEAR_END;

				m_SendEndQuest();
			}
			break;
		case MODE.CLEAR_END:
			break;
		// If a continue has revived the battle (IsFailed turns false), the scene drops back to
		// BATTLE. Otherwise the continue prompt opens once the failure animation finishes.
		case MODE.FAILED:
			Time.timeScale = 1f;
			if ( !m_BattleManager.IsFailed() )
			{
				m_nMode	= MODE.BATTLE;
				m_FailedMessage.gameObject.SetActiveRecursively(false);
			}
			else if( m_FailedMessage.directionFinish )
			{
				m_nMode = MODE.FAILED_WAIT;
				
				m_ShowContinueWindow();
			}
			break;
		// Shows the exit check whenever no dialog is open. Closing the continue dialog without
		// continuing therefore leads to the exit prompt.
		case MODE.FAILED_WAIT:
			if( !m_BattleManager.IsFailed() )
			{
				m_nMode	= MODE.BATTLE;
				m_FailedMessage.gameObject.SetActiveRecursively(false);
			}
			else if( !sceneManager.m_DialogWindow.gameObject.active )
			{
				m_ExitCheck.SetActiveRecursively(true);
			}
			break;
		// Resume or continue. The state holds while the party is wiped and no restart data exists.
		// Once it can proceed, it saves the quest, reloads the enemy formation and returns to
		// BATTLE.
		case MODE.RESTART_WAIT:
			if ((0.0f >= m_nWait)
				&& (m_BattleQuestManager.isControlCheck()))
			{
				if (m_PlayerFormationCtrl.IsAnnihilated() && !BattleQuestManager._RestartQuestData.HasValue)
				{
					break;
				}
				m_nMode	= MODE.BATTLE;

				m_SaveQuest();
			
				m_EnemryFormationCtrl.Setup(m_BattleQuestManager.GetAllEnemyMonsters());
				m_BattleManager.SetEnemyFormation(m_EnemryFormationCtrl);

				m_FadePanel.SetActiveRecursively(false);
				m_GoButtonCtrl.StartAnim();
			}
			break;
		// Retries the continue prompt each frame until the dialog that is currently open closes.
		case MODE.CLOSE_DIALOG_WAIT:
			if (!sceneManager.m_DialogWindow.gameObject.active)
			{
				m_ShowContinueWindow();
			}
			break;
		// Shows the not-enough-coins dialog once the previous dialog has closed. Its BuyStone
		// callback opens the shop.
		case MODE.WAIT_BUY_STONE:
			if (!sceneManager.m_DialogWindow.gameObject.active)
			{
				sceneManager.m_SetDialogWindow(string.Empty, "沒有足夠的魔獸幣", gameObject, "BuyStone", 0);
				m_nMode = MODE.BUY_STONE;
			}
			break;
		// Tutorial-only state entered from TutorialSetting, so m_BattleTutorial is set here. The
		// APUp message starts once the wait drops below zero.
		case MODE.WAIT_AP_UP:
			if( 0 > m_nWait )
			{
				m_nMode = MODE.BATTLE_WAIT;
				m_bTutorial = m_BattleTutorial.IsCheckStartMsg(BattleTutorialBase.TIMING.APUp, null, string.Empty);
			}
			break;
		// Set by m_EndScene while the fade-out plays. When the 1.5-second wait goes below zero,
		// m_EndScene is called again to finish the exit.
		case MODE.WAIT_FADE_RESULT:
			if( 0 > m_nWait )
			{
				m_EndScene(e_Scene.SceneQuestResult);
			}
			break;
		// Entered from UseAbility. Returns to BATTLE_WAIT once any pending wait has run out and
		// control is back.
		case MODE.WAIT_ABILITY:
			if ((0.0f >= m_nWait)
				&& (m_BattleQuestManager.isControlCheck()))
			{
				m_nMode	= MODE.BATTLE_WAIT;
			}
			break;
		}
	}
	
	// ＩＮＩＴ．
	public void		Initialize()
	{
		// Called once from Awake. It hides the overlay panels, links the singleton managers to
		// this scene's controllers and initializes them, and starts the player model coroutine. It
		// then takes the resume or the fresh-start path, and applies tutorial, speed and raid
		// presentation settings last.
		g_SelfObject = gameObject;
		
		socialHelper = SingleObject<SocialHelper>.instance;
		socialHelper.m_BattleResultType = e_BattleResultType.None;
		m_BattleResult.SetActiveRecursively(false);
		m_BattleMenuInfo.SetActiveRecursively(false);
		m_OptionMenu.SetActiveRecursively(false);
		m_FadePanel.SetActiveRecursively(true);
		m_AbilityInput.SetActiveRecursively(false);
		m_AbilityInfo.SetActiveRecursively(false);
		m_ExitCheck.SetActiveRecursively(false);
		m_DisablePanel.SetActiveRecursively(false);
		m_BuyListTop.SetActiveRecursively(false);
		m_TutorialUI.SetActiveRecursively(false);

		// The ability input receives both formation controllers before any party or enemy data is
		// loaded into them.
		m_AbilityInputCtrl = m_AbilityInput.GetComponent<AbilityInputCtrl>();
		m_AbilityInputCtrl.Setup(m_PlayerFormationCtrl, m_EnemryFormationCtrl);
		
		m_LeaderAbilityCtrl.gameObject.SetActiveRecursively(false);
		m_ClearMessage.gameObject.SetActiveRecursively(false);
		m_FailedMessage.gameObject.SetActiveRecursively(false);
		m_ClearMessage.Init(e_DirectionMessage.Init);
		m_FailedMessage.Init(e_DirectionMessage.Init);
		
		m_BattleQuestManager = SingleObject<BattleQuestManager>.instance;
        m_AbilityInfoManager = SingleObject<AbilityInfoManager>.instance;
		m_AbilityInfoManager.m_AbilityInfoCtrl = m_AbilityInfo.GetComponent<AbilityInfoCtrl>();
		
		DebugManager.G_DebugLogTestIphone("SceneBattleQuest : 1");
		m_LeaderAbilityCtrl.Initialize();
		m_BattleStartCtrl.Initialize();
		
		m_ProgressCtrl.Initialize();
		m_SelectPanelCtrl.Initialize();
		m_RaidPanelCtrl.Initialize();
		
		BattleUIEffectManager.instance.Initialize();
		
		m_PlayerAbilityGaugeCtrl.Initialize();
		m_EnemyAbilityGaugeCtrl.Initialize();

		m_GoButtonCtrl.Initialize();
		m_AwakeCtrl.Initialize();
		m_GetInfoCtrl.Initialize();
		
		m_NaviInfoCtrl.Initialize(this);
		
		DebugManager.G_DebugLogTestIphone("SceneBattleQuest : 2");
		
		m_NGUIBattleResult.Initialize();
		
		// Runs as a coroutine, so the result view receives the player model only when creation
		// completes.
		StartCoroutine(CreatePlayer());
		
		m_QuestManager.Initialize();
		m_ProgressCtrl.Setup(m_QuestManager);
		
		m_FormationViewCtrl.Initialize();
		
		DebugManager.G_DebugLogTestIphone("SceneBattleQuest : 3");
		
		m_PlayerFormationCtrl.Initialize();
		m_PlayerFormationCtrl.SetAllDisable();
		m_EnemryFormationCtrl.Initialize();
		m_EnemryFormationCtrl.SetAllDisable();
		
		DebugManager.G_DebugLogTestIphone("SceneBattleQuest : 4");
		
		m_AbilityInfoManager.m_PlayerFormatinCtrl = m_PlayerFormationCtrl;
		m_AbilityInfoManager.m_EnemyFormationCtrl = m_EnemryFormationCtrl;
		
		m_DamageEvent.Initialize();
		
		DebugManager.G_DebugLogTestIphone("SceneBattleQuest : 5");
		
		// One-second delay for the fresh path's START state. The resume path reuses it for MOVE
		// and RESTART_WAIT.
		m_nWait = 1f;
		
		// sceneManager must be set before the restart path below uses its dialog window and fade.
		sceneManager = SceneManager.instance;
		// Resume path, taken when restart data exists. The party is rebuilt, rupee and exp are
		// restored from the saved quest, and the mode depends on the current floor type. Treasure
		// and move floors go to MOVE; battle, boss and raid floors load their enemies and go to
		// RESTART_WAIT.
		if (BattleQuestManager._RestartQuestData.HasValue)
		{
			ModelUserQuest.s_UserQuest	data	= BattleQuestManager._RestartQuestData.Value;
			
			DebugManager.G_DebugLogTestIphone("SceneBattleQuest : 6");
			
			m_BattleQuestManager.Initialize();
			sceneManager.m_DialogWindow.gameObject.SetActiveRecursively(false);
			StartCoroutine(sceneManager.m_SetFadeAnimation(e_FadeMode.In));
			
			QuestManager.QUEST_TYPE	questType = m_QuestManager.GetCurrentQuestType();
			
			m_PlayerFormationCtrl.Setup(m_BattleQuestManager._MineMonsters.ToArray());
			m_BattleManager.SetPlayerFormation(m_PlayerFormationCtrl);
			
			DebugManager.G_DebugLogTestIphone("SceneBattleQuest : 7");
			
			m_nRupee = data.item_rupee;
			m_nExp = data.item_exp;
			
			ChainInitialize();
			
			switch(questType)
			{
			case QuestManager.QUEST_TYPE.TYPE_TREASURE:
			case QuestManager.QUEST_TYPE.TYPE_MOVE:
				m_QuestName.gameObject.SetActiveRecursively(false);
				ChangeButtonName(false);
				m_FadePanel.SetActiveRecursively(false);
				m_nMode = MODE.MOVE;
				break;
			case QuestManager.QUEST_TYPE.TYPE_BATTLE:
			case QuestManager.QUEST_TYPE.TYPE_BOSS_BATTLE:
			case QuestManager.QUEST_TYPE.TYPE_RAID_BATTLE:
				m_QuestName.gameObject.SetActiveRecursively(false);
				ChangeButtonName(true);
				
				m_EnemryFormationCtrl.Setup(m_BattleQuestManager.GetAllEnemyMonsters());
				m_BattleManager.SetEnemyFormation(m_EnemryFormationCtrl);
				m_FormationViewCtrl.SetEnemyFormation();
				
				m_FadePanel.SetActiveRecursively(false);
				m_nMode = MODE.RESTART_WAIT;
				break;
			}
			
			// Rebuilds the booty display for the floors already passed.
			CreateRewardRestart();
		}
		else
		{
			// Fresh start. All loot totals are zeroed, and START waits for the 1-second delay
			// before showing the title.
			DebugManager.G_DebugLogTestIphone("SceneBattleQuest : 8");
			
			m_nRupee	= 0;
			m_nExp		= 0;
			m_nCrystal	= 0;
			m_nTreasureBox = 0;
			m_QuestName.gameObject.SetActiveRecursively(false);
			ChangeButtonName(false);
			m_nMode		= MODE.START;
			m_nBattleMode	= BATTLE_MODE.NORMAL;
			
			StartCoroutine(m_StartScene());
			
			DebugManager.G_DebugLogTestIphone("SceneBattleQuest : 9");
		}
		
		// Adding zero pushes the current totals to the top menu counters. AddExp only updates its
		// field.
		AddRupee(0);
		AddExp(0);
		AddCrystal(0);
		AddTreasureBox(0);
		
		m_bTutorial = false;
		// Tutorial IDs 2, 5 and 6 each get their own script; any other ID leaves m_BattleTutorial
		// null. The top menu button's collider, when found, is disabled in every tutorial, whether
		// or not a script was chosen.
		if (sceneManager.m_TutorialFlag)
		{
			switch(m_BattleQuestManager._SceneTutorial.tutorialID)
			{
			case 2:
				m_BattleTutorial = new BattleTutorial2();
				break;
				
			case 5:
				m_BattleTutorial = new BattleTutorial5();
				break;

			case 6:
				m_BattleTutorial = new BattleTutorial6();
				break;

			default:
				break;
			}
			if (m_BattleTutorial != null)
			{
				m_BattleTutorial.Initialize(gameObject, m_TutorialUI, m_TutorialText, m_TutorialArrow);
			}

			Transform	MenuTrans	= m_TopMenuCtrl.transform.FindChild("MenuButton");
			if (MenuTrans != null)
			{
				BoxCollider	Collider	= MenuTrans.GetComponent<BoxCollider>();
				Collider.enabled		= false;
			}
		}
			
		if( !sceneManager.m_TutorialFlag )
		{
			speedUpButton.SetActiveRecursively(true);
		}
		else
		{
			speedUpButton.SetActiveRecursively(false);
		}

		// A saved speed not found in TimeDatas makes IndexOf return -1, which Max raises to 0.
		// Example: a saved 2.5 gives index 1, and a saved 3 gives index 0, the 1x speed.
		TimeIndex = Mathf.Max(Array.IndexOf<float>(TimeDatas, SystemPlayerPrefs.instance.BattleQuestSpeed),0);
		SetTimeData(TimeDatas[TimeIndex]);

		m_TopMenuCtrl.RaidMenu();
		// Raid ID 2 swaps the clear and failure banners to other sprites and resizes them to their
		// pixel size.
		if(	(sceneManager.encountData != null)
		&&	(sceneManager.encountData.raid_id == 2) )
		{
			m_ClearMessage.addSprite.spriteName = "UI20008_00";
			m_ClearMessage.baseSprite.spriteName = "UI20008_00";
			
			m_FailedMessage.addSprite.spriteName = "UI20007_00";
			m_FailedMessage.baseSprite.spriteName = "UI20007_00";

			m_ClearMessage.addSprite.MakePixelPerfect();
			m_ClearMessage.baseSprite.MakePixelPerfect();

			m_FailedMessage.addSprite.MakePixelPerfect();
			m_FailedMessage.baseSprite.MakePixelPerfect();
		}
	}
	
	/******************************************************************************
	 * function:	CreateRewardRestart
	 * summary:		リスタートしたときの報酬を獲得したことにする
	 * arguments:	なし
	 * return:		なし
	 *****************************************************************************/
	void CreateRewardRestart()
	{
		// Floors are keyed "count_1", "count_2" and so on, and the loop covers the floors before
		// the current one. Example: an m_nCurrentPos of 4 runs x from 0 to 2 and reads count_1 to
		// count_3.
		for( int x = 0; x < m_QuestManager.m_nCurrentPos - 1; x++ )
		{
			SocialQuestInfo.m_Floor	floor = SingleObject<UserData>.instance.m_BattleQuestStartInfo.info["count_" + ( x + 1 )];
			
			// Treasure floors add a crystal for item_type 1 or a box for item_type 2. Battle and
			// raid floors add one entry per dropping enemy, and a drop item is preferred over a
			// monster drop.
			switch(floor.floor_type)
			{
			case QuestManager.QUEST_TYPE.TYPE_TREASURE:
				switch( floor.quest_battle_treasure_box.item_type )
				{
				case 1:
					MasterMonsterData					monsterData		= new MasterMonsterData();
					MasterMonsterData.s_Monster	monster			= monsterData.m_GetMonsterData( floor.quest_battle_treasure_box.item_id );
				    int									rarity			= BM_Common.GetMonsterRarityCrystalFileID( monster.rarity );
					AddBootyCrystal( rarity );
					break;
				case 2:
					MasterItemData				itemData	= new MasterItemData();
					MasterItemData.s_Item	item		= itemData.m_GetItemData( floor.quest_battle_treasure_box.item_id );
					AddBootyTreasureBox( item.rarity );
					break;
				}
				break;
			case QuestManager.QUEST_TYPE.TYPE_BATTLE:
			case QuestManager.QUEST_TYPE.TYPE_RAID_BATTLE:
				foreach( SocialQuestInfo.m_Floor.m_EnemyFormation monster in floor.quest_battle_monster_formation )
				{
					if( monster.drop_item_id > 0 )
					{
						MasterItemData				itemData	= new MasterItemData();
						MasterItemData.s_Item	item		= itemData.m_GetItemData( monster.drop_item_id );
						AddBootyTreasureBox( item.rarity );
					}
					else
					if( monster.monster_drop_flag )
					{
						MasterMonsterData					monsterData	= new MasterMonsterData();
						MasterMonsterData.s_Monster	monsterParam= monsterData.m_GetMonsterData( monster.monster_id );
					    int									rarity			= BM_Common.GetMonsterRarityCrystalFileID( monsterParam.rarity );
						AddBootyCrystal( rarity );
					}
				}
				break;
			}
		}
	}

	/******************************************************************************
	 * function:	m_StartScene
	 * summary:		戦闘シーン開始
	 * arguments:	なし
	 * return:		なし
	 *****************************************************************************/
	IEnumerator m_StartScene()
	{
		// Waits one frame, so the fade-in starts on a later frame than Initialize.
		yield return null;
		StartCoroutine(sceneManager.m_SetFadeAnimation(e_FadeMode.In));
		DebugManager.G_DebugLogTestIphone("SceneBattleQuest : 11");
	}
	
	/******************************************************************************
	 * function:	m_SendEndQuest
	 * summary:		クエストの終了を送信
	 * arguments:	なし
	 * return:		なし
	 *****************************************************************************/
	private void	m_SendEndQuest()
	{
		// Tutorial runs skip the server. The result is computed from the saved tutorial result and
		// the start info's reward exp, stored back, and the scene ends directly to the result
		// screen. Quest 3 also attaches area bonus data.
		if( m_BattleTutorial != null )
		{
			UserData	userData		= SingleObject<UserData>.instance;
		
			BattleTutorialBase.TutorialResultParam	result	= m_BattleTutorial.LoadResult();
		
			List<MasterQuestData.s_AreaBonus>	areaBonus	= null;
			if( 3 == userData.m_BattleQuestStartInfo.quest_id )
			{
				MasterQuestData	questData	= new MasterQuestData();
				areaBonus					= questData.m_GetAreaBonusData( 1 );
			}
			
			userData.m_EndBattleInitDeckMonsterParam();
			userData.BattleQuestResultParam = new BattleQuestResultParam(socialHelper.m_SocialUserData.exp, userData.m_BattleQuestStartInfo.reward.exp, result.level, userData.m_GetTaktLevel(0), areaBonus);
		
		    // The level saved back is the current level plus the level-ups from this reward. Exp
		    // accumulates onto the previous tutorial total.
		    result.level	= userData.BattleQuestResultParam.m_NowLevel + userData.BattleQuestResultParam.m_LevelUpCount;
		    result.gauge	= userData.BattleQuestResultParam.m_LastExpGauge;
			result.exp		= result.exp + userData.m_BattleQuestStartInfo.reward.exp;
		
		    m_BattleTutorial.SaveResult(result);
		
			m_EndScene(e_Scene.SceneQuestResult);
			
			return;
		}
		
// 終了報告
		socialHelper.m_BattleResultType = e_BattleResultType.Clear;
		// Normal quests send a plain end report. Raid quests report the encounter as defeated
		// (active_hp 0) with the boss's total damage, plus HP and damage for each part.
		if( !m_RaidBatteleFlag )
		{
			StartCoroutine( socialHelper.m_SendQuestEnd( gameObject, socialHelper.m_BattleResultType ) );
		}
		else
		{
			SocialRaidBattleEndEncount	encount;
			
			BattleQuestManager.RaidResultContents	resultContents	= m_BattleQuestManager._RaidResult;
			
			encount							= new SocialRaidBattleEndEncount();
			encount.active_hp				= 0;
			encount.encount_id				= SingleObject<UserData>.instance.m_BattleRaidQuestStartInfo.value.raid.encount.encount_id;
			// When there is no boss result, 0 damage is reported.
			encount.damage					= (resultContents.boss) ? resultContents.boss.TotalDamage: 0;
			
			// Keeps the cached encounter's HP in SocialHelper in step with the report.
			if( socialHelper.m_RaidEncountContainer.ContainsKey( encount.encount_id ) )
			{
				socialHelper.m_RaidEncountContainer[ encount.encount_id ].active_hp	= 0;
			}
			// One entry per part in the raid start info. Parts without a matching result entry
			// report 0 HP and 0 damage; for example, 3 start parts and 2 results give a third
			// entry of zeros.
			SocialRaidBattleEndParts[]			parts	= new SocialRaidBattleEndParts[SingleObject<UserData>.instance.m_BattleRaidQuestStartInfo.value.raid.parts.Length];
			for( int x = 0; x < SingleObject<UserData>.instance.m_BattleRaidQuestStartInfo.value.raid.parts.Length; x++ )
			{
				BattleQuestRaidParts		raidParts	= ( x < resultContents.parts.Length ) ? resultContents.parts[ x ] : null;
				parts[ x ]							= new SocialRaidBattleEndParts();
				parts[ x ].parts_id					= SingleObject<UserData>.instance.m_BattleRaidQuestStartInfo.value.raid.parts[ x ].parts_id;
				parts[ x ].active_hp				= (raidParts) ? raidParts._LIFE: 0;
				parts[ x ].damage					= (raidParts) ? raidParts.TotalDamage: 0;
			}
			StartCoroutine( socialHelper.m_SendRaidEnd( gameObject, socialHelper.m_BattleResultType, encount, parts ) );
		}
	}
	
	/// <summary>
	/// Leaves for the quest scene instead of the result screen.
	/// </summary>
	public void		m_QuestFailed()
	{
		m_EndScene(e_Scene.SceneQuest);
	}
	
	/// <summary>
	/// Exits in two phases when going to the result screen. The first call, made while the fade
	/// mask is hidden, only starts the fade-out and sets WAIT_FADE_RESULT. Update calls again after
	/// 1.5 s, and that call proceeds only if the fade mask is active by then. Other targets skip
	/// the fade. The rest tears down battle data, resets deck and friend monster state, and clears
	/// start info only for the title.
	/// </summary>
	public void		m_EndScene(e_Scene _scene = e_Scene.SceneQuestResult)
	{
		if(	(e_Scene.SceneQuestResult == _scene )
		&&	(!SceneManager.instance.m_FadeMask.gameObject.active) )
		{
			m_nMode		= MODE.WAIT_FADE_RESULT;
			
			StartCoroutine( sceneManager.m_SetFadeAnimation( e_FadeMode.Out ) );
			m_nWait		= 1.5f;
			return;
		}
		// Hides the loading board that CLEAR_WAIT showed.
		socialHelper.m_miniLoadingBoard.gameObject.SetActiveRecursively(false);
		if( SceneBase.g_SelfObject == null )
		{
			SceneBase.g_SelfObject = gameObject;
		}
		
		// Destroys the booty objects and manager singletons and resets the mode to NONE, so Update
		// does nothing after this.
		DestroyBattleData();
		
		UserData	userData	= SingleObject<UserData>.instance;

		userData.m_EndBattleInitDeckMonsterParam();
		
		if( !sceneManager.m_TutorialFlag )
		{
			sceneManager.m_SceneUserInfo.gameObject.SetActiveRecursively(true);
		}
		
		userData.m_ResetFriendMonsterData( userData.M_UseDeck );
		
		if(	e_Scene.SceneTitle == _scene )
		{
			userData.m_BattleQuestStartInfo = null;
			userData.m_BattleRaidQuestStartInfo = null;
		}

		m_SendSceneMessage(_scene);
	}

	// ゴー
	public void	GoBattleCallback()
	{
		// Any press of Go drops the resume data, so RESTART_WAIT afterwards waits for a living
		// party.
		BattleQuestManager._RestartQuestData = null;

		// All nested conditions must hold: the battle manager exists and has control, the mode is
		// not a clear or intro state, and any tutorial allows the Go button.
		if( BattleQuestManager.isInstance() )
		if( BattleQuestManager.instance.isControlCheck() )
		if( MODE.CLEAR != m_nMode )
		if( MODE.CLEAR_WAIT != m_nMode )
		if( MODE.START_WAIT != m_nMode )
		if( MODE.LEADER_ABI_WAIT != m_nMode )
		if( (null == m_BattleTutorial)
		||  ( BattleTutorialBase.ButtonLimit.None == m_BattleTutorial.m_CurButtonLimit )
		||  ( BattleTutorialBase.ButtonLimit.GoBattle == m_BattleTutorial.m_CurButtonLimit ) )
		{
			// A leader ability display still on screen is closed by the press.
			if (m_LeaderAbilityCtrl.IsEndDisp())
			{
				m_LeaderAbilityCtrl.CloseDisp();
			}
			// In WAIT the press advances one floor. The manager gets the new position and type,
			// the marker moves, and MOVE resolves the floor after 0.1 s. Non-battle floors hide
			// the enemy formation at once, and the quest is saved after the move.
			if (m_nMode == MODE.WAIT)
			{
				QuestManager.QUEST_TYPE	nextType = m_QuestManager.NextQuest();
				
				m_BattleQuestManager.CallNextFloor(m_QuestManager.m_nCurrentPos, nextType);
				
				m_nMode = MODE.MOVE;
				
				m_ProgressCtrl.MovePlayerMarker();
				m_nWait = 0.1f;
				m_FadePanel.SetActiveRecursively(true);
				m_GoButtonCtrl.StopAnimDisp();
				
				if ((QuestManager.QUEST_TYPE.TYPE_BATTLE != nextType)
				&&  (QuestManager.QUEST_TYPE.TYPE_BOSS_BATTLE != nextType)
				&&  (QuestManager.QUEST_TYPE.TYPE_RAID_BATTLE != nextType))
				{
					m_EnemryFormationCtrl.SetAllDisable();
					m_FormationViewCtrl.ChangeEnemyFormation(FormationViewCtrl.FORM.NONE);
				}
				
				SystemAudio.PlaySe("Sounds/SE/SE_UI005", SystemAudio.SeVolumeMax, false, 0);
				
				if (m_BattleTutorial != null)
				{
					m_BattleTutorial.NextStep();
				}
				
				m_SaveQuest();
			}
			else if (m_nMode == MODE.BATTLE_WAIT)
			{
				// ここでコンボを終了する
				AbilityInfoManager.instance.m_nComboCnt = 0;			
				
				// In BATTLE_WAIT the press commits the chosen actions: the combo count resets, the
				// manager runs the attack, and BATTLE resolves the outcome after 0.1 s.
				m_BattleQuestManager.CallBattleAttack();
				
				m_nMode = MODE.BATTLE;
				m_nWait = 0.1f;
				m_FadePanel.SetActiveRecursively(true);
				
				m_GoButtonCtrl.StopAnimDisp();
				SystemAudio.PlaySe("Sounds/SE/SE_UI005", SystemAudio.SeVolumeMax, false, 0);
				if (m_BattleTutorial != null)
				{
					m_BattleTutorial.NextStep();
				}
			}
		}
	}
	
	/******************************************************************************
	 * function:	setBuyMode
	 * summary:		召喚石を入れるモードへ移行する
	 * arguments:	なし
	 * return:		なし
	 *****************************************************************************/
	public void setBuyMode()
	{
		// Lets other code route to the not-enough-coins dialog through WAIT_BUY_STONE.
		m_nMode = MODE.WAIT_BUY_STONE;
	}
	
	/******************************************************************************
	 * function:	m_SaveQuest
	 * summary:		クエスト用のデータを保存する
	 * arguments:	なし
	 * return:		なし
	 *****************************************************************************/
	public void m_SaveQuest()
	{
		// No saves happen during tutorials, and only one save worker runs at a time. A call made
		// while one is running is dropped, not queued.
		if( sceneManager.m_TutorialFlag ) return;
		if( isThread ) return;
		
		// Everything the worker writes is first copied here, on the main thread, into m_UserQuest,
		// m_RaidData and m_StatusDatas.
		BattleQuestBase.SaveQuestDataBase	value	= m_BattleQuestManager._SaveQuestData;
		BattleQuestManager.GlobalState		status	= m_BattleQuestManager._GameState;
		
		// Missing save data or state gives an empty part, so the response is at least ":".
		string	code	= ( value != null )	? value.GetCode(): string.Empty;
		string	state	= ( status != null)	? status.Serialize(): string.Empty;

		m_QuestManager.m_UserQuest.turn				= m_QuestManager.m_nCurrentPos;
		m_QuestManager.m_UserQuest.ability			= m_BattleQuestManager._NowAbilityGauge;
		// The enemy ability gauge is stored as 0 when saving from WAIT, between battles.
		m_QuestManager.m_UserQuest.em_ability		= ( MODE.WAIT != m_nMode ) ? m_BattleQuestManager._NowEmAbilityGauge: 0;
		m_QuestManager.m_UserQuest.battle_turn		= m_QuestManager.m_nBattleNum;
		m_QuestManager.m_UserQuest.morale			= m_BattleQuestManager._Morale;
		m_QuestManager.m_UserQuest.item_rupee		= m_nRupee;
		m_QuestManager.m_UserQuest.item_exp			= m_nExp;
		m_QuestManager.m_UserQuest.item_crystal		= m_nCrystal;
		m_QuestManager.m_UserQuest.item_treasure	= m_nTreasureBox;
		m_QuestManager.m_UserQuest.quest_response	= code + ":" + state;
		m_QuestManager.m_RaidData					= m_BattleQuestManager.GetNowLocalRaidData();
		
		int[]			monsterIDs		= m_BattleQuestManager._MineMonsters.Select( m => m._Status.data.id ).ToArray();
		// Status data for the party's monster IDs is kept for the cheat check that the worker
		// runs.
		m_QuestManager.m_StatusDatas	= new MasterMonsterData().m_GetStatusLiteDatas(monsterIDs);
		
		ModelBase		modelBase		= new ModelBase(null);
		string[]		param			= { modelBase.m_databasePath };
		try
		{
			// The return value of QueueUserWorkItem becomes isThread. An exception while queuing
			// leaves it false, so later saves are not blocked.
			isThread = ThreadPool.QueueUserWorkItem(m_SaveQuestBattle,param);
		}
		catch(System.Exception exception)
		{
			DebugManager.G_SetDebugError( exception );
			isThread = false;
		}
	}
	
	/// <summary>
	/// Worker thread body. It steps the save routine to completion, sleeping 1 ms at each yield,
	/// logs any exception, and clears isThread afterwards whether or not the routine failed.
	/// </summary>
	private void m_SaveQuestBattle(object _object)
	{
		IEnumerator coroutine	= m_SaveQuestBattleRoutine(_object);
		try
		{
			while (coroutine.MoveNext())
			{
				Thread.Sleep(1);
			}
		}
		catch(System.Exception exception)
		{
			DebugManager.G_SetDebugError( exception );
		}
		isThread = false;
	}
	
	/// <summary>
	/// Writes the save in three passes under ModelBase.syncObject: monster rows plus the quest row,
	/// then raid data, then cheat check rows. Each database is opened, written in one transaction,
	/// committed and closed before the next one starts.
	/// </summary>
	private IEnumerator m_SaveQuestBattleRoutine(object _object)
	{
		string[]	param		= _object as string[];
		string		databasePath= param[ 0 ];
		
		lock( ModelBase.syncObject )
		{
			ModelQuestData		questData	= new ModelQuestData( databasePath );
			questData.m_Open(databasePath);
				questData.BeginTransaction();
	
			// During a battle (BATTLE_WAIT or BATTLE), existing monster rows are updated in place.
			// In any other mode the monster table is cleared and the party is recreated, plus the
			// enemies when the current floor is a battle floor. The mode is read at the time the
			// worker runs.
			switch(m_nMode)
			{
			case MODE.BATTLE_WAIT:
			case MODE.BATTLE:
				foreach( BattleQuestMonster monster in m_BattleQuestManager._MineMonsters )
				{
					ModelQuestData.s_UserQuestMonster	monsterParams	= m_GetQuestMonsterParams( monster, true);
					questData.m_UpdateMonster(monsterParams);
					yield return null;
				}
	
				BattleQuestMonster[]	enemyMonsters	= m_BattleQuestManager.GetAllEnemyMonsters();
				
				foreach( BattleQuestMonster monster in enemyMonsters )
				{
					ModelQuestData.s_UserQuestMonster	monsterParams	= m_GetQuestMonsterParams( monster, false);
					questData.m_UpdateMonster(monsterParams);
					yield return null;
				}
				break;
			default:
				questData.m_InitTableMonster();
				
				QuestManager.QUEST_TYPE	type = m_QuestManager.GetCurrentQuestType();
				foreach( BattleQuestMonster monster in m_BattleQuestManager._MineMonsters )
				{
					ModelQuestData.s_UserQuestMonster	monsterParams	= m_GetQuestMonsterParams( monster, true);
					questData.m_CreateQuestMonster(monsterParams);
					yield return null;
				}
				
				if( ( type == QuestManager.QUEST_TYPE.TYPE_BATTLE     )
				||  ( type == QuestManager.QUEST_TYPE.TYPE_BOSS_BATTLE )
				||  ( type == QuestManager.QUEST_TYPE.TYPE_RAID_BATTLE ) )
				{
					enemyMonsters = m_BattleQuestManager.GetAllEnemyMonsters();
					
					foreach(BattleQuestMonster monster in enemyMonsters)
					{
						ModelQuestData.s_UserQuestMonster	monsterParams	= m_GetQuestMonsterParams( monster, false);
						questData.m_CreateQuestMonster(monsterParams);
						yield return null;
					}
				}
				break;
			}
			
			questData.m_ChangeCreate(true);
			questData.m_SaveQuest(m_QuestManager.m_UserQuest);
			
			questData.Commit();
			questData.m_Close();
			
			yield return null;
			
			LocalRaidData		l_raidData	= new LocalRaidData( databasePath );
			l_raidData.m_Open(databasePath);
				l_raidData.BeginTransaction();
			l_raidData.m_UpdateRaid(ref m_QuestManager.m_RaidData);
				l_raidData.Commit();
			l_raidData.m_Close();
			
			yield return null;
			
			CheatCheck	check	= new CheatCheck(databasePath);
			CheatCheck.s_CheatData	data;
			data = new CheatCheck.s_CheatData();
			check.m_Open(databasePath);
				check.BeginTransaction();
				foreach( BattleQuestMonster m in m_BattleQuestManager._MineMonsters )
				{
					// Only monsters whose CheatCheck returns true against the saved status data
					// get a row.
					if( m.CheatCheck( m_QuestManager.m_StatusDatas ) )
					{
						data.Set( m );
						check.m_Update( ref data );
						yield return null;
					}
				}
				check.Commit();
			check.m_Close();
		}
	}
	//***************************************************************
	// 戦闘開始前のモンスターのパラメーター
	//***************************************************************
	private ModelQuestData.s_UserQuestMonster	m_GetQuestMonsterParams( BattleQuestMonster monster , bool _player = true )
	{
		// Builds one saved monster row. _player picks the team type, and the state is taken
		// through _Clone.
		return(
			new ModelQuestData.s_UserQuestMonster()
			{
				type				= ( _player )?ModelQuestData.e_TeamType.Player:ModelQuestData.e_TeamType.Enemy,
				user_monster_id		= monster._Status.user_monster_id,
				monster_id			= monster._Status.data.id,
				current_hp			= monster._LIFE,
				positions			= monster._Status.FormationPositions,
				state				= monster._State._Clone,
				ability_select_point= monster._UseAbilityPoint,
				add_attack_select	= monster._AddAttackSelect
			}
		);
	}
	
	// 通常隊列
	public void	NormalFormationCallback()
	{
		// In a tutorial, the formation buttons work only when location changes are enabled and the
		// current button limit is None or this formation's own limit.
		if (m_BattleTutorial != null)
		{
			if ((!m_BattleTutorial.m_bLocation)
			||  ((BattleTutorialBase.ButtonLimit.None != m_BattleTutorial.m_CurButtonLimit)
			&&  (BattleTutorialBase.ButtonLimit.Form1 != m_BattleTutorial.m_CurButtonLimit)))
			{
				return;
			}
		}
		
		// A fixed location from the manager blocks every formation change.
		if( m_BattleQuestManager._isLocationFixid )
		{
			return;
		}
		
		if(	(MODE.WAIT == m_nMode)
		||	(MODE.BATTLE_WAIT == m_nMode) )
		{
			// Changes only outside ability input and when the formation view allows switching to
			// NORMAL. Rank index 0 is used for this formation, 1 for attack and 2 for defence.
			// CHANGE_FORM then settles the mode after 0.1 s.
			if( (BATTLE_MODE.NORMAL == m_nBattleMode) && (m_FormationViewCtrl.IsChangeFormation(FormationViewCtrl.FORM.NORMAL)) )
			{
				m_BattleQuestManager.AllMonsterRankChange(0);
				
				m_nMode	= MODE.CHANGE_FORM;
				m_FormationViewCtrl.ChangeFormation(FormationViewCtrl.FORM.NORMAL);
				m_PlayerFormationCtrl.UpdatePosition();
				
				m_nWait = 0.1f;
				m_FadePanel.SetActiveRecursively(true);
				
				m_PlayerFormationCtrl.StartFormationEffect(false);
				
				SystemAudio.PlaySe("Sounds/SE/SE_UI003", SystemAudio.SeVolumeMax, false, 0);
				
				if (m_BattleTutorial != null)
				{
					m_BattleTutorial.NextStep();
				}
			}
		}
	}
	
	// 攻撃隊列
	public void	AttackFormationCallback()
	{
		// Same gating and flow as NormalFormationCallback, with limit Form2 and rank index 1.
		if (m_BattleTutorial != null)
		{
			if ((!m_BattleTutorial.m_bLocation)
			||  ((BattleTutorialBase.ButtonLimit.None != m_BattleTutorial.m_CurButtonLimit)
			&&  (BattleTutorialBase.ButtonLimit.Form2 != m_BattleTutorial.m_CurButtonLimit)))
			{
				return;
			}
		}
		
		if( m_BattleQuestManager._isLocationFixid )
		{
			return;
		}
		
		if(	(MODE.WAIT == m_nMode)
		||	(MODE.BATTLE_WAIT == m_nMode) )
		{
			if( (BATTLE_MODE.NORMAL == m_nBattleMode) && (m_FormationViewCtrl.IsChangeFormation(FormationViewCtrl.FORM.ATTACK)) )
			{
				m_BattleQuestManager.AllMonsterRankChange(1);
				
				m_nMode	= MODE.CHANGE_FORM;
				m_FormationViewCtrl.ChangeFormation(FormationViewCtrl.FORM.ATTACK);
				
				m_PlayerFormationCtrl.UpdatePosition();
				
				m_nWait = 0.1f;
				m_FadePanel.SetActiveRecursively(true);
				
				m_PlayerFormationCtrl.StartFormationEffect(false);
				
				SystemAudio.PlaySe("Sounds/SE/SE_UI003", SystemAudio.SeVolumeMax, false, 0);
				
				if (m_BattleTutorial != null)
				{
					m_BattleTutorial.NextStep();
				}
			}
		}
	}
	
	// 防御隊列
	public void	DefenceFormationCallback()
	{
		// Same gating and flow as NormalFormationCallback, with limit Form3 and rank index 2.
		if (m_BattleTutorial != null)
		{
			if ((!m_BattleTutorial.m_bLocation)
			||  ((BattleTutorialBase.ButtonLimit.None != m_BattleTutorial.m_CurButtonLimit)
			&&  (BattleTutorialBase.ButtonLimit.Form3 != m_BattleTutorial.m_CurButtonLimit)))
			{
				return;
			}
		}
		
		if( m_BattleQuestManager._isLocationFixid )
		{
			return;
		}
		
		if(	(MODE.WAIT == m_nMode)
		||	(MODE.BATTLE_WAIT == m_nMode) )
		{
			if( (BATTLE_MODE.NORMAL == m_nBattleMode) && (m_FormationViewCtrl.IsChangeFormation(FormationViewCtrl.FORM.DEFENCE)) )
			{
				m_BattleQuestManager.AllMonsterRankChange(2);
				
				m_nMode	= MODE.CHANGE_FORM;
				m_FormationViewCtrl.ChangeFormation(FormationViewCtrl.FORM.DEFENCE);
				
				m_PlayerFormationCtrl.UpdatePosition();
				
				m_nWait = 0.1f;
				m_FadePanel.SetActiveRecursively(true);
				
				m_PlayerFormationCtrl.StartFormationEffect(false);
				
				SystemAudio.PlaySe("Sounds/SE/SE_UI003", SystemAudio.SeVolumeMax, false, 0);
				
				if (m_BattleTutorial != null)
				{
					m_BattleTutorial.NextStep();
				}
			}
		}
	}
	
	/// <summary>
	/// Swaps the Go button between the sprite used on battle floors (true) and the other sprite
	/// (false), then resizes it to that sprite.
	/// </summary>
	private void ChangeButtonName(bool bBattle)
	{
		if (bBattle)
		{
			m_GoBattleButton.spriteName = "UI15506_02";
			m_GoBattleButton.MakePixelPerfect();
		}
		else
		{
			m_GoBattleButton.spriteName = "UI15506_01";
			m_GoBattleButton.MakePixelPerfect();
		}
	}
	
	/// <summary>
	/// Handles a unit tap during BATTLE_WAIT. In NORMAL mode, a tap on a player unit cancels its
	/// queued ability or opens ability input for it; in ABILITY mode, a tap chooses the target.
	/// Enemy taps in NORMAL mode do nothing, and dead units and end floors are ignored.
	/// </summary>
	public void SetMonsterClick(UnitCtrl unit)
	{
		// In a tutorial, only the limits None, Player1 and Enemy1 let taps through.
		if ((m_BattleTutorial != null)
		&&  ((BattleTutorialBase.ButtonLimit.None != m_BattleTutorial.m_CurButtonLimit)
		&&  (BattleTutorialBase.ButtonLimit.Player1 != m_BattleTutorial.m_CurButtonLimit)
		&&  (BattleTutorialBase.ButtonLimit.Enemy1 != m_BattleTutorial.m_CurButtonLimit)))
		{
			return;
		}
		
		if( m_BattleQuestManager.isQuestEndFloorCheck() ) return;
		
		if( (MODE.BATTLE_WAIT == m_nMode) && (unit.m_Monster._isAlive))
		{
			//***************************************************************
			// アビリティを入力しているか
			//***************************************************************
			if (BATTLE_MODE.NORMAL == m_nBattleMode)
			{
				if (UnitCtrl.TYPE.ENEMY == unit.m_nType) {
					// 攻撃しない
				}
				else //***************************************************************
				// アビリティが発動中か
				//***************************************************************
				if (unit.m_bUseAbility)
				{
					// 取り消し処理を行う
					if (!isTutorialUseAbility())
					{
						// Cancelling is refused during tutorial 5 at its PlayerSelect and
						// AbilityEnd timings.
						unit.CancelAbility();
						SystemAudio.PlaySe( "Sounds/SE/SE_UI004", SystemAudio.SeVolumeMax, false, 0);
					}
				}
				else
				//***************************************************************
				// ユニットのアビリティが使用可能であれば
				//***************************************************************
				if (unit.m_IsUseAbility)
				{
					// Units without ability data cannot open input even when m_IsUseAbility is
					// set.
					if (unit.m_Monster._AbilityData != null)
					{
						//***************************************************************
						// チュートリアル中で違うユニットがクリックされたらなにもしない
						//***************************************************************		
						if (  ( m_BattleTutorial != null )
						&&    ( BattleTutorialBase.ButtonLimit.Player1 == m_BattleTutorial.m_CurButtonLimit ) 
						&&    ( unit != m_PlayerFormationCtrl.m_UnitArray[1] ) )
						{
							// Tutorial limit Player1 accepts only player unit index 1.
							return;
						}

						// A second unit cannot open input until the previous input has fully
						// closed.
						if(!m_AbilityInputCtrl.IsClose())
						{
							return;
						}
						
						m_AbilityInputCtrl.OpenInput(unit);
						
						m_GoButtonCtrl.StopAnimDisp();
						
						// ABILITY mode lasts until EndAbilityInput puts it back to NORMAL.
						m_nBattleMode = BATTLE_MODE.ABILITY;
						
						SystemAudio.PlaySe("Sounds/SE/SE_UI001", SystemAudio.SeVolumeMax, false, 0);
						
						if (m_BattleTutorial != null)
						{
							m_BattleTutorial.NextStep();
							m_bTutorial = m_BattleTutorial.IsCheckStartMsg(BattleTutorialBase.TIMING.PlayerSelect, null, string.Empty);
							
							if (BattleTutorialBase.ButtonLimit.None != m_BattleTutorial.m_CurButtonLimit)
							{
								// While the tutorial still restricts buttons, the player cannot
								// cancel the input.
								m_AbilityInputCtrl.SetCancelEnable(false);
							}
						}
					}
				}
			}
			//***************************************************************
			// アビリティを入力中
			//***************************************************************
			else
			if (BATTLE_MODE.ABILITY == m_nBattleMode)
			{
				// Tutorial limit Enemy1 accepts only enemy unit index 3.
				if ((m_BattleTutorial != null)
				&&  (BattleTutorialBase.ButtonLimit.Enemy1 == m_BattleTutorial.m_CurButtonLimit)
				&&  (unit != m_EnemryFormationCtrl.m_UnitArray[3]))
				{
					return;
				}

				// SetTarget decides whether the tapped unit is a valid target. The sound and
				// tutorial step follow only when it is.
				if (m_AbilityInputCtrl.IsOpen() && m_AbilityInputCtrl.SetTarget(unit))
				{
					SystemAudio.PlaySe("Sounds/SE/SE_UI001", SystemAudio.SeVolumeMax, false, 0);
					
					if (m_BattleTutorial != null)
					{
						m_BattleTutorial.NextStep();
						m_bTutorial = m_BattleTutorial.IsCheckStartMsg(BattleTutorialBase.TIMING.EnemySelect, null, string.Empty);
					}
				}
			}
		}
	}

	/// <summary>
	/// Called when ability input closes. It restores normal taps and the Go animation.
	/// </summary>
	public void EndAbilityInput()
	{
		m_nBattleMode = BATTLE_MODE.NORMAL;
		m_GoButtonCtrl.StartAnim();
	}
	/// <summary>
	/// Lets other components trigger a tutorial message at a given timing. _delegate and callback
	/// are passed on to the tutorial.
	/// </summary>
	public void CallStartMsg(BattleTutorialBase.TIMING _timing, GameObject _delegate, string callback)
	{
		if(	(m_BattleTutorial != null) )
		{
			m_bTutorial = m_BattleTutorial.IsCheckStartMsg(_timing, _delegate, callback);
		}
	}
	
	///////////////////////////////////////////////////////////////////
	// 残り魔獸幣を表示してコンティニューするか確認する
	///////////////////////////////////////////////////////////////////
	private void m_ShowContinueWindow()
	{
		//============================================
		// ダイアログを閉じる状態にする
		if (sceneManager.m_DialogWindow.gameObject.active)
		{
			// An open dialog defers the prompt: CLOSE_DIALOG_WAIT calls back here each frame until
			// the dialog closes.
			m_nMode = MODE.CLOSE_DIALOG_WAIT;
			return;
		}
		
		int	user_beast_stone = socialHelper.m_SocialUserData.user_beast_stone;
		
        m_nMode = MODE.FAILED_WAIT;
		
		// With default arguments, CheckIsAlive looks at the first Normal-rank player unit. If that
		// unit is alive, no continue is offered and the battle resumes.
		if( CheckIsAlive() )
		{
			// 過去に倒しているので入らない
			m_nMode = MODE.BATTLE;
			return;
		}

		string	strMsg;
		if( !m_RaidBatteleFlag )
		{
			// The message shows the coin cost from ProjectData and the user's current coin count.
			// Raid runs add the next continue attack multiplier, plus a first-defeat bonus when
			// the encounter's battle_count is 0.
			strMsg			= string.Format("要使用{0}個魔獸幣繼續挑戰嗎？\n剩餘魔獸幣 : {1}個", ProjectData.multipurposeCoinNum, user_beast_stone);
		}
		else
		{
			MasterRaidData	raidData		= new MasterRaidData();
			float			curveValue		= m_BattleQuestManager._RaidContents.status.point_rate;
			int				setValue		= Mathf.FloorToInt( BattleQuestManager._LocalRaidData.active_raid_point * curveValue );
			if( 0 == SingleObject<UserData>.instance.m_BattleRaidQuestStartInfo.value.raid.encount.battle_count )
			{
				int	firstBonusPoint	= raidData.m_GetRaidFirstBonusPoint( SingleObject<UserData>.instance.m_BattleRaidQuestStartInfo.value.raid.encount.raid_id, SingleObject<UserData>.instance.m_BattleRaidQuestStartInfo.value.raid.encount.lv );
				strMsg			= string.Format("要使用{0}個魔獸幣繼續挑戰嗎？\n剩餘魔獸幣 : {1}個\n\n首次擊倒巨大BOSS，\n能得到初次擊破加乘！\n初次擊破加乘 : {2}\n\n繼續挑戰後能給予敵人的傷害是\n平時的[FF0000]{3}倍[FFFFFF]！", ProjectData.multipurposeCoinNum, user_beast_stone, firstBonusPoint, SingleObject<BattleQuestManager>.instance.GetNextContinueAttackUP() );
			}
			else
			{
				strMsg			= string.Format("要使用{0}個魔獸幣續關嗎？\n剩餘魔獸幣 : {1}個\n\n繼續挑戰後給予敵人的傷害是\n平時的[FF0000]{2}倍[FFFFFF]！", ProjectData.multipurposeCoinNum, user_beast_stone, SingleObject<BattleQuestManager>.instance.GetNextContinueAttackUP() );
			}
		}
		
		// The dialog names StartContinue on this object as its callback.
		sceneManager.m_SetDialogWindow(string.Empty, strMsg, gameObject, "StartContinue", 2);
		
		m_nWait = 0.0f;
	}
	
	/// <summary>
	/// Runs when the continue is confirmed. A surviving unit skips the purchase and restarts
	/// directly, and 99 coins or fewer routes to the buy flow. Otherwise the continue request is
	/// sent, and RESTART_WAIT waits 0.5 s and for the revived party.
	/// </summary>
	private void StartContinue()
	{
		if( CheckIsAlive() )
		{
			// 過去に倒しているので入らない
			m_nMode = MODE.RESTART_WAIT;
			m_nWait = 0.5f;
			m_FailedMessage.gameObject.SetActiveRecursively(false);
			return;
		}

		// スタートコンティニュー処理を行う
		int	user_beast_stone = socialHelper.m_SocialUserData.user_beast_stone;
		if (user_beast_stone <= 99)
		{
			m_nMode = MODE.WAIT_BUY_STONE;
			return;
		}
		
		
		m_nMode = MODE.RESTART_WAIT;
		m_nWait = 0.5f;
		m_FailedMessage.gameObject.SetActiveRecursively(false);
		
		// The server receives the current floor position. Raid continues send the encounter ID
		// instead.
		SocialQuestContinue	battleContinue	= new SocialQuestContinue();
		// 現在のクエストの位置情報(ブロック単位)を送信する
		battleContinue.quest_move_count = m_QuestManager.m_nCurrentPos;
		
		if( !m_RaidBatteleFlag )
		{
			StartCoroutine( socialHelper.m_SendQuestContinue(m_BattleQuestManager.gameObject, gameObject, battleContinue) );
		}
		else
		{
			StartCoroutine( socialHelper.m_SendRaidQuestContinue(m_BattleQuestManager.gameObject, gameObject, SingleObject<UserData>.instance.m_BattleRaidQuestStartInfo.value.raid.encount.encount_id) );
		}
	}
	
	/***********************************************************************************
	 * function:		OpenMenu
	 * summary:		チュートリアル中はメニューを開けないようにした
	 ***********************************************************************************/
	public void OpenMenu()
	{
		// Tutorials cannot open the menu. In other runs it opens in any mode except CLEAR and
		// FAILED, marks the result as Abort, and pauses by setting Time.timeScale to 0.
		if( null != m_BattleTutorial )
		{
			return;
		}
		
		if	(	( MODE.CLEAR  != m_nMode )
			&&	( MODE.FAILED != m_nMode ) )
		{
			socialHelper.m_BattleResultType = e_BattleResultType.Abort;
			m_BattleMenuInfo.SetActiveRecursively(true);
			m_DisablePanel.SetActiveRecursively(true);
			Time.timeScale = 0;
		}
	}
	public void CloseMenu()
	{
		// Only an Abort set by OpenMenu is reverted. The game resumes at the manager's current
		// speed rather than at 1.
		if( socialHelper.m_BattleResultType == e_BattleResultType.Abort )
		{
			socialHelper.m_BattleResultType = e_BattleResultType.None;
		}
		m_BattleMenuInfo.SetActiveRecursively(false);
		m_DisablePanel.SetActiveRecursively(false);
		Time.timeScale = m_BattleQuestManager._GameSpeed;
	}
	public void ExitBattleQuestCallBack()
	{
		// Leaving with no result set counts as Miss, while an open menu has already set Abort. The
		// time scale returns to 1 before any request.
		if( socialHelper.m_BattleResultType == e_BattleResultType.None )
		{
			socialHelper.m_BattleResultType = e_BattleResultType.Miss;
		}
		Time.timeScale		= 1f;
		
		if( !m_RaidBatteleFlag )
		{
			StartCoroutine( socialHelper.m_SendQuestEnd( gameObject, socialHelper.m_BattleResultType ) );
		}
		else
		{
			// Raid exits report every part listed in the start info. An abort repeats the start HP
			// with zero damage. A loss sends the current HP and damage, using 1000 HP and 0 damage
			// where no result exists.
			SocialRaidBattleEndEncount	encount	= new SocialRaidBattleEndEncount();
			encount.encount_id					= SingleObject<UserData>.instance.m_BattleRaidQuestStartInfo.value.raid.encount.encount_id;
			
			SocialRaidBattleEndParts[]	parts	= new SocialRaidBattleEndParts[SingleObject<UserData>.instance.m_BattleRaidQuestStartInfo.value.raid.parts.Length];
			for( int x = 0; x < SingleObject<UserData>.instance.m_BattleRaidQuestStartInfo.value.raid.parts.Length; x++ )
			{
				parts[ x ]							= new SocialRaidBattleEndParts();
				parts[ x ].parts_id					= SingleObject<UserData>.instance.m_BattleRaidQuestStartInfo.value.raid.parts[ x ].parts_id;
			}
			
// 途中でやめたとき
			if( socialHelper.m_BattleResultType == e_BattleResultType.Abort )
			{
				encount.active_hp					= SingleObject<UserData>.instance.m_BattleRaidQuestStartInfo.value.raid.encount.active_hp;
				encount.damage						= 0;
				
				for( int x = 0; x < SingleObject<UserData>.instance.m_BattleRaidQuestStartInfo.value.raid.parts.Length; x++ )
				{
					parts[ x ].active_hp				= SingleObject<UserData>.instance.m_BattleRaidQuestStartInfo.value.raid.parts[ x ].active_hp;
					parts[ x ].damage					= 0;
				}
			}
			else
// 負けたとき
			{
				BattleQuestManager.RaidResultContents	resultContents	= m_BattleQuestManager._RaidResult;
				
				encount.active_hp				= ( resultContents.boss )			? resultContents.boss._LIFE: 1000;
				encount.damage					= ( resultContents.boss )			? resultContents.boss.TotalDamage: 0;
				
				for( int x = 0; x < SingleObject<UserData>.instance.m_BattleRaidQuestStartInfo.value.raid.parts.Length; x++ )
				{
					BattleQuestRaidParts		part	= ( x < resultContents.parts.Length ) ? resultContents.parts[ x ] : null;
					parts[ x ].active_hp			= ( part ) ? part._LIFE: 1000;
					parts[ x ].damage				= ( part ) ? part.TotalDamage: 0;
				}
			}
			
			StartCoroutine( socialHelper.m_SendRaidEnd( gameObject, socialHelper.m_BattleResultType, encount, parts ) );
		}
	}
	
	/// <summary>
	/// Returns to the quest scene, skipping the result-screen fade.
	/// </summary>
	public void ExitBattle()
	{
		m_EndScene(e_Scene.SceneQuest);
	}
	
	// 閉じるボタン
	public void	CancelExitCallBack()
	{
		// From the failure prompt, cancelling returns to FAILED, which reopens the continue window
		// once the failure animation has finished. From the menu, it reopens the battle menu.
		if (m_nMode == MODE.FAILED_WAIT)
		{
			m_nMode = MODE.FAILED;
		}
		else
		{
			m_BattleMenuInfo.SetActiveRecursively(true);
		}
		m_ExitCheck.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Returns from the result view to the battle menu and hides the player model.
	/// </summary>
	public void CloseResultCallBack()
	{
		m_BattleResult.SetActiveRecursively(false);
		m_BattleMenuInfo.SetActiveRecursively(true);
		m_NGUIBattleResult.SetDispPlayerModel(false);
	}
	
	public void CloseOptionCallBack()
	{
		m_OptionMenu.SetActiveRecursively(false);
		m_BattleMenuInfo.SetActiveRecursively(true);
	}
	
	/******************************************************************************
	 * function:	DestroyBattleData
	 * summary:		戦闘中のデータを削除する
	 * arguments:	なし
	 * return:		なし
	 *****************************************************************************/
	private void DestroyBattleData()
	{
		// Booty objects are destroyed before their lists are cleared. Manager singletons and
		// effects are then torn down, and both formations are reinitialized.
		foreach (var v in m_BootyList)
		{
			Destroy(v.gameObject);
		}
		m_BootyList.Clear();
		
		foreach (var v in m_BootyBoxList)
		{
			Destroy(v.gameObject);
		}
		m_BootyBoxList.Clear();
		
		m_NGUIBattleResult.DestroyPlayer();
		m_BattleManager.ClearData();
		
		BattleQuestManager.destroy();
		AbilityInfoManager.destroy();
		m_PlayerFormationCtrl.Initialize();
		m_EnemryFormationCtrl.Initialize();
		LineObject.destroy();
		BattleEffectManager.destroy();

		if (m_TutorialCtrl != null)
		{
			m_TutorialCtrl.ClearData();
		}
		
		m_nMode = MODE.NONE;
	}
	
	/******************************************************************************
	 * function:	AddBootyBattle
	 * summary:		獲得したレア度によって、報酬配置を追加する
	 * arguments:	なし
	 * return:		なし
	 *****************************************************************************/
	private void AddBootyBattle()
	{
		// Adds loot for each enemy unit that has a monster. Drop type None or a rarity of 0 or
		// below is skipped; monster drops add a crystal, item drops add a treasure box, and money
		// drops add the monster's cost as rupees.
		foreach(UnitCtrl unit in m_EnemryFormationCtrl.m_UnitArray)
		{
			if (unit.m_Monster != null)
			{
				e_DropType dropType = unit.m_Monster._Status.item_drop_type;
				int	rarity = unit.m_Monster._DropRarity;
				if (e_DropType.None == dropType)
				{
					continue;
				}
				
				if (rarity <= 0)
				{
					continue;
				}
				
				switch (dropType)
				{
				case e_DropType.Monster:
					AddBootyCrystal(rarity);
					break;
				case e_DropType.Item:
					AddBootyTreasureBox(rarity);
					break;
				case e_DropType.Money:
					AddRupee(unit.m_Monster._Status.data.cost);
					break;
				};
			}
		}
	}

	public void FailedCallback()
	{
	}

	// ルピー增加
	public void AddRupee(int nRupee)
	{
		// Every change refreshes the top menu rupee counter.
		m_nRupee += nRupee;
		
		m_TopMenuCtrl.ChangeRupee(m_nRupee);
	}
	
	// 這個是為了Quest增加的
	public void		AddExp( int nExp )
	{
		// Exp is kept for saving only; no display is updated.
		m_nExp		+= nExp;
	}
	
	/******************************************************************************
	 * function:	AddCrystal
	 * summary:		首領を倒すか、戦闘に勝ったときにもらえることになっているかけら
	 *				使用するクリスタルとはちがうので注意
	 * arguments:	なし
	 * return:		なし
	 *****************************************************************************/
	private void AddCrystal(int nCrystalNum)
	{
		// Counts the crystal pieces shown in the top menu. AddBootyCrystal adds one per booty
		// item.
		m_nCrystal += nCrystalNum;
		
		m_TopMenuCtrl.ChangeCrystal(m_nCrystal);
	}
	
	/******************************************************************************
	 * function:	AddTreasureBox
	 * summary:		宝箱。
	 * arguments:	なし
	 * return:		なし
	 *****************************************************************************/
	private void AddTreasureBox(int nTreasureBoxNum)
	{
		// Counts treasure boxes, one per AddBootyTreasureBox call, and refreshes the top menu.
		m_nTreasureBox += nTreasureBoxNum;
		
		m_TopMenuCtrl.ChangeTreasureBox(m_nTreasureBox);
	}
	
	/******************************************************************************
	 * function:	AddTreasureData
	 * summary:		お宝配置
	 * arguments:	なし
	 * return:		なし
	 *****************************************************************************/
	public void AddTreasureData()
	{
		// Acts only on treasure floors, reading that floor's box from the start info by "count_"
		// plus the position. item_type 1 gives a crystal from the monster's rarity, 2 a treasure
		// box from the item's rarity, and 3 adds count as rupees. Other types and a missing box do
		// nothing.
		if (m_QuestManager.GetCurrentQuestType() != QuestManager.QUEST_TYPE.TYPE_TREASURE)
		{
			return;
		}
		
		int					pos = m_QuestManager.m_nCurrentPos;
		SocialQuestInfo.m_Floor.m_TresureBox	data = SingleObject<UserData>.instance.m_BattleQuestStartInfo.info["count_"+pos].quest_battle_treasure_box;
		
		if (data == null)
		{
			return;
		}
		
		int	rarity = 1;
		switch(data.item_type)
		{
		case 1:
			MasterMonsterData				monsterData		= new MasterMonsterData();
			MasterMonsterData.s_Monster		monster			= monsterData.m_GetMonsterData(data.item_id);
		    rarity = BM_Common.GetMonsterRarityCrystalFileID(monster.rarity);
			AddBootyCrystal(rarity);
			break;
		case 2:
			MasterItemData					itemData		= new MasterItemData();
			MasterItemData.s_Item			item			= itemData.m_GetItemData(data.item_id);
			AddBootyTreasureBox(item.rarity);
			break;
		case 3:
			AddRupee(data.count);
			break;
		}
	}
	
	/******************************************************************************
	 * function:	AddBootyCrystal
	 * summary:		お宝配置
	 * arguments:	なし
	 * return:		なし
	 *****************************************************************************/
	private void AddBootyCrystal(int nRarity)
	{
		// Crystals fill a four-wide grid from the first slot. Boxes are laid out after all
		// crystals, so MoveTreasureBox shifts them one slot each time a crystal is added.
		int	num = m_BootyList.Count;

		BattleQuestTreasureBox	booty = BattleQuestTreasureBox.CreateItem(e_DropType.Monster, nRarity, 0);
		
		booty._MoveY			= false;
		booty._SkipBaseUpdate	= true;
		booty.transform.parent	= m_BootyCameraTrans;
		
		int	nLayer = LayerMask.NameToLayer("BackTopLayer");
		booty.gameObject.layer = nLayer;
		Transform[]	childTrans	= booty.GetComponentsInChildren<Transform>();
		foreach(Transform child in childTrans)
		{
			child.gameObject.layer	= nLayer;
		}
		
		// Example: the sixth crystal (num 5) gets x 1 and y 1, so its local position is (-64, -74,
		// 600). Columns sit at -192, -64, 64 and 192, and rows step down by 116.
		int	x = num % 4;
		int	y = num / 4;
		booty.transform.localPosition	= new Vector3((128 * x) - 192,42 - (116 * y),600);
		booty.transform.localScale		= new Vector3(80,80,80);
		booty._MultiScale			= 80;
		
		AddCrystal(1);
		m_BootyList.Add(booty);
		
		MoveTreasureBox();
	}
	
	private void AddBootyTreasureBox(int nRarity)
	{
		// A box's slot counts every existing crystal and box. Example: 2 crystals and 1 box give
		// num 3, slot x 3 and y 0, at (192, 55, 600), which is 13 units above the crystal row
		// line.
		int num = m_BootyBoxList.Count + m_BootyList.Count;

		BattleQuestTreasureBox booty = BattleQuestTreasureBox.CreateItem(e_DropType.Item, nRarity, 0);
		
		booty._MoveY	= false;
		booty._SkipBaseUpdate	= true;
		booty.transform.parent	= m_BootyCameraTrans;
		
		int	nLayer = LayerMask.NameToLayer("BackTopLayer");
		booty.gameObject.layer = nLayer;
		Transform[]	childTrans	= booty.GetComponentsInChildren<Transform>();
		foreach(Transform child in childTrans)
		{
			child.gameObject.layer	= nLayer;
		}
		
		int	x = num % 4;
		int	y = num / 4;
		booty.transform.localPosition	= new Vector3((128 * x) -192,42 - (116 * y) + 13,600);
		booty.transform.localScale		= new Vector3(65,65,65);
		booty._MultiScale				= 65;
		booty.transform.localRotation	= Quaternion.Euler(new Vector3(10,220,10));
		
		AddTreasureBox(1);
		m_BootyBoxList.Add(booty);
	}
	
	/// <summary>
	/// Re-lays every box after the crystals. Example: with 3 crystals the first box moves to index
	/// 3 and the second to index 4, which wraps to x 0, y 1.
	/// </summary>
	private void	MoveTreasureBox()
	{
		int	size	= m_BootyBoxList.Count;
		
		for( int x = 0; x < size; x++ )
		{
			BattleQuestTreasureBox	item	= m_BootyBoxList[ x ];
			int	index	= x + m_BootyList.Count;
			int	nX	= index % 4;
			int	nY	= index / 4;
			item.transform.localPosition	= new Vector3( (128 * nX) - 192, 42 - ( 116 * nY ) + 13, 600 );
		}
	}
	
	/******************************************************************************
	 * function:	ChangePlayerCharaAlive
	 * summary:		プレイヤーの生存状況をみて、Menu一部のボタンを選択時にしない
	 * arguments:	bool	生存しているか
	 * return:		なし
	 *****************************************************************************/
	public void ChangePlayerCharaAlive(bool bAlive)
	{
		// Formation buttons are enabled only while bAlive is true.
		m_FormationViewCtrl.EnableFormationButton(bAlive);
	}
	
	/// <summary>
	/// Opens the coin shop over a disabling panel, builds its list on first use, and starts the
	/// scroll bar setup with 420.
	/// </summary>
	public void BuyStone()
	{
		m_BuyListTop.SetActiveRecursively(true);
		m_DisablePanel.SetActiveRecursively(true);
		m_BeastCoins.SetActiveRecursively(false);
		ShopBoardInit();
		StartCoroutine(m_BuyButtonScrollBar.Initialize(420f));
	}
	
	private void ShopBoardInit()
	{
		// The list is built only once; any existing child under ListItem means it was already
		// filled. Each shop entry becomes a button 108 units below the previous one, named after
		// its price.
		var table = m_BuyListTop.transform.Find("ShopButton/BuyButtons/Grid/ListItem");
		if(table.childCount > 0)
			return;
		
		MasterShopData		shopData	= new MasterShopData();
		var shops = shopData.m_GetShopItemList();
		var pos = new Vector3();
		
		int id = 0;
		float ofsY = 0.0f;
		foreach(var shop in shops)
		{
			var shopButton = Instantiate(Resources.Load("Prefab/NGUI/common/ShopCoinButton")) as GameObject;
			shopButton.transform.parent = table;
			pos = NGUIHelper.g_Position0;
			pos.z = -80;
			pos.y = ofsY;
			ofsY -= 108.0f;
			shopButton.transform.localPosition = pos;
			shopButton.transform.localScale = NGUIHelper.g_Scale1;
			shopButton.name = shop.price.ToString();
			
			NGUIHelper.g_SetUILayer(shopButton, (E_LayerTags)table.gameObject.layer);
			
			var shopItem = shopButton.GetComponent<NGUIShopItem>();
			shopItem.Initialize(shop, null);
		}
	}
	
	/******************************************************************************
	 * function:	LegalCallback
	 * summary:		特定商法を開くコールバック
	 * arguments:
	 * return:
	 *****************************************************************************/
	private void LegalCallback()
	{
		// Picks the webview query by platform: Android uses one pf value and every other platform
		// uses the other.
		switch(Application.platform)
		{
		case RuntimePlatform.Android:
			socialHelper.m_ShowWebView("webview/commercial?pf=1", null, e_WebViewOption.None);
			break;
		default:
			socialHelper.m_ShowWebView("webview/commercial?pf=2", null, e_WebViewOption.None);
			break;
		}
	}
	
	/******************************************************************************
	 * function:	AttentionCallback
	 * summary:		問い合わせてください、画面を開くコールバック
	 * arguments:
	 * return:
	 *****************************************************************************/
	private void AttentionCallback()
	{
		// Same platform split as LegalCallback, for the funds page.
		switch(Application.platform)
		{
		case RuntimePlatform.Android:
			socialHelper.m_ShowWebView("webview/funds?pf=1", null, e_WebViewOption.None);
			break;
		default:
			socialHelper.m_ShowWebView("webview/funds?pf=2", null, e_WebViewOption.None);
			break;
		}
	}
	
	/******************************************************************************
	 * function:	BeastCoinCallback
	 * summary:		魔獸幣所持数を見るボタンを押された時のコールバック。
	 * arguments:
	 * return:
	 *****************************************************************************/
	private void BeastCoinCallback()
	{
		// Refreshes user data from the server before showing the three coin counts. The panel
		// opens only in the success callback.
		StartCoroutine( socialHelper.m_GetUserData(socialHelper.m_SetErrorWindow , delegate()
		{
			m_BeastCoins.SetActiveRecursively(true);
			var board = m_BeastCoins.transform.FindChild("Board");
			 ((board.Find("frame0/coin")).GetComponent<UILabel>()).text = string.Format("{0}個", socialHelper.m_SocialUserData.user_beast_stone);
			 ((board.Find("frame1/coin")).GetComponent<UILabel>()).text = socialHelper.m_SocialUserData.stone_counts.beast_stone_count + "個";
			 ((board.Find("frame2/coin")).GetComponent<UILabel>()).text = socialHelper.m_SocialUserData.stone_counts.beast_stone_lite_count + "個";
		}));
	}
	
	/******************************************************************************
	 * function:	BeastCoinCloseCallback
	 * summary:		魔獸幣の数を見るウインドウを閉じる
	 * arguments:
	 * return:
	 *****************************************************************************/
	private void BeastCoinCloseCallback()
	{
		m_BeastCoins.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Asks for confirmation first; the dialog calls RestoreBilling on this object.
	/// </summary>
	private void RestoreCallBack()
	{
		sceneManager.m_SetDialogWindow
		(
			"復原魔獸幣"
			,
			"復原未領取的魔獸幣。"
			,
			gameObject
			,
			"RestoreBilling"
			,
			2
		);
	}
	
	/// <summary>
	/// Only iPhone and Android start a restore; other platforms do nothing.
	/// </summary>
	private void RestoreBilling()
	{
		switch(Application.platform)
		{
		case RuntimePlatform.IPhonePlayer:
			socialHelper.RestoreBilling(null);
			break;
		case RuntimePlatform.Android:
			socialHelper.RestoreBilling(null);
			break;
		}
	}
	
	/******************************************************************************
	 * function:	BackBuy
	 * summary:		魔獸幣購入画面を戻るボタンを押された時のコールバック。
	 * arguments:
	 * return:
	 *****************************************************************************/
	public void	BackBuy()
	{
		// Leaving the shop returns to the failure flow and offers the continue again.
		m_BuyListTop.SetActiveRecursively(false);
		m_DisablePanel.SetActiveRecursively(false);
		m_nMode = MODE.FAILED_WAIT;
		m_ShowContinueWindow();
	}
	
	/******************************************************************************
	 * function:	SetUIDisp
	 * summary:		UIのパーツを少しづらす
	 * arguments:	bool	UIを表示するかどうか
	 * return:		なし
	 *****************************************************************************/
	public void SetUIDisp(bool bDisp)
	{
		// true maps to offset 0, leaving the UI in place; false maps to 1, sliding it left by 650.
		SetUIDisp( ( bDisp ) ? 0 : 1 );	
	}
	/// <summary>
	/// Shifts UI groups horizontally by 650 units per step of bDispLeft. Example: 0 gives x 0 for
	/// most groups, 324 for the enemy formation and 97 for progress, while 1 gives -650, -326 and
	/// -553. The raid panel is active only at 0.
	/// </summary>
	public void SetUIDisp(int bDispLeft)
	{
		float _ofsX		= 0.0f;
		float _ofsXE	= 324.0f;
		float _ofsXP	= 97.0f;
		if(bDispLeft != 0)
		{
			_ofsX	-= (650 * bDispLeft);
			_ofsXE	-= (650 * bDispLeft);
			_ofsXP	-= (650 * bDispLeft);
		}
		m_RaidPanelCtrl.ChangeActive( ( bDispLeft == 0 ) ? true : false );
		
		m_RaidChainCtrl.offSetPosition			= Vector3.right * _ofsX;
		
		Vector3 vOffSet	= m_AbilityParamTrans.localPosition;
			vOffSet.x	= _ofsX;
		m_AbilityParamTrans.localPosition		= vOffSet;
		vOffSet			= m_TopMenuCtrl.transform.localPosition;
		vOffSet.x		= _ofsX;
		m_TopMenuCtrl.transform.localPosition	= vOffSet;
		vOffSet			= m_BattleUIBGTrans.localPosition;
		vOffSet.x		= _ofsX;
		m_BattleUIBGTrans.localPosition			= vOffSet;
		vOffSet			= m_ControlTrans.localPosition;
		vOffSet.x		= _ofsX;
		m_ControlTrans.localPosition			= vOffSet;
		vOffSet			= m_AbilityEventLayer.localPosition;
		// The ability and awake event layers sit 650 and 1300 units to the right of the base
		// offset. With bDispLeft 1 they land at 0 and 650.
		vOffSet.x		= _ofsX + 650;
		m_AbilityEventLayer.localPosition		= vOffSet;
		vOffSet			= m_AwakeEventLayer.localPosition;
		vOffSet.x		= _ofsX + 1300;
		m_AwakeEventLayer.localPosition			= vOffSet;

		vOffSet			= m_ProgressCtrl.transform.localPosition;
		vOffSet.x		= _ofsXP;
		m_ProgressCtrl.transform.localPosition	= vOffSet;
		vOffSet			= m_EnemryFormationCtrl.transform.localPosition;
		vOffSet.x		= _ofsXE;
		m_EnemryFormationCtrl.transform.localPosition	= vOffSet;
		vOffSet			= m_PlayerFormationCtrl.transform.localPosition;
		vOffSet.x		= _ofsX;
		m_PlayerFormationCtrl.transform.localPosition	= vOffSet;
		
		vOffSet			= m_AwakeCtrl.transform.localPosition;
		vOffSet.x		= _ofsX;
		m_AwakeCtrl.transform.localPosition		= vOffSet;

		vOffSet			= m_FadePanel.transform.localPosition;
		vOffSet.x		= _ofsX;
		m_FadePanel.transform.localPosition		= vOffSet;
	}
	
	/// <summary>
	/// Builds the player model from the user's weapon level, sex and body ID, raising a body ID
	/// below 1 to 1. The created object goes to the result view once creation finishes.
	/// </summary>
	private IEnumerator CreatePlayer()
	{
		PlayerCreater.PlayerCreateParameter	playerParameter	= new PlayerCreater.PlayerCreateParameter();
		playerParameter._rWeaponID	= SingleObject<UserData>.instance.m_GetTaktLevel(0);
		playerParameter._sexID		= socialHelper.m_SocialUserData.sex;
		playerParameter._bodyID		= ( 1 > socialHelper.m_SocialUserData.player_body_id ) ? 1 : socialHelper.m_SocialUserData.player_body_id;
		playerParameter._effect		= true;
		
		yield return( StartCoroutine( SingleObject<PlayerCreater>.instance.Create( playerParameter ) ) );
		
		m_NGUIBattleResult.SetPlayerModel( playerParameter._catch );
	}

	public void		SetAwakeIcon( GameObject icon )
	{
		m_AwakeCtrl.SetIcon(icon);
	}
	
	/******************************************************************************
	 * function:	TutorialNextMsg
	 * summary:		ユーザークリック後、メッセージを次へ進める
	 * arguments:
	 * return:
	 *****************************************************************************/
	public void TutorialNextMsg()
	{
		// Advances the tutorial message after a user click, and does nothing outside tutorials.
		if (null != m_BattleTutorial)
		{
			m_BattleTutorial.NextMsg();
		}
	}

	/***********************************************************************************
	 * function:		TutorialSetting
	 * summary:		TutorialSetting
	 ***********************************************************************************/
	public void		TutorialSetting()
	{
		// Called by tutorial steps, so m_BattleTutorial must be set. Tutorial 5 at data step 1
		// fills player unit 1's ability gauge by its ability interval and waits in WAIT_AP_UP.
		// Tutorial 6 at data step 1 runs the awakening sequence. Tutorial 2 needs no setup.
		if( m_BattleTutorial.m_TutorialNum == 2 )
		{
		}
		else
		if( m_BattleTutorial.m_TutorialNum == 5 )
		{
			if( m_BattleTutorial.m_nDataNum == 1 )
			{
				BattleQuestManager.instance.SpecialAddGauge( m_PlayerFormationCtrl.m_UnitArray[ 1 ].m_Monster._Status.ability_interval );
				m_nMode = MODE.WAIT_AP_UP;
			}
		}
		else
		if( m_BattleTutorial.m_TutorialNum == 6 )
		{
			if( m_BattleTutorial.m_nDataNum == 1)
			{
				StartCoroutine( TutorialAwake() );
			}
		}
	}

	/// <summary>
	/// Maxes morale and plays the awakening effect on the awake icon, scaled to 0.2 and moved to
	/// the UI object layer. After 3 seconds of scaled game time it maxes the monsters' morale.
	/// </summary>
	IEnumerator TutorialAwake()
	{
		BattleQuestManager.instance.SpecialMaxMorale();
		BattleEffectManager.instance.AddEffect("VFX_BTL034_1_1", m_AwakeCtrl.m_IconParent.transform, false);
		if( BattleEffectManager.instance.LastEffectObject )
		{
			BattleEffectManager.ChangeLayerEffect( BattleEffectManager.instance.LastEffectObject, LayerMask.NameToLayer("UIObjectLayer") );
			BattleEffectManager.instance.LastEffectObject.Scale	= 0.2f;
		}
		yield return( new WaitForSeconds( 3.0f ) );
		BattleQuestManager.instance.SpecialMaxMoraleMonster();
	}

	/// <summary>
	/// True only in tutorial 5 at its PlayerSelect or AbilityEnd timing. SetMonsterClick uses it to
	/// refuse ability cancels.
	/// </summary>
	public bool isTutorialUseAbility()
	{
		if (   ( m_BattleTutorial != null )
		&&     ( m_BattleTutorial.m_TutorialNum == 5 ) )
		{
			switch (m_BattleTutorial.m_Timing)
			{
			case BattleTutorialBase.TIMING.PlayerSelect:
			case BattleTutorialBase.TIMING.AbilityEnd:
				return true;
			}
		}
		
		return false;
	}
	
	/******************************************************************************
	 * function:		ChangeGameTimeButton
	 * summary:		時間経過ボタンが押された時に使用
	 *****************************************************************************/
	private void	ChangeGameTimeButton()
	{
		// Speed changes are accepted only in the start, idle, move and battle states listed here.
		// Clear, failure, dialog and tutorial-wait states ignore the button.
		switch( m_nMode )
		{
		case MODE.START:
		case MODE.START_TITLE:
		case MODE.START_WAIT:
		case MODE.LEADER_ABI_WAIT:
		case MODE.WAIT:
		case MODE.BATTLE_WAIT:
		case MODE.MOVE:
		case MODE.BATTLE:
		case MODE.BATTLE_START:
			break;
		default:
			return ;
		}
		
		// Cycles through TimeDatas. Example: index 1 (speed 2.5) becomes (1 + 1) % 2 = 0, back to
		// speed 1. The manager applies the speed, and this class only updates the tint.
		TimeIndex					= ( TimeIndex + 1 ) % TimeDatas.Length;
		float	getTimeValue		= TimeDatas[ TimeIndex ];
		SetTimeData( getTimeValue );
		m_BattleQuestManager.CallChangeGameTime( getTimeValue );
	}

	private void	SetTimeData( float _time )
	{
		// Speeds of 1 or less show white; faster speeds tint the button orange.
		speedUpButtonSprite.color	= ( _time <= 1.0f ) ? Color.white: new Color( 1.0f, 0.6352f, 0.0f, 1.0f );
	}

	/// <summary>
	/// Called when an ability is used. WAIT_ABILITY holds off the Go flow until control returns.
	/// </summary>
	public void UseAbility()
	{
		if( null != m_BattleTutorial )
		{
			m_BattleTutorial.NextStep();
		}
		m_nMode = MODE.WAIT_ABILITY;
	}

	/***********************************************************************************
	 * function:		ChainInitialize
	 * summary:		コンボ数の情報を初期化する
	 ***********************************************************************************/
	private void	ChainInitialize()
	{
		// Raid runs look up the event data for the current raid event ID and start the chain
		// display sliding in; other runs hide it. The loop only logs each event key with the
		// container size.
		if( SingleObject<UserData>.instance.m_BattleRaidQuestStartInfo != null )
		{
			int	eventID	= SceneManager.instance.m_CurrentEventId[ e_EventType.Raid ];
			
			foreach( KeyValuePair<int, SocialUserEventData> eventData in socialHelper.m_EventDataContainer )
			{
				DebugManager.G_SetDebugWarning(
					  "eventId          : " + eventData.Key
					+ "\nm_CurrentEventId : " + socialHelper.m_EventDataContainer.Count);
			}
			
			m_RaidChainCtrl.Initialize( socialHelper.m_EventDataContainer[ eventID ].raid_chain );
			m_RaidChainCtrl.UpdateState( RaidChainCtrl.MODE.SLIDE_IN, 0 );
		}
		else
		{
			m_RaidChainCtrl.gameObject.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Drops references to scene objects and controllers when the component is destroyed.
	/// </summary>
	void	OnDestroy()
	{
		GameObjectDestroy();
		NGUIDestroy();
		ClassDestroy();
	}

	private void	GameObjectDestroy()
	{
		m_BattleResult		= null;
		m_BattleMenuInfo	= null;
		m_OptionMenu		= null;
		m_FadePanel			= null;
		m_AbilityInput		= null;
		m_AbilityInfo		= null;
		m_ExitCheck			= null;
		m_DisablePanel		= null;
		m_BuyListTop		= null;
		m_TutorialUI		= null;
		m_TutorialArrow		= null;
		m_AbilityParamTrans	= null;
		m_TutorialArrow		= null;
		m_ControlTrans		= null;
		m_AbilityEventLayer	= null;
		m_AwakeEventLayer	= null;
		m_AddAttackEventLayer= null;
		m_BootyCameraTrans	= null;
	}

	private void	NGUIDestroy()
	{
		m_GoBattleButton		= null;
		m_TutorialText			= null;
		m_AddAttackSprite		= null;
		m_AddChainSprite		= null;
	}

	private void	ClassDestroy()
	{
		m_ProgressCtrl			= null;
		m_FormationViewCtrl		= null;
		m_PlayerFormationCtrl	= null;
		m_EnemryFormationCtrl	= null;
		m_AbilityInputCtrl		= null;
		m_QuestName				= null;
		m_LeaderAbilityCtrl		= null;
		m_BattleStartCtrl		= null;
		m_TopMenuCtrl			= null;
		m_SelectPanelCtrl		= null;
		m_RaidPanelCtrl			= null;
		m_ClearMessage			= null;
		m_FailedMessage			= null;
		m_PlayerAbilityGaugeCtrl= null;
		m_EnemyAbilityGaugeCtrl	= null;
		m_GoButtonCtrl			= null;
		m_BuyButtonScrollBar	= null;
		m_AwakeCtrl				= null;
		m_GetInfoCtrl			= null;
		m_NaviInfoCtrl			= null;
		m_NGUIBattleResult		= null;
		m_DamageEvent			= null;
	}
	/// <summary>
	/// all checks every player unit and is false if any is dead. leader checks the first
	/// Leader-rank unit, and the default checks the first Normal-rank unit. If no unit matches, the
	/// result stays true. all takes precedence over leader when both are set.
	/// </summary>
	public bool CheckIsAlive(bool leader = false,bool all = false)
	{
		bool	battleEndFlag1 = true;
		bool	battleEndFlag2 = true;
		bool	battleEndFlag3 = true;
		if( all )
		{
			foreach(UnitCtrl unit in m_PlayerFormationCtrl.m_UnitArray)
			{
				if (false == unit.m_Monster._isAlive)
				{
					battleEndFlag3 = false;
					break;
				}
			}
		}
		else if(leader)
		{
			foreach(UnitCtrl unit in m_PlayerFormationCtrl.m_UnitArray)
			{
				if (e_MemberRankType.Leader == unit.m_Monster._Rank)
				{
					if (true == unit.m_Monster._isAlive)
					{
						battleEndFlag2 = true;
					}
					else
					{
						battleEndFlag2 = false;
					}
					break;
				}
			}
		}
		else
		{
			foreach(UnitCtrl unit in m_PlayerFormationCtrl.m_UnitArray)
			{
				if (e_MemberRankType.Normal == unit.m_Monster._Rank)
				{
					if (true == unit.m_Monster._isAlive)
					{
						battleEndFlag1 = true;
					}
					else
					{
						battleEndFlag1 = false;
					}
					break;
				}
			}
		}
		return battleEndFlag1 && battleEndFlag2 && battleEndFlag3;
	}
}
