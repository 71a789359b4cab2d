/*
 * Sets up the raid friend-selection board. Initialize fills the friend list for the given raid
 * check state, zeroes the selection count, wires the back button to the SceneManager and starts
 * the scrollbar setup. m_UpdateController later passes new selection counts to the controller.
 */
using UnityEngine;

public class NGUIRaidFriendBorad : MonoBehaviour
{
    public NGUISlideAnim m_FriendListParent;
    public NGUIFriendListManager m_FriendListManager;
    public NGUIRaidFriendController m_RaidFriendController;
    public GameObject m_BackButton;
    public NGUIScrollbar m_scrollBar;


    public void Initialize(SocialRaidCheckState _RaidCheckState)
    {
        SceneManager sceneManager = SingleObject<SceneManager>.instance;

        m_FriendListManager.m_RaidInitialize(_RaidCheckState);
        m_RaidFriendController.m_SetRaidFriendNum(0);

        NGUIHelper.g_SetButtonDelegate(sceneManager.gameObject, m_BackButton, true);

        // The scrollbar initialization argument depends on the iOS position flag.
        if (ProjectData.g_iOSPosition)
        {
            StartCoroutine(m_scrollBar.Initialize(544));
        }
        else
        {
            StartCoroutine(m_scrollBar.Initialize(358));
        }
    }

    public void m_UpdateController(int _Num)
    {
        m_RaidFriendController.m_SetRaidFriendNum(_Num);
    }
}
