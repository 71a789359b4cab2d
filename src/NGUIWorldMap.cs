/*
 * Lays out one land of the quest world map. Initialize creates the area buttons and a name label
 * once, then loads the land's area list by land type. It places the land by its index along x and
 * depth, binds buttons to areas, and passes the SceneQuest object and this one to
 * NGUIHelper.g_SetButtonDelegate. m_CheckChallengeQuest builds the playable quest list for an area
 * from the player's progress history. ReInitialize returns camera size, position, colors and flags
 * to the unzoomed state. m_SelectQuest and m_BackSelectQuest only set the zoom flags, buttonIndex
 * and targetPosition.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NGUIWorldMap : MonoBehaviour
{
    private const float WorldDepth = -10.0f;

    private const int FirstMove = 0;
    private const int SecondMove = 1;
    public const int MoveFlgMax = 2;

	public UILabel WorldName;
	public UISprite WorldLabel;

    public int LandIndex = -1;
    public string LandName = string.Empty;

    private Camera cam;
    public float firstStrength;
    public float secondStrength;
    public float backStrength;
    public float backMultiply;
    public float stopCamSize;
    public float multiply;
    public MasterQuestData.s_Land m_LandData;
    public List<MasterQuestData.s_Area> m_AreaDataList;
    public List<NGUIQuestButton> m_QuestButton;
    private bool FirstFlag;
    private bool SecondFlag;
    private bool area_select;
    private bool backFlg;
    private bool zoomFlg;

    public Vector3 targetPosition = new Vector3(1.0f,0.0f,0.0f);
    public Vector3 MainLandPosition;
    public float mThreshold;

    private int buttonIndex;

    private SocialHelper socialHelper;
    private InputDevice inputDevice;
    private SystemPlayerPrefs systemPlayerPrefs;

    public List<Vector3> QuestAreaPosition;

    void Awake()
    {
        inputDevice = SingleObject<InputDevice>.instance;
        socialHelper = SingleObject<SocialHelper>.instance;
        systemPlayerPrefs = SingleObject<SystemPlayerPrefs>.instance;
    }

    /// <summary>
    /// The body runs only while no buttons exist, so calling Initialize again reuses the buttons
    /// and label made the first time. It makes as many buttons as the land's area count.
    /// </summary>
    void m_CreateAreaButton(int _land_id)
    {
        //エリアボタンが存在しているかどうか
        if (m_QuestButton.Count > 0) return;

        int areaCount = new MasterQuestData().m_GetLandAreaCount(_land_id);

        for (int i = 0; i < areaCount; i++)
        {
            GameObject buttoon = (GameObject)Instantiate(Resources.Load("Data/quest_button"));
            buttoon.name = "QuestArea";
            buttoon.transform.localPosition = Vector3.zero;
            buttoon.transform.parent = transform;
            buttoon.transform.localScale = NGUIHelper.g_Scale1;
            m_QuestButton.Add(buttoon.GetComponent<NGUIQuestButton>());
        }

		GameObject land_label = (GameObject)Instantiate(Resources.Load ("Data/land_label"));
		land_label.name = "land_label";
		land_label.transform.parent = transform;

		// The label prefab's first UILabel and first UISprite become WorldName and WorldLabel.
		WorldName = land_label.GetComponentInChildren<UILabel>();
		WorldLabel = land_label.GetComponentInChildren<UISprite>();

		land_label.transform.localScale = NGUIHelper.g_Scale1;
    }

    public void Initialize(SceneQuest _sceneQuest, Camera _camera, MasterQuestData.s_Land _land, int _index)
    {
        MasterQuestData quest = new MasterQuestData();
        int areaCount = quest.m_GetLandAreaCount(_land.id);
        // LandIndex is one-based. With _index 2 the land sits at x 1280 and z -30, so each later
        // land lies further right and at a more negative depth.
        LandIndex = (_index + 1);

        cam = _camera;
        m_LandData = _land;
        FirstFlag = false;
        SecondFlag = false;
        area_select = false;

        m_CreateAreaButton(_land.id);

        switch (m_LandData.type)
        {
            case e_LandType.Normal: m_AreaDataList = quest.m_GetAreaList(m_LandData.id); break;
            case e_LandType.Special: m_AreaDataList = quest.m_GetSpecialAreaList(); break;
            case e_LandType.Event: m_AreaDataList = quest.m_GetEventAreaList(m_LandData.id); break;
        }

        Vector3 position = transform.localPosition;
        transform.localPosition = new Vector3(640.0f * (LandIndex - 1), position.y, WorldDepth * LandIndex);
        MainLandPosition = transform.localPosition;

        cam.orthographicSize = 1.0f;

        // ReInitialize repeats the placement with y set to 99 on iOS or 0 otherwise, so the y kept
        // above does not survive.
        ReInitialize();

        transform.localScale = NGUIHelper.g_Scale1;

        if (WorldName != null)
        {
            WorldName.text = m_LandData.name;
        }

        m_CheckQuestAreaLabel();
        switch (m_LandData.type)
        {
            // Normal lands bind one button per area entry. Event and Special lands walk all
            // created buttons and hide those beyond the area list; for example, 6 buttons and 4
            // event areas leave buttons 4 and 5 hidden.
            case e_LandType.Normal:
                {
                    for (int i = 0; i < m_AreaDataList.Count; i++)
                        m_QuestButton[i].m_Initialize(m_LandData.id, m_AreaDataList[i]);
                }
                break;
            case e_LandType.Event:
                {
                    for (int i = 0; i < areaCount; i++)
                    {
                        if (i < m_AreaDataList.Count)
                        {
                            m_QuestButton[i].m_Initialize(m_LandData.id, m_AreaDataList[i]);
                        }
                        else
                        {
                            m_QuestButton[i].gameObject.SetActiveRecursively(false);
                        }
                    }
                    break;
                }
            case e_LandType.Special:
                {
                    for (int i = 0; i < areaCount; i++)
                    {
                        if (i < m_AreaDataList.Count)
                        {
                            m_QuestButton[i].m_Initialize(m_LandData.id, m_AreaDataList[i]);
                        }
                        else
                        {
                            m_QuestButton[i].gameObject.SetActiveRecursively(false);
                        }
                    }
                    break;
                }
        }

        NGUIHelper.g_SetButtonDelegate(_sceneQuest.gameObject, gameObject, true);

        // Keeps multiply nonzero after Initialize when the inspector leaves it at 0.
        if(multiply == 0.0f)
        {
            multiply = 0.001f;
        }
    }

    /// <summary>
    /// Special areas list every quest directly. For Normal and Event areas, quests are walked in
    /// order: the first is always listed, and a later one is listed when its id equals the
    /// next_quest_id or next_quest_sub_id of the latest cleared quest before it. A history value of
    /// 1 counts as cleared, and other values keep the previous ids. A quest with no history entry
    /// ends the walk after it is checked.
    /// </summary>
    public void m_CheckChallengeQuest(SceneQuest _sceneQuest, NGUIQuestListBase _nGUIQuestListBase, int _areaId)
    {
        MasterQuestData quest = new MasterQuestData();
        List<MasterQuestData.s_Quest> m_QuestList = null;
        List<MasterQuestData.s_Quest> m_CheckList = new List<MasterQuestData.s_Quest>();

        switch (_sceneQuest.m_LandType)
        {
            case e_LandType.Normal:
            case e_LandType.Event:
                {
                    m_QuestList = quest.m_GetQuestList(_areaId);
                }
                break;
            case e_LandType.Special:
                {
                    m_QuestList = quest.m_GetSpecialQuestList(_areaId);
                    _nGUIQuestListBase.m_SetListItem(_sceneQuest.gameObject, m_QuestList);
                    return;
                }
        }

        int checkQuestId = 0;
        int checkQuestSubId = 0;
        for (int i = 0; i < m_QuestList.Count; i++)
        {
            MasterQuestData.s_Quest questData = m_QuestList[i];
            //トップのクエストだった場合は無条件で追加する
            if (i == 0)
            {
                m_CheckList.Add(questData);
            }
            else
            {
                //該当クエストにチェックがあった場合は追加する
                if (questData.id == checkQuestId)
                    m_CheckList.Add(questData);
            }
            //最終クエストのサブIDだった場合は遊べるのでリストに追加する
            if (questData.id == checkQuestSubId)
                m_CheckList.Add(questData);

            //クエストの達成情報が存在するかどうかを見る
            if (socialHelper.m_ProgressHistory.ContainsKey(questData.id))
            {
                //存在する場合は、クリアしているかどうかを見る
                if (socialHelper.m_ProgressHistory[questData.id] == 1)
                {
                    //クリアしてたら、次のクエストをチェックしていく

                    checkQuestId = questData.next_quest_id;
                    checkQuestSubId = questData.next_quest_sub_id;
                }
            }
            else
            {
                // Take quests A (next B), B and C, where A is cleared and B is absent from
                // history. A is listed, and B is listed as A's next quest. The walk then stops at
                // B, so C is never checked.
                break;
            }
        }
        _nGUIQuestListBase.m_SetListItem(_sceneQuest.gameObject,m_CheckList);
    }

    public void ReInitialize()
    {
        // Resets the zoom: camera size 1, mThreshold 0 and targetPosition zero. All five flags are
        // cleared below, so m_SelectQuest can zoom again.
        cam.orthographicSize = 1.0f;
        mThreshold = 0.0f;

        Vector3 position = transform.localPosition;
        position.y = ProjectData.g_iOSPosition == true ? 99.0f : 0.0f;

        transform.localPosition = new Vector3(640.0f * (LandIndex - 1), position.y, WorldDepth * LandIndex);
        MainLandPosition = transform.localPosition;

        targetPosition = new Vector3(0.0f, 0.0f, 0.0f);

        for (int i = 0; i < m_QuestButton.Count; i++)
        {
            // Inactive buttons, such as those hidden for short event lists, are skipped.
            if (!m_QuestButton[i].gameObject.active)
                continue;

            // The button at buttonIndex keeps its color. WorldName and WorldLabel are recolored
            // only inside this loop, so with no buttons they are never touched; this matches
            // m_CheckQuestAreaLabel, which destroys them only when there are no buttons.
            if (i != buttonIndex)
            {
                UISprite uiSprite = m_QuestButton[i].GetComponentInChildren<UISprite>();
                UILabel uiLabel = m_QuestButton[i].GetComponentInChildren<UILabel>();

                WorldName.color = Color.white;
                WorldLabel.color = Color.white;
                uiLabel.color = Color.white;
                uiSprite.color = Color.white;
            }
        }

        FirstFlag = false;
        SecondFlag = false;
        area_select = false;
        backFlg = false;
        zoomFlg = false;
    }

    /// <summary>
    /// Starts a zoom only once until ReInitialize clears zoomFlg. A negative index falls back to
    /// parsing the name of SceneManager.g_ActiveButton as an integer, so that object's name must be
    /// a number. The zoom target is z -50.
    /// </summary>
    public void m_SelectQuest(int nIndex = -1)
    {
        FirstFlag = true;
        
        if (!zoomFlg)
        {
            buttonIndex = nIndex;

            if (buttonIndex < 0)
                buttonIndex = Int32.Parse(SceneManager.g_ActiveButton.name);

            targetPosition.z = -50.0f;
            FirstFlag = true;
            zoomFlg = true;
        }
    }

    public void m_CheckQuestAreaLabel()
    {
        // A land without area buttons loses its name label and sprite; the references are nulled
        // so later checks see them as missing.
        if (m_QuestButton.Count < 1)
        {
			if (WorldName && WorldLabel)
			{
				Destroy(WorldName.gameObject);
				Destroy(WorldLabel.gameObject);
				WorldName = null;
				WorldLabel = null;
			}
        }
    }

    public void m_BackSelectQuest()
    {
        // Backing out needs a nonzero mThreshold and neither move flag set; it then raises backFlg
        // and aims targetPosition back at zero.
        if (mThreshold != 0.0f && FirstFlag == false && SecondFlag == false)
        {
            backFlg = true;
            targetPosition = new Vector3(0.0f, 0.0f, 0.0f);
        }
    }

}
