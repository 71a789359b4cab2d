/*
 * Drives a monster book screen with a paged, sortable monster list, a formation bonus list and a
 * bonus detail view, and switches between them through m_SceneState. Awake gets the singletons and
 * calls Initialize, which resets to page 1 and sort type 0, builds the list items and shows the
 * Top view. UI callbacks move forward (MonsterDetailOpenCallBack to BookDetail,
 * LibraryBonusCallback to BonusList, BonusFormationCallBack to BonusInfo), and BackCallBack steps
 * back one level, ending the scene from Top. Page and sort changes refresh the list and then run
 * PageCheck to update the arrow buttons, while Update pulses the new marks every frame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

#region SceneMonsterBook
[Serializable]
public class SceneMonsterBook : SceneBase
{
    /// <summary>
    /// Chooses which pager number ChangePageNumberSprite redraws: Left shows the current page,
    /// Right shows the total page count.
    /// </summary>
    private enum e_PageSpriteType
    {
        Left,
        Right
    }

    /// <summary>
    /// Member names double as keys into m_sceneInfoDic through ToString, so renaming a member
    /// changes the text lookup.
    /// </summary>
    private enum e_SceneState
    {
        Top,
        BookDetail,
        BonusList,
        BonusInfo,
    }

    public GameObject m_ListManager;    
    public Transform m_Library;
    public Transform m_bonusList;
    public Transform m_bonusDetail;
    public Transform m_PagerButton;
    public NGUISlideAnim m_LabelSlideAnim;
    public UISprite m_SceneLabel;
    public NGUIScrollbar m_LibraryScrollBar;

    public NGUIFormationBonus m_nGUIFormationBonus;
    public NGUIBonusDetail m_nGUIBonusDetail;
    public NGUIMonsterBook m_nGUIMonsterBook;

    /// <summary>
    /// Filled in Initialize from the scene manager's NGUISceneInfo for m_Scene, and indexed by
    /// e_SceneState names.
    /// </summary>
    public Dictionary<string, string> m_sceneInfoDic;

    public UISprite m_PagerLeftNumber;
    public UISprite m_PagerRightNumber;
    public UISprite m_rightButtonSprite;
    public UISprite m_leftButtonSprite;
    public BoxCollider m_rightButtonCollider;
    public BoxCollider m_leftButtonCollider;
    public Transform m_FormationBonusButton;
    public UISprite m_SortButtonSprite;
    /// <summary>
    /// Cycles through 0 to 5 in ChangeAttributeViewCallBack and also picks the sort button sprite.
    /// </summary>
    public int m_CurrentSortType;
    /// <summary>
    /// One-based page number, kept between 1 and m_nGUIMonsterBook.m_PageCount by the pager
    /// callbacks.
    /// </summary>
    public int m_CurrentPage;
    /// <summary>
    /// Passed to UpdateMonsterBook: false on the first fill and around page or sort changes, set
    /// back to true after each refresh.
    /// </summary>
    public bool isScrollInit = false;

    private UserData userData;
    private SocialHelper socialHelper;
    private ScrollCamera scrollCamera;

    public List<UISprite> newMarkList;
    /// <summary>
    /// Rate at which strength grows per second, driving how fast the new marks fade in and out.
    /// </summary>
    public float turnStrength = 1f;
    private float alpha;
    private float strength;
    private Color newMarkColor;

    public UIPanel monsterUIPanel;
    public UIPanel bonusUIPanel;

    private e_SceneState m_SceneState;
    
    private void Awake()
    {
        // With the iOS position flag set, both clipping panels get different clip ranges before
        // any other setup runs.
        if (ProjectData.g_iOSPosition)
        {
            monsterUIPanel.mClipRange = new Vector4(-16f, -136f, 600, 654);
            bonusUIPanel.mClipRange = new Vector4(-16f, -42f, 560, 660);
        }

        m_Awake();
        userData = SingleObject<UserData>.instance;
        sceneManager = SingleObject<SceneManager>.instance;
        socialHelper = SingleObject<SocialHelper>.instance;
        scrollCamera = SingleObject<ScrollCamera>.instance;

        isScrollInit = false;
        Initialize();
    }

    public void Initialize()
    {
        g_SelfObject = gameObject;

        m_CurrentSortType = 0;
        m_CurrentPage = 1;

        // The bonus list and detail start hidden and the pager is shown, matching the Top state.
        m_bonusList.gameObject.SetActiveRecursively(false);
        m_bonusDetail.gameObject.SetActiveRecursively(false);
        m_PagerButton.gameObject.SetActiveRecursively(true);

        sceneManager.m_DisableMonsterDetailInfo();
        m_LabelSlideAnim.Initialize(-50f, true, 0f);
        m_sceneInfoDic = sceneManager.transform.GetComponent<NGUISceneInfo>().GetSceneInfo(m_Scene);
        // On the first call m_SceneState still holds its default value, Top, so the Top news text
        // is shown.
        sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[m_SceneState.ToString()];
        sceneManager.m_SceneUserInfo.Init();

        sceneManager.nguiSceneInfo.ChangeUIPanelSize(false);
        MonsterDetail.m_ResetDetail(true);

        m_Library.gameObject.SetActiveRecursively(true);
        m_ListManager.SetActiveRecursively(true);
        // List items must exist before UpdateMonsterBook fills page 1 with sort 0, and
        // ChangePageNumberSprite(Right) and PageCheck read m_PageCount only after this update.
        m_nGUIMonsterBook.m_CreateListItem();
        m_nGUIMonsterBook.UpdateMonsterBook(isScrollInit, 1, 0);

        ChangePageNumberSprite(e_PageSpriteType.Right);

        // The scroll bar length is 612 with the iOS position and 458 otherwise.
        if (ProjectData.g_iOSPosition)
        {
            m_LibraryScrollBar.Initialize(m_ListManager.transform, 612.0f);
        }
        else
        {
            m_LibraryScrollBar.Initialize(m_ListManager.transform, 458.0f);
        }

        // Resetting both makes the new-mark fade restart from fully transparent.
        alpha = 0f;
        strength = 0f;

        // m_SceneStart sets isScrollInit to true, so later refreshes after this first fill are
        // made with it true unless a callback clears it.
        m_SceneStart();
        PageCheck();
    }

    private void Update()
    {
        // The alpha is the absolute value of sin(strength). With turnStrength 1, it is near 1
        // after about 1.57 seconds and near 0 after about 3.14 seconds, so one fade cycle lasts pi
        // seconds.
        strength += Time.deltaTime * turnStrength;
        alpha = Mathf.Sin(strength);
        if (alpha <= 0f)
        {
            alpha = alpha * -1f;
        }

        newMarkColor = new Color(1f, 1f, 1f, alpha);

        // Every listed sprite gets the same white colour, so only its transparency changes.
        for (int i = 0; i < newMarkList.Count; i++)
        {
            newMarkList[i].color = newMarkColor;
        }
    }
    #region Flow
    void m_SceneStart()
    {
        m_LabelSlideAnim.AnimAction = e_AnimAction.In;
        sceneManager.isSceneInit = true;

        isScrollInit = true;
    }

    void m_SceneEnd(e_Scene _Scene)
    {
        // g_SelfObject is restored before the scene message is sent, in case it was cleared.
        if (g_SelfObject == null)
        {
            g_SelfObject = this.gameObject;
        }

        m_LabelSlideAnim.AnimAction = e_AnimAction.Out;
        m_SendSceneMessage(_Scene);
    }

    /// <summary>
    /// Steps back one level: Top leaves for the menu scene, and each other state returns to the
    /// view below it.
    /// </summary>
    void BackCallBack()
    {
        switch (m_SceneState)
        {
            case e_SceneState.Top:
                {
                    m_SceneEnd(e_Scene.SceneMenu);
                }
                break;
            case e_SceneState.BookDetail:
                {
                    // Closes the monster detail and restores the list at the page and sort type
                    // held before it opened.
                    sceneManager.m_EndMonsterDetail(false);
                    m_ListManager.SetActiveRecursively(true);
                    m_Library.gameObject.SetActiveRecursively(true);
                    m_PagerButton.gameObject.SetActiveRecursively(true);
                    m_nGUIMonsterBook.UpdateMonsterBook(isScrollInit, m_CurrentPage, m_CurrentSortType);
                    isScrollInit = true;

                    m_SceneState = e_SceneState.Top;
                    sceneManager.m_SceneUserInfo.m_NewsInfo.text = m_sceneInfoDic[m_SceneState.ToString()];
                    sceneManager.m_SceneUserInfo.Init();
                }
                break;
            // Re-enables the bonus and sort buttons and the pager that LibraryBonusCallback
            // disabled, refreshes the list and restores the Top label.
            case e_SceneState.BonusList:
                {
                    m_bonusList.gameObject.SetActiveRecursively(false);
                    m_PagerButton.gameObject.SetActiveRecursively(true);
                    m_ListManager.SetActiveRecursively(true);
                    NGUIHelper.g_SetButtonEnable(m_FormationBonusButton, true);
                    NGUIHelper.g_SetButtonEnable(m_SortButtonSprite.transform.parent, true);

                    isScrollInit = false;
                    m_nGUIMonsterBook.UpdateMonsterBook(isScrollInit, m_CurrentPage, m_CurrentSortType);
                    isScrollInit = true;
                    SceneLabelChange("UI17000_02");

                    m_SceneState = e_SceneState.Top;
                }
                break;
            case e_SceneState.BonusInfo:
                {
                    // Returns to BonusList by hiding the detail and rerunning
                    // LibraryBonusCallback, which initializes the formation bonus list again.
                    m_bonusDetail.gameObject.SetActiveRecursively(false);
                    LibraryBonusCallback();
                }
                break;
        }
    }
    #endregion

    #region CallBack
    /// <summary>
    /// Expects SceneManager.g_ActiveButton to be the pressed list item, whose parent carries
    /// NGUIMonsterBookBase.
    /// </summary>
    void MonsterDetailOpenCallBack()
    {
        m_SceneState = e_SceneState.BookDetail;
        m_ListManager.SetActiveRecursively(false);
        m_Library.gameObject.SetActiveRecursively(false);

        NGUIMonsterBookBase nGUIMonsterBookBase = SceneManager.g_ActiveButton.transform.parent.GetComponent<NGUIMonsterBookBase>();
        int monster_id = nGUIMonsterBookBase.m_monster_id;

        // Opening the detail marks this book entry as checked.
        if (nGUIMonsterBookBase.m_bookStatus.check_flag == false)
        {
            nGUIMonsterBookBase.m_bookStatus.check_flag = true;
        }

        ManagerStatusProxy proxy = new ManagerStatusProxy();
        proxy.m_SetMasterData(monster_id, true);

        sceneManager.m_OpenMonsterDetail(proxy);
    }

    void LibraryBonusCallback()
    {
        m_SceneState = e_SceneState.BonusList;
        // The bonus list is activated only when it is inactive, so coming back from BonusInfo does
        // not reactivate it.
        if (m_bonusList.gameObject.active == false)
        {
            m_bonusList.gameObject.SetActiveRecursively(true);
        }
        m_ListManager.SetActiveRecursively(false);
        NGUIHelper.g_SetButtonEnable(m_FormationBonusButton, false);
        NGUIHelper.g_SetButtonEnable(m_SortButtonSprite.transform.parent, false);
        m_PagerButton.gameObject.SetActiveRecursively(false);
        m_nGUIFormationBonus.Initialize(gameObject);

        SceneLabelChange("UI17000_08");
        m_SceneLabel.transform.localScale = new Vector3(m_SceneLabel.sprite.outer.width, m_SceneLabel.sprite.outer.height, 1f);
    }

    void BonusFormationCallBack()
    {
        m_SceneState = e_SceneState.BonusInfo;

        m_bonusDetail.gameObject.SetActiveRecursively(true);
        
        // The pressed button's name must parse as an integer, because int.Parse throws otherwise.
        Transform tf = SceneManager.g_ActiveButton.transform;
        NGUIBonusFormationImage nGUIBonusFormationImage = tf.GetComponent<NGUIBonusFormationImage>();
        m_nGUIBonusDetail.SetData(nGUIBonusFormationImage);

        SystemPlayerPrefs sp = SingleObject<SystemPlayerPrefs>.instance;
        // When m_LoadBookFormation returns true, a key such as "Bonus3" for a button named "3" is
        // saved with the value "1".
        if (sp.m_LoadBookFormation(int.Parse(tf.name)))
        {
            sp.m_SaveData("Bonus" + tf.name, "1");
        }
    }

    void PagerLeftCallback()
    {
        // isScrollInit is cleared before the bounds check, so an early return leaves it false.
        isScrollInit = false;
        // On page 1 nothing changes.
        if ((m_CurrentPage - 1) < 1) return;
        m_CurrentPage--;
        ChangePageNumberSprite(e_PageSpriteType.Left);
        m_nGUIMonsterBook.UpdateMonsterBook(isScrollInit, m_CurrentPage, m_CurrentSortType);
        isScrollInit = true;
        PageCheck();
    }

    void PagerRightCallback()
    {
        isScrollInit = false;
        // The page stops at m_PageCount; with 4 pages, page 4 returns here.
        if ((m_CurrentPage + 1) > m_nGUIMonsterBook.m_PageCount) return;
        m_CurrentPage++;
        ChangePageNumberSprite(e_PageSpriteType.Left);
        m_nGUIMonsterBook.UpdateMonsterBook(isScrollInit, m_CurrentPage, m_CurrentSortType);
        isScrollInit = true;
        PageCheck();
    }

    /// <summary>
    /// With 3 pages, page 1 hides the left arrow, page 3 hides the right arrow, and page 2 shows
    /// both. Hiding also disables the collider so the arrow cannot be pressed.
    /// </summary>
    void PageCheck()
    {
        if (m_CurrentPage <= 1)
        {
            m_leftButtonSprite.enabled = false;
            m_leftButtonCollider.enabled = false;
        }
        else
        {
            m_leftButtonSprite.enabled = true;
            m_leftButtonCollider.enabled = true;
        }

        if (m_CurrentPage == m_nGUIMonsterBook.m_PageCount)
        {
            m_rightButtonSprite.enabled = false;
            m_rightButtonCollider.enabled = false;
        }
        else
        {
            
            m_rightButtonSprite.enabled = true;
            m_rightButtonCollider.enabled = true;
        }
    }

    void ChangeAttributeViewCallBack()
    {
        // Sorting is ignored unless the Top view is showing.
        if (m_SceneState != e_SceneState.Top) return;
        m_CurrentPage = 1;
        ChangePageNumberSprite(e_PageSpriteType.Left);
        // Sort type 5 wraps to 0, so six types cycle, and the page resets to 1 on every change.
        if ((m_CurrentSortType + 1) > 5)
        {
            m_CurrentSortType = 0;
        }
        else
        {
            m_CurrentSortType++;
        }
        isScrollInit = false;
        m_nGUIMonsterBook.UpdateMonsterBook(isScrollInit, m_CurrentPage, m_CurrentSortType);
        isScrollInit = true;
        // Sort type 3, for example, selects sprite "UI17511_03".
        m_SortButtonSprite.spriteName = string.Format("UI17511_{0}", m_CurrentSortType.ToString("D2"));
        // The total page count is redrawn after the sort refresh.
        ChangePageNumberSprite(e_PageSpriteType.Right);

        PageCheck();
    }
    #endregion

    void ChangePageNumberSprite(e_PageSpriteType _type)
    {
        switch (_type)
        {
            case e_PageSpriteType.Left:
                // D2 pads the number to two digits, so page 7 becomes "UI00012_07". The left
                // number is scaled to the sprite's outer size.
                m_PagerLeftNumber.spriteName = string.Format("UI00012_{0}", m_CurrentPage.ToString("D2"));
                m_PagerLeftNumber.transform.localScale = new Vector3(m_PagerLeftNumber.sprite.outer.width, m_PagerLeftNumber.sprite.outer.height, 1f);
                break;
            case e_PageSpriteType.Right:
                m_PagerRightNumber.spriteName = string.Format("UI00012_{0}", m_nGUIMonsterBook.m_PageCount.ToString("D2"));
                // The right number is scaled to the sprite's inner size, unlike the left number.
                m_PagerRightNumber.transform.localScale = new Vector3(m_PagerRightNumber.sprite.inner.width, m_PagerRightNumber.sprite.inner.height, 1f);
                break;
            default:
                break;
        }
    }

    void SceneLabelChange(string _labelName)
    {
        m_SceneLabel.spriteName = _labelName;
        // Scaling to the sprite's outer width and height shows the label at its atlas pixel size.
        m_SceneLabel.transform.localScale = new Vector3(m_SceneLabel.sprite.outer.width, m_SceneLabel.sprite.outer.height, 1f);
    }

    void OnDestroy()
    {
        // Serialized and cached references are dropped when the scene object is destroyed.
        m_ListManager = null;
        m_Library = null;
        m_bonusList = null;
        m_bonusDetail = null;
        m_PagerButton = null;
        
        m_LabelSlideAnim = null;
        m_SceneLabel = null;
        m_LibraryScrollBar = null;

        m_nGUIFormationBonus = null;
        m_nGUIBonusDetail = null;
        m_nGUIMonsterBook = null;

        m_PagerLeftNumber = null;
        m_PagerRightNumber = null;

        m_FormationBonusButton = null;
        m_SortButtonSprite = null;

        userData = null;
        socialHelper = null;
        scrollCamera = null;
    }
}
#endregion
