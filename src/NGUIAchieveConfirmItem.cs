/*
 * Row shown in the reward confirmation list: it captions itself with the reward text and loads a
 * matching icon under iconParent through CacheManager. SetParam chooses whether the item id comes
 * from the AchievementInfo's achievement bonus or its quest event bonus, and m_ItemType picks the
 * kind of icon.
 */
using UnityEngine;

public class NGUIAchieveConfirmItem : NGUIPresentItem
{
    public GameObject iconParent;
    public UILabel name;

    /// <summary>
    /// Both branches share the same type switch and differ only in whether item_id is read from
    /// AchieveBonus or QuestEventBonus. Types 1, 2 and 10 use that item_id, types 6, 8 and 9 load
    /// fixed icons that do not depend on the bonus, and any other type gets a caption but no icon.
    /// Monster icons are scaled to 0.6, and costume icons are shifted down by 1.3.
    /// </summary>
    public void SetParam(AchievementInfo _achievementInfo, e_AchieveConfirmType _AchieveConfirmType = e_AchieveConfirmType.Achievement)
    {
        if (_AchieveConfirmType == e_AchieveConfirmType.Achievement)
        {
            name.text = _achievementInfo.m_AchieveData.m_Reward;
            switch (_achievementInfo.m_AchieveData.m_ItemType)
            {
                case 1:
                    CacheManager.instance.m_GetCacheMonsterIcon(_achievementInfo.AchieveBonus.item_id, iconParent, Vector3.zero, 0.6f);
                    break;
                case 2:
                    CacheManager.instance.m_GetCacheItemIcon(_achievementInfo.AchieveBonus.item_id, iconParent, Vector3.zero, 1, true);
                    break;
                case 6:
                    CacheManager.instance.m_GetCacheItemIcon(new MasterGachaData().GetTicketResourceId(1), iconParent, new Vector3(0, 0, 0), 1, true);
                    break;
                case 8:
                    CacheManager.instance.m_GetCacheItemIcon(101, iconParent, new Vector3(0, 0, 0), 1, true);
                    break;
                case 9:
                    CacheManager.instance.m_GetCacheItemIcon(102, iconParent, new Vector3(0, 0, 0), 1, true);
                    break;
                case 10:
                    CacheManager.instance.m_GetCacheCostumeIcon(_achievementInfo.AchieveBonus.item_id, iconParent, new Vector3(0, -1.3f, 0), 1, true);
                    break;
            }
        }
        else
        {
            name.text = _achievementInfo.m_AchieveData.m_Reward;
            switch (_achievementInfo.m_AchieveData.m_ItemType)
            {
                case 1:
                    CacheManager.instance.m_GetCacheMonsterIcon(_achievementInfo.QuestEventBonus.item_id, iconParent, Vector3.zero, 0.6f);
                    break;
                case 2:
                    CacheManager.instance.m_GetCacheItemIcon(_achievementInfo.QuestEventBonus.item_id, iconParent, Vector3.zero, 1, true);
                    break;
                case 6:
                    CacheManager.instance.m_GetCacheItemIcon(new MasterGachaData().GetTicketResourceId(1), iconParent, new Vector3(0, 0, 0), 1, true);
                    break;
                case 8:
                    CacheManager.instance.m_GetCacheItemIcon(101, iconParent, new Vector3(0, 0, 0), 1, true);
                    break;
                case 9:
                    CacheManager.instance.m_GetCacheItemIcon(102, iconParent, new Vector3(0, 0, 0), 1, true);
                    break;
                case 10:
                    CacheManager.instance.m_GetCacheCostumeIcon(_achievementInfo.QuestEventBonus.item_id, iconParent, new Vector3(0, -1.3f, 0), 1, true);
                    break;
            }
        }

    }
    /// <summary>
    /// Selects which bonus record SetParam reads; Achievement is the default.
    /// </summary>
    public enum e_AchieveConfirmType
    {
        Achievement,
        QuestEvent
    }

}
