/*
 * Fills one row of an item list from a ManagerItemStatus. It shows the icon through the cache
 * manager under M_IconParent, the rarity stars, the favorite marker and button state, the name and
 * the description. It also stores a new ManagerItemStatusProxy wrapping the given status on this
 * object's own ManagerItemStatus component, so the row needs that component.
 */
using UnityEngine;

public class NGUIItemListInfo : MonoBehaviour
{
    public UISprite M_SelectButton;
    public NGUIRareBoard M_RareBoard;
    public GameObject M_EveryObject;

    public Transform M_IconParent;      //! アイテムのアイコンをGO配下につける
    public UISprite M_IconObject;       //! アイテムのアイコン
    public UILabel M_Name;              //! アイテムの名前
    public UILabel M_DetailText;        //! アイテム説明

    private UserData userData;
    private CacheManager cacheManager;
    private SystemPlayerPrefs Prefs;

    void Awake()
    {
        userData = SingleObject<UserData>.instance;
        cacheManager = SingleObject<CacheManager>.instance;
        Prefs = SingleObject<SystemPlayerPrefs>.instance;
    }

    public void m_SetParam(ManagerItemStatus _managerItemStatus)
    {
		// The icon is loaded under M_IconParent at a fixed local offset with scale 1.
		cacheManager.m_GetCacheItemIcon(_managerItemStatus.status.resource_id, M_IconParent.gameObject, new Vector3(0, 21, -300), 1f, true);

		// レア度表示
		M_RareBoard.RareStarDisPosition(_managerItemStatus.status.item_rarity, false);
		
		// お気に入り表示
		M_EveryObject.SetActiveRecursively(_managerItemStatus.status.favorite);
		// The favorite flag drives both the marker object and the select button's sprite, so the
		// two stay in step.
		NGUIHelper.g_ChangeEveryButton(M_SelectButton, _managerItemStatus.status.favorite);
        
        // GetComponent must find a ManagerItemStatus on this object or this line throws.
        transform.GetComponent<ManagerItemStatus>().status = new ManagerItemStatusProxy(_managerItemStatus.status);
        
        // 名前
        M_Name.text = _managerItemStatus.status.name;

        // アイテム説明
        M_DetailText.text = _managerItemStatus.status.detail;
    }

    /// <summary>
    /// 破棄
    /// </summary>
    void OnDestroy()
    {
        // Clears inspector references on destroy.
        M_SelectButton  = null;
        M_RareBoard     = null;
        M_EveryObject   = null;

        M_IconParent    = null;
        M_IconObject    = null;
        M_Name          = null;
        M_DetailText    = null;
    }
}
