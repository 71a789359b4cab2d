/*
 * Prepares a scrollable list for a caller. m_SetDelegateObject activates the list, sets the clip
 * area and the grid's y offset, and points every UIButtonMessage under the grid at the caller's
 * object and callback. It also points the remove button at that object, resets this object's
 * position and scale, fills gaps through the draggable panel, and optionally attaches a vertical
 * scroll bar.
 */
using UnityEngine;

public class NGUIListManager : MonoBehaviour {

    public Transform M_Delegate;        //! 座標登録＿親のボタンを指定できるようにトランスフォームを登録
    public Transform M_Grid;            //! グリッドへの参照先
    public UIButtonMessage m_RemoveButton; //! 削除ボタン
    public Transform m_MaskButton;      //! マスクボタン
    public UIDraggablePanel draggablePanel;
	
    void Awake()
    {
        // Falls back to a UIDraggablePanel on this same object, which PosYChange needs.
        if (draggablePanel == null)
        {
            draggablePanel = this.transform.GetComponent<UIDraggablePanel>();
        }
    }

    /// <summary>
    /// 要素セット
    /// </summary>
    public void m_SetDelegateObject(GameObject _DelegateObject, string _CallBack, Vector4 _Clipping, float _GridHeight, NGUIScrollListBar _ScrollListBar = null)
    {
        this.gameObject.SetActiveRecursively(true);

        // クリッピングエリア作成
        GetComponent<UIPanel>().clipRange = _Clipping;

        // height分をオプション設定
        Vector3 height = Vector3.zero;
        height.y = _GridHeight;
        height.z = -500;
        // The grid's y is the given height and its z is fixed at -500.
        M_Grid.localPosition = height;

        // 削除ボタンが外部変数の取得
        if(m_RemoveButton == null){
            // Missing references are looked up by child name; if the child is absent, the
            // GetComponent call throws.
            m_RemoveButton = transform.Find("RemoveButton").GetComponent<UIButtonMessage>();
        }
        if(m_MaskButton == null){
            m_MaskButton = transform.Find("MaskButton");
        }

        // コールバックの初期化
        foreach (UIButtonMessage item in M_Grid.GetComponentsInChildren<UIButtonMessage>())
        {
            item.target = _DelegateObject;
            item.functionName = _CallBack;
        }

        // The remove button gets the target only and keeps its own function name.
        m_RemoveButton.target = _DelegateObject;
        transform.localPosition = new Vector3(0,0,0);
        transform.localScale = new Vector3(1,1,1);

        // Calls FillGap on the panel resolved in Awake, after the position reset above.
        PosYChange();

        if (_ScrollListBar != null)
        {
            // Reads the UIDraggablePanel with GetComponent here rather than using the
            // draggablePanel field.
            GetComponent<UIDraggablePanel>().verticalScrollBar = _ScrollListBar.M_uIScrollBar;
        }
    }

    public void PosYChange()
    {
    draggablePanel.FillGap();
    }

    /// <summary>
    /// 破棄
    /// </summary>
    void OnDestroy()
    {
        M_Delegate = null;
        M_Grid = null;
        m_RemoveButton = null;
        m_MaskButton = null;
    }
}
