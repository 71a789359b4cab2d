/*
 * Shows leader-ability info for a battle monster by finding its unit in the player or enemy
 * formation and passing it to the ability info control. It also keeps a combo count that player
 * activations raise and enemy activations reset to 1. IsEndAbilityInfo lets callers wait until
 * that display stops playing.
 */
using UnityEngine;

public class AbilityInfoManager : SingleObject<AbilityInfoManager>
{
	[SerializeField]	public AbilityInfoCtrl	m_AbilityInfoCtrl;
	[SerializeField]	public FormationCtrl	m_PlayerFormatinCtrl;
	[SerializeField]	public FormationCtrl	m_EnemyFormationCtrl;
	public 				int			m_nComboCnt;

	void Start()
	{
	}

	void Update()
	{
	}

	/// <summary>_リーダースキル情報の表示開始.
	public void StartAbilityInfo(BattleQuestMonster _monster)
	{
		// Set true and not changed below, so every enemy activation takes the reset branch.
		bool	bLastCombo	= true;

		if(m_AbilityInfoCtrl != null)
		{
			UnitCtrl	_AbiCtrl	= null;
			m_nComboCnt++;
			if(_monster._TeamID == e_TeamType.Mine)
			{	/// _マインの場合.
				_AbiCtrl	= m_PlayerFormatinCtrl.SearchUnit(_monster);
			}
			else
			{	/// _敵の場合.
				_AbiCtrl	= m_EnemyFormationCtrl.SearchUnit(_monster);
				if(bLastCombo)
				{
					m_nComboCnt	= 1;
				}
			}

			if(_AbiCtrl != null)
			{
				m_AbilityInfoCtrl.StartAbilityInfo(_AbiCtrl);
			}
		}
	}

	/// <summary>_再生中か.
	public bool IsEndAbilityInfo()
	{
		if(m_AbilityInfoCtrl.IsPlay())
		{	/// _再生中.
			return	false;
		}
		return	true;
	}

	void OnDestroy()
	{
		m_AbilityInfoCtrl		= null;
		m_PlayerFormatinCtrl	= null;
		m_EnemyFormationCtrl	= null;
	}
}
