/*
 * Shows one box cell as either a monster or an item by switching its child widgets on and off:
 * icon, rarity block, rarity stars, attribute icon, level or status board, favorite star, sell
 * number, mask and disable block. Monster data is looked up by m_UserMonsterId in
 * UserData.M_MonsterDic. If the id is missing, the master data at its default level is used
 * instead. Callers set M_CheckSellSelect and M_CheckSelect first, then call M_SetBoxItemActive or
 * M_UpdateBoxItem. Those methods route through m_SetObjectStatus, m_StatusBoard and m_SetParam.
 * Awake must run before any of them, because it caches the singletons they use.
 */
using System;
using UnityEngine;

/// <summary>
/// M_UpdateBoxItem has cases for None, Used, UsedDisable and Select only, and the second overload
/// drops UsedDisable too; with Mark or Unique no case runs, so M_Block keeps its previous state.
/// </summary>
public enum e_DisableType {
	None,
	Used,
	UsedDisable,
	Mark,
	Select,
	Unique,
}

/// <summary>
/// M_SetBoxItemActive sends every value except Monster down its item path, while the second switch
/// in M_UpdateBoxItem acts only on Monster and Item.
/// </summary>
public enum e_IconType {
	Monster,
	Item,
	RaidBoss,
	Costume,
	Player,
	mPlayer,
}
[Serializable]
public class NGUIBoxItemBase : MonoBehaviour {
	public GameObject M_UIIcon;
	public UISprite m_MonsterIcon;
	public GameObject M_ItemIcon;
	public UISprite M_RareBlock;
	public NGUISellNumbers m_nGUISellNumbers;
	/// <summary>
	/// Any value below 1 hides the sell number wherever it is checked; M_UpdateSellBoxItem writes
	/// the sell index here, so for example index 3 makes the item path call m_SetSellNumber(3).
	/// </summary>
	public int M_CheckSellSelect = -1;
	public NGUIRareBoard M_nGUIRareBoard;
	public NGUIStatusBoard m_StausBoard;
	public NGUILevelBoard m_nGUILevelBoard;
	public int m_UserMonsterId;
	public int m_StrongMaterialNumber = -1;
	public ManagerStatus M_managerStatus;
	public ManagerItemStatus M_managerItemStatus;
	public GameObject M_Block;
	public UISprite m_Mask;
	public UISprite m_Evolution;
	public UISprite m_New;
	public GameObject M_EveryStar;
	public GameObject M_SelectButton;
	public UISprite m_AttributeIcon;
	/// <summary>
	/// When false, the first M_UpdateBoxItem sets the mask from _MaskActive; the second overload
	/// shows the mask exactly when this is true.
	/// </summary>
	public bool M_CheckSelect;
	bool M_CheckFontActive;
	public bool m_StrongTagetFlag;
	private SceneManager sceneManager;
	private SocialHelper socialHelper;
	private CacheManager cacheManager;
	private SystemPlayerPrefs Prefs;
	private e_SelectState m_SelectState;
	public bool m_SelectFlag;
	private UserData userData;
	
