/*
 * Runs the in-battle tutorial message window and its pointing arrow. A subclass supplies each
 * step's texts, arrows, timing and button limit through SetCurData. Initialize stores the UI
 * objects and loads step 0. Battle code reports events to IsCheckStartMsg, which opens the window
 * when the event matches the current step. NextMsg then steps through the texts; after the last
 * one it advances m_nDataNum, loads the next step, and notifies the stored delegate by
 * SendMessage. Update bobs the arrow each frame, and the nested struct stores per-tutorial results
 * in player prefs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// チュートリアル
public class BattleTutorialBase
{
	//	タイミング
	public enum TIMING
	{
		QuestStart,		// クエスト受注後
		BattleStart,	// バトル開始
		TreasureFind,	// 宝箱発見
		TreasureGet,	// 宝箱取得
		APUp,
		PlayerSelect,	// プレイヤー攻撃選択
		EnemySelect,	// 敵攻撃選択
		FormChange,		// プレイヤーフォームチェンジ
		Next,	// 次へ進む
		AwakeEnd,
		AbilityEnd,
		BossAttackEnd,
		None,	// なし
	}

	//	表示する矢印位置
	public enum ArrowPoint
	{
		None,
		BootyPanle,	// 山分けパネル
		PlayerForm,		// 味方パーティ
		GoButton,		// Goボタン
		Player1,		// プレイヤー１
		Enemy1,		// 敵１
		AbilityOK,	// アビリティOK
		Form2,
		Form3,
		AwakeGauge,
		APGauge,
	};

	public enum ButtonLimit
	{
		None,		// 自由に動かせる
		GoBattle,	// GoBattleボタン
		Form1,	// 1列目
		Form2,	// 2列目
		Form3,	// 3列目
		Player1,	// Player1のボタン
		Enemy1,	// Enemy1のボタン
		AbilityOK,	// アビリティ発動
		Wait,	// 待機
	};


	private	GameObject	m_SceneBattleQuest = null;
 	private	SceneBattleQuest	m_SceneBattleQuestScript;
	private	GameObject	m_Window	=null;
	private	UILabel	m_Message	=null;
	private	GameObject	m_Arrow	=null;

	public	int	m_TutorialNum;
	public	int	m_nDataNum;

	/// <summary>
	/// The event that opens the current step; None means no step remains.
	/// </summary>
	public	TIMING	m_Timing	{get;protected set;}
	protected	bool	m_bArrowAfter;
	protected	bool	m_bArrowLeft;
	public	bool	m_bLocation {get;protected set;}
	protected	ButtonLimit	m_ButtonLimit;
	protected	bool	m_bSpecial;
	/// <summary>
	/// Read by other code: Wait while a message shows, then the step's limit; NextStep sets None.
	/// </summary>
	public	ButtonLimit	m_CurButtonLimit;

	protected List<string> m_TextList = new List<string>();
	protected List<ArrowPoint> m_ArrowPoint = new List<ArrowPoint>();

	/// <summary>
	/// Only rebuilt when a step has more than one text.
	/// </summary>
	public	List<string>	m_DispTextList;
	/// <summary>
	/// Index into both m_TextList and m_ArrowPoint.
	/// </summary>
	private	int	m_nMsgNum;

	private	GameObject	m_Delegate;
	private	string	m_EndCallback;
	/// <summary>
	/// Holds the open step's limit, because SetCurData in NextMsg overwrites m_ButtonLimit with the
	/// next step's before the limit is applied.
	/// </summary>
	private	ButtonLimit	m_NextButtonLimit;

	/// <summary>
	/// True from OpenWindow until the step's last message has been handled.
	/// </summary>
	private	bool	m_bDispMsg;
	private	bool	m_bMoveArrow;
	private	float	m_ArrowTime;
	private	float	m_BasePosY;

	/// <summary>
	/// Must run before any other member is used, and sceneBattleQuest must carry a SceneBattleQuest
	/// component. m_bLocation is cleared before SetCurData so that step 0 can set it. Step 0's
	/// timing is then ready for the first IsCheckStartMsg call.
	/// </summary>
	public	void Initialize(GameObject sceneBattleQuest, GameObject window, UILabel message, GameObject arrow)
	{
		m_SceneBattleQuest = sceneBattleQuest;
		m_Window	= window;
		m_Message	= message;
		m_Arrow	= arrow;

 		m_SceneBattleQuestScript = m_SceneBattleQuest.GetComponent<SceneBattleQuest>();

		m_nDataNum = 0;
		m_CurButtonLimit = ButtonLimit.Wait;

		m_bLocation = false;
		
		SetCurData();

		m_bMoveArrow = false;
		SceneManager sceneManager = SingleObject<SceneManager>.instance;
		SceneTutorial sceneTutorial = sceneManager.GetComponentInChildren<SceneTutorial>();
		sceneTutorial.NowLoading.SetActiveRecursively(false);
	}

	/// <summary>
	/// Returns true only when the current step waits for this event. The delegate and callback name
	/// are kept for NextMsg. Steps run in order, so a timing that several steps use, such as
	/// BattleStart, opens only the earliest unfinished one.
	/// </summary>
	public bool IsCheckStartMsg( TIMING timing, GameObject _delegate, string endCallback )
	{
		if( m_Timing == TIMING.None )
			return false;

		if( m_Timing == timing )
		{
			m_Delegate = _delegate;
			m_EndCallback = endCallback;

			OpenWindow();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Also true before any message was ever opened, since m_bDispMsg starts false.
	/// </summary>
	public bool IsEndMessage()
	{
		if( m_bDispMsg )
			return false;
		return true;
	}

	public virtual void SetCurData()
	{
	}

	/// <summary>
	/// One tutorial's saved result of level, gauge and exp.
	/// </summary>
	public struct	TutorialResultParam
	{
		public int level;
		public float gauge;
		public int exp;

		public TutorialResultParam( int _level, float _gauge, int _exp )
		{
			this.level = _level;
			this.gauge = _gauge;
			this.exp = _exp;
		}

		public string Serialize(){
			// For example, level 3, gauge 0.5 and exp 120 give "3:0.5:120".
			return level+":"+gauge+":"+exp;
		}

		/// <summary>
		/// Null, empty, or fewer than three parts gives an all-zero value, and parts after the
		/// third are ignored. int.Parse and float.Parse throw on text that is not a number.
		/// </summary>
		public static TutorialResultParam Deserialize( string code ){
			if( string.IsNullOrEmpty(code) )
				return new TutorialResultParam();
			
			string[] paramArray = code.Split( new char[]{ ':' } );
			if( paramArray.Length < 3 )
				return new TutorialResultParam();
			
			return new TutorialResultParam(
				int.Parse(paramArray[0]),
				float.Parse(paramArray[1]),
				int.Parse(paramArray[2])
			);
		}

		/// <summary>
		/// Combines by field-wise maximum rather than sum, with level at least 1: (2, 0.3, 50) +
		/// (0, 0.8, 10) gives (2, 0.8, 50), and two zero values give (1, 0, 0).
		/// </summary>
		public static TutorialResultParam operator + ( TutorialResultParam a, TutorialResultParam b ){
			return new TutorialResultParam(
					Mathf.Max( a.level, b.level, 1 ),
					Mathf.Max( a.gauge, b.gauge ),
					Mathf.Max( a.exp,   b.exp )
			);
		}
	}

	public void SaveResult( TutorialResultParam result ){
		SystemPlayerPrefs system = SingleObject<SystemPlayerPrefs>.instance;
		// The key ends in the tutorial number, so tutorial 5 saves under "ExpTutorialResult5".
		system.m_SaveData( "ExpTutorialResult"+m_TutorialNum, result.Serialize() );
	}
	public TutorialResultParam LoadResult(){
		return g_LoadResult( m_TutorialNum );
	}
	
	/// <summary>
	/// Reads only the saved results of tutorials 2, 5 and 6 whose number is below tutorialID. For
	/// tutorialID 6, keys 2 and 5 are read and 6 is skipped. Skipped or missing keys deserialize to
	/// zeros, and the max in operator + keeps the returned level at least 1.
	/// </summary>
	public static	TutorialResultParam g_LoadResult( int tutorialID )
	{
		TutorialResultParam result = new TutorialResultParam();

		SystemPlayerPrefs s_system = SingleObject<SystemPlayerPrefs>.instance;
		string loaded2 = (2 < tutorialID)? s_system.m_LoadData( "ExpTutorialResult2" ): string.Empty;
		string loaded5 = (5 < tutorialID)? s_system.m_LoadData( "ExpTutorialResult5" ): string.Empty;
		string loaded6 = (6 < tutorialID)? s_system.m_LoadData( "ExpTutorialResult6" ): string.Empty;
		result +=
			TutorialResultParam.Deserialize( loaded2 ) +
			TutorialResultParam.Deserialize( loaded5 ) +
			TutorialResultParam.Deserialize( loaded6 );
		
		return result;
	}
	
	/// <summary>
	/// Restarts at the first text and passes the text or text list to the window's
	/// NGUINaviCharacter with the name "TutorialNextMsg". With no text, nothing is passed and the
	/// step finishes at once.
	/// </summary>
	private void OpenWindow()
	{
		m_nMsgNum = 0;
			m_bDispMsg = true;
		m_bMoveArrow = false;
		m_Window.SetActiveRecursively(true);
		NGUINaviCharacter c_message = m_Window.GetComponentInChildren<NGUINaviCharacter>();
		if( 1 < m_TextList.Count )
		{
			//	メッセージ作成
			m_DispTextList = new List<string>(m_TextList);
			
			c_message.Initialize( m_SceneBattleQuest, "TutorialNextMsg", m_DispTextList );
		}
		else if( 1 == m_TextList.Count )
		{
			c_message.Initialize( m_SceneBattleQuest, "TutorialNextMsg", m_TextList[0] );
		}

		//	矢印
		SetArrowPoint();
		// For m_bArrowAfter steps, the arrow is placed but hidden until NextMsg shows it after the
		// last text.
		if( m_bArrowAfter )
			m_Arrow.SetActiveRecursively(false);

		//	ボタン制限
		m_NextButtonLimit = m_ButtonLimit;
		// Input stays at Wait until the messages are done.
		m_CurButtonLimit = ButtonLimit.Wait;
		
		//	メッセージ0のものは、即送り
		if( 0 == m_TextList.Count )
		{
			NextMsg();
			m_CurButtonLimit = m_NextButtonLimit;
		}
	}

	private void SetArrowPoint()
	{
		// m_nMsgNum must be a valid index here, so a step needs an arrow entry for each text, or
		// one entry when it has no text.
		ArrowPoint point = m_ArrowPoint[m_nMsgNum];

		bool bActive = true;
		switch( point )
		{
		case ArrowPoint.None:
			bActive = false;
			break;

		case ArrowPoint.BootyPanle:
			Vector3 BootyPanelePos = new Vector3(0, 0, 0);
			// Each fixed target has one position for g_iOSPosition and another otherwise, for
			// example GoButton at y -432 versus -370.
			if(ProjectData.g_iOSPosition == true)
				BootyPanelePos = new Vector3(-150, 466, -100);
			else
				BootyPanelePos = new Vector3(-150, 400, -100);
			m_Arrow.transform.localPosition = BootyPanelePos;
			Vector3 BootyPanelerot = new Vector3(0, 0, 200);
			m_Arrow.transform.localRotation = Quaternion.Euler(BootyPanelerot);
			break;

		case ArrowPoint.PlayerForm:
			Vector3 playerFormPos = new Vector3(0, 0, 0);
			if(ProjectData.g_iOSPosition == true)
				playerFormPos = new Vector3(-150, -22, -100);
			else
				playerFormPos = new Vector3(-150, 50, -100);
			m_Arrow.transform.localPosition = playerFormPos;
			Vector3 rot = new Vector3(0, 0, 340);
			m_Arrow.transform.localRotation = Quaternion.Euler(rot);
			break;

		case ArrowPoint.GoButton:
			Vector3 GoButtonPos = new Vector3(0, 0, 0);
			if(ProjectData.g_iOSPosition == true)
				GoButtonPos = new Vector3(205, -432, -100);
			else
				GoButtonPos = new Vector3(205, -370, -100);
			m_Arrow.transform.localPosition = GoButtonPos;
			Vector3 rot1 = new Vector3(0, 0, 0);
			m_Arrow.transform.localRotation = Quaternion.Euler(rot1);
			break;

		case ArrowPoint.Player1:
			UnitCtrl player1 = m_SceneBattleQuestScript.m_PlayerFormationCtrl.m_UnitArray[1];
			// The arrow's position is the sum of the unit's and its parent's local positions,
			// raised 20 or 70 units.
			Vector3 player1Pos = player1.transform.localPosition + player1.transform.parent.localPosition;
			if(ProjectData.g_iOSPosition == true)
				player1Pos.y += 20.0f;
			else
				player1Pos.y += 70.0f;
			m_Arrow.transform.localPosition = player1Pos;
			Vector3 rot2 = new Vector3(0, 0, 0);
			m_Arrow.transform.localRotation = Quaternion.Euler(rot2);
			break;

		case ArrowPoint.Enemy1:
			UnitCtrl enemy1 = m_SceneBattleQuestScript.m_EnemryFormationCtrl.m_UnitArray[3];
			// The enemy unit adds its grandparent's local position as well.
			Vector3 enemy1Pos = enemy1.transform.localPosition + enemy1.transform.parent.localPosition + enemy1.transform.parent.parent.localPosition;
			if(ProjectData.g_iOSPosition == true)
				enemy1Pos.y += 20.0f;
			else
				enemy1Pos.y += 70.0f;
			m_Arrow.transform.localPosition = enemy1Pos;
			Vector3 rot3 = new Vector3(0, 0, 0);
			m_Arrow.transform.localRotation = Quaternion.Euler(rot3);
			break;

		case ArrowPoint.AbilityOK:
			Vector3 AbilityOKPos = new Vector3(0, 0, 0);
			if(ProjectData.g_iOSPosition == true)
				AbilityOKPos = new Vector3(-240, -350, -100);
			else
				AbilityOKPos = new Vector3(-240, -230, -100);
			m_Arrow.transform.localPosition = AbilityOKPos;
			Vector3 rot4 = new Vector3(0, 0, 0);
			m_Arrow.transform.localRotation = Quaternion.Euler(rot4);
			break;

		case ArrowPoint.Form2:
			Vector3 Form2Pos = new Vector3(0, 0, 0);
			if(ProjectData.g_iOSPosition == true)
				Form2Pos = new Vector3(-110, -420, -100);
			else
				Form2Pos = new Vector3(-110, -370, -100);
			m_Arrow.transform.localPosition = Form2Pos;
			Vector3 rot5 = new Vector3(0, 0, 0);
			m_Arrow.transform.localRotation = Quaternion.Euler(rot5);
			break;

		case ArrowPoint.Form3:
			Vector3 Form3pos = new Vector3(0, 0, 0);
			if(ProjectData.g_iOSPosition == true)
				Form3pos = new Vector3(20, -420, -100);
			else
				Form3pos = new Vector3(20, -370, -100);
			m_Arrow.transform.localPosition = Form3pos;
			Vector3 rot6 = new Vector3(0, 0, 0);
			m_Arrow.transform.localRotation = Quaternion.Euler(rot6);
			break;

		case ArrowPoint.AwakeGauge:
			Vector3 AwakePos = new Vector3(0, 0, 0);
			if(ProjectData.g_iOSPosition == true)
				AwakePos = new Vector3(-190, 45, -100);
			else
				AwakePos = new Vector3(-190, 115, -100);
			m_Arrow.transform.localPosition = AwakePos;
			Vector3 rot7 = new Vector3(0, 0, -30);
			m_Arrow.transform.localRotation = Quaternion.Euler(rot7);
			break;

		case ArrowPoint.APGauge:
			Vector3 APGaugePos = new Vector3(0, 0, 0);
			if(ProjectData.g_iOSPosition == true)
				APGaugePos = new Vector3(-100, -115, -100);
			else
				APGaugePos = new Vector3(-100, -15, -100);
			m_Arrow.transform.localPosition = APGaugePos;
			Vector3 rot8 = new Vector3(0, 0, 150);
			m_Arrow.transform.localRotation = Quaternion.Euler(rot8);
			break;

		}

		// ArrowPoint.None hides the arrow; every other point shows it.
		m_Arrow.SetActiveRecursively( bActive );
	}
	
	//　メッセージを進ませる
	public	void NextMsg()
	{
		m_nMsgNum++;
		if( m_nMsgNum >= m_TextList.Count )
		{
			if( m_bSpecial )
			{
				m_SceneBattleQuestScript.TutorialSetting();
			}

			m_nDataNum++;
			if( m_bArrowLeft == false )
			{
				m_Arrow.SetActiveRecursively( false );
				m_Window.SetActiveRecursively(false);
			}
			else
			{
				if( m_bArrowAfter )
				{
					m_Arrow.SetActiveRecursively(true);
					InitArrow();
				}
				else
				{
					InitArrow();
				}
			}

			SetCurData();
			
			if( m_Delegate != null )
				m_Delegate.SendMessage( m_EndCallback, SendMessageOptions.DontRequireReceiver );
			
			m_bDispMsg = false;
			m_CurButtonLimit = m_NextButtonLimit;

			return;
		}

		SetArrowPoint();
	}

	/// <summary>
	/// Hides window and arrow and frees all buttons, without changing m_nDataNum.
	/// </summary>
	public	void NextStep()
	{
		m_CurButtonLimit = ButtonLimit.None;
		m_Arrow.SetActiveRecursively( false );
		m_Window.SetActiveRecursively(false);
		m_bMoveArrow = false;
	}

	/// <summary>
	/// The bob centre is 10 units above the arrow's current y, so with Update's amplitude of 20 it
	/// swings from y-10 to y+30.
	/// </summary>
	private	void InitArrow()
	{
		Vector3 pos = m_Arrow.transform.localPosition;
		m_BasePosY = pos.y + 10.0f;
		m_bMoveArrow = true;
		m_ArrowTime = 0;
	}

	public void Update()
	{
		if( m_bMoveArrow )
		{
			m_ArrowTime += Time.deltaTime;
			// Keeps the phase in a one-second cycle, so one bob takes one second.
			while( m_ArrowTime > 1 )
			{
				m_ArrowTime--;
			}

			float add = Mathf.Sin(m_ArrowTime * Mathf.PI * 2) * 20.0f;
			float py = m_BasePosY + add;

			Vector3 pos = m_Arrow.transform.localPosition;
			pos.y = py;
			m_Arrow.transform.localPosition = pos;
		}
	}

	// メンバ変数を開放する
	public void ClearData()
	{
		m_SceneBattleQuest = null;
		m_SceneBattleQuestScript = null;
		m_Window = null;
		m_Message = null;
		m_Arrow = null;
		m_Delegate = null;
	}
}
