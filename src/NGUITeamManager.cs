/*
 * Row of five NGUIBoxDetailBase slots. Initialize gives every slot a fresh empty status proxy. The
 * first m_SetDeckParam overload fills the slots from a supplied deck; the second redraws each slot
 * from the proxy it already holds. Slots holding a placed monster keep their select button active,
 * and empty slots stay selectable except for the TeamStatus event. The slot at _ActiveIndex shows
 * its selection mask, and -1 selects none. Awake swaps in an iOS background sprite.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUITeamManager : MonoBehaviour 
{
	public bool m_CheckInit = false;
	
	public List<NGUIBoxDetailBase> m_BoxDetailBaseList;
	
	public List<UISprite> m_backGroudList;
	
	SceneManager sceneManager;
	
	void Awake()
	{
		if(ProjectData.g_iOSPosition)
		{
			for(int i=0; i<m_backGroudList.Count; i++)
			{
				m_backGroudList[i].spriteName = "UI03002_01";
				// The scale is set to the sprite's inner size so the sprite draws at its pixel
				// size.
				m_backGroudList[i].transform.localScale = new Vector3(m_backGroudList[i].sprite.inner.width, m_backGroudList[i].sprite.inner.height, 1);
			}
		}
	}
	
	public void Initialize()
	{
		sceneManager = SingleObject<SceneManager>.instance;
		
		foreach(NGUIBoxDetailBase box in m_BoxDetailBaseList)
			box.m_ManagerStatus.status = new ManagerStatusProxy();
	}
	
	public void m_ResetMonsterIcons(int _organization_id)
	{
		m_BoxDetailBaseList[_organization_id].m_ResetMonsterIcon();
	}
	
	public void m_ResetMonsterIcons()
	{
		foreach(NGUIBoxDetailBase box in m_BoxDetailBaseList)
			box.m_ResetMonsterIcon();
	}
	
	public void m_SetDeckParam(int _deck_no, ManagerStatusProxy[] MonsterDeck, bool _player_enable, e_LocationEvent _LocationEvent, int _ActiveIndex)
	{
		UserData ud = SingleObject<UserData>.instance;
		bool m_Active = false;
		
		// Only the first five deck entries are read, so MonsterDeck must hold at least five.
		for(int i=0; i<5; i++)
		{
			m_Active = (_ActiveIndex == i) ? true : false;
			if(MonsterDeck[i] != null)
			{
				if(MonsterDeck[i].m_CheckPutLocation())
				{
					// m_SetParam has no yield return, so each slot is fully drawn before the next
					// line runs.
					StartCoroutine(m_BoxDetailBaseList[i].m_SetParam(MonsterDeck[i], m_Active));
					m_BoxDetailBaseList[i].m_SelectButtonActive(true);
				}
				else
				{
					// An unplaced monster is passed as a fresh empty proxy instead.
					StartCoroutine(m_BoxDetailBaseList[i].m_SetParam(new ManagerStatusProxy(), m_Active));
					m_BoxDetailBaseList[i].m_SelectButtonActive(_LocationEvent == e_LocationEvent.TeamStatus ? false : true);
				}
				
				ManagerStatusProxy _TempMs = m_BoxDetailBaseList[i].m_ManagerStatus.status;
			}
			else
			{
				StartCoroutine(m_BoxDetailBaseList[i].m_SetParam(new ManagerStatusProxy(), m_Active));
				m_BoxDetailBaseList[i].m_SelectButtonActive(_LocationEvent == e_LocationEvent.TeamStatus ? false : true);
			}
		}
	}
	
	public void m_SetDeckParam(int _deck_no, bool _player_enable, e_LocationEvent _LocationEvent, int _ActiveIndex)
	{
		UserData ud = SingleObject<UserData>.instance;
		
		bool m_Active = false;
		
		for(int i=0; i<5; i++)
		{
			m_Active = (_ActiveIndex == i) ? true : false;
			
			// Redraws from the proxy the slot currently holds, which m_SetParam replaces only when
			// it draws a monster.
			ManagerStatusProxy _Temp = m_BoxDetailBaseList[i].m_ManagerStatus.status;
			if(_Temp.m_CheckPutLocation())
			{
				// Only the player character's button component follows _player_enable.
				if(_Temp.m_CheckPlayerCharacter() && m_BoxDetailBaseList[i].m_SelectButton != null)
					m_BoxDetailBaseList[i].m_SelectButton.enabled = _player_enable;
				
				StartCoroutine(m_BoxDetailBaseList[i].m_SetParam(_Temp, m_Active));
				m_BoxDetailBaseList[i].m_SelectButtonActive(true);
			}
			else
			{	
				StartCoroutine(m_BoxDetailBaseList[i].m_SetParam(new ManagerStatusProxy(), m_Active));
				m_BoxDetailBaseList[i].m_SelectButtonActive(_LocationEvent == e_LocationEvent.TeamStatus ? false : true);
			}
			
			ManagerStatusProxy _TempMs = m_BoxDetailBaseList[i].m_ManagerStatus.status;
		}
	}
	
	public void m_SetTutorialParam()
	{
		UserData ud = SingleObject<UserData>.instance;
		
		ManagerStatusProxy[] Monsters = ud.m_GetActiveMonsterDeck(ud.M_UseDeck, e_formation_type.normal, e_StatusType.None, false, false);
		
		// The tutorial uses deck number 0, disables the player, uses the SelectTeam event and
		// shows no active mask.
		m_SetDeckParam(0, Monsters, false, e_LocationEvent.SelectTeam, -1);
	}
	
	void OnDestroy() {
		m_BoxDetailBaseList = null;
	}
}
