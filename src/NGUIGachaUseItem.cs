/*
 * Shows the currency a gacha consumes beside its banner. SetParam enables the sprites and labels
 * under the point or ticket object, moves itself to a fixed x and z at the given y, and writes the
 * amount into num.
 */
using UnityEngine;

public class NGUIGachaUseItem : MonoBehaviour {

    // 使用アイテム
    public enum USEITEM {
        POINT = 0,  //! ポイント使用
        TICKET,     //! チケット使用
    }

    public USEITEM useItem;             //! 使用するアイテム
    public GameObject ticketObj;        //! チケットだけのオブジェクト
    public GameObject pointObj;   //! ポイントだけのオブジェクト
    public UILabel num;                 //! 数値

    /// <summary>
    /// 使用アイテム情報をセットする
    /// </summary>
    public void SetParam(USEITEM _useItem, int _value, float _yMax = 0)
    {
        useItem = _useItem;

        switch (useItem)
        {
            case USEITEM.POINT: 
                // Widgets are only enabled here, never disabled, so widgets turned on by an
                // earlier call with the other kind stay on.
                foreach (UISprite sprite in pointObj.GetComponentsInChildren<UISprite>()) { sprite.enabled = true; }
                foreach (UILabel label in pointObj.GetComponentsInChildren<UILabel>()) { label.enabled = true; }
                break;
            case USEITEM.TICKET:
                foreach (UISprite sprite in ticketObj.GetComponentsInChildren<UISprite>()) { sprite.enabled = true; }
                foreach (UILabel label in ticketObj.GetComponentsInChildren<UILabel>()) { label.enabled = true; }
                break;
        }

        // _yMax comes from the banner top computed by the list item, so the display follows the
        // banner's height.
        transform.localPosition = new Vector3(232, _yMax, -440);

        num.enabled = true;
        num.text = _value.ToString();
    }
}
