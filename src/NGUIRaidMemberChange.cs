/*
 * Fills four raid member slots from a list of friend data, and can hide the slot panel while
 * showing the member change button. When ProjectData.g_iOSPosition is set, Awake also loads a
 * formation background prefab and places it under m_Parent.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUIRaidMemberChange : MonoBehaviour {
    public List<NGUILocationBase>       m_StockMonsters;
    public GameObject                   m_Parent;
    public GameObject                   m_MemberChangeButton;

    public GameObject                   formationBG;
    void Awake(){
        if(ProjectData.g_iOSPosition){
            formationBG = Instantiate(Resources.Load("Prefab/Location/I_formationBG")) as GameObject;
            formationBG.transform.parent        = m_Parent.transform;
            formationBG.transform.localPosition = new Vector3(178,-17.5f,700);
            formationBG.transform.localScale    = Vector3.one;
        }
    }
    /// <summary>
    /// Always walks four slots, so m_StockMonsters needs at least four entries. Friends past the
    /// fourth are ignored. Slots with no friend are switched off; for example, two friends fill
    /// slots 0 and 1 and deactivate slots 2 and 3.
    /// </summary>
    public void m_SetFriendMonsters(List<SocialFriendData> _StockMonsters){
        for(int i = 0; i < 4; i++){
            if(_StockMonsters.Count > i)    m_StockMonsters[i].m_SetRaidParam(_StockMonsters[i],false);
            else                            m_StockMonsters[i].m_NoActive();
        }
    }
    public void m_SetMemberChangeDisable(){
        m_Parent.SetActiveRecursively(false);
        m_MemberChangeButton.SetActiveRecursively(true);
    }
}
