/*
 * Drives the raid button on a menu screen. SetParam picks the first raid encounter that still has
 * boss HP and time left, and m_ActiveObject then switches the labels, boss icon and background
 * between the active and inactive look, wiring the click to the given delegate. Every frame,
 * Update hides the whole button by moving it onto the layer named InvisibleLayer while the first
 * deck item or the reward object is showing. While a raid is active, Update also swaps the rank
 * and time labels on a timer through the RankingAlpha cross-fade, and OnPress tints both labels
 * while the button is held.
 */
using UnityEngine;
using System;
using System.Collections;

public class NGUIRaidButton : MonoBehaviour
{
    public GameObject m_iconParent;
    public UISprite m_BossIcon;
    public UISprite m_Background;
    public UISprite m_EntryStatus;
    public UILabel m_timeRemainingLabel;
    public UIButtonMessage m_RaidButton;

    private GameObject m_Delegate;

    private SocialRaidEncountData m_EncountData;

    private UserData userData;
    private SceneManager sceneManager;
    private SocialHelper socialHelper;
    private CacheManager cacheManager;

    [HideInInspector]
    public bool m_RaidAlpha = false;
    [HideInInspector]
    public bool m_RaidActive = false;
    public float m_RankWait;
    /// <summary>
    /// Each frame's fade step is m_AlphaSpeed * 0.01, so this must be positive or the RankingAlpha
    /// loops never exit.
    /// </summary>
    public float m_AlphaSpeed;
    public UILabel m_RankLabel;
    public Color pressedColor;

    private float StockTime;

    private Color rankCacheColor;
    private Color timeCacheColor;

    private void Awake()
    {
        userData = SingleObject<UserData>.instance;
        sceneManager = SingleObject<SceneManager>.instance;
        socialHelper = SingleObject<SocialHelper>.instance;
        cacheManager = SingleObject<CacheManager>.instance;

        m_RankLabel.gameObject.SetActiveRecursively(false);
        m_timeRemainingLabel.gameObject.SetActiveRecursively(false);

        rankCacheColor = m_RankLabel.color;
        timeCacheColor = m_timeRemainingLabel.color;
    }


    private void Update()
    {
        bool isContestEvent = false;
        if (SingleObject<NGUIRewardObject>.isInstance() == true)
        {
            isContestEvent = SingleObject<NGUIRewardObject>.instance.gameObject.active;
        }
        int num = LayerMask.NameToLayer("InvisibleLayer");
        // Hide while the first deck entry or the reward object is visible. The layer is applied to
        // every child UIPanel, including inactive ones through the true argument, so the whole
        // button leaves the render layer.
        if (sceneManager.m_DeckList.m_DeckItemArray[0].gameObject.active || isContestEvent)
        {
            if (gameObject.layer != num)
            {
                gameObject.layer = num;
                UIPanel[] componentsInChildren = gameObject.GetComponentsInChildren<UIPanel>(true);
                foreach (var item in componentsInChildren)
                {
                    item.gameObject.layer = num;
                }
                // Returning on the frame the layer changes skips the swap timer once. On later
                // frames the layer already matches, so execution falls through and the timer keeps
                // counting while the button is hidden.
                return;
            }
        }

        if (!sceneManager.m_DeckList.m_DeckItemArray[0].gameObject.active && !isContestEvent && gameObject.layer == num)
        {
            num = 22;
            gameObject.layer = num;
            UIPanel[] componentsInChildren = gameObject.GetComponentsInChildren<UIPanel>(true);
            foreach (var item in componentsInChildren)
            {
                item.gameObject.layer = num;
            }
        }

        if (!m_RaidActive)
        {
            return;
        }

        StockTime += SystemTime.G_GetDeltaTime();
        if (m_RankWait < StockTime)
        {
            // m_ActiveObject leaves the rank label at alpha 1, so the first swap passes false:
            // rank fades out and time fades in. The next swap finds alpha 0, passes true, fades
            // rank back in and refreshes its text.
            bool alpha = (m_RankLabel.alpha != 1.0f);
            StartCoroutine(RankingAlpha(alpha));

            if (alpha)
            {
                m_RankLabel.text = userData.m_GetRaidRankingString();
            }

            if (m_EncountData != null)
            {
                m_timeRemainingLabel.text = UserData.GetRaidTimeSpanString(m_EncountData.limit_time);
            }
            StockTime = 0.0f;
        }
    }

