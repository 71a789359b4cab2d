/*
 * Holds a list of child box items, cleared when the object is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUIListItemParent : MonoBehaviour {

    /// <summary>
    /// 子アイテム
    /// </summary>

    public List<NGUIBoxItemBase> m_ChildItem;

    void OnDestroy()
    {
        m_ChildItem.Clear();
    }
}
