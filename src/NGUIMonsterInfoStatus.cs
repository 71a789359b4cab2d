/*
 * Fills a monster status panel from a ManagerStatusProxy: level and ability-level boards both
 * capped at data.max_level, the attribute icon, rarity stars, block type, and a cached monster
 * icon placed under icon_parent at z -30. The ManagerStatus overload passes its status on to the
 * proxy overload.
 */
using UnityEngine;

public class NGUIMonsterInfoStatus : MonoBehaviour {
    public UISprite attribute_icon;
	public UISprite monster_icon;
	public UISprite blocks;
	public NGUILevelBoard LevelBoard;
	public NGUILevelBoard AbilityLevelBoard;
	public NGUIRareBoard RareBoard;
	public GameObject icon_parent;
	private SceneManager sceneManager;

	public void m_SetParam(ManagerStatus _ms){
		m_SetParam(_ms.status);
	}

	public void m_SetParam(ManagerStatusProxy _ms){
		if(sceneManager == null){
			sceneManager = SingleObject<SceneManager>.instance;
		}
		LevelBoard.m_SetLevelValue(_ms.monster_level,_ms.data.max_level,2,false,e_FontType.OutLine);
		AbilityLevelBoard.m_SetLevelValue(_ms.ability_level,_ms.data.max_level,2,false,e_FontType.OutLine);
		NGUIHelper.g_GetDetailAttribute(attribute_icon,_ms);
		RareBoard.RareStarDisPosition(_ms.data.rarity,_ms.m_CheckPlayerCharacter());
		SingleObject<CacheManager>.instance.m_GetCacheMonsterIcon(_ms,icon_parent,new Vector3(0,0,-30));
		NGUIHelper.g_SetBlockType(blocks,_ms.data.type_id);
		// An empty monster name hides monster_icon and its children; a non-empty name leaves its
		// active state unchanged.
		if(_ms.data.name == string.Empty){
			monster_icon.gameObject.SetActiveRecursively(false);
		}
	}

	void OnDestory(){
		attribute_icon = null;
		monster_icon = null;
		blocks = null;
		LevelBoard = null;
		AbilityLevelBoard = null;
		RareBoard = null;

		icon_parent = null;
	}
}
