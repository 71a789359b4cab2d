/*
 * Holds the delegate transform, grid and list base references for a list and clears them when
 * destroyed.
 */
using UnityEngine;

public class NGUIItemListManager : MonoBehaviour {

    public Transform M_Delegate;        //! 座標登録＿親のボタンを指定できるようにトランスフォームを登録
    public Transform M_Grid;            //! グリッドへの参照先
    public GameObject M_ListBase;       //! ListBase

    /// <summary>
    /// 破棄
    /// </summary>
    void OnDestroy() {
        M_Delegate      = null;
        M_Grid          = null;
        M_ListBase      = null;
    }
}
