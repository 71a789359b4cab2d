/*
 * Builds and fills the formation bonus library. Awake loads the bonus list from the master.
 * CreateListItem creates the parent prefabs and collects their child slots, in order, into
 * m_FormationList. SetAllData builds the slots on first use, decides for each entry whether to
 * show it and whether to show the reward mark, then starts the scroll bar. Slot index matches
 * entry index in formationList, and SetFormationData relies on that.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUILibraryBonusList : MonoBehaviour {

    public UIGrid m_Grid;
    public Transform m_contents;
    public UIDraggablePanel m_DraggablePanel;
    public NGUIScrollbar m_NguiScrollBar;

    /// <summary>
    /// Slots in the same order as formationList; surplus slots are destroyed rather than added.
    /// </summary>
    private List<NGUIBonusFormationImage> m_FormationList = new List<NGUIBonusFormationImage>();
    /// <summary>
    /// Set at the end of CreateListItem so that SetAllData builds the slots only once.
    /// </summary>
    private bool m_bCreate;
    private SystemPlayerPrefs Prefs;
    private List<MasterFormationBookBonusData.s_FormationBonus> formationList;

    void Awake()   
    {
        Prefs = SingleObject<SystemPlayerPrefs>.instance;

        MasterFormationBookBonusData master = new MasterFormationBookBonusData();
        formationList = master.m_GetFormationBonusLevel(0);
    }

    /// <summary>
    /// リストアイテムの生成
    /// </summary>
    public void CreateListItem()
    {
        Vector3 vParentPos = new Vector3(0,300,0);
        
        int nIndex = 0;

        // Runs Ceil(Count / 2.0) times: 5 entries give 3 parents. Any child slot past the last
        // entry is destroyed.
        for (int m_nCnt = 0; m_nCnt < Mathf.Ceil(formationList.Count / 2.0f); m_nCnt++)
        {
            GameObject asset = Instantiate(Resources.Load("Prefab/NGUI/common/LibraryBonusParent")) as GameObject;
            Transform trans = asset.transform;
            trans.parent = m_contents;
            trans.localPosition = vParentPos;
            trans.localScale = Vector3.one;
            asset.name = "LibraryBonus" + m_nCnt;
            NGUIHelper.g_SetUILayer(asset, E_LayerTags.cUIObjectLayer);

            NGUILibraryBonusParent nguiListItemParent = asset.GetComponent<NGUILibraryBonusParent>();
            if (nguiListItemParent)
            {
                foreach (NGUIBonusFormationImage item in nguiListItemParent.m_ChildFormation)
                {
                    if (nIndex < formationList.Count)
                    {
                        m_FormationList.Add(item);
                        // Each kept slot's object is renamed to its formation id.
                        item.name = formationList[nIndex].formation_id.ToString();
                        nIndex++;
                    }
                    else
                    {
                        Destroy(item.gameObject);
                    }
                }
            }

            // Each parent sits 181 units below the previous one, starting at y 300; the parent's
            // own UIPanel is then removed.
            vParentPos.y -= 181;   
            Destroy(asset.GetComponent<UIPanel>());         
        }
        // The grid is repositioned and the panel kept within bounds after all rows exist.
        m_Grid.repositionNow = true;
        m_DraggablePanel.RestrictWithinBounds(true);
        m_bCreate = true;
    }

    /// <summary>
    /// 所持状態の表示の切り替え
    /// </summary>
    /// <param name="_delegate"></param>
    public void SetAllData(GameObject _delegate)
    {
        if (m_bCreate == false)
        {
            CreateListItem();
        }

        // firstPower lets only the first unowned formation in a run of consecutive entries with
        // the same race stay visible. An owned entry or a change of race resets it. Example: same
        // race, owned, unowned, unowned gives shown, shown, hidden.
        bool firstPower = true;
        int getMonsterID = 0;
        for (int nIndex = 0; nIndex < formationList.Count; nIndex ++)
        {
            MasterFormationBookBonusData.s_FormationBonus bonusData = formationList[nIndex];
            ManagerFormationStatus formStatus = new ManagerFormationStatus(bonusData.formation_id);
            if (formStatus != null)
            {
                bool bDisp = true;
                bool m_Receip = false;

                if (getMonsterID != formStatus.m_Formation.monster_race_id)
                {//違うモンスターになったので初期化
                        firstPower = true;
                }
                getMonsterID = formStatus.m_Formation.monster_race_id;
                // 未所持ならば非表示
                if (!Prefs.m_LoadBookFormation(bonusData.formation_id))
                {
                    if (firstPower == true)
                    {
                        firstPower = false;
                    }
                    else
                    {
                        bDisp = false; 
                    }
                }
                else
                {
                    DebugManager.G_SetDebugLog(Prefs.m_LoadData("Bonus" + bonusData.formation_id).ToString());
                    // 報酬受け取り状態に応じてマーク表示
                    if (Prefs.m_LoadData("Bonus" + bonusData.formation_id) == string.Empty)
                    {
                        m_Receip = true;
                    }
                    else
                    {
                        m_Receip = false;
                    }
                    firstPower = true;
                }

                SetFormationData(_delegate, nIndex, formStatus, bDisp, m_Receip, bonusData);
               
            }
        }

        // The scroll bar is given this object's parent as its list manager.
        m_NguiScrollBar.ListManager = transform.parent;
        
        // The value passed to the scroll bar depends on ProjectData.g_iOSPosition.
        if(ProjectData.g_iOSPosition){
            StartCoroutine(m_NguiScrollBar.Initialize(612));
        }
        else {
            StartCoroutine(m_NguiScrollBar.Initialize(458));
        }
    }

    //フォーメーションリストアイテムにデータを設定
    public void SetFormationData(GameObject _delegate, int nIndex, ManagerFormationStatus formStatus,bool bDisp,bool m_Receip, MasterFormationBookBonusData.s_FormationBonus _BonusData)
    {
        // Indexes with no matching slot are ignored.
        if (m_FormationList.Count > nIndex)
        {
            if (bDisp)
            {
                // Visible entries hide the question object. The plate style and alpha follow
                // ownership, so a visible unowned entry appears in the unowned style.
                m_FormationList[nIndex].m_SetData(formStatus, false, 0);
                m_FormationList[nIndex].m_Question.SetActiveRecursively(false);
                m_FormationList[nIndex].m_ReceipMark.SetActiveRecursively(m_Receip);
                m_FormationList[nIndex].BonusData = _BonusData;
                m_FormationList[nIndex].m_SelectButton.target = _delegate;

                NGUIHelper.g_SetFormationBonusPlate(m_FormationList[nIndex].m_SelectButton.transform.FindChild("Board").GetComponent<UISprite>(), Prefs.m_LoadBookFormation(_BonusData.formation_id));
                NGUIHelper.g_SetSpriteAlpha(m_FormationList[nIndex].transform, Prefs.m_LoadBookFormation(_BonusData.formation_id));
                
            }
            else
            {
                // Hidden entries lose name, reward mark and layout and get the unowned plate.
                m_FormationList[nIndex].m_FormationName.gameObject.SetActiveRecursively(false);
                m_FormationList[nIndex].m_ReceipMark.SetActiveRecursively(false);
                m_FormationList[nIndex].m_FormationLayout.SetActiveRecursively(false);
                NGUIHelper.g_SetFormationBonusPlate(m_FormationList[nIndex].m_SelectButton.transform.FindChild("Board").GetComponent<UISprite>(), false);
            }
        }
    }

    void OnDestroy()
    {
        m_Grid = null;
        m_DraggablePanel = null;
        m_NguiScrollBar = null;
        // Both lists are emptied when the object is destroyed.
        m_FormationList.Clear();
        formationList.Clear();
    }
}
