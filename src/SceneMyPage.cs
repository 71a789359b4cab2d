/*
 * Drives the home page scene. Initialize switches on the shared camera, background and user info,
 * shows the leader monster, plays the page music, and fetches banners and social data. After the
 * fade, it runs the start steps and then the raid list fetch. Update polls social counts each
 * frame, lights the present, friend and message markers once counts turn positive, and starts a
 * one-time achievement scan. Every navigation callback goes through m_SceneEnd, which slides the
 * buttons out and passes the target scene on. A toggle hides or restores the button groups and
 * switches camera pinching to match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SceneMyPage : SceneBase
{
    public const string MYPAGE_BGM = "BGM002";
    public GameObject shortcutButtons;
    public GameObject raidButton;
    public Transform objectLayerEvent;
    public UISprite MessageBlinkSprite;
    public UISprite FriendBlinkSprite;
    public UISprite PresentBlinkSprite;
    public UISprite buttonFrameSprite;
    public UISprite AchieveBlinkSprite;
    public NGUISlideAnim m_ButtonSlideAnim;
    public NGUISlideAnim m_LabelSlideAnim;
    public GameObject m_SubBanner;
    /// <summary>
    /// Set by CheckAchieve when any achievement waits to be received. Update consumes it to light
    /// the achievement marker.
    /// </summary>
    bool isNewAchieveFlag;
    /// <summary>
    /// Guards the achievement scan so it starts once per Initialize. Initialize clears it again.
    /// </summary>
    bool isFirstFlag;
    SystemPlayerPrefs prefs;
    AchievementBase achievementBase;
    public GameObject bunnerButton;
    public UISprite disableButtonSprite;
    /// <summary>
    /// Records whether DissbleButtons has parked the buttons. DissbleButtonsCallBack reads it to
    /// pick the opposite action.
    /// </summary>
    bool isButtonsDisable;
    /// <summary>
    /// Home positions captured in Awake. EnableButtons puts the groups back here after they have
    /// been parked.
    /// </summary>
    Vector3 shortcutButtonsPos;
    Vector3 sceneButtonsPos;
    /// <summary>
    /// Saved only when the raid button exists at the moment buttons are hidden.
    /// </summary>
    Vector3 raidButtonPos;
    SocialHelper socialHelper;
    ScrollCamera scrollCamera;
    UserData userData;
    CacheManager cacheManager;
    BattleQuestMonster MonsterObject;
    public Dictionary<string, string> m_sceneInfoDic;
    public int m_TestRaidId;

    #region Function

    void Awake()
    {
        m_Awake();
        PanelOff();
        prefs = SystemPlayerPrefs.instance;
        userData = UserData.instance;
        sceneManager = SceneManager.instance;
        cacheManager = CacheManager.instance;
        socialHelper = SocialHelper.instance;
        scrollCamera = ScrollCamera.instance;
        // Achievement data is read through a component added at runtime, so CheckAchieve can query
        // its tabs.
        achievementBase = gameObject.AddComponent<AchievementBase>();
        shortcutButtonsPos = shortcutButtons.transform.localPosition;
        sceneButtonsPos = m_ButtonSlideAnim.transform.localPosition;
    }

    /// <summary>
    /// Markers are only switched on here, never off. Each one lights once its count becomes
    /// positive, together with the collider on its parent so the button becomes clickable.
    /// m_CheckSocial is what resets them.
    /// </summary>
    void Update()
    {
        if (!PresentBlinkSprite.enabled && socialHelper.m_PresentList.Count > 0)
        {
            PresentBlinkSprite.enabled = true;
            PresentBlinkSprite.transform.parent.GetComponent<BoxCollider>().enabled = true;
        }
        if (!FriendBlinkSprite.enabled && socialHelper.m_FriendPendingList.Count > 0)
        {
            FriendBlinkSprite.enabled = true;
            FriendBlinkSprite.transform.parent.GetComponent<BoxCollider>().enabled = true;
        }
        if (!MessageBlinkSprite.enabled && socialHelper.m_MailNoticeCount > 0)
        {
            MessageBlinkSprite.enabled = true;
            MessageBlinkSprite.transform.parent.GetComponent<BoxCollider>().enabled = true;
        }
        // Runs the achievement scan the first frame after Initialize, while the marker is still
        // off.
        if (!isFirstFlag && !AchieveBlinkSprite.enabled)
        {
            isFirstFlag = true;
            StartCoroutine(CheckAchieve());
        }
        if (!AchieveBlinkSprite.enabled && isNewAchieveFlag)
        {
            isNewAchieveFlag = false;
            AchieveBlinkSprite.enabled = true;
            AchieveBlinkSprite.transform.parent.GetComponent<BoxCollider>().enabled = true;
        }
    }

    void SceneCheckCallBack()
    {
        if (g_SelfObject == null)
        {
            g_SelfObject = gameObject;
        }
        m_SceneEnd(e_Scene.SceneCheck);
    }

    /// <summary>
    /// Entry point for showing the page. It must run after Awake has cached the singletons.
    /// Resetting both achievement flags lets Update scan again on each visit.
    /// </summary>
    public void Initialize()
    {
        g_SelfObject = gameObject;
        isFirstFlag = false;
        isNewAchieveFlag = false;
        scrollCamera.gameObject.SetActiveRecursively(true);
        scrollCamera.camera.enabled = true;
        sceneManager.m_Background.SetActiveRecursively(true);
        sceneManager.m_SceneUserInfo.gameObject.SetActiveRecursively(true);
        sceneManager.m_ScrollCamera.gameObject.SetActiveRecursively(true);
        // Restores button positions and turns pinching off, so each visit starts with the buttons
        // shown.
        EnableButtons();

        m_CreateLeaderMonster();
        cacheManager.m_GetCachePlayerIcon(userData.m_GetTaktLevel(0), null);
        SystemAudio.PlayBgm("Sounds/BGM/BGM002", 0.5f, true);
        m_sceneInfoDic = sceneManager.nguiSceneInfo.GetSceneInfo(m_Scene);
        // Indexing throws KeyNotFoundException if the scene info has no "Top" entry.
        sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic["Top"];
        sceneManager.nguiSceneInfo.ChangeUIPanelSize(SCENEINFO_WIDTH.DISABLE_BUTTON);
        m_ButtonSlideAnim.Initialize(-50f, true, 0.0f);
        m_LabelSlideAnim.Initialize(-50f, true, 0.0f);
        sceneManager.m_Background.gameObject.SetActiveRecursively(true);
        // Blink markers are hidden before the social refresh starts, so Update relights them from
        // fresh counts.
        m_CheckSocial();

        StartCoroutine(cacheManager.m_GetCacheMyPageBannerInfo(m_SubBanner, e_EventBannerType.EventSubBanner));
        StartCoroutine(cacheManager.m_GetCacheEventBannerInfo(bunnerButton, e_EventBannerType.EventBanner));
        StartCoroutine(RaidGetListCoroutine());
    }

    /// <summary>
    /// Order matters here. The fade completes first, then the start steps run. The raid list is
    /// fetched before the raid button is created and the button groups are shown.
    /// </summary>
    IEnumerator RaidGetListCoroutine()
    {
        yield return StartCoroutine(sceneManager.m_SetFadeAnimation(e_FadeMode.None));
        m_SceneStart();
        yield return StartCoroutine(socialHelper.m_RaidGetList(sceneManager.m_CurrentEventId));
        sceneManager.CreateRaidButton();
        ChangeRaidWindow(true);
    }

    public void m_CheckRaidQuest(SocialRaidEncountData _RaidEncountData)
    {
        DebugManager.G_SetDebugWarning("CheckRaidQuest");
    }

    /// <summary>
    /// Fetches the leader model through the cache only when no detail model exists for its resource
    /// name. The cache reports back by the method name GetDetailMonsterCallBack.
    /// </summary>
    public void m_CreateLeaderMonster()
    {
        ManagerStatusProxy _item = userData.m_GetLeaderMonster();

        BattleQuestArrangeBase.g_SceneScaleType = SceneScaleType.MyPage;
        if (!MonsterDetail.g_CheckCreateDetail(_item.resource_name))
        {
            StartCoroutine(cacheManager.m_GetCacheMonster(gameObject, "GetDetailMonsterCallBack", _item));
        }
    }

    void m_SceneStart()
    {
        sceneManager.m_SceneUserInfo.m_UpdateExpPoint();
        sceneManager.m_SceneUserInfo.m_UpdateActionPoint();
        sceneManager.m_SceneUserInfo.m_UpdateStaminaPoint();
        m_ButtonSlideAnim.AnimAction = e_AnimAction.In;
        m_LabelSlideAnim.AnimAction = e_AnimAction.In;
        // The help-history dialog is shown once per session; the scene manager flag stays set for
        // later visits.
        if (!sceneManager.m_CheckMypageFlag)
        {
            MasterGachaData _MasterGachaData = new MasterGachaData();
            MasterGachaData.s_Gacha _GachaData = _MasterGachaData.GetDetail(1, 1);
            int _Count = socialHelper.m_QuestHelpHistory.help_user_count;
            int _FriendPoint = socialHelper.m_QuestHelpHistory.friend_point;
            // Friendly gacha rolls left, counting points not yet added: for example a balance of
            // 250 plus 50 from help, at a cost of 100 each, gives 3.
            int _GachaCount = (int)Mathf.Floor((socialHelper.m_SocialUserData.friend_point + _FriendPoint) / _GachaData.value);
            if (_Count > 0)
            {
                string _Message = string.Empty;
                _Message += string.Format("協助了{0}名玩家戰鬥！\n獲贈「{1}」友情點數！", _Count, _FriendPoint);
                if (_GachaCount > 0)
                {
                    _Message += string.Format("\n還能進行{0}次友情轉蛋。", _GachaCount);
                }
                // Confirming the dialog invokes AddFriendPointForHelp, which folds the help points
                // into the stored balance.
                sceneManager.m_SetDialogWindow("戰友履歷", _Message, gameObject, "AddFriendPointForHelp", 0);
            }
            sceneManager.m_CheckMypageFlag = true;
        }
        sceneManager.isSceneInit = true;
    }

    /// <summary>
    /// Shared exit path for every navigation. If the scene manager has not finished loading, the
    /// request is dropped with a warning and nothing animates.
    /// </summary>
    void m_SceneEnd(e_Scene _Scene)
    {
        if (!sceneManager.m_LoadSceneFlag)
        {
            DebugManager.G_SetDebugWarning("Scene not ready");
            Debug.Log("Scene not ready");
            return;
        }
        m_ButtonSlideAnim.AnimAction = e_AnimAction.Out;
        m_LabelSlideAnim.AnimAction = e_AnimAction.Out;
        MonsterDetail.m_ResetDetail(false);
        m_SendSceneMessage(_Scene);
    }

    /// <summary>
    /// Clears all four markers and their colliders, then starts the social data refresh that Update
    /// polls.
    /// </summary>
    void m_CheckSocial()
    {
        PresentBlinkSprite.enabled = false;
        PresentBlinkSprite.transform.parent.GetComponent<BoxCollider>().enabled = false;
        FriendBlinkSprite.enabled = false;
        FriendBlinkSprite.transform.parent.GetComponent<BoxCollider>().enabled = false;
        MessageBlinkSprite.enabled = false;
        MessageBlinkSprite.transform.parent.GetComponent<BoxCollider>().enabled = false;
        AchieveBlinkSprite.enabled = false;
        AchieveBlinkSprite.transform.parent.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(socialHelper.m_UpdateSocialData());
    }

    /// <summary>
    /// Scans the left, center and right achievement tabs in turn. Any item in the NO_RECEIVE mode
    /// raises isNewAchieveFlag. Only items not yet announced add a line to the dialog text, so the
    /// dialog may stay silent while the marker still lights.
    /// </summary>
    IEnumerator CheckAchieve()
    {
        MasterAchievementData masterAchievement = new MasterAchievementData();
        List<AchievementInfo> achievementItems = new List<AchievementInfo>();
        AchieveBlinkSprite.enabled = false;
        int Count = 0;
        int GetAchieveCount = 0;
        string GetAchieveList = string.Empty;
        achievementItems = achievementBase.m_GetParams(e_TabType.Left);
        Count = achievementItems.Count;
        for (int NO = 0; NO < Count; NO++)
        {
            if (achievementItems[NO].m_ButtonMode == NGUIAchievementItem.BUTTON_MODE.NO_RECEIVE)
            {
                GetAchieveCount++;
                isNewAchieveFlag = true;
                GetAchieveList += m_CheckGetAchieveNews(achievementItems[NO], GetAchieveCount);
            }
        }
        achievementItems = achievementBase.m_GetParams(e_TabType.Center);
        Count = achievementItems.Count;
        for (int NO = 0; NO < Count; NO++)
        {
            if (achievementItems[NO].m_ButtonMode == NGUIAchievementItem.BUTTON_MODE.NO_RECEIVE)
            {
                GetAchieveCount++;
                isNewAchieveFlag = true;
                GetAchieveList += m_CheckGetAchieveNews(achievementItems[NO], GetAchieveCount);
            }
        }
        achievementItems = achievementBase.m_GetParams(e_TabType.Right);
        Count = achievementItems.Count;
        for (int NO = 0; NO < Count; NO++)
        {
            if (achievementItems[NO].m_ButtonMode == NGUIAchievementItem.BUTTON_MODE.NO_RECEIVE)
            {
                GetAchieveCount++;
                isNewAchieveFlag = true;
                GetAchieveList += m_CheckGetAchieveNews(achievementItems[NO], GetAchieveCount);
            }
        }
        DebugManager.G_SetDebugLog("GetAchieveList : " + GetAchieveList);
        // A dialog appears only when at least one achievement is newly announced. Its confirm
        // callback, SendGetAchieveNews, goes to the achievement scene.
        if (!string.IsNullOrEmpty(GetAchieveList))
        {
            GetAchieveList += ";\n要移去領取成就獎勵的\n頁面嗎？";
            DebugManager.G_SetDebugLog("SendGetAchieveNews");
            sceneManager.m_SetDialogWindow("達成了成就", GetAchieveList, gameObject, "SendGetAchieveNews", 4);
        }
        yield return null;
    }

    void SendGetAchieveNews()
    {
        m_SceneEnd(e_Scene.SceneAchievement);
    }

    /// <summary>
    /// Returns a bullet line with the achievement detail the first time an id is seen, and records
    /// that id in player prefs. Later calls for the same id return an empty string.
    /// </summary>
    string m_CheckGetAchieveNews(AchievementInfo _Info, int _Count)
    {
        if (!prefs.g_LoadGetAchieveNews(_Info.m_AchieveData.m_Id))
        {
            _Info.m_AchieveGetFlag = true;
            prefs.g_SaveGetAchieveNews(_Info.m_AchieveData.m_Id);
            return " ・ " + _Info.m_AchieveData.m_Detail + "\n\n";
        }
        return string.Empty;
    }

    /// <summary>
    /// Sets up the loaded leader model for the page. It registers the model as the detail model,
    /// resets its local transform, and then turns it about the vertical axis. It also positions it,
    /// removes its shadow, assigns the leader status and starts the standing animation.
    /// </summary>
    void GetDetailMonsterCallBack(GameObject _monster)
    {
        MonsterObject = _monster.GetComponent<BattleQuestMonster>();
        MonsterDetail.g_SetMonsterModel(_monster.transform);
        _monster.transform.localPosition = Vector3.zero;
        _monster.transform.localRotation = Quaternion.identity;
        _monster.transform.Rotate(new Vector3(0f, 168f, 0f));
        SceneManager.g_SetMonsterModelPosition(e_MonsterPositionType.Detail, MonsterObject);
        SceneManager.g_DeleteMonsterShadow(_monster);
        MonsterObject._Status = userData.m_GetLeaderMonsterStatus();
        MonsterObject.SetAnimation(MonsterMotion.STAND, AnimMode.PLAY);
    }

    /// <summary>
    /// Adds the help points to the cached balance. It is reached only through the dialog confirm
    /// set up in m_SceneStart.
    /// </summary>
    void AddFriendPointForHelp()
    {
        socialHelper.m_SocialUserData.friend_point += socialHelper.m_QuestHelpHistory.friend_point;
    }

    #endregion

    #region CallBack

    void DebugBattleCallBack()
    {
        m_SceneEnd(e_Scene.SceneBattleQuest);
    }

    void OrganizationCallBack()
    {
        m_SceneEnd(e_Scene.SceneLocation);
    }

    void StrongCallBack()
    {
        m_SceneEnd(e_Scene.SceneStrong);
    }

    void MonsterBoxCallBack()
    {
        m_SceneEnd(e_Scene.SceneMonsterBox);
    }

    void QuestCallBack()
    {
        m_SceneEnd(e_Scene.SceneQuest);
    }

    void PresentCallBack()
    {
        m_SceneEnd(e_Scene.ScenePresent);
    }

    void FriendCallBack()
    {
        m_SceneEnd(e_Scene.SceneFriend);
    }

    void MessageCallBack()
    {
        m_SceneEnd(e_Scene.SceneMailBox);
    }

    void AchieveCallBack()
    {
        m_SceneEnd(e_Scene.SceneAchievement);
    }

    void EventCallBack()
    {
        m_SceneEnd(e_Scene.SceneEvent);
    }

    #endregion

    /// <summary>
    /// Shows or hides the shortcut and scene button groups and turns camera scrolling on or off. It
    /// also rechecks the sub banner, which stays hidden when no banner sprite is defined.
    /// </summary>
    public void ChangeRaidWindow(bool _Enabled)
    {
        shortcutButtons.SetActiveRecursively(_Enabled);
        m_ButtonSlideAnim.gameObject.SetActiveRecursively(_Enabled);
        CheckSubBanner();
        scrollCamera.enabled = _Enabled;
        scrollCamera.camera.enabled = _Enabled;
    }

    /// <summary>
    /// Toggle bound to the hide-buttons control; each call flips between the hidden and restored
    /// state.
    /// </summary>
    void DissbleButtonsCallBack()
    {
        if (isButtonsDisable)
        {
            EnableButtons();
        }
        else
        {
            DissbleButtons();
        }
    }

    /// <summary>
    /// Moves the button groups, and the raid button if one exists, far off their places. It also
    /// hides the frame and turns on pinch for the scroll camera. The toggle control is tinted so
    /// the hidden state is visible.
    /// </summary>
    void DissbleButtons()
    {
        isButtonsDisable = true;
        m_ButtonSlideAnim.transform.localPosition = new Vector3(0, -10000, 0);
        shortcutButtons.transform.localPosition = new Vector3(0, -10000, 0);
        if (sceneManager.m_RaidButton)
        {
            raidButtonPos = sceneManager.m_RaidButton.transform.localPosition;
            sceneManager.m_RaidButton.transform.localPosition = new Vector3(0, -10000, 0);
        }
        if (buttonFrameSprite)
        {
            buttonFrameSprite.enabled = false;
        }
        SingleObject<ScrollCamera>.instance.IsPinchEnable = true;

        disableButtonSprite.color = new Color(1, 0.6352f, 0, 1);
    }

    /// <summary>
    /// Reverses DissbleButtons: it restores the saved positions, shows the frame, turns pinching
    /// off and returns the toggle tint to white.
    /// </summary>
    void EnableButtons()
    {
        isButtonsDisable = false;
        m_ButtonSlideAnim.transform.localPosition = sceneButtonsPos;
        shortcutButtons.transform.localPosition = shortcutButtonsPos;
        if (sceneManager.m_RaidButton)
        {
            sceneManager.m_RaidButton.transform.localPosition = raidButtonPos;
        }
        if (buttonFrameSprite)
        {
            buttonFrameSprite.enabled = true;
        }
        SingleObject<ScrollCamera>.instance.IsPinchEnable = false;

        disableButtonSprite.color = Color.white;
    }

    /// <summary>
    /// Opens an event page in the web view, with the player's view user id placed in the query
    /// string.
    /// </summary>
    void WebViewOpen()
    {
        string url = string.Format("http://www.events.example/monstertakt/event/140317/redirect.html?userid={0}",
                                     SingleObject<SocialHelper>.instance.m_SocialUserData.view_user_id.ToString());
        SingleObject<SocialHelper>.instance.m_ShowWebViewWithFullPath(url, null, e_WebViewOption.None);
    }

    /// <summary>
    /// Hides the sub banner when the event sub banner entry has an empty or null sprite name. The
    /// banner is never re-shown here.
    /// </summary>
    void CheckSubBanner()
    {
        MasterBannerData BannerData = new MasterBannerData();
        if (string.IsNullOrEmpty(BannerData.m_GetEventBanner(e_EventBannerType.EventSubBanner).sprite_name))
        {
            DebugManager.G_SetDebugWarning("Not SubBanner");
            m_SubBanner.SetActiveRecursively(false);
        }
    }
}
