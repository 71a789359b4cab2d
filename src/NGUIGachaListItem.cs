/*
 * Builds one banner entry of the gacha list. The list manager creates or reuses this component and
 * calls m_SetGachaParam with a running height. That method loads every master entry that shares
 * the banner's sprite name and configures one button per sprite slot through m_SetButtonSprite.
 * m_CreateGachaButton then places the banner, creating it only on the first setup, sets the item's
 * y below the given height, stretches the background and places the use-item display. The returned
 * y is fed back by the manager as the next item's starting height, so items stack downward in call
 * order.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUIGachaListItem : MonoBehaviour
{
    public Transform m_BannerParent;        //! 表示先になるGOの親（バナー）
    public Transform m_ButtonParent;        //! 表示先になるGOの親（バナー）
    public UISprite m_Background;           //! 背景
    public UISprite[] m_GachaSprite;        //! ボタン
    public BoxCollider[] m_GachaButtonColliders; //! ボタンのコライダー

    public UISprite m_GachaBannerSprite;    //! ガチャのバナー
    
    public MasterGachaData.s_Gacha m_GachaData;     //! 自身のガチャデータ
    /// <summary>
    /// Rebuilt by m_SetGachaParam and filled by m_SetButtonSprite, keyed by on-screen position;
    /// with two entries only Left and Right are present.
    /// </summary>
    public Dictionary<e_ButtonPosition, MasterGachaData.s_Gacha> m_ButtonDataContainer;   //! ボタンデータ格納用

    public NGUIGachaUseItem useItem;   //!

    /// <summary>
    /// Set in m_CreateGachaButton to the top of this item's widget bounds minus 63, then used as
    /// the y of the use-item display.
    /// </summary>
    private float bannerTop;                   //! バナーの先端

    private UserData userData;
    private SceneManager sceneManager;
    private SocialHelper socialHelper;

    /// <summary>
    /// 初期化処理
    /// </summary>
    void Awake()
    {
        userData = SingleObject<UserData>.instance;
        sceneManager = SingleObject<SceneManager>.instance;
        socialHelper = SingleObject<SocialHelper>.instance;
    }

    /// <summary>
    /// ガチャ情報をセット
    /// パラメータをセットを行い、セットが終わったら高さを返す
    /// </summary>
    public float m_SetGachaParam(
        NGUIGachaListManager _manager,
        SceneGacha _sceneGacha,
        GameObject _GachaBannerAsset,
        MasterGachaData.s_Gacha _data,
        float _SetHeight
        )
    {
        m_GachaData = _data;
        // A fresh dictionary on every call, so entries from an earlier setup with a different
        // button count do not linger.
        m_ButtonDataContainer = new Dictionary<e_ButtonPosition, MasterGachaData.s_Gacha>();

        // マスター読み込み
        MasterGachaData master = new MasterGachaData();
        // スプライトネームで、同じバナーの情報を全部取ってくる
        List<MasterGachaData.s_Gacha> buttonData = master.GetListForBanner(m_GachaData.sprite_name);

        // 表示先に基本情報をセットしていく
        for (int i = 0; i < m_GachaSprite.Length; i++)
        {
            // Index i selects both the sprite and the collider at the same index; slots beyond the
            // entry count are hidden inside m_SetButtonSprite.
            m_SetButtonSprite(_sceneGacha,m_GachaSprite[i], buttonData, i);
        }

        // The value returned is this item's local y, which the caller keeps as the next height.
        return m_CreateGachaButton(_GachaBannerAsset, m_GachaData, _manager.m_GachaListDic.Count, _SetHeight);
    }

    /// <summary>
    /// ボタンの見た目を動的に修正する
    /// </summary>
    private void m_SetButtonSprite(SceneGacha _sceneGacha, UISprite _ButtonSprite, List<MasterGachaData.s_Gacha> _buttonData,int _index)
    {
        if (_ButtonSprite == null)
        {
            return;
        }
        // データ数を超えるボタンは非表示にする
        if (_buttonData.Count - 1 < _index)
        {
            // Example: two entries and three sprite slots; for index 2, Count - 1 = 1 < 2, so the
            // third slot is hidden.
            _ButtonSprite.gameObject.SetActiveRecursively(false);
            return;
            
        }
        // インデックスの情報を使用する
        MasterGachaData.s_Gacha data = _buttonData[_index];

        // スプライト変更
        _ButtonSprite.spriteName = m_GetButtonSpriteName(data);
        NGUIHelper.g_SetSpriteScale(_ButtonSprite, 1);

        // Two entries split into Left and Right, three into Left, Center and Right. A single
        // entry maps to Center.
        e_ButtonPosition buttonPos = e_ButtonPosition.Center;
        // Counts above three also fall to Center, so each such entry writes the same key in
        // m_ButtonDataContainer.
        switch(_buttonData.Count)
        {
            case 2:     
                buttonPos = (_index == 0) ? e_ButtonPosition.Left : e_ButtonPosition.Right;
                break;
            case 3:
                buttonPos = (_index == 0) ? e_ButtonPosition.Left : (_index == 1) ? e_ButtonPosition.Center : e_ButtonPosition.Right;
                break;
            default:    
                break;
        }

        // ボタンごとの座標調整
        Transform trans = _ButtonSprite.transform.parent;
        // The sprite's parent is moved, not the sprite, using the position table keyed by button
        // position.
        trans.localPosition = GachaTypePosition.GachaSpritePos[buttonPos];

        // 格納
        m_ButtonDataContainer[buttonPos] = data;

        // ボタンのコンポーネント情報更新
        UIButtonMessage button = m_GachaSprite[_index].transform.parent.GetComponent<UIButtonMessage>();
        // Each position sends a different message name to the gacha scene object, so the receiver
        // can tell which button was pressed.
        button.target = _sceneGacha.gameObject;
        switch (buttonPos)
        {
            case e_ButtonPosition.Left:   button.functionName = "ShowDetailLeft";   break;
            case e_ButtonPosition.Right:  button.functionName = "ShowDetailRight";       break;
            default:                            button.functionName = "ShowDetailCenter";        break;
        }
        // タッチを許可する
        m_GachaButtonColliders[_index].enabled = true;

        // In the tutorial only the Tutorial-type entry stays touchable, and that entry also gets
        // the guide arrow.
        if (sceneManager.m_TutorialFlag) 
        {
            if (data.gacha_type != e_GachaType.Tutorial) {
                m_GachaButtonColliders[_index].enabled = false;
            } else {
                TutorialGacha();
            }
        }

        // Runs on each button call; after the first removal GetComponent finds nothing and the
        // step is skipped.
        if (GetComponent<UIPanel>()) {
            Object.Destroy(GetComponent<UIPanel>());
        }
    }

    /// <summary>
    /// ガチャボタンを作成、座標調整
    /// </summary>
    private float m_CreateGachaButton(GameObject _GachaBannerAsset, MasterGachaData.s_Gacha _data, int _Count, float _SetHeight)
    {
        // m_ButtonParent is null only on this item's first setup and is set to this transform
        // below. A later refresh, where the manager passes a null asset, skips instantiation and
        // reuses m_GachaBannerSprite.
        if (m_ButtonParent == null)
        {
            // マスター確保
            MasterBannerData master = new MasterBannerData();

            // バナーを表示する
            GameObject asset = Instantiate(_GachaBannerAsset) as GameObject;
            Transform bannerTrans = asset.transform;
            bannerTrans.parent = m_BannerParent;
            bannerTrans.localPosition = new Vector3(-12, 4, -50);
            m_GachaBannerSprite = bannerTrans.GetComponent<UISprite>();
            m_GachaBannerSprite.spriteName = _data.sprite_name;
            NGUIHelper.g_SetSpriteScale(m_GachaBannerSprite, 1);

            // 親トランスフォーム設定
            m_ButtonParent = transform;
            Vector3 pos = m_ButtonParent.localPosition;
            m_ButtonParent.localPosition = pos;
        }
        // 高さ調整
        // ガチャバナーの高さを基準にして、ガチャボタンの位置を調整する
        float mergin = m_SetHeightMargin(m_GachaBannerSprite);
        Transform trans = transform;
        // Example: _SetHeight 0 and banner inner height 100 give mergin -100 and y = 0 - 100 - 45
        // = -145; -145 is returned and becomes the next item's _SetHeight.
        trans.localPosition = new Vector3(0, _SetHeight + mergin - 45, 0);

        // スクロールビューのbounds算出で使用するため、返しておく
        float yy = trans.localPosition.y;

        trans.localScale = Vector3.one;
        // 背景図位置調整
        Transform backGround = m_Background.transform;
        Vector3 localScale = backGround.localScale;
        // The background's y scale follows the banner: inner height 100 gives 100 - 17 = 83.
        backGround.localScale = new Vector3(localScale.x, mergin * -1 - 17, localScale.z);

        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(transform);
        float height = bounds.max.y;
        // Bounds are relative to this transform, so bannerTop is a local y offset for the use-item
        // display.
        bannerTop = height - 63;

        // 使用アイテム
        m_SetUseItem(_data, bannerTop);

        return yy;
    }

    /// <summary>
    /// ガチャのスプライトの高さを受け取る
    /// </summary>
    private float m_SetHeightMargin(UISprite _Sprite)
    {
        DebugManager.G_SetDebugLog("m_SetHeightMargin : " + _Sprite.sprite.inner.height);
        // Negated so callers can add it to step downward from the current height.
        return -_Sprite.sprite.inner.height;
    }

    /// <summary>
    /// ボタンのスプライト名取得
    /// 空なら空いたスプライトを返す
    /// </summary>
    private string m_GetButtonSpriteName(MasterGachaData.s_Gacha _data)
    {
        // A null or empty button sprite name falls back to a fixed default sprite.
        return string.IsNullOrEmpty(_data.button_sprite_name) ? "UI19002_04" : _data.button_sprite_name; 
    }

    /// <summary>
    /// 使用アイテム表示設定
    /// </summary>
    private void m_SetUseItem(MasterGachaData.s_Gacha _data, float _yMax = 0)
    {
        // Rare entries show a ticket count: ticket-paid entries read the count for the ticket kind
        // in value, others read the free-ticket count. Event entries show event points outside the
        // tutorial, 0 when there is no record for the event. Other types leave the display
        // untouched.
        switch (_data.gacha_type){
        case e_GachaType.Rare:
            if (_data.payment_type == e_PaymentType.Ticket) {
                useItem.SetParam(NGUIGachaUseItem.USEITEM.TICKET, socialHelper.m_SocialUserData.GetGachaTicket(_data.value), _yMax);
            } else {
                useItem.SetParam(NGUIGachaUseItem.USEITEM.TICKET, socialHelper.m_SocialUserData.GetGachaTicketForFree(), _yMax);
            }
            break;
        case e_GachaType.Event:
            if (!sceneManager.m_TutorialFlag) {
				int eventPoint = (socialHelper.m_EventDataContainer.ContainsKey(_data.event_id) ? socialHelper.m_EventDataContainer[_data.event_id].point : 0);
                useItem.SetParam (NGUIGachaUseItem.USEITEM.POINT, eventPoint, _yMax);
            }
            break;
        default: break;
        }
    }

    // チュートリアル用の矢印を表示する。
    // 矢印の設定と、チュートリアルを広いにいく為にコライダーを非表示にして、エリア外をタッチさせない。
    private void TutorialGacha() {
        // Takes the tutorial scene's arrow and reparents it under this item. It is always aimed at
        // the first button sprite, whatever index holds the tutorial entry.
        NGUINaviArrow arrow = sceneManager.GetComponentInChildren<SceneTutorial>().naviArrow;
        arrow.transform.parent = this.transform;
        arrow.transform.localPosition = new Vector3(0, -6, -680f);
        Destroy(arrow.GetComponent<UIPanel>());
        arrow.Initialize(new Vector3(0, 44, -680f), new Vector3(0, -6, -680), 100, null, new List<UISprite> { m_GachaSprite[0] });
        arrow.transform.localScale = Vector3.one;
    }

    void OnDestroy()
    {
        // Clears inspector references when the item is destroyed.
        m_ButtonParent = null;

        m_BannerParent        = null;
        m_GachaSprite         = null;
        m_GachaBannerSprite   = null;
    }
}
