/*
 * Holds inspector references for a raid detail board: boss icon, attribute, level, name,
 * discoverer, time limit, HP gauge, and per-part icon and HP entries. SetParam has an empty body
 * and changes none of them.
 */
using UnityEngine;

public class NGUIRaidDetailBorad : MonoBehaviour
{
    public GameObject m_IconParent;
    public UISprite m_AttributeIcon;
    public NGUILevelBoard m_LevelBoard;
    public UILabel m_Name;
    public UILabel m_DiscoveryUser;
    public UILabel m_LimitTime;
    public UILabel m_Hp;
    public UISprite m_HpGauge;

    public class PartsParam
    {
        public UISprite m_Icon;
        public UILabel m_Hp;
        public UISprite m_HpGauge;
    }

    public PartsParam[] m_Parts;

    public void SetParam(SocialRaidEncountData _RaidEncountData, SocialRaidPartsData[] _RaidPartsData)
    {

    }
}
