/*
 * Writes a monster's name, stats, experience figures and attribute icon into the labels of a
 * status panel. Each field is null-checked, so a prefab can assign only the labels it shows and
 * the rest are skipped. The ManagerStatus overload passes its status on to the proxy overload.
 */
using UnityEngine;

public class NGUIMonsterListStatus : MonoBehaviour {
	public UILabel	m_MonsterName;
	public UILabel	m_MonsterAttack;
	public UILabel	m_MonsterDefense;
	public UILabel	m_MonsterCost;
	public UILabel	m_MonsterHp;
	public UILabel	m_MonsterSpeed;
	public UILabel	m_MonsterMaxLv;
	public UILabel	m_MonsterExp;
	public UILabel	m_MonsterNextExp;
	public UISprite m_AttributeIcon;
	public Transform	m_sNextLevelGauge;
	
	public void m_SetParam(ManagerStatus _managerStatus){
		m_SetParam(_managerStatus.status);
	}
	public void m_SetParam(ManagerStatusProxy _managerStatus)
	{
		//Name
		if(m_MonsterName != null)
		{
			m_MonsterName.text = _managerStatus.data.name;
		}
		
		//Hp
		if(m_MonsterHp != null)
		{
			m_MonsterHp.text = _managerStatus.m_set_status(e_StatusType.HP).ToString();
		}
		
		//Attack
		if(m_MonsterAttack != null)
		{
			m_MonsterAttack.text = _managerStatus.m_set_status(e_StatusType.Attack).ToString();
		}
		
		//Defence
		if(m_MonsterDefense != null)
		{
			m_MonsterDefense.text = _managerStatus.m_set_status(e_StatusType.Defense).ToString();
		}
		
		//Cost
		if(m_MonsterCost != null)
		{
			m_MonsterCost.text = _managerStatus.data.cost.ToString();
		}
		
		//Speed
		if(m_MonsterSpeed != null)
		{
			m_MonsterSpeed.text = _managerStatus.data.speed.ToString();
		}

		//Exp
		if(m_MonsterExp != null)
		{
			m_MonsterExp.text = _managerStatus.monster_exp.ToString();
		}

		//MaxLv
		if(m_MonsterMaxLv != null)
		{
			// For a max level of 50 this reads "(Max Lv.50)".
			m_MonsterMaxLv.text = "(Max Lv."+_managerStatus.data.max_level.ToString()+")";
		}

		//NextExp
		if(m_MonsterNextExp != null)
		{
			DebugManager.G_SetDebugLog (_managerStatus.needExpForNextLevel);
			// A positive requirement shows the number at x 122; zero or below shows "-" at x 82,
			// both at the same y and z.
			if(_managerStatus.needExpForNextLevel > 0)
			{
				m_MonsterNextExp.text = _managerStatus.needExpForNextLevel.ToString();
				m_MonsterNextExp.transform.localPosition = new Vector3(122.0f,8,-20);
			}
			else
			{
				m_MonsterNextExp.text = "-";
				m_MonsterNextExp.transform.localPosition = new Vector3(82.0f,8,-20);
			}
		}
		
		//NextExpGauge
		if(m_sNextLevelGauge != null)
		{
			// Only the x scale is replaced by the next-level progress value, keeping the bar's
			// height and depth; a value of 0 collapses the bar.
			Vector3 scale = m_sNextLevelGauge.transform.localScale;
			scale.x = _managerStatus.m_GetExpPercentForNext();
			m_sNextLevelGauge.transform.localScale = scale;
		}

		// The attribute icon is set through the same helper the list and info panels use.
		if(m_AttributeIcon != null)
		{
			NGUIHelper.g_GetDetailAttribute(m_AttributeIcon,_managerStatus);
		}
	}

	void OnDestory(){
		m_MonsterName = null;
		m_MonsterAttack = null;
		m_MonsterDefense = null;
		m_MonsterCost = null;
		m_MonsterHp = null;
		m_MonsterSpeed = null;
		m_MonsterExp = null;
		m_MonsterNextExp = null;
		m_AttributeIcon = null;
		m_sNextLevelGauge = null;
	}
}
