/*
 * Holds the controls of one deck card: three formation tabs, reset and status buttons with their
 * masks, and the team number sprite. Callers pick a formation to set which tab is active, turn on
 * masks to block input, and show or hide the team panels.
 */
using UnityEngine;

public class NGUIDeckItemBase : MonoBehaviour {
    public Transform m_myTransform = null;
    public NGUITeamFormation TeamFormation = null;
    public NGUITeamManager TeamManager = null;
    public Transform ResetButton = null;
    public Transform ResetButtonMask = null;
    public Transform StatusButton = null;
    public Transform StatusButtonMask = null;
    public NGUIListTab NormalButton = null;
    public NGUIListTab AttackButton = null;
    public NGUIListTab DefenseButton = null;
    public NGUIListBase nguiListBase = null;
    public UISprite TeamNumder = null;
    public bool m_UpdateDeck = false;

    void Awake() {
        m_myTransform = transform;
    }

    public void m_SetTeamNumber(int _TeamNumder) {
        NGUIHelper.g_SetLocationNumScale(TeamNumder, _TeamNumder);
    }

    /// <summary>
    /// The tab for the chosen formation gets true as its first argument; the normal tab always
    /// passes true as its second argument. An unknown value changes no tab.
    /// </summary>
    public void m_SetTeamTabDepth(e_formation_type _formation_type) {
        switch (_formation_type) {
            case e_formation_type.normal:

                NormalButton.m_UpdateTab(true, true, e_formation_type.normal);
                AttackButton.m_UpdateTab(false, false, e_formation_type.attack);
                DefenseButton.m_UpdateTab(false, false, e_formation_type.defense);
                break;

            case e_formation_type.attack:

                NormalButton.m_UpdateTab(false, true, e_formation_type.normal);
                AttackButton.m_UpdateTab(true, false, e_formation_type.attack);
                DefenseButton.m_UpdateTab(false, false, e_formation_type.defense);
                break;
            case e_formation_type.defense:
                NormalButton.m_UpdateTab(false, true, e_formation_type.normal);
                AttackButton.m_UpdateTab(false, false, e_formation_type.attack);
                DefenseButton.m_UpdateTab(true, false, e_formation_type.defense);
                break;
        }
    }

    /// <summary>
    /// While the tabs are masked, each tab is also disabled. The reset and status masks are toggled
    /// on their own.
    /// </summary>
    public void m_ActiveTeamTabMask(bool _TabButton, bool _ResetButton, bool _StatusButton) {
        NormalButton.m_Mask.enabled = _TabButton;
        AttackButton.m_Mask.enabled = _TabButton;
        DefenseButton.m_Mask.enabled = _TabButton;

        if (_TabButton == true) {
            NormalButton.m_DisableTab();
            AttackButton.m_DisableTab();
            DefenseButton.m_DisableTab();
        }

        ResetButtonMask.gameObject.SetActiveRecursively(_ResetButton);
        StatusButtonMask.gameObject.SetActiveRecursively(_StatusButton);
    }

    /// <summary>
    /// Shows or hides the team manager and formation objects.
    /// </summary>
    public void m_ActiveTeamObject(bool _TeamFormation, bool _TeamManager, bool _TeamStatus) {
        TeamManager.gameObject.SetActiveRecursively(_TeamManager);
        TeamFormation.gameObject.SetActiveRecursively(_TeamFormation);
    }

    /// <summary>
    /// Drops the inspector references when the card is destroyed.
    /// </summary>
    void OnDestroy() {
        m_myTransform = null;
        TeamFormation = null;
        TeamManager = null;
        ResetButton = null;
        ResetButtonMask = null;
        StatusButton = null;
        StatusButtonMask = null;
        NormalButton = null;
        AttackButton = null;
        DefenseButton = null;
        TeamNumder = null;
    }
}
