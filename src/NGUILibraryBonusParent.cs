/*
 * Holds the child formation slots that the bonus list reads in order when building rows; the list
 * is cleared on destroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUILibraryBonusParent : MonoBehaviour {
    /// <summary>
    /// 子のボーナスフォーメーション
    /// </summary>
    public List<NGUIBonusFormationImage> m_ChildFormation;

    void OnDestroy()
    {
        m_ChildFormation.Clear();
    }
}
