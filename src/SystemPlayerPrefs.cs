/*
 * Keeps game flags and small values in PlayerPrefs, mostly under a constant prefix with an id
 * appended. Writes go through m_SaveData, which stores the Base64 of the value's UTF-16 bytes and
 * saves at once; reads go through m_LoadData, which reverses that, so an absent key reads back as
 * an empty string. Most flags count any non-empty value as set and are cleared by deleting the
 * key. Several loaders write a default the first time they find nothing, which makes the key count
 * as present afterwards. m_CheckResourceReVision alone returns the stored text undecoded.
 */
using System;
using UnityEngine;
/// <summary>
/// クラス名："PlayerPrefs"が機能するように、動的にゲームレジストリまたは、プロパティリストディレクトリやファイルを作成します。プラットフォーム保健しないゲームエンジンの一部ではありません。
/// </summary>

[System.Serializable]
public class SystemPlayerPrefs : SingleObject<SystemPlayerPrefs>
{
    /// <summary>
    /// Key prefixes; per-id keys append the number with no separator, e.g. g_GetNewCostume with
    /// body 12 gives the key GetNewCostume12.
    /// </summary>
    public const string g_ActionGaugeTime = "ActionGaugeTime";
    public const string g_BookBonus = "BookBonus";
    public const string g_MonsterEvery = "MonsterEvery";
    public const string g_ItemEvery = "ItemEvery";
    public const string g_BookFormation = "book_formation";
    public const string g_QuestLook = "quest_look";
    public const string g_QuestClear = "clear_quest";
    public const string g_UseDeck = "UseDeck";
    public const string g_TutorialFlag = "NowTutorial";
    public const string g_QuestProgress = "QuestProgress";
    public const string g_MailCheckFlag = "MailCheck";
    public const string g_GetNewMonsterFirst = "GetNewMonsterFirst";
    public const string g_GetNewMonster = "GetNewMonster";
    public const string g_LastLogin = "LastLogin";
    public const string g_ButtonSound = "ButtonSound";
    public const string g_QuestEnterFlag = "QuestEnterFlag";
    public const string g_BattleQuestSpeed = "BattleQuestSpeed";
    public const string g_ViewUserId = "ViewUserId";
    public const string g_GetAchievement = "GetAchievement";
    public const string g_GetQuestEvent = "GetQuestEvent";
    public const string g_GetAchieveNews = "GetAchieveNews";
    public const string g_GetWorldMapIndex = "GetWorldMapIndex";
    public const string g_QuestEventSymbol = "QuestEventSymbol";
    /// <summary>
    /// 着せ替え用　
    /// </summary>
    public const string g_GetNewCostume = "GetNewCostume";

    /// <summary>
    /// Private key, reachable only through PushNotificationFlag.
    /// </summary>
    private const string m_PushNotificationFlag = "PushNotificationFlag";

    /// <summary>
    /// 着せ替え取得情報を保存
    /// </summary>
    /// <param name="_BodyId">衣装ID</param>
    public void m_SaveNewCostumeMark(int _BodyId)
    {
        // Marks the costume as new under g_GetNewCostume plus its id; m_ClearNewCostumeMark
        // deletes the same key.
        m_SaveData(g_GetNewCostume + _BodyId.ToString(),"true");
    }
    /// <summary>
    /// 着せ替え取得情報を保存されているか確認
    /// </summary>
    public bool m_CheckNewCostumeMark(int _BodyId)
    {
        string _Flag = m_LoadData(g_GetNewCostume + _BodyId.ToString());
        // Body id 1 never reports a new mark, even when one is stored.
        return _Flag != ""&&_BodyId != 1;
    }
    /// <summary>
    /// 着せ替え新着のマークを消す
    /// </summary>
    public void m_ClearNewCostumeMark(int _BodyId)
    {
        m_ClearData(g_GetNewCostume + _BodyId.ToString());
    }

