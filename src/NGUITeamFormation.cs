/*
 * Formation board whose location slots in LocationBaseList are indexed by formation position minus
 * one. m_SetParam draws the formation image and resets every slot, leaving only the formation's
 * positions active and blank. It then fills the slots with up to six monsters placed in the
 * current formation of the given deck. m_SetTutorialParam builds a tutorial deck and sends it
 * through the same path, while the other methods lock, mask, test or overwrite single slots by
 * index. On iOS layouts Awake loads and places two background prefabs.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUITeamFormation : MonoBehaviour 
{
	public bool m_CheckInit = false;
	
	public List<NGUILocationBase> LocationBaseList;
	
	public NGUIFormationImage FormationImage;
	
	public GameObject LocationManager;
	
	public GameObject locationBG;
	
	public GameObject formationBG;
	
	public Transform locationBGParent;
	
	public Transform formationBGParent;
	
	void Awake()
	{
		// iOS layouts load separate backgrounds at fixed local offsets. Scale is reset to one
		// after parenting, because changing the parent keeps the world scale.
		if(ProjectData.g_iOSPosition)
		{
			locationBG = Instantiate(Resources.Load("Prefab/Location/I_locationBG")) as GameObject;
			locationBG.transform.parent = locationBGParent;
			locationBG.transform.localPosition = new Vector3(-140.099f, 56.68259f, 0);
			locationBG.transform.localScale = Vector3.one;
			
			formationBG = Instantiate(Resources.Load("Prefab/Location/I_formationBG")) as GameObject;
			formationBG.transform.parent = formationBGParent;
			formationBG.transform.localPosition = new Vector3(-14.69846f, 24.23148f, 0);
			formationBG.transform.localScale = Vector3.one;
		}
	}
	public void m_SetParam(GameObject _delegate, int _deck_no, ManagerStatusProxy[] Monsters, ManagerFormationStatus _ms, bool _Quest = false)
	{
		UserData ud = SingleObject<UserData>.instance;
		
		FormationImage.m_SetData(_ms, true, 0);
		
		m_ResetLocationBase(_ms);
		
		// Monsters must hold at least six entries; null entries are skipped.
		for(int i=0; i<6; i++)
		{
			if(Monsters[i] != null)
			{
				// Positions are one-based, so position 3 maps to slot index 2. A position of 0
				// fails the check below and is skipped.
				int t_Location = Monsters[i].m_GetActiveFormationPosition((int)ud.m_UseFormation, _deck_no)-1;
				if(Monsters[i].m_CheckPutLocation() && Monsters[i].m_GetActiveFormationPosition((int)ud.m_UseFormation, _deck_no)>0)
				{
					LocationBaseList[t_Location].gameObject.SetActiveRecursively(true);
					LocationBaseList[t_Location].m_SetParam(Monsters[i], false, _Quest, _deck_no);
				}
			}
		}
	}
	
	public void m_SetTutorialParam(bool _change, bool _formationChange = true, bool _Quest = false, int _LeaderLevel = 1)
	{
		UserData ud = SingleObject<UserData>.instance;
		
		ud.m_CreateTutorialDeck(_change, _formationChange, _LeaderLevel);
		
		ManagerStatusProxy[] Monsters = ud.m_GetActiveMonsterDeck(ud.M_UseDeck, e_formation_type.normal, e_StatusType.None, _Quest, false);
		
		m_SetParam(gameObject, ud.M_UseDeck, Monsters, ud.m_UseFormationStatus[0, 0], _Quest);
	}
	
	public void m_SetFormaionLock(int _index)
	{
		LocationBaseList[_index].m_checklock = true;
	}
	
	public void m_SelectLocationBase(int _no)
	{
		LocationBaseList[_no].m_mask.gameObject.SetActiveRecursively(true);
	}
	
	public void m_DisableLocationBase(int _no)
	{
		LocationBaseList[_no].m_mask.gameObject.SetActiveRecursively(false);
	}
	
	public bool m_CheckLocationBase(int _no)
	{
		// A slot counts as filled only when its monster data id is above zero.
		if(LocationBaseList[_no].m_ManagerStatus.status.data.id > 0)
			return true;
		
		return false;
	}
	
	public void m_SetTargetParam(ManagerStatusProxy _ms, int _TargetLocation, bool _Mask = false)
	{
		DebugManager.G_SetDebugWarning("_TargetLocation : " + _TargetLocation);
		LocationBaseList[_TargetLocation].m_SetParam(_ms, _Mask, false, -1);
	}
	
	void m_ResetLocationBase(ManagerFormationStatus _ms)
	{
		// Works in three passes: clear and hide every slot, activate the formation's positions,
		// then blank every slot, including the ones left hidden.
		for(int i=0; i<LocationBaseList.Count; i++)
		{
			LocationBaseList[i].m_ClearParams();
			LocationBaseList[i].gameObject.SetActiveRecursively(false);
		}
		
		// Formation positions are one-based here too.
		foreach(MasterFormationData.s_Position position in _ms.m_Position)
			LocationBaseList[position.position - 1].gameObject.SetActiveRecursively(true);
			
		for(int i=0; i<LocationBaseList.Count; i++)
		{
			LocationBaseList[i].m_NoActive();
		}
	}
	
	void OnDestroy() {
		LocationBaseList.Clear();
		FormationImage = null;
		LocationManager = null;
	}
}
