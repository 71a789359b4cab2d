/*
 * Shows one material slot on the strengthen screen. m_SetMonster stores a monster's status in
 * managerStatus and, for a real monster, requests its icon under icon_parent and fills the block,
 * attribute, level and rarity widgets. m_ClearIcon removes the icon objects again; m_SetMonster
 * itself never removes an old icon.
 */
using UnityEngine;

public class NGUIStrongMaterial : MonoBehaviour
{
    public Transform m_MonsterDetail;
    public Transform icon_parent;
    public UISprite monster_icon
    {
        // Returns the first child's UISprite, or null when the slot currently has no icon object.
        get {return icon_parent.childCount > 0 ? icon_parent.GetChild(0).GetComponent<UISprite>() : null; }
    }

    public UISprite m_AttributeIcon;
    public UISprite blocks;
    public NGUILevelBoard m_LevelBoard;
    public NGUIRareBoard m_RareBoard;

    public ManagerStatus managerStatus;

    private SceneManager sceneManager;

    // Use this for initialization
    void Awake()
    {
        sceneManager = SingleObject<SceneManager>.instance;
        if (m_MonsterDetail == null)
        {
            // With no detail panel assigned, the MonsterDetail singleton's transform is used;
            // either way the panel starts hidden.
            m_MonsterDetail = SingleObject<MonsterDetail>.instance.transform;
        }

        m_MonsterDetail.gameObject.SetActiveRecursively(false);
    }

    public void m_ClearIcon()
    {
        if (icon_parent.GetChildCount() > 0)
        {
            for (int i = 0; i < icon_parent.GetChildCount(); i++)
            {
                // Destroy is deferred until the end of the frame, so the child count stays the
                // same during the loop and every child is reached by index.
                Destroy(icon_parent.GetChild(i).gameObject);
            }
            icon_parent.name = "icon_parent";
        }
    }


    public void m_SetMonster(ManagerStatusProxy _ms)
    {
        gameObject.SetActiveRecursively(true);
        
        managerStatus.status = _ms;
        // A user_monster_id below 1 counts as an empty slot: only the detail panel is hidden, and
        // the slot object itself stays active.
        if (managerStatus.status.user_monster_id < 1)
        {
            m_MonsterDetail.gameObject.SetActiveRecursively(false);
        }
        else
        {
            float iconSize = SingleObject<ProjectData>.instance.m_StrongIconRate;
            
            // The icon is scaled by m_StrongIconRate and raised 13 units per unit of that rate, at
            // z -30; a rate of 2 places it at y 26.
            SingleObject<CacheManager>.instance.m_GetCacheMonsterIcon(_ms, icon_parent.gameObject, new Vector3(0.0f,13.0f * iconSize,-30.0f),iconSize,iconSize);
            
            NGUIHelper.g_SetBlockType(blocks, _ms.data.type_id);
            NGUIHelper.g_GetDetailAttribute(m_AttributeIcon, _ms.data.type_id);

            m_LevelBoard.m_SetLevelValue(_ms.monster_level, _ms.data.max_level, 2, false, e_FontType.OutLine);

            m_RareBoard.RareStarDisPosition(_ms.data.rarity,false);
        }
    }


    void OnDestory()
    {
        m_MonsterDetail = null;
        icon_parent = null;
        m_AttributeIcon = null;
        blocks = null;
        m_LevelBoard = null;
        m_RareBoard = null;
        managerStatus = null;
    }
}
