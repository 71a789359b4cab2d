/*
 * Fills one raid helper row from a friend's data. SetParam wraps the friend's leader monster in a
 * status proxy, then uses its master data for the cached icon (offset 14 up, z -30, scale 0.6),
 * the level board, attribute icon and block, and rarity, and shows the friend's name.
 */
using UnityEngine;

public class NGUIRaidHelperItem : MonoBehaviour
{
    public GameObject iconParent;
    public NGUILevelBoard levelBoard;
    public UISprite attributeIcon;
    public UISprite attributeBlock;
    public UISprite rareValue;
    public UILabel userName;

    public void SetParam(SocialFriendData _data)
    {
        ManagerStatusProxy _proxy = new ManagerStatusProxy();
        _proxy.m_SetFriendManagerStatusProxy(_data.leader_monster, true);
        SingleObject<CacheManager>.instance.m_GetCacheMonsterIcon(_proxy.data.id, iconParent, new Vector3(0,14,-30), 0.6f);
        levelBoard.m_SetLevelValue(_proxy.monster_level, _proxy.data.max_level, 2, false, e_FontType.OutLine);

        NGUIHelper.g_GetDetailAttribute(attributeIcon, _proxy.data.type_id);
        NGUIHelper.g_SetBlockType(attributeBlock, _proxy.data.type_id);
        NGUIHelper.g_SetLocationNumbers(rareValue, _proxy.data.rarity);
        userName.text = _data.name;
    }

    private void RankNumSet(int _num)
    {
        
    }
}