	/// <summary>
	/// Caches the singletons used later. If no status board was assigned, it loads the
	/// "Data/StatusBoard" prefab, parents it to this cell at local (40, -20, -100) with unit scale
	/// and hides it, so m_StatusBoard and the clear methods always have a board to toggle.
	/// </summary>
	private void Awake()
	{
		sceneManager = SceneManager.instance;
		socialHelper = SocialHelper.instance;
		cacheManager = CacheManager.instance;
		userData = UserData.instance;
		Prefs = SystemPlayerPrefs.instance;
		if(m_StausBoard==null){
			GameObject statuProf = (GameObject)GameObject.Instantiate(Resources.Load("Data/StatusBoard"));
			m_StausBoard = statuProf.GetComponent<NGUIStatusBoard>();
			m_StausBoard.name = "StatusBoard";
			m_StausBoard.transform.parent = transform;
			m_StausBoard.transform.localScale = Vector3.one;
			m_StausBoard.transform.localPosition = new Vector3(40f,-20f, -100f);
			m_StausBoard.gameObject.SetActiveRecursively(false);
		}
	}
	/// <summary>
	/// The user's monster of m_UserMonsterId, or for an id that is not in M_MonsterDic, the master
	/// data's monster at its default_level.
	/// </summary>
	private ManagerStatusProxy m_GetMonsterStatus()
	{
		if (userData.M_MonsterDic.ContainsKey(m_UserMonsterId)) {
			return userData.M_MonsterDic[m_UserMonsterId];
		}
		ManagerStatusProxy monsterStatus = new ManagerStatusProxy();
		monsterStatus.m_SetMasterData(m_UserMonsterId);
		// The fallback proxy is never added to M_MonsterDic, so each call builds a new one.
		monsterStatus.level = monsterStatus.data.default_level;
		return monsterStatus;
	}
	/// <summary>
	/// Shows exactly one board for Hp, Attack, Defense, Attribute, Get and Every. Hp, Attack and
	/// Defense show the status board with that stat; Attribute, Get and Every show the level board
	/// with the level over max_level. Any other sort type leaves both boards as they were.
	/// </summary>
	private void m_StatusBoard(e_MonsterSortType _StatusType)
	{
		ManagerStatusProxy monsterStatus = m_GetMonsterStatus();
		M_managerStatus.status.m_SetParam(monsterStatus);
		switch(_StatusType){
		case e_MonsterSortType.Hp:
			m_nGUILevelBoard.gameObject.SetActiveRecursively(false);
			m_StausBoard.gameObject.SetActiveRecursively(true);
			m_StausBoard.m_SetLevelValue(monsterStatus.monster_hp_value, _StatusType);
			break;
		case e_MonsterSortType.Attack:
			m_nGUILevelBoard.gameObject.SetActiveRecursively(false);
			m_StausBoard.gameObject.SetActiveRecursively(true);
			m_StausBoard.m_SetLevelValue(monsterStatus.monster_attack_value, _StatusType);
			break;
		case e_MonsterSortType.Defense:
			m_nGUILevelBoard.gameObject.SetActiveRecursively(false);
			m_StausBoard.gameObject.SetActiveRecursively(true);
			m_StausBoard.m_SetLevelValue(monsterStatus.monster_defense_value, _StatusType);
			break;
		case e_MonsterSortType.Attribute:
		case e_MonsterSortType.Get:
		case e_MonsterSortType.Every:
			m_nGUILevelBoard.gameObject.SetActiveRecursively(true);
			m_nGUILevelBoard.m_SetLevelValue(monsterStatus.monster_level, monsterStatus.data.max_level, 2, false, e_FontType.OutLine);	//ＬＶ表記
			m_StausBoard.gameObject.SetActiveRecursively(false);
			break;
		}
	}
	/// <summary>
	/// For monsters it fills the rarity stars, the board, the attribute icon and, if assigned, the
	/// rarity block colour by type_id; every other icon type only sets the stars from
	/// M_managerItemStatus's item_rarity.
	/// </summary>
	public void m_SetParam(e_IconType _IconType, e_MonsterSortType _StatusType)
	{
        if(_IconType == e_IconType.Monster){
            ManagerStatusProxy monsterStatus = m_GetMonsterStatus();
            M_managerStatus.status.m_SetParam(monsterStatus);
            M_nGUIRareBoard.RareStarDisPosition(monsterStatus.data.rarity, false);
			m_StatusBoard(_StatusType);
			NGUIHelper.g_GetDetailAttribute(m_AttributeIcon, monsterStatus.data.type_id);
			if(M_RareBlock!=null){
				NGUIHelper.g_SetBlockType(M_RareBlock, monsterStatus.data.type_id);
			}
        } else {
            M_nGUIRareBoard.RareStarDisPosition(M_managerItemStatus.status.item_rarity, false);
        }
	}
    /// <summary>
    /// Toggles the parent of m_Mask, whereas the update methods toggle m_Mask's own object.
    /// </summary>
    public void m_ActiveMask()
    {
        m_Mask.transform.parent.gameObject.SetActiveRecursively(true);
    }
    public void m_NoActiveMask()
    {
        m_Mask.transform.parent.gameObject.SetActiveRecursively(false);
    }
    //* 所持数の中でのアクティブ状態をセット
    public void m_SetObjectStatus(e_IconType _IconType, e_MonsterSortType _StatusType)
    {
        if(M_RareBlock.active == false){
            ManagerStatusProxy monsterStatus = m_GetMonsterStatus();
            M_managerStatus.status.m_SetParam(monsterStatus);
            
            //レアの背景はモンスターに依存するのでここで初期化
            M_RareBlock.gameObject.SetActiveRecursively(true);
            NGUIHelper.g_SetBlockType(M_RareBlock, monsterStatus.data.type_id);
            //属性と星もモンスターに依存するのでここで初期化
            m_AttributeIcon.gameObject.SetActiveRecursively(true);
            M_nGUIRareBoard.gameObject.SetActiveRecursively(true);
        }
        m_StatusBoard(_StatusType);
        m_SetParam(_IconType, _StatusType);
    }
	/// <summary>
	/// Fills the cell straight from a master monster record, showing default_level over max_level,
	/// without touching M_managerStatus or m_UserMonsterId.
	/// </summary>
	public void ContinuityGachaParam(MasterMonsterData.s_Monster aMonster){
        m_nGUILevelBoard.m_SetLevelValue(aMonster.default_level, aMonster.max_level, 2, false, e_FontType.OutLine);	//ＬＶ表記
        M_nGUIRareBoard.RareStarDisPosition(aMonster.rarity, false);
        NGUIHelper.g_SetBlockType(M_RareBlock, aMonster.type_id);
        NGUIHelper.g_GetDetailAttribute(m_AttributeIcon, aMonster.type_id);
	}
	/// <summary>
	/// Enables the select button's UIButtonMessage and tints the cell white or gray by _Active. An
	/// inactive monster then goes through m_SetNoMonster, which resets the tint to white, so only
	/// the item path keeps the gray.
	/// </summary>
	public void M_SetBoxItemActive(bool _Active, e_IconType _IconType, e_MonsterSortType _StatusType)
	{
		M_SelectButton.GetComponent<UIButtonMessage>().enabled = _Active;
		NGUIHelper.g_SetSpriteColor(transform, _Active ? Color.white : Color.gray);
		
		if(_IconType == e_IconType.Monster){
			if(_Active == false){
				m_SetNoMonster();
				return;
			}
			if(M_UIIcon!=null){
				M_UIIcon.SetActiveRecursively(_Active);
			}
			if(M_ItemIcon!=null){
				M_ItemIcon.SetActiveRecursively(false);
			}
            ManagerStatusProxy monsterStatus = m_GetMonsterStatus();
            M_managerStatus.status.m_SetParam(monsterStatus);
            // A status whose user_monster_id is 0 or less skips this block, leaving the select
            // button, star and parameters as they were.
            if (monsterStatus.user_monster_id > 0) {
				M_SelectButton.SetActiveRecursively(_Active);
				M_EveryStar.SetActiveRecursively(_Active);
				if(M_CheckSellSelect<1){
					m_nGUISellNumbers.gameObject.SetActiveRecursively(false);
				}
				m_SetParam(_IconType, _StatusType);
                NGUIHelper.g_SetBlockType(M_RareBlock, monsterStatus.data.type_id);
			}
		}
		else{
			if(M_UIIcon!=null){
				M_UIIcon.SetActiveRecursively(false);
			}
			if(M_ItemIcon!=null){
				M_ItemIcon.SetActiveRecursively(_Active);
			}
			// The block type is reset to 0 and tinted white after the cell-wide tint, so the
			// rarity block stays white even when _Active is false.
			NGUIHelper.g_SetBlockType(M_RareBlock.GetComponent<UISprite>(), 0);
			NGUIHelper.g_SetSpriteColor(M_RareBlock.transform, Color.white);
			// An item with user_item_id above 0 gets its button, star, stars and sell number;
			// otherwise m_SetNoItem blanks the cell.
			if(M_managerItemStatus.status.user_item_id>0){
				M_SelectButton.SetActiveRecursively(_Active);
				M_EveryStar.SetActiveRecursively(_Active);
				if(M_CheckSellSelect<1){
					m_nGUISellNumbers.gameObject.SetActiveRecursively(false);	
				}else{
					m_nGUISellNumbers.m_SetSellNumber(M_CheckSellSelect);
				}
				M_nGUIRareBoard.RareStarDisPosition(M_managerItemStatus.status.item_rarity, false);
			}
			else{
				m_SetNoItem();
			}
		}
	}

