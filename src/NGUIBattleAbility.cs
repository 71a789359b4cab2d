/*
 * Holds an ability target list, a slide animation and the monster using the ability, and clears or
 * releases all three when destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUIBattleAbility : SingleObject<NGUIBattleAbility> 
{
	List<ManagerStatusProxy> m_AbilityTargetList = new List<ManagerStatusProxy>();
	public NGUISlideAnim m_SlideAnim;
	public ManagerStatusProxy m_UseMonster;
	
	void OnDestroy() {
		m_AbilityTargetList.Clear();
		m_SlideAnim = null;
		m_UseMonster = null;
	}
}