    /// <summary>
    /// Steps by frame count, not by time. Each frame moves the rank alpha one step and sets the
    /// time label to the complement, so the two alphas always sum to 1. Example: m_AlphaSpeed 5
    /// gives a 0.05 step, which takes about 19 frames to get from 1 down to the 0.05 stop; alpha is
    /// then snapped to exactly 0.
    /// </summary>
    private IEnumerator RankingAlpha(bool _Active)
    {
        if (!_Active)
        {
            while (m_RankLabel.alpha > 0.05f)
            {
                m_RankLabel.alpha -= m_AlphaSpeed * 0.01f;
                m_timeRemainingLabel.alpha = 1 - m_RankLabel.alpha;
                yield return null;
            }

            m_RankLabel.alpha = 0.0f;
            m_RaidAlpha = true;
        }
        else
        {
            while (m_RankLabel.alpha < 0.95f)
            {
                m_RankLabel.alpha += m_AlphaSpeed * 0.01f;
                m_timeRemainingLabel.alpha = 1 - m_RankLabel.alpha;
                yield return null;
            }

            m_RankLabel.alpha = 1.0f;
            m_RaidAlpha = false;
        }
    }

    /// <summary>
    /// Fades only the time label, stepping by frame delta time. A full fade from 1 to the 0.05
    /// threshold therefore takes about 0.95 seconds at any frame rate.
    /// </summary>
    private IEnumerator TimeAlpha(bool _Active)
    {
        if (!_Active)
        {
            while (m_timeRemainingLabel.alpha > 0.05f)
            {
                m_timeRemainingLabel.alpha -= SystemTime.G_GetDeltaTime();
                yield return null;
            }

            m_timeRemainingLabel.alpha = 0.0f;
        }
        else
        {
            while (m_timeRemainingLabel.alpha < 0.95f)
            {
                m_timeRemainingLabel.alpha += SystemTime.G_GetDeltaTime();
                yield return null;
            }

            m_timeRemainingLabel.alpha = 1.0f;
        }
    }

    /// <summary>
    /// Returns the first encounter the container yields whose active_hp is above 0 and whose
    /// limit_time is later than the local clock. If none qualifies, it returns false and leaves
    /// m_EncountData unchanged.
    /// </summary>
    private bool CheckRaidState()
    {
        foreach (SocialRaidEncountData encountData in socialHelper.m_RaidEncountContainer.Values)
        {
            if (encountData.active_hp > 0 && DateTime.Now < encountData.limit_time)
            {
                m_EncountData = encountData;
                return true;
            }
        }

        return false;
    }

    public void SetParam(GameObject _Delegate)
    {
        m_Delegate = _Delegate;
        m_ActiveObject(m_Delegate, CheckRaidState());
    }

    private void m_ActiveObject(GameObject _Delegate, bool _Active)
    {
        m_RankLabel.gameObject.SetActiveRecursively(_Active);
        m_timeRemainingLabel.gameObject.SetActiveRecursively(_Active);
        // Reset so each cross-fade cycle starts with the rank label showing and the time label
        // transparent.
        m_RankLabel.alpha = 1;
        m_timeRemainingLabel.alpha = 0;

        m_EntryStatus.gameObject.SetActiveRecursively(_Active);

        m_iconParent.gameObject.SetActiveRecursively(_Active);
        if (_Active)
        {
            // UIButtonMessage calls RaidCallBack by name on the delegate. The inactive branch
            // wires the same call, so the button responds in both states.
            m_RaidButton.target = _Delegate;
            m_RaidButton.functionName = "RaidCallBack";
            m_Background.spriteName = "UI28000_00";
            MasterRaidData masterData = new MasterRaidData();
            ManagerStatusProxy proxy = new ManagerStatusProxy();
            proxy.m_SetMasterData(masterData.m_GetRaidMonsterID(m_EncountData.raid_id), false);
            cacheManager.m_GetCacheRaidBossIcon(proxy, m_EncountData.raid_id, m_iconParent, new Vector3(0, 0, 0), 1.0f, 1.0f, e_RaidIconType.Button);

            if (m_EncountData != null)
            {
                m_timeRemainingLabel.text = UserData.GetRaidTimeSpanString(m_EncountData.limit_time);
                m_RankLabel.text = userData.m_GetRaidRankingString();
            }
        }
        else
        {
            m_RaidButton.target = _Delegate;
            m_RaidButton.functionName = "RaidCallBack";
            int num = sceneManager.m_CurrentEventId[e_EventType.Raid];
            m_Background.spriteName = "UI28000_01";
        }
        m_RaidActive = _Active;
    }

    /// <summary>
    /// Called by NGUI on press and on release. Only the RGB channels change; each label keeps its
    /// current alpha, so a cross-fade in progress is not disturbed.
    /// </summary>
    public virtual void OnPress(bool isPress)
    {
        if (isPress)
        {
            m_RankLabel.color = new Color(pressedColor.r, pressedColor.g, pressedColor.b, m_RankLabel.alpha);
            m_timeRemainingLabel.color = new Color(pressedColor.r, pressedColor.g, pressedColor.b, m_timeRemainingLabel.alpha);
        }
        else
        {
            m_RankLabel.color = new Color(rankCacheColor.r, rankCacheColor.g, rankCacheColor.b, m_RankLabel.alpha);
            m_timeRemainingLabel.color = new Color(timeCacheColor.r, timeCacheColor.g, timeCacheColor.b, m_timeRemainingLabel.alpha);
        }
    }
}
