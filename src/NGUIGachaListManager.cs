/*
 * Fills the gacha list. Initialize asks the master for the entries to show, with the list
 * depending on the tutorial flag, and keeps one NGUIGachaListItem per gacha id in m_GachaListDic.
 * SetHeight is reset to 0 and passed through each item's m_SetGachaParam, so every placed item
 * starts where the previous one ended. Initialize can be called again: existing items are
 * repositioned rather than recreated, and items whose gacha no longer passes _IsEnable are
 * destroyed and removed.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUIGachaListManager : MonoBehaviour {

    public SceneGacha sceneGacha; //!
    public Transform Contents;                  //! ガチャ出力先の親トランスフォーム
    private SocialHelper socialHelper;
    private SceneManager sceneManager;

    public float SetHeight;

    private MasterGachaData gachaMaster;

    /// <summary>
    /// Keyed by gacha_id and read by each item's m_SetGachaParam.
    /// </summary>
    public Dictionary<int, NGUIGachaListItem> m_GachaListDic = new Dictionary<int, NGUIGachaListItem>();    //! 生成したガチャバナー管理用

    void Awake()
    {
        socialHelper = SingleObject<SocialHelper>.instance;
        sceneManager = SingleObject<SceneManager>.instance;
        gachaMaster = new MasterGachaData();
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    public void Initialize(GameObject _GachaBannerAsset)
    {
        // ガチャ一覧を返す
        List<MasterGachaData.s_Gacha> gachaList = gachaMaster.GetListForDisplay(sceneManager.m_TutorialFlag);

        // 高さはリスト分の要素数
        SetHeight = 0;

        foreach (MasterGachaData.s_Gacha gacha in gachaList)
        {
            // 生成済み　または　その他のデータ
            if (!m_GachaListDic.ContainsKey(gacha.gacha_id))
            {
                // A disabled new entry is skipped without creating anything, and SetHeight does
                // not change.
                if (!_IsEnable(gacha)) {
                    continue;
                }

                // プレハブを読み込み
                GameObject asset = Instantiate(Resources.Load("Prefab/Gacha/GachaBannerItem")) as GameObject;
                Transform trans = asset.transform;
                trans.parent = Contents;

                // コンポーネント情報の取得
                NGUIGachaListItem item = asset.GetComponent<NGUIGachaListItem>();

                // 情報のセットバック（セットした高さ分を返す）
                SetHeight = item.m_SetGachaParam(this, sceneGacha, _GachaBannerAsset, gacha, SetHeight);

                // 管理コンテナに登録
                m_GachaListDic.Add(gacha.gacha_id, item);
            }
            else if(!_IsEnable(gacha)) {
                // 表示されなくなったら削除する。
                if (m_GachaListDic[gacha.gacha_id] != null) {
                    // Checked against null because a Unity object destroyed elsewhere compares
                    // equal to null.
                    Destroy(m_GachaListDic[gacha.gacha_id].gameObject);
                }

                // ディクショナリから除外する。
                m_GachaListDic.Remove (gacha.gacha_id);
            }
            else
            {
                // The banner asset is passed as null because the item already built its banner on
                // first setup. The item's stored data is reused, not the newly listed entry.
                SetHeight = m_GachaListDic[gacha.gacha_id].m_SetGachaParam(this, sceneGacha, null, m_GachaListDic[gacha.gacha_id].m_GachaData, SetHeight);
            }
        }
    }

    /// <summary>
    /// ガチャが開いていいかのチェック
    /// </summary>
    private bool _IsEnable(MasterGachaData.s_Gacha _data){
        // Type-specific gates run before the master open check. First needs gacha_first_flag set
        // and no tutorial. A ticket-paid Rare needs at least one ticket of the kind in value.
        // Limit needs a remaining count of at least 1. Other types depend only on CheckOpen.
        switch(_data.gacha_type){
        case e_GachaType.First:
            if (!socialHelper.m_SocialUserData.gacha_first_flag || sceneManager.m_TutorialFlag ) {
                return false;
            }
            break;
        case e_GachaType.Rare:
            if ((_data.payment_type == e_PaymentType.Ticket) && (socialHelper.m_SocialUserData.GetGachaTicket(_data.value) < 1)) {
                return false;
            }
            break;
        case e_GachaType.Limit:
            if (socialHelper.m_SocialUserData.GetGachaLimit (_data.gacha_id) < 1) {
                return false;
            }
            break;
        }
        return gachaMaster.CheckOpen(_data.gacha_id);
    }

    /// <summary>
    /// 破棄
    /// </summary>
    void OnDestroy()
    {

    }
    
}
