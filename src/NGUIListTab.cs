/*
 * Draws one formation category tab. m_UpdateTab picks the left or center background style and
 * unlocks the tab. For a real formation type it derives a zero-based index from the deck's
 * formation type id, which names the label sprite, and shows a count badge when matching active
 * formations exist. Selection moves the tab in z and changes depths. m_DisableTab locks the tab
 * with the mask and a disabled collider; m_BackTab resets depths only.
 */
using UnityEngine;

public class NGUIListTab : MonoBehaviour
{
    public UISprite m_Mask;           //! マスク画像
    public UISprite m_Font;           //! 文字
    public UISprite m_Num;            //! 表示数

    public UISprite m_Background;     //! バナー部分
    public BoxCollider m_Collider;    //! タブ処理用コライダー

    public void m_UpdateTab(bool _Select, bool _isLeft, e_formation_type _formation_type)
    {
        UserData userData = SingleObject<UserData>.instance;

        if (_isLeft)
        {
            NGUIHelper.g_SetLeftTabSprite(m_Background, _Select, false);
        }
        else
        {
            NGUIHelper.g_SetCenterTabSprite(m_Background, _Select, false);
        }

        // The collider is re-enabled only when a mask exists, so a tab without a mask keeps its
        // collider state.
        if (m_Mask != null)
        {
            m_Mask.gameObject.SetActiveRecursively(false);
            m_Collider.enabled = true;
        }

        if (_formation_type != e_formation_type.none)
        {
            float _nY = 35;

            // 数字を追加
            int iEnumIndex = userData.m_UseFormationStatus[(int)_formation_type, userData.M_UseDeck].m_Formation.type_id - 1;
            // カテゴリーと一致するフォーメーションがあるか
            if ( (_formation_type != e_formation_type.none) && userData.m_CheckActiveFormationSames(iEnumIndex) )
            {
                m_Num.gameObject.SetActiveRecursively(true);
                // The badge sprite number is 3 plus the active count: a count of 2 gives
                // "UI00075_00". The label then sits at y 47 instead of 35.
                m_Num.spriteName = "UI0007" + (3 + userData.m_GetActiveFormationNumbers(iEnumIndex, (int)_formation_type)).ToString() + "_00";
                _nY = 47;
                NGUIHelper.g_SetSpriteScale(m_Num, 1);
            }
            else
            {
                m_Num.gameObject.SetActiveRecursively(false);
            }

            // カテゴリー選択
            // 文字はenumで出したIndex順に並んでいる
            m_Font.spriteName = "UI0007" + iEnumIndex.ToString() + "_00";
            m_Font.transform.localPosition = new Vector3(0, _nY, -20);
            NGUIHelper.g_SetSpriteScale(m_Font, 1);
        }

        // 選択しているのかどうか
        Vector3 pos = this.transform.localPosition;
        // Selected tabs sit at z -160 and unselected ones at 160, with background and label depths
        // 0 and 2 or -4 and -3.
        pos.z = (_Select == true) ? -160 : 160;
        this.transform.localPosition = pos;


        m_Background.depth = (_Select == true) ? 0 : -4;
        m_Font.depth = (_Select == true) ? 2 : -3;

    }

    /// <summary>
    /// タブ操作をロック
    /// </summary>
    public void m_DisableTab()
    {
        m_Mask.gameObject.SetActiveRecursively(true);
        m_Collider.enabled = false;

        Vector3 pos = this.transform.localPosition;
        // A locked tab sits at z 100, between the selected and unselected depths.
        pos.z = 100;
        this.transform.localPosition = pos;

        m_Background.depth = -4;
        m_Mask.depth = -2;
        m_Font.depth = -3;

    }
    
    /// <summary>
    /// 通常のタブまで移行
    /// </summary>
    public void m_BackTab()
    {
        // Only depths are restored here; the mask stays active and the collider disabled until
        // m_UpdateTab runs.
        m_Background.depth = 0;
        m_Mask.depth = 2;
        m_Font.depth = 2;
    }

    void OnDestroy()
    {
        m_Mask           = null;
        m_Font           = null;
        m_Num            = null;
        m_Background     = null;
        m_Collider       = null;
    }
}