    /// <summary>
    /// クエスト開催記号が燃ているか
    /// </summary>
    public bool m_CheckQuestEventSymbol
    {
        get
        {
            // bool.Parse accepts the True/False text the setter writes, in any letter case, and
            // throws on other text.
            string _String = m_LoadData(g_QuestEventSymbol);
            if (_String != string.Empty)
            {
                return bool.Parse(_String);
            }
            else
            {   // データがなければ、falseにして帰す
                // The first read with nothing stored persists false, so the key exists from then
                // on.
                m_SaveData(g_QuestEventSymbol, "false");
                return false;
            }
        }
        set
        {
            string _string = value.ToString();
            m_SaveData(g_QuestEventSymbol, _string);
        }
    }
    /// <summary>
    /// ワールドマップのインデックスを保存
    /// </summary>
    /// <param name="_LandType">_土地種類</param>
    /// <param name="_index">_インデックス</param>
    public void m_SaveWorldMapIndex(e_LandType _LandType,int _index)
    {
        // The enum member's name forms part of the key, so renaming a member orphans its stored
        // index.
        m_SaveData(g_GetWorldMapIndex+_LandType.ToString(), _index.ToString());
    }
    /// <summary>
    /// 指定1は、ワールドマップのインデックスを返して
    /// </summary>
    /// <returns>_LandType。_土地種類</returns>
    public int m_LoadWorldMapIndex(e_LandType _LandType)
    {
        string _index =  m_LoadData(g_GetWorldMapIndex + _LandType.ToString());
        // Returns 0 when nothing is stored; int.Parse throws on non-numeric text.
        return _index != string.Empty ? int.Parse(_index) : 0;
    }

    /// <summary>
    /// ニュースに、未読の表示をした。_情報が保存されているか
    /// </summary>
    /// <returns></returns>
    public bool g_LoadGetAchieveNews(int _achievement_id)
    {
        string _String = m_LoadData(g_GetAchieveNews + _achievement_id.ToString());
        DebugManager.G_SetDebugLog("g_LoadGetAchieveNews : " + _String);
          // Any non-empty stored value means the news mark was already saved.
          return (_String != null && _String != string.Empty);
    }

    public void g_SaveGetAchieveNews(int _achievement_id)
    {
        m_SaveData(g_GetAchieveNews + _achievement_id.ToString(), "true");
    }

    /// <summary>
    /// Three outcomes: nothing stored writes "false" and returns NO_RECEIVE; "false" returns
    /// NO_RECEIVE; any other value, such as the "true" from m_SaveAchievement, returns ALREADY.
    /// </summary>
    public NGUIAchievementItem.BUTTON_MODE m_LoadAchievement(int _achievement_id)
    {
        string _String = m_LoadData(g_GetAchievement + _achievement_id.ToString());
        if (_String != string.Empty)
        {
            if (_String == "false")
            {
                return NGUIAchievementItem.BUTTON_MODE.NO_RECEIVE;
            }
            return NGUIAchievementItem.BUTTON_MODE.ALREADY;
        }
        else
        {
            m_SaveData(g_GetAchievement + _achievement_id.ToString(), "false");
            return NGUIAchievementItem.BUTTON_MODE.NO_RECEIVE;
        }
    }
    public void m_SaveAchievement(int _achievement_id )
    {
        m_SaveData(g_GetAchievement + _achievement_id.ToString(), "true");
    }

    public bool m_CheckQuestEvent(int _quest_event_id)
    {
        string _String = m_LoadData(g_GetQuestEvent + _quest_event_id.ToString());
        // True for any stored value, including the "false" default that m_LoadQuestEvent writes,
        // so a prior m_LoadQuestEvent call makes this true.
        return !string.IsNullOrEmpty(_String) ? true : false;
    }
    /// <summary>
    /// Same three outcomes as m_LoadAchievement, under the quest event key.
    /// </summary>
    public NGUIAchievementItem.BUTTON_MODE m_LoadQuestEvent(int _quest_event_id)    
    {
        string _String = m_LoadData(g_GetQuestEvent + _quest_event_id.ToString());
        if (_String != string.Empty)
        {
            if (_String == "false")
            {           
                return NGUIAchievementItem.BUTTON_MODE.NO_RECEIVE;
            }
            return NGUIAchievementItem.BUTTON_MODE.ALREADY;
        }
        else
        {
            m_SaveData(g_GetQuestEvent + _quest_event_id.ToString(), "false");
            return NGUIAchievementItem.BUTTON_MODE.NO_RECEIVE;
        }
    }
    public void m_SaveQuestEvent(int _quest_event_id)
    {
        m_SaveData(g_GetQuestEvent + _quest_event_id.ToString(), "true");
    }

    public string m_GetViewUserId
    {
        get
        {
            // Returns the stored id text, or an empty string when none is stored.
            if (m_LoadData(g_ViewUserId)!= string.Empty)
            {
                return m_LoadData(g_ViewUserId);
            }
            return string.Empty;
        }
        set
        {
            m_SaveData(g_ViewUserId, value);
        }
    }
    /// <summary> クエスト説明を見たか </summary>
    public bool QuestEnterFlag{
        get{ return m_LoadData(g_QuestEnterFlag) != string.Empty;}
        // False is stored as an empty string, which reads back as false just like a missing key.
        set{ m_SaveData(g_QuestEnterFlag, (value ? "1" : string.Empty));}
    }
    
