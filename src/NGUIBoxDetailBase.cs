/*
 * One slot in the team box display. m_SetParam either blanks the slot or fills it from a monster
 * proxy, showing an attribute icon, rarity stars, a cached monster icon, the level, a selection
 * mask and a block sprite chosen by type id. The player character is handled apart: its icon
 * offset comes from the player body set and its level from the social user data. m_SetParam
 * contains no yield return, so when started with StartCoroutine it completes within that call.
 * Awake caches the user, cache and social instances that m_SetParam uses.
 */
using UnityEngine;
using System.Collections;

public class NGUIBoxDetailBase : MonoBehaviour 
{
	public UISprite m_Block;
	
	public UISprite m_AttributeIcon;
	
	public UISprite m_MonsterIcon;
	
	public GameObject m_IconParent;
	
	public NGUIRareBoard m_RareBoard;
	
	public NGUILevelBoard m_LevelBoard;
	
	public UIButtonMessage m_SelectButton;
	
	public UISprite m_SelectMask;
	
	public ManagerStatus m_ManagerStatus;
	
	UserData userData;
	CacheManager cacheManager;
	SocialHelper socialHelper;
		
	void Awake () 
	{
		userData = SingleObject<UserData>.instance;
		cacheManager = SingleObject<CacheManager>.instance;
		socialHelper = SingleObject<SocialHelper>.instance;
	}
	
	public void m_ResetMonsterIcon()
	{
		// Only organization ids 2 through 5 are reset; other slots keep their icons.
		if(m_ManagerStatus.status.organizaition_id < 2 || m_ManagerStatus.status.organizaition_id > 5)
			return;

		// Destroy takes effect at the end of the frame, so the child count stays the same while
		// this loop runs.
		for(int i=0; i<m_IconParent.transform.GetChildCount(); i++)
		{			
			GameObject.Destroy(m_IconParent.transform.GetChild(i).gameObject);
		}
		
		m_IconParent.name = "IconParent";
	}
	
	public IEnumerator m_SetParam(ManagerStatusProxy _ms = null, bool _CheckSelect = false)
	{
		// A null proxy, a set friend_flag or an unplaced monster blanks the slot, and the mask
		// still follows _CheckSelect.
		if(_ms == null || _ms.friend_flag || !_ms.m_CheckPutLocation())
		{
			m_NoActive(_CheckSelect);
			yield break;
		}
		// Stored on the shared status holder before the helpers below read it.
		m_ManagerStatus.status = _ms;
		
		if(m_AttributeIcon != null)
		{
			NGUIHelper.g_GetDetailAttribute(m_AttributeIcon, m_ManagerStatus);
		}

		m_IconParent.SetActiveRecursively(true);
		
		m_RareBoard.RareStarDisPosition( m_ManagerStatus.status.data.rarity, _ms.m_CheckPlayerCharacter() );
		
		if( _ms.m_CheckPlayerCharacter() )
		{
			int _playerId = SingleObject<SocialHelper>.instance.m_SocialUserData.player_body_id;
			// Body ids below 1 fall back to player set 1. The icon is offset 20 up and placed at z
			// -30.
			MasterPlayerData.s_PlayerSet PlayerSet = userData.GetPlayerSet(_playerId<1 ? 1: _playerId);
			cacheManager.m_GetCacheMonsterIcon(_ms, m_IconParent, new Vector3(PlayerSet.member_icon_x, PlayerSet.member_icon_y + 20.0f, -30.0f), 0.6f, 1.0f );
		
			// The player level passes 999999 and 3 where monsters pass their own max_level and 2.
			m_LevelBoard.m_SetLevelValue(socialHelper.m_SocialUserData.level, 999999, 3, false, e_FontType.OutLine);
		}
		else
		{
			cacheManager.m_GetCacheMonsterIcon(_ms, m_IconParent, new Vector3(_ms.data.member_icon_x, _ms.data.member_icon_y+20.0f, -30.0f), 0.6f, 1.0f);
		
			m_LevelBoard.m_SetLevelValue(m_ManagerStatus.status.monster_level, m_ManagerStatus.status.data.max_level, 2, false, e_FontType.OutLine);
		}
		
		if(m_SelectMask != null)
			m_SelectMask.gameObject.SetActiveRecursively(_CheckSelect);
		
		NGUIHelper.g_SetBlockType(m_Block, m_ManagerStatus.status.data.type_id);
	}
	
	/// <summary>
	/// Hides the icons, rarity and level, sets the block to type 0, and shows the mask only when
	/// _Active is true.
	/// </summary>
	void m_NoActive(bool _Active)
	{
		if(m_AttributeIcon != null)
		{
			m_AttributeIcon.gameObject.SetActiveRecursively(false);
		}
		if(m_MonsterIcon != null)
		{
			m_MonsterIcon.gameObject.SetActiveRecursively(false);
		}
		m_RareBoard.gameObject.SetActiveRecursively(false);
		m_LevelBoard.gameObject.SetActiveRecursively(false);
		if(m_SelectMask != null)
			m_SelectMask.gameObject.SetActiveRecursively(_Active);
		
		NGUIHelper.g_SetBlockType(m_Block, 0);
	}
	
	public void m_SelectButtonActive(bool _Active)
	{
		if(m_SelectButton != null)
			m_SelectButton.GetComponent<BoxCollider>().enabled = _Active;
	}
	
	/// <summary>
	/// Keeps the icon sprite so that m_NoActive can hide it later.
	/// </summary>
	void SetIconObjectCallBack(GameObject _IconObject)
	{
		m_MonsterIcon = _IconObject.GetComponent<UISprite>();
	}
	
	void OnDestory()
	{
		m_Block = null;
		m_AttributeIcon = null;
		m_MonsterIcon = null;
		m_IconParent = null;
		m_RareBoard = null;
		m_LevelBoard = null;
		m_SelectButton = null;
		m_SelectMask = null;
		m_ManagerStatus = null;
	}
}
