/*
 * Holds the figures for a monster strengthening result. The constructor records the starting
 * level, exp and ability level. m_SetBuildUpParam then compares them with the resulting status and
 * fills in the level-up counts, the per-level stat lists, the exp needed per level and the total
 * stat gain. StrongDetailDirection reads these lists by index, so they must be filled before that
 * class is initialized.
 */
using UnityEngine;
using System.Collections.Generic;

public class StrongResultParam{

	public int m_NowLevel;

	public int m_NowExp;

	/// <summary>
	/// Defaults to a full bar until m_SetBuildUpParam sets it.
	/// </summary>
	public float m_LastExpGauge = 1;

	public int m_NowAbilityLevel;

	public int m_LevelUpCount;
	public int m_AbilityLevelUpCount;

	public m_UpStatus InterStatus;

	public List<m_UpStatus> NowStatus = new List<m_UpStatus>();

	public List<m_UpStatus> NextStatus = new List<m_UpStatus>();

	public int LastExp;

	public List<int> NextExp = new List<int>();

	public ManagerStatusProxy m_InitStatus;

	public StrongResultParam(int _now_level, int _now_exp, int _now_ability_level){
		m_NowLevel = _now_level;
		m_NowExp = _now_exp;
		DebugManager.G_SetDebugWarning("m_NowExp : " + m_NowExp);
		m_NowAbilityLevel = _now_ability_level;
	}

	public void m_SetBuildUpParam(ManagerStatusProxy _initStatus, ManagerStatusProxy _resultStatus){
		this.m_InitStatus = _initStatus;
		MasterMonsterData monsterLevelCalc = new MasterMonsterData();
		// The level is derived from the result exp and capped at the monster's maximum; for
		// example, exp worth level 52 with a max of 50 gives 50.
		int resMonsterLv = monsterLevelCalc.m_GetMonsterLevel(_resultStatus.monster_exp);

		if(resMonsterLv > _resultStatus.data.max_level){
			resMonsterLv = _resultStatus.data.max_level;
		}
		
		// With a start level of 5 and a result level of 8 this is 3, and the loop below adds
		// entries for levels 5, 6 and 7, with next stats for 6, 7 and 8.
		m_LevelUpCount = resMonsterLv - m_NowLevel;
		m_AbilityLevelUpCount = _resultStatus.ability_level - m_NowAbilityLevel;
		m_LastExpGauge = _resultStatus.m_GetExpPercentForNext(resMonsterLv);

		this.InterStatus = null;
		for(int i = 0; i < m_LevelUpCount; i++){

			int lv = m_NowLevel + i;

			m_UpStatus nowParams = new m_UpStatus(_resultStatus.m_set_status(e_StatusType.HP , lv), _resultStatus.m_set_status(e_StatusType.Attack, lv), _resultStatus.m_set_status(e_StatusType.Defense, lv));
			m_UpStatus nextParams = new m_UpStatus(_resultStatus.m_set_status(e_StatusType.HP , lv + 1), _resultStatus.m_set_status(e_StatusType.Attack, lv + 1), _resultStatus.m_set_status(e_StatusType.Defense, lv + 1));

			NowStatus.Add(nowParams);
			NextStatus.Add(nextParams);

			int nextExp = _resultStatus.m_GetNeedExpPerLevel(lv);
			NextExp.Add(nextExp);
		}

		// InterStatus was cleared just above, so this block always runs, computing the total gains
		// on the starting status between the start level and the final level.
		if(this.InterStatus == null){
			DebugManager.G_SetDebugWarning("InterStatus is null");
			this.InterStatus = new m_UpStatus(_initStatus.m_set_status(e_StatusType.HP,m_NowLevel + m_LevelUpCount) -  _initStatus.m_set_status(e_StatusType.HP, m_NowLevel)
			                                  , _initStatus.m_set_status(e_StatusType.Attack,m_NowLevel + m_LevelUpCount) -  _initStatus.m_set_status(e_StatusType.Attack, m_NowLevel)
			                                  , _initStatus.m_set_status(e_StatusType.Defense,m_NowLevel + m_LevelUpCount) -  _initStatus.m_set_status(e_StatusType.Defense, m_NowLevel));
		}

		// With no level gained, one entry holding the same stats twice is added and the count is
		// forced to 0. This keeps index 0 always valid and stops a negative count from being
		// passed on.
		if(m_LevelUpCount <= 0){
			m_UpStatus nowParams = new m_UpStatus(_resultStatus.m_set_status(e_StatusType.HP , m_NowLevel), _resultStatus.m_set_status(e_StatusType.Attack, m_NowLevel), _resultStatus.m_set_status(e_StatusType.Defense, m_NowLevel));
			NowStatus.Add(nowParams);
			NextStatus.Add(nowParams);
			m_LevelUpCount = 0;
		}

		int nextLevelExp = _resultStatus.needExpForNextLevel;
		// needExpForNextLevel already subtracts the exp held. Example: 500 needed for the next
		// level with 320 now gives 180; zero or less shows "-".
		LastExp = nextLevelExp;
	}

	/// <summary>
	/// Used both for absolute stats at a level and, in InterStatus, for differences between levels.
	/// </summary>
	public class m_UpStatus{
		public int m_Hp;
		public int m_Attack;
		public int m_Defense;

		public m_UpStatus(int _hp, int _attack, int _defense){
			this.m_Hp = _hp;
			this.m_Attack = _attack;
			this.m_Defense = _defense;
		}
	}
}
