/*
 * Holds the two formations of the current fight and answers end-of-battle questions from them and
 * from the raid failure flag of BattleQuestManager; ClearData drops both formations.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleManager
{
	private FormationCtrl				m_PlayerFormation;
	private FormationCtrl				m_EnemryFormation;
	private List<BattleQuestMonster>	m_MonsterList = new List<BattleQuestMonster>();

	/// <summary>_自分のフォーメーション情報を設定.
	public void SetPlayerFormation(FormationCtrl playerFormation)
	{
		m_PlayerFormation = playerFormation;
	}

	/// <summary>_敵のフォーメーション情報を設定.
	public void SetEnemyFormation(FormationCtrl enemyFormation)
	{
		m_EnemryFormation = enemyFormation;
	}

	/// <summary>_敵、味方全滅状態か.
	public bool IsEnd()
	{
		// True when the raid has failed or either side is wiped out; a formation that was never
		// set counts as not wiped out.
		bool	bResult	= false;

		if(BattleQuestManager._isRaidBattleFailed)
		{
			bResult	= true;
		}
		if(m_PlayerFormation != null && m_PlayerFormation.IsAnnihilated())	//全滅
		{
			bResult	= true;
		}
		if(m_EnemryFormation != null && m_EnemryFormation.IsAnnihilated())	//全滅
		{
			bResult	= true;
		}

		return bResult;
	}

	/// <summary>_戦闘中が.
	public bool IsBattle()
	{
		// Unlike IsEnd, a missing enemy formation ends the battle here, and the raid flag is not
		// checked.
		bool	bResult	= true;
		if(m_PlayerFormation != null && m_PlayerFormation.IsAnnihilated())	//全滅
		{
			bResult	= false;
		}
		if(m_EnemryFormation == null)
		{
			bResult	= false;
		}
		else if(m_EnemryFormation.IsAnnihilated())
		{
			bResult	= false;
		}

		return bResult;
	}

	/// <summary>_失敗しているか.
	public bool	IsFailed()
	{
		if(BattleQuestManager._isRaidBattleFailed)
		{
			return	true;
		}
		// There is no null check here, so SetPlayerFormation must have been called first.
		return	m_PlayerFormation.IsAnnihilated();	//自分側に誰も残ってない　＝　敗北
	}

	/// <summary>_戦闘中のデータを削除.
	public void ClearData()
	{
		m_PlayerFormation = null;
		m_EnemryFormation = null;
	}
}
