/*
 * One friend row in a friend list, built on NGUIMonsterListInfo. Initialize fills the labels from
 * a SocialFriendData and shows the friend's leader monster. The callback methods open the profile,
 * monster detail or mail screens through sceneManager, or close the row.
 */
using UnityEngine;

public class NGUIFriendListInfo : NGUIMonsterListInfo
{
    #region Monobehaviour
    #region 변수 

    public UILabel user_id;

    public string user_id_str;
    
    /// <summary>
    /// Inside this class this field hides the inherited name property, so name here is the label,
    /// not the GameObject's name.
    /// </summary>
    public UILabel name;

    public GameObject m_SendObject;

    public SocialFriendData m_FriendData;

    public BoxCollider boxCol;

    #endregion 

    #region public 

    public void Initialize(GameObject _delegate, GameObject _SendObject, SocialFriendData _friend, bool _Active = true, BoxCollider _box = null)
    {
        if (_box)
        {
            boxCol = _box;
        }

        m_SendObject = _SendObject;

        this.m_FriendData = _friend;

        this.user_id.text = _friend.view_user_id.ToString();
        this.user_id_str = _friend.user_id.ToString();
        this.name.text = _friend.name;

        ManagerStatusProxy statusProxy = new ManagerStatusProxy();
        statusProxy.m_SetFriendManagerStatusProxy(_friend.leader_monster, true);

        // Needs a ManagerStatus component on this object; InfoOpenCallBack later reads the proxy
        // stored here.
        transform.GetComponent<ManagerStatus>().status = statusProxy;

        M_UpdateMonsterInfo(statusProxy, e_ListInfoMode.Profile);

        // The base setup runs last, after the labels and monster info are set.
        base.Initialize(_delegate, _Active);
    }

    public void ProfileCallBack()
    {
        this.sceneManager.m_CreateProfileInfo(m_FriendData);
    }

    public void InfoOpenCallBack()
    {
        SingleObject<ScrollCamera>.instance.Reset();

        MonsterDetail.m_ResetDetail(false);

        ManagerStatusProxy _managerStatusProxy = new ManagerStatusProxy();
        _managerStatusProxy.monster_exp = m_FriendData.leader_monster.monster_exp;
        _managerStatusProxy.m_SetMasterData(m_FriendData.leader_monster.monster_id, false);

        // GetComponentInChildren checks this object first, so when the component is on this object
        // this is the proxy set in Initialize.
        this.sceneManager.m_OpenDetailWindow(GetComponentInChildren<ManagerStatus>().status);
    }

    public void SendMailCallBack()
    {
        this.sceneManager.m_CreateSendFriendMail(m_FriendData.name, m_FriendData.user_id);
    }

    public void FriendListBackCallBack()
    {
        SceneQuest.m_QuestSelect = e_QuestSelect.Friend;
        this.gameObject.SetActiveRecursively(false);
        if (boxCol)
        {
            boxCol.enabled = false;
        }
    }
    #endregion 

    #region system 

    void OnDestroy()
    {
        if (boxCol)
        {
            boxCol = null;
        }
        user_id = null;
        user_id_str = string.Empty;
        name = null;
        m_SendObject = null;
        m_FriendData = null;
    }
    #endregion 
    #endregion 
}
