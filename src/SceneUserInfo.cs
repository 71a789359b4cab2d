/*
 * Keeps a persistent player status header on screen. Every frame it copies the name, level, action
 * point, stamina, stone, rupee and friend point values from the shared SocialUserData into its
 * labels, while the three gauge bars change only when their public update methods are called.
 * Shortcut callbacks send tab presses through a coroutine that enforces a minimum gap between
 * accepted scene changes, using m_TabWait, which Update keeps increasing. A separate path animates
 * the news label through the NewsEvent states 0 to 3, and each step sets the state that the next
 * one reads. M_Active moves the whole hierarchy between two render layers.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class SceneUserInfo : SceneBase
{
    /// <summary>
    /// Minimum number of seconds that must pass between accepted tab changes, compared against
    /// m_TabWait.
    /// </summary>
    private const float c_MaxTabWait = 0.3f;

    /// <summary>
    /// ニュース表示に使用
    /// </summary>
    public int M_NewsInfoEvent;
    public UILabel m_NewsInfo;
    public UILabel m_UserLv;
    public UILabel m_UserName;
    public UILabel m_UserStamina;
    public UILabel m_UserStaminaTime;
    public UILabel m_UserActionPoint;
    public UILabel m_UserActionPointTime;
    public UILabel m_UserID;
    public UILabel m_Rupee;
    public UILabel m_BeastStone;
    public UILabel m_FriendPoint;
    public UILabel m_labelRank;
    public UILabel m_labelAP;
    public UILabel m_labelStamina;
    public UILabel m_labelCoin;
    public UILabel m_labelRupy;
    public UILabel m_labelFriendPt;
    public GameObject exp_gauge;
    public GameObject action_point_gauge;
    public GameObject stamina_gauge;
    public GameObject m_PlayerIcon;

    private int M_StringLength;
    public float InfoTextInSpeed;
    public float InfoTextWaitTime;
    public float InfoTextOutSpeed;
    public float M_ActionGaugeScale;

    /// <summary>
    /// Seconds since the last accepted tab change; Update increases it every frame and
    /// m_ChangeTabMenuCoroutine resets it to zero.
    /// </summary>
    private float m_TabWait;
    private UserData userData;
    private SocialHelper socialHelper;

    void Awake()
    {
        // Each lookup runs only when the inspector left the field empty, and these labels must be
        // resolved here before their text is assigned below.
        if (this.m_PlayerIcon == null) { this.m_PlayerIcon = transform.FindChild("playerIcon").gameObject; }
        if (m_labelRank == null) { m_labelRank = transform.Find("UICamera/Anchor/UIEvent/UserInfo/UserRankFont").GetComponent<UILabel>(); }
        if (m_labelAP == null) { m_labelAP = transform.Find("UICamera/Anchor/UIEvent/UserInfo/TextField/ActionPointFont").GetComponent<UILabel>(); }
        if (m_labelStamina == null) { m_labelStamina = transform.Find("UICamera/Anchor/UIEvent/UserInfo/TextField/StaminaFont").GetComponent<UILabel>(); }
        if (m_labelCoin == null) { m_labelCoin = transform.Find("UICamera/Anchor/UIEvent/UserInfo/TextField/MonsterStoneFont").GetComponent<UILabel>(); }
        if (m_labelRupy == null) { m_labelRupy = transform.Find("UICamera/Anchor/UIEvent/UserInfo/TextField/RupyFont").GetComponent<UILabel>(); }
        if (m_labelFriendPt == null) { m_labelFriendPt = transform.Find("UICamera/Anchor/UIEvent/UserInfo/TextField/FriendPoint").GetComponent<UILabel>(); }

        // Keeps this header alive across scene loads, so the singleton references fetched next
        // stay in use for its whole life.
        DontDestroyOnLoad(this.gameObject);
        // Update reads socialHelper every frame, so both references must be set before the first
        // Update, and Awake guarantees that.
        userData = SingleObject<UserData>.instance;
        socialHelper = SingleObject<SocialHelper>.instance;
        //init labels
        m_labelRank.text = "Level.";  //RANK
        m_labelAP.text = "行動力"; //Action Point
        m_labelStamina.text = "突擊點數"; //smash point
        m_labelCoin.text = "魔獸幣"; //Beast coin
        m_labelRupy.text = "金幣"; //gold
        m_labelFriendPt.text = "友情點數"; //friend point
    }
    // Use this for initialization
    void Start()
    {
        this.M_StringLength = this.m_NewsInfo.transform.GetComponent<UILabel>().text.Length;
    }

    // Update is called once per frame
    void Update()
    {

        // Grows until a tab change resets it; only its comparison with c_MaxTabWait matters.
        m_TabWait += Time.deltaTime;

        // Only the text labels are refreshed per frame; the gauges keep their last scale until
        // their update methods run.
        m_UpdateParams();
    }

    /// <summary>
    /// ユーザーのアクションポイント情報を更新
    /// </summary>
    public void m_UpdateActionPoint()
    {
        SocialUserData d = this.socialHelper.m_SocialUserData;
        Vector3 scale = this.action_point_gauge.transform.localScale;

        //領域オーバー対策
        if (d.action_point > d.action_point_max)
        {
            d.action_point = d.action_point_max;
        }

        float val = (float)d.action_point / (float)d.action_point_max;
        // The positive check keeps the bar at zero width for zero or negative points. With a max
        // of 0, the clamp above forces the points to 0, so the NaN from 0/0 is never used.
        // Example: 30 of 120 gives x 0.25.
        scale.x = (d.action_point > 0) ? val : 0.0f;

        this.action_point_gauge.transform.localScale = scale;
    }
    /// <summary>
    /// ユーザーのスタミナ情報を更新
    /// </summary>
    public void m_UpdateStaminaPoint()
    {
        SocialUserData d = this.socialHelper.m_SocialUserData;
        Vector3 scale = this.stamina_gauge.transform.localScale;

        //領域オーバー対策
        if (d.event_point > d.event_point_max)
        {
            d.event_point = d.event_point_max;
        }
        float val = (float)d.event_point / (float)d.event_point_max;
        scale.x = (d.event_point > 0) ? val : 0.0f;

        this.stamina_gauge.transform.localScale = scale;
    }
    /// <summary>
    /// 経験値情報を更新
    /// </summary>
    public void m_UpdateExpPoint()
    {
        SocialUserData d = this.socialHelper.m_SocialUserData;
        // Experience gained inside the current level: total exp minus what userData reports for
        // the previous level. Example: 1,250 total with 1,000 at the prior level gives 250.
        int tmp_exp = d.exp - userData.m_GetNextExp(d.level - 1);
        int full_exp = userData.m_GetDifferentForNextExp(d.level);

        // Caps progress so the bar never exceeds full width; negative progress falls to zero width
        // through the check below.
        if (tmp_exp > full_exp)
        {
            tmp_exp = full_exp;
        }

        Vector3 scale = this.exp_gauge.transform.localScale;
        float val = (float)tmp_exp / (float)full_exp;
        scale.x = (tmp_exp > 0) ? val : 0.0f;

        exp_gauge.transform.localScale = scale;
    }
    /// <summary>
    /// ユーザー情報を更新
    /// </summary>
    public void m_UpdateParams()
    {
        // Reads the live shared record on each call, so any change made elsewhere appears on the
        // next frame.
        SocialUserData d = this.socialHelper.m_SocialUserData;

        //name
        m_UserName.text = d.name;
        //level
        m_UserLv.text = string.Format("{0}", d.level);
        //action point
        m_UserActionPoint.text = string.Format("{0}/{1}", d.action_point, d.action_point_max);
        //stamina
        m_UserStamina.text = string.Format("{0}/{1}", d.event_point, d.event_point_max);
        //beast stone
        m_BeastStone.text = d.user_beast_stone.ToString();
        //Rupee
        m_Rupee.text = d.rupee.ToString();
        // FriendPoint
        m_FriendPoint.text = d.friend_point.ToString();
    }

    /// <summary>
    /// Each shortcut callback only chooses the target scene; the throttling and the actual switch
    /// happen in m_ChangeTabMenuCoroutine.
    /// </summary>
    void ShortcutMyPageCallBack()
    {
        m_ChangeTabMenu(e_Scene.SceneMyPage);
    }

    void ShortcutQuestCallBack()
    {
        m_ChangeTabMenu(e_Scene.SceneQuest);
    }

    void ShortcutShopCallBack()
    {
        m_ChangeTabMenu(e_Scene.SceneShop);
    }

    void ShortcutGatshaCallBack()
    {
        m_ChangeTabMenu(e_Scene.SceneGacha);
    }

    void ShortcutMenuCallBack()
    {
        m_ChangeTabMenu(e_Scene.SceneMenu);
    }

    private void m_ChangeTabMenu(e_Scene _scene)
    {
        // The coroutine never yields a wait, so it runs to completion inside this call.
        this.StartCoroutine(this.m_ChangeTabMenuCoroutine(_scene));
    }

    private IEnumerator m_ChangeTabMenuCoroutine(e_Scene _scene)
    {
        // Presses that come within 0.3 seconds of the last accepted change are dropped without
        // touching the timer.
        if (this.m_TabWait < c_MaxTabWait)
        {
            yield break;
        }

        // When the previous and current scenes are equal, the && short-circuits, m_TabMenuCallback
        // is not called and the timer still resets. Otherwise a false result from the callback
        // leaves the timer running, so the next press is not throttled.
        if (
            SingleObject<SceneManager>.instance.m_BeforeScene != SingleObject<SceneManager>.instance.m_PlayScene &&
            !this.m_TabMenuCallback(_scene)
        )
        {
            yield break;
        }
        this.m_TabWait = 0.0f;
    }

    void M_InfoTextAnime()
    {
        // Only states 0 to 3 do anything; any other value leaves the label as it is.
        switch (this.NewsEvent)
        {
            case 0:
                this.Init();
                break;
            case 1:
                this.In();
                break;
            case 2:
                // State 3 is set by the Wait coroutine after InfoTextWaitTime seconds, not here.
                this.StartCoroutine(this.Wait(this.InfoTextWaitTime));
                break;
            case 3:
                this.Out();
                break;
        }
    }

    public void M_Active(bool _Active)
    {
        Transform[] t = transform.GetComponentsInChildren<Transform>();
        foreach (Transform t_ in t)
        {
            // Every descendant, including this object's own transform, is switched between layer
            // 18 and layer 4.
            t_.gameObject.layer = (_Active) ? 18 : 4;
        }
    }

    public void Init()
    {
        this.m_NewsInfo.transform.GetComponent<NGUISceneInfoAnimation>().Initialize();
    }

    void In()
    {
        Vector3 P;
        // Moves the label left at InfoTextInSpeed units per second until x reaches -320. It then
        // snaps exactly to -320, which removes the last frame's overshoot, and hands over to the
        // wait state.
        if (this.m_NewsInfo.transform.localPosition.x > -320)
        {
            P = this.m_NewsInfo.transform.localPosition;
            P.x -= SystemTime.G_GetDeltaTime() * this.InfoTextInSpeed;
            this.m_NewsInfo.transform.localPosition = P;
        }
        else
        {
            P = this.m_NewsInfo.transform.localPosition;
            P.x = -320;
            this.m_NewsInfo.transform.localPosition = P;
            this.NewsEvent = 2;
        }
    }

    IEnumerator Wait(float _WaitTime)
    {
        yield return new WaitForSeconds(_WaitTime);
        this.NewsEvent = 3;
    }

    void Out()
    {
        Vector3 P;

        // The exit point lies further left the longer the text is: with scale.x 20 and a
        // 10-character text it is -320 - 200 = -520. Once the label passes it, the state returns
        // to 0.
        if (-320 - this.m_NewsInfo.transform.localScale.x * this.m_NewsInfo.transform.GetComponent<UILabel>().text.Length <
            this.m_NewsInfo.transform.localPosition.x)
        {
            P = this.m_NewsInfo.transform.localPosition;
            P.x -= SystemTime.G_GetDeltaTime() * this.InfoTextOutSpeed;
            this.m_NewsInfo.transform.localPosition = P;
        }
        else
        {
            this.NewsEvent = 0;
        }
    }

    public int NewsEvent
    {
        set { M_NewsInfoEvent = value; }
        get { return M_NewsInfoEvent; }
    }

    /// <summary>
    /// Clears the inspector references when the object is destroyed.
    /// </summary>
    void OnDestroy()
    {
        m_NewsInfo = null;
        m_UserLv = null;
        m_UserName = null;
        m_UserStamina = null;
        m_UserStaminaTime = null;
        m_UserActionPoint = null;
        m_UserActionPointTime = null;
        m_UserID = null;
        m_Rupee = null;
        m_BeastStone = null;
        m_FriendPoint = null;
        exp_gauge = null;
        action_point_gauge = null;
        stamina_gauge = null;
        m_PlayerIcon = null;
    }
}
