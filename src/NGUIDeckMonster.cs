/*
 * Hides each monster status entry whose monster data has an empty name. m_UpdateList does this
 * once on demand, and Update repeats it every frame. Entries hidden here are never shown again by
 * this class.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class NGUIDeckMonster : MonoBehaviour {
    public GameObject m_DisableObject = null;
    public List<NGUIDeckMonsterStatus> m_MonsterStatusList = null;
    public UILabel m_MaxCostFont = null;
    public UILabel m_UsedCostFont = null;

    /*-----------------------------------------------------------------------------------------------*/
    public void m_UpdateList() {
        foreach (NGUIDeckMonsterStatus _status in m_MonsterStatusList) {
            if (_status.m_CheckMonsterData() == false) {
                _status.gameObject.SetActiveRecursively(false);
            }
        }
    }

    void Update() {
        foreach(NGUIDeckMonsterStatus _status in m_MonsterStatusList){
            if (_status.m_CheckMonsterData() == false) {
                _status.gameObject.SetActiveRecursively(false);
            }
        }
    }

    void OnDestroy() {
        m_DisableObject = null;
        ClearResource.g_CheckDestroyObject(m_MonsterStatusList);
        m_MaxCostFont = null;
        m_UsedCostFont = null;
    }

    /*-----------------------------------------------------------------------------------------------*/
}
