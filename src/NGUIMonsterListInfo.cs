/*
 * Drives one row of a monster list. Awake caches the shared singletons, and Initialize wires the
 * row as a button for a delegate object and sets it active or inactive. M_UpdateMonsterInfo fills
 * the icon, stats, level, rarity, attribute and block, then styles the select button by list mode.
 * Each time the row is enabled its colliders are turned back on.
 */
using System.Collections.Generic;

using UnityEngine;

public class NGUIMonsterListInfo : MonoBehaviour {
	//初期化用部品
	public GameObject	m_EveryStar;
	public UISprite		m_uISpriteIcon;
	public Transform	m_MonsterIconParent;
	public NGUIMonsterListStatus	m_nGUIMonsterListStatus;
	public NGUIRareBoard			m_nGUIRareBoard;
	public NGUILevelBoard			m_nGUILevelBoard;
	public UISprite		m_SelectButton;
	public UISprite		m_AttributrBlock;
    public UISprite m_AttributeIcon;
	public List<BoxCollider> m_colliderList;
	private UserData userData;
	private CacheManager cacheManager;
	private SystemPlayerPrefs Prefs;

	protected SceneManager sceneManager;
	protected SocialHelper 	socialHelper;

	void Awake(){
		userData		= SingleObject<UserData>.instance;
		sceneManager	= SingleObject<SceneManager>.instance;
		socialHelper	= SingleObject<SocialHelper>.instance;
		cacheManager	= SingleObject<CacheManager>.instance;
		Prefs 			= SingleObject<SystemPlayerPrefs>.instance;
	}

	public void EnabledCollider(){
		for(int i = 0;i < m_colliderList.Count; i++){
			m_colliderList[i].enabled = true;
		}
	}

	public void DisabledCollider(){
		for(int i = 0;i < m_colliderList.Count; i++){
			m_colliderList[i].enabled = false;
		}
	}

	/// <summary>
	/// Activating an inactive row here fires OnEnable, which turns its colliders back on.
	/// </summary>
	public void Initialize(GameObject _delegate, bool _Active)
	{
		ManagerStatus l_ManagerStatus = transform.GetComponent<ManagerStatus>();

		NGUIHelper.g_SetButtonDelegate(_delegate, gameObject, false);
		gameObject.SetActiveRecursively(_Active);
	}

	/// <summary>
	/// Unlocks the select button again by re-enabling the collider on the child
	/// ChangeDeckMonsterButton and restoring a white tint; if that child is missing, the lookup
	/// returns null and the collider access throws.
	/// </summary>
	public void ResetSelectButton(){
		Transform Detail = transform.FindChild("ChangeDeckMonsterButton");
		Detail.GetComponent<BoxCollider>().enabled = true;
		m_SelectButton.color = Color.white;
	}

	public void M_UpdateMonsterInfo(ManagerStatusProxy _managerStatus, e_ListInfoMode _ListInfoMode)
	{
		// The icon offset comes from the monster's list icon coordinates, with z fixed at -50.
		Vector3 l_Offset = new Vector3(_managerStatus.data.list_icon_x,_managerStatus.data.list_icon_y ,- 50);
		cacheManager.m_GetCacheMonsterIcon(_managerStatus,m_MonsterIconParent.gameObject, l_Offset);
		//アイコンのパラメータ取得
		m_nGUIMonsterListStatus.m_SetParam(_managerStatus);
		//レベル文字設定
		m_nGUILevelBoard.m_SetLevelValue(_managerStatus.monster_level, _managerStatus.data.max_level, 2, false, e_FontType.OutLine);
		//詳細画面のパラメータ設定
		transform.GetComponent<ManagerStatus>().status.m_SetParam(_managerStatus, false);
		//レアリティ星包装
		m_nGUIRareBoard.RareStarDisPosition(_managerStatus.data.rarity,_managerStatus.m_CheckPlayerCharacter());
		//Attribute
		NGUIHelper.g_GetDetailAttribute(m_AttributeIcon,_managerStatus);
		// Every mode mirrors the favorite flag on the button and shows the favorite star only for
		// favorites. Select and Profile hide the star, skipping it if unassigned, and swap the
		// button sprite. Other modes keep the current sprite.
		switch(_ListInfoMode)
		{
		case e_ListInfoMode.Every:
			NGUIHelper.g_ChangeEveryButton(m_SelectButton, _managerStatus.favorite);
			m_EveryStar.SetActiveRecursively(_managerStatus.favorite);
			break;

		case e_ListInfoMode.Select:
			if( m_EveryStar != null ){
				m_EveryStar.SetActiveRecursively(false);
			}
			m_SelectButton.spriteName = "UI00000_26";
			break;
		case e_ListInfoMode.Profile:
			if( m_EveryStar != null ){
				m_EveryStar.SetActiveRecursively(false);
			}
			m_SelectButton.spriteName = "UI00000_15";
			break;

		}
		
		// Resizing after the sprite change matches the button's scale to the new sprite's inner
		// size in pixels.
		m_SelectButton.transform.localScale = new Vector3(m_SelectButton.sprite.inner.width, m_SelectButton.sprite.inner.height, 1);

		// The Detail child's status board is hidden on every update.
		Transform Detail = transform.Find("Detail");
		Detail.GetComponent<NGUIBoxItemBase>().m_StausBoard.gameObject.SetActiveRecursively(false);
		//タイプマスにスプライトを貼り付け
		NGUIHelper.g_SetBlockType(m_AttributrBlock,_managerStatus.data.type_id);
	}

	void OnEnable(){
		EnabledCollider();
	}

	void OnDestroy(){
		m_EveryStar				= null;
		m_uISpriteIcon			= null;
		m_MonsterIconParent		= null;
		m_nGUIMonsterListStatus	= null;
		m_nGUIRareBoard			= null;
		m_nGUILevelBoard		= null;
		m_SelectButton 			= null;
		m_AttributrBlock		= null;
        m_AttributeIcon			= null;
	}
}
