/*
 * Shows status rows for six team members. Each row gets its monster plus the leader bonuses built
 * by m_LeaderBufParam. It is then moved to a y position taken from a per-scene table, with rows in
 * the location scene raised by 10 on iOS layouts or by 20 otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUITeamStatus : MonoBehaviour 
{
	public const int g_BUfParamMax = 4;
	
	public List<NGUITeamStatusBase> TeamStatusBaseList;
	
	/// <summary>
	/// Row y positions indexed by member slot. Both tables hold six entries, matching the six rows.
	/// </summary>
	List<float> LocationPos = new List<float>(new float[]{240f, 167.0f, 93.5f, 18.0f, -55.5f, -70f});
	
	List<float> QuestPos = new List<float>(new float[]{270f, 202.0f, 134.0f, 66f, -2f, -70f});
	
	public void m_SetStatus(e_Scene _Scene, ManagerStatusProxy[] _Monsters)
	{
		for(int i=0; i<6; i++)
		{
			TeamStatusBaseList[i].m_SetParam(_Monsters[i], m_LeaderBufParam(_Monsters, _Monsters[i]));
			
			if( _Scene == e_Scene.SceneLocation)
			{
				Vector3 _Pos = TeamStatusBaseList[i].transform.localPosition;
				// For example, slot 2 in the location scene lands at 93.5 + 20 = 113.5, or at
				// 103.5 on iOS.
				_Pos.y = LocationPos[i] + (ProjectData.g_iOSPosition ? 10f : 20f) ;
				TeamStatusBaseList[i].transform.localPosition = _Pos;
			}
			else
			{
				Vector3 _Pos = TeamStatusBaseList[i].transform.localPosition;
				_Pos.y = QuestPos[i];
				TeamStatusBaseList[i].transform.localPosition = _Pos;
			}
		}
	}
	
	BattleQuestMonster.LeaderState m_LeaderBufParam(ManagerStatusProxy[] _Monsters, ManagerStatusProxy _msp)
	{
		MasterMonsterData m_MonsterData = new MasterMonsterData();
		UnitCtrl.ABI_TYPE m_currentType = UnitCtrl.ABI_TYPE.ATTACK_UP;
		BattleQuestMonster.LeaderState t_State = new BattleQuestMonster.LeaderState();
		t_State.Reset();
		t_State.UseStatus(_msp);
		
		// Only slots 1 and 5 supply leader abilities. Each placed one applies all of its abilities
		// to this member's state, and m_currentType is carried between calls by ref.
		for(int i=0; i<2; i++)
		{
			int _num = (i == 0) ? 1 : 5;
				if(_Monsters[_num] != null && _Monsters[_num].m_CheckPutLocation())
				{
					List<MasterMonsterData.s_LeaderAbility> ml = m_MonsterData.m_GetLeaderAbilityData(_Monsters[_num].data.leader_ability_id);
					
					foreach(MasterMonsterData.s_LeaderAbility la in ml)
					{
						t_State.UpdateState(null,la,ref m_currentType);
					}
				}
		}
		
		return t_State;
	}
	void OnDestroy() {
		TeamStatusBaseList.Clear();
	}
}
