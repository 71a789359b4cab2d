/*
 * Shows one monster's race board, HP, attack, defense, cost and level on a deck card. The
 * ManagerStatus is found lazily in Update, and m_SetParam copies a status proxy into it before
 * filling the labels.
 */
using UnityEngine;

[System.Serializable]
public class NGUIDeckMonsterStatus : MonoBehaviour {
	public UISprite m_RaceBoard = null;
	public UILabel m_MonsterAttack = null;
	public UILabel m_MonsterDefense = null;
	public UILabel m_MonsterCost  = null;
	public UILabel m_MonsterHp  = null;
	public UILabel m_MonsterSpeed = null;

	public ManagerStatus m_managerStatus = null;
	public NGUILevelBoard m_nGUILevelBoard = null;
	
	/*-----------------------------------------------------------------------------------------------*/

	void Update(){
		// Looked up only while still null; m_SetParam and m_CheckMonsterData expect it to be set
		// by this point.
		if(m_managerStatus == null){
			m_managerStatus = GetComponent<ManagerStatus>();
		}
	}	

	public void m_SetParam(ManagerStatusProxy _managerStatusProxy){
		// The proxy is copied into the held status first, and every label below reads from that
		// copy.
		m_managerStatus.status.m_SetParam(_managerStatusProxy, false);
		
		NGUIHelper.g_GetRaceBoardSprite(m_RaceBoard, m_managerStatus );
		
		m_MonsterHp.text =  m_managerStatus.status.monster_hp_value.ToString();
		m_MonsterAttack.text =  m_managerStatus.status.monster_attack_value.ToString();
		m_MonsterDefense.text =  m_managerStatus.status.monster_defense_value.ToString();
		
		m_MonsterCost.text = m_managerStatus.status.data.cost.ToString();
		
		// Speed is always shown as "0".
		m_MonsterSpeed.text = "0";
		
		// Passes the current level, the max level and 2.
		m_nGUILevelBoard.m_SetLevelValue(m_managerStatus.status.monster_level, m_managerStatus.status.data.max_level, 2);
	}

	/// <summary>
	/// An empty name counts as no monster; NGUIDeckMonster hides the entry when this returns false.
	/// </summary>
	public bool m_CheckMonsterData(){
		if(m_managerStatus.status.data.name == string.Empty) { return false;}
		return true;
	}
	
	/*-------------------------------------------------------------------------------------------------------------------------*/
    void OnDestroy() {
        m_RaceBoard = null;
        m_MonsterAttack = null;
        m_MonsterDefense = null;
        m_MonsterCost = null;
        m_MonsterHp = null;
        m_MonsterSpeed = null;
        m_managerStatus = null;
        m_nGUILevelBoard = null;
    }
}