	//モンスター
	public void M_UpdateBoxItem(bool _UseFlag, e_DisableType _DisableType, e_IconType _IconType, e_MonsterSortType _StatusType, bool _MaskActive=false)
	{
        m_SetObjectStatus(_IconType, _StatusType);
		M_CheckFontActive = _UseFlag;
		switch(_DisableType){
		case e_DisableType.None:
			M_Block.SetActiveRecursively(false);
			break;
		case e_DisableType.Used:
			M_Block.SetActiveRecursively(true);
			NGUIHelper.g_GetBoxListSelectSprite(M_Block.transform.GetChild(0).GetComponent<UISprite>(), 1);
			break;
		case e_DisableType.UsedDisable:
			M_Block.SetActiveRecursively(true);
			NGUIHelper.g_GetBoxListSelectSprite(M_Block.transform.GetChild(0).GetComponent<UISprite>(), 2);
			break;
		case e_DisableType.Select:
			M_Block.SetActiveRecursively(true);
			break;
		}
		
		switch(_IconType){
		case e_IconType.Monster:
			// Like m_SetObjectStatus, an id that is not in M_MonsterDic falls back to master data.
			ManagerStatusProxy managerStatus = m_GetMonsterStatus();
			M_EveryStar.SetActiveRecursively(managerStatus.favorite);
			M_managerStatus.status.m_SetParam(managerStatus);

			// Master-data icon offset with a fixed 14 added to y, e.g. list_icon_x 5 and
			// list_icon_y 10 give (5, 24, -100).
			Vector3 iconOffset = new Vector3(managerStatus.data.list_icon_x, managerStatus.data.list_icon_y+14, -100);
			cacheManager.m_GetCacheMonsterIcon(managerStatus, M_UIIcon, iconOffset, 0.6f, 1f);
			if(M_ItemIcon){
				M_ItemIcon.SetActiveRecursively(false);
			}
			NGUIHelper.g_SetBlockType(M_RareBlock, managerStatus.data.type_id);
            m_SetObjectStatus(_IconType, _StatusType);
			break;
		case e_IconType.Item:
			// Reads the ManagerItemStatus component on this GameObject rather than the
			// M_managerItemStatus field.
			ManagerItemStatus managerItemStatus = gameObject.GetComponent<ManagerItemStatus>();
			if(M_EveryStar!=null){
				M_EveryStar.SetActiveRecursively(managerItemStatus.status.favorite);
			}
			if(M_UIIcon!=null){
				M_UIIcon.gameObject.SetActiveRecursively(false);
			}
			m_AttributeIcon.gameObject.SetActiveRecursively(false);
			m_nGUILevelBoard.gameObject.SetActiveRecursively(false);
			m_StausBoard.gameObject.SetActiveRecursively(false);
			NGUIHelper.g_SetBlockType(M_RareBlock, 0);
			break;
		}
		if(M_CheckSellSelect<1){
			if(m_nGUISellNumbers!=null){
				m_nGUISellNumbers.gameObject.SetActiveRecursively(false);
			}
		}
		if(M_CheckSelect==false){
			if(m_Mask!=null){
				m_Mask.gameObject.SetActiveRecursively(_MaskActive);
			}
		}
	}
	//モンスター（担当者書き換え対象のボックス
	public void M_UpdateBoxItem(bool _UseFlag, e_DisableType _DisableType, e_MonsterSortType _StatusType)
	{
		m_SetObjectStatus(e_IconType.Monster, _StatusType);
		M_CheckFontActive = _UseFlag;
		switch(_DisableType){
		case e_DisableType.None:
			if(M_Block.active){
				M_Block.SetActiveRecursively(false);
			}
			break;
		case e_DisableType.Used:
			if(!M_Block.active){
				M_Block.SetActiveRecursively(true);
			}
			NGUIHelper.g_GetBoxListSelectSprite(M_Block.transform.GetChild(0).GetComponent<UISprite>(), 1);
			break;
		case e_DisableType.Select:
			if(!M_Block.active){
				M_Block.SetActiveRecursively(true);
			}
			break;
		}
		
		ManagerStatusProxy managerStatus = userData.M_MonsterDic[m_UserMonsterId];
		M_EveryStar.SetActiveRecursively(managerStatus.favorite);
		M_managerStatus.status.m_SetParam(managerStatus);

		cacheManager.m_GetCacheMonsterIcon(managerStatus, M_UIIcon, new Vector3(0, 14, -100), 0.6f, 1f);
		if(M_ItemIcon != null){
			M_ItemIcon.gameObject.SetActiveRecursively(false);
		}
		NGUIHelper.g_SetBlockType(M_RareBlock, managerStatus.data.type_id);
		m_SetObjectStatus(e_IconType.Monster, _StatusType);
		if(M_CheckSellSelect<1){
			m_nGUISellNumbers.gameObject.SetActiveRecursively(false);
		}
		m_Mask.gameObject.SetActiveRecursively(M_CheckSelect);
	}
	//売却用
	public void M_UpdateSellBoxItem(bool _SelectFlag, int _SellIndex = -1)
	{
		M_CheckSellSelect = _SellIndex;
		m_nGUISellNumbers.gameObject.SetActiveRecursively(_SelectFlag);
		if(_SelectFlag){
			m_nGUISellNumbers.m_SetSellNumber(_SellIndex);
			m_Mask.gameObject.SetActiveRecursively(true);
		}
	}