    public float BattleQuestSpeed{
        get{
            float speed;
            // Returns 1.0 when nothing is stored or the text does not parse; the setter's ToString
            // and this TryParse both use the current culture.
            return float.TryParse(m_LoadData(g_BattleQuestSpeed), out speed) ? speed : 1.0f;
        }
        set{ m_SaveData(g_BattleQuestSpeed, value.ToString());}
    }
    

    /// <summary>
    /// プッシュ通知するか
    /// </summary>
    public bool PushNotificationFlag
    {
        // Same empty-string convention as QuestEnterFlag.
        get{ return m_LoadData(m_PushNotificationFlag)!= string.Empty; }
        set{ m_SaveData(m_PushNotificationFlag, (value ? "1" : string.Empty)); }
    }

    /// <summary>
    /// ボタン音を有効にする
    /// </summary>
    public void m_SaveButtonSound(bool _Sound)
    {
        m_SaveData(g_ButtonSound, _Sound.ToString());
    }
    public bool m_LoadButtonSound()
    {
        string _String = m_LoadData(g_ButtonSound);
        // Sound defaults to on when nothing is stored; the stored text comes from bool.ToString,
        // which bool.Parse accepts.
        if(_String != string.Empty)
        {   
            return bool.Parse(_String);
        }
        else
        {   // データで出なければ、trueにして帰す
            return true;
        }
    }
    /// <summary>
    /// 最後にログインした時間を保存し、true:日付が違う
    /// 同日ならfalse
    /// </summary>
    public bool m_SaveLogin(DateTime _Time)
    {
        // Saves _Time and returns true when its date differs from the stored one. With no stored
        // time, Now is compared instead.
        DateTime _Last = m_LoadLogin();
        // The previous time must be read before this write replaces it: stored yesterday 23:59 and
        // _Time today 00:01 returns true, and a second call the same day returns false.
        m_SaveData(g_LastLogin, _Time.ToString());
        return _Last.Date != _Time.Date;
    }
    private DateTime m_LoadLogin()
    {
        string _String = m_LoadData(g_LastLogin);
        if (_String != string.Empty)
        {
            // Parses the text that _Time.ToString() wrote; both use the current culture.
            return DateTime.Parse(_String);
        }
        else
        {
            return DateTime.Now;
        }
    }

    /// <summary>
    /// ニューモンスターの保存
    /// </summary>
    public void m_SaveNewMonster(int _UserMonsterId)
    {
        // Ids below 1 are ignored: saving and clearing do nothing and loading returns false.
        if (_UserMonsterId < 1) return;
        m_SaveData(g_GetNewMonster + _UserMonsterId.ToString(), "true");
    }
    public bool m_LoadNewMonster(int _UserMonsterId)
    {
        if (_UserMonsterId < 1) return false;
        // Any non-empty stored value counts as new.
        if (!string.IsNullOrEmpty(m_LoadData(g_GetNewMonster + _UserMonsterId.ToString())))
            return true;
        return false;
    }
    public void m_ClearNewMonster(int _UserMonsterId)
    {
        if (_UserMonsterId < 1) return;
        m_ClearData(g_GetNewMonster + _UserMonsterId.ToString());
    }

    /// <summary>
    /// 戦闘デッキNO
    /// </summary>
    public int m_LoadUseDeck()
    {
        string _String = m_LoadData(g_UseDeck);
        if (_String != string.Empty)
        {
            return int.Parse(_String);
        }
        else
        {   // データがなければ、0にして帰す
            // The first read with nothing stored persists deck 0.
            m_SaveData(g_UseDeck, "0");
            return 0;
        }
    }
    public void m_SaveUseDeck(int _deck_no)
    {
        m_SaveData(g_UseDeck, _deck_no.ToString());
    }

    /// <summary>
    /// クリアをしたクエストIDを保存
    /// </summary>
    /// <param name="_quest_id"></param>
    public void m_SaveClearQuest(int _quest_id)
    {
        // Only presence matters; m_LoadClearQuest checks for a non-empty value.
        m_SaveData(g_QuestClear + _quest_id.ToString(), "1");
    }
    public bool m_LoadClearQuest(int _quest_id)
    {
        return m_LoadData(g_QuestClear + _quest_id.ToString()) != string.Empty;
    }

