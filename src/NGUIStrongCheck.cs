/*
 * Drives the strengthen screen. One target monster's stats go to two status panels, and a row of
 * material slots is filled from managerStatusList. A frame marker sits over the slot at
 * SetMaterial, and a label shows the experience the materials would give. Initialize must run
 * first, because it caches sceneManager, which m_GetExp reads, and it empties the slots and the
 * list. m_SetTargetMonster sets TargetUserMonsterId, which GetExpPoint needs. The parameterless
 * m_SetMaterialMonster rebuilds every slot from the list, while the overload appends one monster
 * at MaterialCount.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUIStrongCheck : MonoBehaviour
{
    public NGUIMonsterInfoStatus MonsterInfoStatus;
    public NGUIMonsterListStatus MonsterListStatus;
    public NGUIStrongButton StrongButton;

    public List<NGUIStrongMaterial> strong_monsters;
    public UILabel GetExp;
    public int SetMaterial;
    public int MaterialCount { get; private set; }

    public List<ManagerStatusProxy> managerStatusList;
    public Transform m_frameAndArrow;

    public int TargetUserMonsterId;
    SceneManager sceneManager;


    /// <summary>
    /// Refreshes the label from GetExpPoint; during the tutorial the label is left untouched.
    /// </summary>
    public void m_GetExp()
    {
        if (sceneManager.m_TutorialFlag == false && GetExp != null)
        {
            GetExp.text = GetExpPoint().ToString();
        }
    }

    /// <summary>
    /// Sums the build-up experience of each non-null material, telling m_GetBuildupExp whether that
    /// material shares the target's type_id. With no target selected (id below 1) the total is 0
    /// and no lookup happens.
    /// </summary>
    public int GetExpPoint()
    {
        int addExp = 0;

        if (TargetUserMonsterId < 1)
            return 0;

        ManagerStatusProxy targetMonster = new ManagerStatusProxy(SingleObject<UserData>.instance.M_GetMonsterStatusForUserMonsterId(TargetUserMonsterId), true);
        int targetMonsterTypeID = targetMonster.data.type_id;

        foreach (ManagerStatusProxy ms in managerStatusList)
        {
            if (ms != null)
            {
                bool isSame = ms.data.type_id == targetMonsterTypeID;
                addExp += ms.m_GetBuildupExp(isSame);
            }
        }

        return addExp;
    }

    public void Initialize()
    {
        managerStatusList.Clear();
        m_ResetTargetMonster();
        SetMaterial = 0;
        MaterialCount = 0;
        // m_GetExp reads this cached reference, so Initialize has to run before it.
        sceneManager = SingleObject<SceneManager>.instance;
        if (!SingleObject<SceneManager>.instance.m_TutorialFlag)
        {
            // Outside the tutorial the frame starts over the first slot, since SetMaterial was
            // just reset to 0; it keeps its own y and z and takes only the slot's x.
            m_frameAndArrow.localPosition = new Vector3(strong_monsters[SetMaterial].transform.localPosition.x, m_frameAndArrow.localPosition.y, m_frameAndArrow.localPosition.z);
        }
    }

    public void m_ResetTargetMonster()
    {
        foreach (NGUIStrongMaterial strong in strong_monsters)
        {
            // Each slot gets a new default proxy and the material list is emptied too, so nothing
            // from a previous selection remains.
            strong.m_SetMonster(new ManagerStatusProxy());
        }
        managerStatusList.Clear();
    }

    public void m_SetTargetMonster(ManagerStatus _ms)
    {
        m_SetTargetMonster(_ms.status);
    }

    public void m_SetTargetMonster(ManagerStatusProxy _ms)
    {
        UserData userData = SingleObject<UserData>.instance;
        SceneManager sceneManager = SingleObject<SceneManager>.instance;

        ManagerStatusProxy _target = new ManagerStatusProxy();

        // In the tutorial the passed monster is ignored. The target id is the first id returned by
        // m_CreateTutorialMonsterIDs for the SceneTutorial's monsterTypeID, and its master data is
        // loaded into a new proxy.
        if (sceneManager.m_TutorialFlag)
        {
            SceneTutorial tutorial = sceneManager.GetComponentInChildren<SceneTutorial>();

            TargetUserMonsterId = SingleObject<UserData>.instance.m_CreateTutorialMonsterIDs(tutorial.monsterTypeID,false)[0];
			_target.m_SetMasterData(TargetUserMonsterId, false);
        }
        else
        {
            TargetUserMonsterId = _ms.user_monster_id;
            _target = SingleObject<UserData>.instance.M_GetMonsterStatusForUserMonsterId(TargetUserMonsterId);
        }

        DebugManager.G_SetDebugLog("Status : " + _target.monster_exp);
        // Both status panels receive the same proxy, so they show the same target.
        MonsterInfoStatus.m_SetParam(_target);
        MonsterListStatus.m_SetParam(_target);
    }

    /// <summary>
    /// Rebuilds the whole row from managerStatusList: it clears every icon, repositions the frame,
    /// then refills the slots.
    /// </summary>
    public void m_SetMaterialMonster()
    {
        //モンスターアイコンのクリア
        foreach (NGUIStrongMaterial strong in strong_monsters)
        {
            strong.m_ClearIcon();
        }

        //マテリアル枠の設定
        if (SetMaterial < strong_monsters.Count)
        {
            // When SetMaterial is past the last slot the frame is hidden instead, so it never
            // points beyond the row.
            m_frameAndArrow.gameObject.SetActiveRecursively (true);
            m_frameAndArrow.localPosition = new Vector3(strong_monsters[SetMaterial].transform.localPosition.x, m_frameAndArrow.localPosition.y, m_frameAndArrow.localPosition.z);
        }
        else
        {
            m_frameAndArrow.gameObject.SetActiveRecursively (false);
        }

        // Slots are filled in list order, and MaterialCount ends as the smaller of the list size
        // and the slot count. With 3 materials and 5 slots, slots 0 to 2 show monsters, slots 3
        // and 4 get empty proxies, and MaterialCount is 3.
        MaterialCount = 0;
        for (int i = 0; i < strong_monsters.Count; i++)
        {
            if (strong_monsters == null)
                continue;
            if (i < managerStatusList.Count)
            {
                strong_monsters[i].m_SetMonster(new ManagerStatusProxy(managerStatusList[i], true));

                MaterialCount++;
            }
            else
            {
                strong_monsters[i].m_SetMonster(new ManagerStatusProxy());
            }
        }
    }

    /// <summary>
    /// Puts one material into the slot at MaterialCount and returns its user_monster_id, or 0 once
    /// five are set. It neither clears icons nor adds to managerStatusList, so a later
    /// parameterless m_SetMaterialMonster rebuilds from the list alone.
    /// </summary>
    public int m_SetMaterialMonster(ManagerStatus _ms)
    {
        //マテリアル枠の設定
        if (SetMaterial < strong_monsters.Count)
        {
            m_frameAndArrow.gameObject.SetActiveRecursively (true);
            m_frameAndArrow.localPosition = new Vector3(strong_monsters[SetMaterial].transform.localPosition.x, m_frameAndArrow.localPosition.y, m_frameAndArrow.localPosition.z);
        }
        else
        {
            m_frameAndArrow.gameObject.SetActiveRecursively (false);
        }

        for (int i = 0; i < strong_monsters.Count; i++)
        {
            // Only the slot at MaterialCount is first given the material's status, then it
            // gets its own proxy.
            if (i == MaterialCount)
                strong_monsters[i].m_SetMonster(_ms.status);
        }

        // MaterialCount from 0 to 4 accepts the monster and then increments; at 5 the method
        // returns 0 and MaterialCount stays 5.
        if (MaterialCount < 5)
        {
            strong_monsters[MaterialCount].m_SetMonster(new ManagerStatusProxy(_ms.status,true));
            MaterialCount++;

            return _ms.status.user_monster_id;
        }
        return 0;
    }

    void OnDisable()
    {
        // Disabling the screen resets the experience label to "0", whatever it showed.
        GetExp.text = "0";
    }

    void OnDestory()
    {
        MonsterInfoStatus = null;
        MonsterListStatus = null;
        StrongButton = null;
        strong_monsters.Clear();
        GetExp = null;
        managerStatusList.Clear();
        m_frameAndArrow = null;
    }
}