	//得られたモンスターの選択
	public void M_UpdateCheckSelect(bool _CheckSelect)
	{
		M_CheckSelect = _CheckSelect;
	}
	//進化マーク有効化
	public void m_ActiveEvolutionMark(bool _Active)
	{
		m_Evolution.gameObject.SetActiveRecursively(_Active);
	}
	//新規マーク有効化
	public void m_ActiveNewMark(bool _Active)
	{
		m_New.gameObject.SetActiveRecursively(_Active);
	}
	
	/// <summary>
	/// Flips the star from its current active state without changing the stored favorite value, so
	/// the next update resets it from data.
	/// </summary>
	public void m_ChangeEverMark()
	{
		bool flag = M_EveryStar.active;
		M_EveryStar.SetActiveRecursively(!flag);
	}
	/// <summary>
	/// Hides every widget the cell can show and resets the tint to white. M_Block is turned off
	/// only if it is active.
	/// </summary>
	private void m_SetNoMonster()
	{
		m_AttributeIcon.gameObject.SetActiveRecursively(false);
		if(M_UIIcon!=null){
			M_UIIcon.SetActiveRecursively(false);
		}
		M_RareBlock.gameObject.SetActiveRecursively(false);
		m_nGUISellNumbers.gameObject.SetActiveRecursively(false);
		M_nGUIRareBoard.gameObject.SetActiveRecursively(false);
		m_nGUILevelBoard.gameObject.SetActiveRecursively(false);
		m_StausBoard.gameObject.SetActiveRecursively(false);
		m_Mask.gameObject.SetActiveRecursively(false);
		M_EveryStar.SetActiveRecursively(false);
		m_Evolution.gameObject.SetActiveRecursively(false);
		m_New.gameObject.SetActiveRecursively(false);
		if(M_Block.active){
			M_Block.SetActiveRecursively(false);
		}
		if(M_ItemIcon!=null){
			M_ItemIcon.gameObject.SetActiveRecursively(false);
		}
		NGUIHelper.g_SetSpriteColor(transform, Color.white);
	}
	/// <summary>
	/// Same clearing as m_SetNoMonster, with M_ItemIcon hidden first and M_UIIcon last.
	/// </summary>
	private void m_SetNoItem()
	{
		m_AttributeIcon.gameObject.SetActiveRecursively(false);
		if(M_ItemIcon!=null){
			M_ItemIcon.SetActiveRecursively(false);
		}
		M_RareBlock.gameObject.SetActiveRecursively(false);
		m_nGUISellNumbers.gameObject.SetActiveRecursively(false);
		M_nGUIRareBoard.gameObject.SetActiveRecursively(false);
		m_nGUILevelBoard.gameObject.SetActiveRecursively(false);
		m_StausBoard.gameObject.SetActiveRecursively(false);
		m_Mask.gameObject.SetActiveRecursively(false);
		M_EveryStar.SetActiveRecursively(false);
		m_Evolution.gameObject.SetActiveRecursively(false);
		m_New.gameObject.SetActiveRecursively(false);
		if(M_Block.active){
			M_Block.SetActiveRecursively(false);
		}
		if(M_UIIcon!=null){
			M_UIIcon.SetActiveRecursively(false);
		}
		NGUIHelper.g_SetSpriteColor(transform, Color.white);
	}
	/// <summary>
	/// Drops the widget and status references when the cell is destroyed.
	/// </summary>
	private void OnDestroy()
	{
		M_UIIcon = null;
		m_MonsterIcon = null;
		M_ItemIcon = null;
		M_RareBlock = null;
		m_nGUISellNumbers = null;
		M_nGUIRareBoard = null;
		m_StausBoard = null;
		m_nGUILevelBoard = null;
		M_managerStatus = null;
		M_managerItemStatus = null;
		M_Block = null;
		m_Mask = null;
		M_EveryStar = null;
		M_SelectButton = null;
		m_AttributeIcon = null;
		m_Evolution = null;
		m_New = null;
	}
}