    /// <summary>
    /// 未確認のクエストかどうか判定
    /// </summary>
    /// <param name="_quest_id"></param>
    public void m_SaveQuestLook(int _quest_id)
    {
        m_SaveData(g_QuestLook + _quest_id.ToString(), "1");
    }
    public bool m_LoadQuestLook(int _quest_id)
    {
        return m_LoadData(g_QuestLook + _quest_id.ToString()) != string.Empty;
    }

    /// <summary>
    /// フォーメーションの状況をセーブ
    /// m_LoadBookFormation
    /// </summary>
    public void m_SaveBookFormation(int _formation_id)
    {
        DebugManager.G_SetDebugWarning("m_SaveBookFormation : " + _formation_id);
        // Stores the id as the value; loading only checks that it is non-empty.
        m_SaveData(g_BookFormation + _formation_id.ToString(), _formation_id.ToString());
    }
    public bool m_LoadBookFormation(int _formation_id)
    {
        DebugManager.G_SetDebugWarning("m_SaveBookFormation : " + _formation_id);
        string _data = m_LoadData(g_BookFormation + _formation_id.ToString());
        DebugManager.G_SetDebugWarning("m_LoadBookFormation : " + _data);
        return _data != string.Empty;
    }
    /// <summary>
    /// メール既読管理
    /// </summary>
    public void m_SaveMailCheck(int _mailId)
    {
        // Concatenating the int formats it as ToString does, so the key matches the one
        // m_LoadMailCheck builds.
        m_SaveData(g_MailCheckFlag + _mailId,"1");
    }
    public bool m_LoadMailCheck(int _mailId)
    {
        return m_LoadData(g_MailCheckFlag +_mailId.ToString()) != string.Empty;
    }

    /// <summary>
    /// 必殺スキルマテリアルの確認
    /// </summary>
    public void m_CasheMaterialData(int _item_id)
    {
        // Uses a literal "material" prefix rather than one of the constants; writes the id only
        // when nothing is stored yet, and m_CheckCacheMaterialData tests presence.
        string _Id = "material";
        if (m_LoadData(_Id + _item_id.ToString()) == string.Empty)
        {
            m_SaveData(_Id + _item_id.ToString(), _item_id.ToString());
        }
    }
    public bool m_CheckCacheMaterialData(int _item_id)
    {
        string _Id = "material";
        return m_LoadData(_Id + _item_id.ToString()) != string.Empty;
    }
    /// <summary>
    /// 変数の保存
    /// </summary>
    /// <param name="_Resource"></param>
    /// <param name="_Data"></param>
    public void m_SaveData(string _Resource,string _Data)
    {
        // Encoding.Unicode is UTF-16, two bytes per character: "abc" becomes 6 bytes and then 8
        // Base64 characters.
        _Data = System.Convert.ToBase64String( System.Text.Encoding.Unicode.GetBytes (_Data)); //登録
        PlayerPrefs.SetString(_Resource, _Data);
        // Flushes to disk on every save.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 変数の消去
    /// </summary>
    /// <param name="_Resource"></param>
    public void m_ClearData(string _Resource)
    {
        // No PlayerPrefs.Save follows, so the deletion is flushed by the next Save, such as the
        // one in any later m_SaveData.
        PlayerPrefs.DeleteKey(_Resource);
    }
    /// <summary>
    /// キャッシュ全消去
    /// </summary>
    public void m_ClearData()
    {
        // Deletes every PlayerPrefs key, including ones this class never wrote;
        // DebugManager.m_ResetDebugCacheClear calls it.
        PlayerPrefs.DeleteAll();
    }
    /// <summary>
    /// 変数の呼び出し
    /// </summary>
    /// <param name="_Resource"></param>
    /// <returns></returns>
    public string m_LoadData(string _Resource)
    {
        string  _String = PlayerPrefs.GetString(_Resource);
        // An absent key gives an empty string, which decodes to empty; text that is not valid
        // Base64, such as a value written without m_SaveData, makes FromBase64String throw
        // FormatException.
        return System.Text.Encoding.Unicode.GetString(System.Convert.FromBase64String(_String));
    }
    /// <summary>
    /// 変数の検証
    /// </summary>
    /// <param name="_Resource"></param>
    /// <returns></returns>
    public string m_CheckResourceReVision(string _Resource)
    {
        // Returns the stored Base64 text without decoding it.
        return PlayerPrefs.GetString(_Resource);
    }
}
