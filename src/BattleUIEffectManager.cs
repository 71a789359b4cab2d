/*
 * Forwards battle UI requests (get effect, get message, combo, leader ability and UI visibility)
 * to the controls held in its public fields. Initialize hides the get effect and combo objects
 * before use.
 */
using UnityEngine;

/// <summary>_クエスト戦闘UIエフェクト管理.
public class BattleUIEffectManager : SingleObject<BattleUIEffectManager>
{
	#region variable

	public SceneBattleQuest		m_SceneBattleQuest;

	public FormationCtrl		m_PlayerFormationCtrl;			//!< プレイヤー編成情報
	public FormationCtrl		m_EnemyFormationCtrl;			//!< エネミー編成情報

	public GetInfoCtrl			m_GetInfoCtrl;
	public MoveFUICtrl			m_GetInfo;
	public ComboCtrl			m_ComboCtrl;					//!< コンボ表示コントロール

	#endregion

	#region function
	
	//--------------------------------------------------
	//!< @brief 起動
	//--------------------------------------------------
	void Start()
	{

	}

	//--------------------------------------------------
	//!< @brief 更新処理
	//--------------------------------------------------
	void Update()
	{

	}

	//--------------------------------------------------
	//!< @brief 初期化
	//--------------------------------------------------
	public void Initialize()
	{
		m_GetInfo.gameObject.SetActiveRecursively(false);
		m_ComboCtrl.gameObject.SetActiveRecursively(false);
	}

	//--------------------------------------------------
	//!< @brief ゲットエフェクト再生
	//--------------------------------------------------
	public void StartGetInfo(Vector3 pos)
	{
		// A new get effect is dropped while one is still playing.
		if(m_GetInfo.IsPlay())
		{
			return;
		}
		pos.y	+= 1.1f;
		// The object's position is raised 1.1 before it is projected to screen pixels.
		Vector3	ScreenPos	= SingleObject<BattleQuestCamera>.instance._Camera.WorldToScreenPoint(pos);
		Vector3	Relative	= new Vector3();
		// This is integer math, so a 1080-pixel screen gives 720. x scales the offset from screen
		// centre by 320/(viewMax/2); on 1920x1080, pixel 960 maps to 0 and 1320 to 320. y maps the
		// screen height onto -480 to 480.
		float	viewMax	= Screen.height * 2 / 3;
		Relative.x	= (ScreenPos.x - Screen.width / 2) * (640 * 0.5f) / (viewMax / 2);
		Relative.y	= ScreenPos.y * 960 / (float)Screen.height - 480;
		Relative.z	= 0;
		m_GetInfo.transform.localPosition	= Relative;
		m_GetInfo.StartMove(Relative.y);
		SystemAudio.PlaySe("Sounds/SE/SE_UI013", SystemAudio.SeVolumeMax, false, 0.0f);
	}

	//--------------------------------------------------
	//!< @brief コンボ再生【ComboCtrl】
	//--------------------------------------------------
	public void StartCombo(int nComboCnt)
	{
		m_ComboCtrl.StartAnim(nComboCnt);
	}

	//--------------------------------------------------
	//!< @brief リーダーアビリティ再生【FormationCtrl】
	//--------------------------------------------------
	public void StartLeaderAbility(UnitCtrl.ABI_TYPE type, BattleQuestMonster monster)
	{
		// Routes to the formation of the monster's own team; any team other than Mine goes to the
		// enemy formation.
		if(monster._TeamID == e_TeamType.Mine)
		{
			m_PlayerFormationCtrl.StartLeaderAbility(type, monster);
		}
		else
		{
			m_EnemyFormationCtrl.StartLeaderAbility(type, monster);
		}
	}
	
	//--------------------------------------------------
	//!< @brief UI表示・非表示切替え
	//--------------------------------------------------
	public void SetUIDisp(bool bDisp)
	{
		m_SceneBattleQuest.SetUIDisp(bDisp);
	}
	public void SetUIDisp(int bDispLeft)
	{
		m_SceneBattleQuest.SetUIDisp(bDispLeft);
	}

	//--------------------------------------------------
	//!< @brief メッセージ表示
	//--------------------------------------------------
	public void	StartGetMessage(GetInfoCtrl.GetItem msgType, int nNum)
	{
		m_GetInfoCtrl.StartInfo(msgType, nNum);
	}

	void OnDestroy()
	{
		m_SceneBattleQuest		= null;
		m_PlayerFormationCtrl	= null;
		m_EnemyFormationCtrl	= null;
		m_GetInfoCtrl			= null;
		m_GetInfo				= null;
		m_ComboCtrl				= null;
	}

	#endregion
}
