/*
 * Shows how many raid friends are selected and the event points before and after, deducting one
 * point per friend. For example, 10 points with 3 friends shows 10 and 7; the result has no floor
 * at zero.
 */
using UnityEngine;

public class NGUIRaidFriendController : MonoBehaviour
{
    private int m_SelectFriendNum = 0;

    public UILabel m_FriendNum;
    public UILabel m_StaminaNumBefore;
    public UILabel m_StaminaNumAfter;

    private SocialHelper socialHelper;

    private void Awake()
    {
        socialHelper = SingleObject<SocialHelper>.instance;
    }

    public void m_SetRaidFriendNum(int _SelectFriendNum)
    {
        m_SelectFriendNum = _SelectFriendNum;

        m_FriendNum.text = m_SelectFriendNum.ToString();
        m_StaminaNumBefore.text = socialHelper.m_SocialUserData.event_point.ToString();
        m_StaminaNumAfter.text = (socialHelper.m_SocialUserData.event_point - m_SelectFriendNum).ToString();
    }

}
