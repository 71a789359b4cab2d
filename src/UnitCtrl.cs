/*
 * Drives the on-screen widget for one battle unit, bound to a BattleQuestMonster. The widget
 * covers the ground tile, HP gauge, level, rarity, attribute and ability-point digits, the icon
 * and the status marks. SetParam must run first: it binds the monster and builds the static
 * display, and most other methods dereference m_Monster without a check. Update then polls the
 * monster every frame for HP, death and revival, enemy ability intent and changes of grid
 * position. The scene repeatedly calls SetAbilityOK with a blink alpha, which fades the markers
 * and, on request, steps the StateRout enumerator by hand to cycle status icons. Ability selection
 * runs through SetAbilityTarget, SetUseAbility, CancelAbility and EndUseAbility, which raise or
 * restore the tile through SetUseAbilityDisp and SetDispPos.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnitCtrl : MonoBehaviour
{
    public enum TYPE
    {
        PLAYER = 0,     // プレイヤー側
        ENEMY = 1,      // 敵側
    };

    /// <summary>
    /// Picks the leader-skill sprite in StartLeaderAbility; NONE, or any value without a case,
    /// keeps the default name set there.
    /// </summary>
    public enum ABI_TYPE
    {
        NONE = 0,
        ATTACK_UP = 1,  // ATK++
        DEFENSE_UP,     // DEF++
        SUPPORT_UP,     // 回復量＋
        MULTI_UP,       // マルチアビ＋
    };

    public SceneBattleQuest m_SceneBattleQuest;         // シーンコンポーネント

    // 作成情報
    public TYPE m_nType;                                // ユニットの属性

    // 見た目情報
    [HideInInspector]public bool m_bUseAbility { get; protected set; }     // アビリティ使用宣言している状態
    /// <summary>
    /// Set only by SetAbilityOK and only for player units: true while the monster's ability
    /// interval is covered by the points passed in, the unit is alive and the monster reports it
    /// can use its ability.
    /// </summary>
    [HideInInspector]public bool m_IsUseAbility { get; protected set; }    // アビリティが使用可能な状態
    int m_nMaxHP;                                       // 基本HP
    /// <summary>
    /// Grid ID in the range 1 to 15 written by SetDispPos; Update compares it with the monster's
    /// current location to detect a move.
    /// </summary>
    [HideInInspector]public int m_nPosIndex { get; protected set; }                     // 表示位置(1-15)
    int m_nOldHP;                                       // 前回HP
    public GameObject m_BGButton;                       // ユニットの地面
    public GameObject m_HPGauge;                        // HPゲージ
    public GameObject m_Ability;                        // アビリティ使用可能
    public GameObject m_SelectPanel;                    // アビリティ使用選択時の色付きパネル
    public GameObject m_TargetMark;                     // アビリティ対象の時に設定されるマーク
    public Transform m_IconPos;                         // アイコンの表示基準になるトランスフォーム
    public GameObject m_AbipointObj;                    // アビリティポイント表示オブジェクト
    public GameObject m_Abibase;                        // アビリティ装備表示オブジェクト
    public GameObject m_BlackOut;                       // 暗転マスク
    public UISprite m_Choice;                           // 選択時表示
    public UISprite m_Arrow;                            // 選択時表示[↓]
    public MoveFUICtrl m_AbilityInfo;                   // 発動時アビリティ表示
    public UISprite m_StatusArrow;                      // フォーメーションの２からの恩恵を表す矢印
    public GameObject m_StatusInfo;                     // 能力上昇ステータス表示用
    public UISprite m_StatusInfoBG;                     // 能力上昇ステータス表示背景
    public UILabel m_StatusInfoText;                    // 能力上昇ステータス文字表示
    public UISprite m_RaidTurn;                         // レイドインターバルターン表示

    bool m_bTarget;                                     // ターゲットかどうか
    /// <summary>
    /// Tile variant from 0 to 5, stored before the player-side offset of 6 is added;
    /// SetUseAbilityDisp adds 12 to this stored value for the raised tile.
    /// </summary>
    int m_nBGTypeNum;                                   // 地面の表示タイプ
    bool m_bDead;                                       // 死亡状態か
    bool m_bChoice;                                     // 選択状態か

    bool m_bPlayerChara;                                // キャラか
    /// <summary>
    /// Set in SetParam to 1 for attack, 2 for defense, 3 for other or 4 for heal, then appended to
    /// "UI1505" to name the ability sprite.
    /// </summary>
    int m_nAbilityType;                                 // アビリティが攻撃か防御か回復かそれ以外

    // Monsterのステータスを持つ
    [HideInInspector]public BattleQuestMonster m_Monster;
    /// <summary>
    /// Nothing hands this enumerator to StartCoroutine; SetAbilityOK advances it with MoveNext, so
    /// each status icon changes only when the scene asks.
    /// </summary>
    IEnumerator m_eStateRout = null;                    // 状態表示のルーチンのハンドル

    //--------------------------------------------
    /// <summary>
    /// 初期化時の関数
    /// </summary>
    void Start()
    {
        // SetParam sets this sprite again, and for raid parts it uses a different name, so the
        // last of the two calls decides.
        m_HPGauge.GetComponent<UISprite>().spriteName = (m_nType == TYPE.PLAYER) ? "UI15013_00" : "UI15014_00";	// スプライトの差し替え

        // Calling an iterator method only builds the enumerator; no body code runs until the first
        // MoveNext.
        m_eStateRout = StateRout();

        //レイドバトル中に敵ユニットの場合はアビリティ表示を非表示にする
        if (m_nType == TYPE.ENEMY &&
            SingleObject<UserData>.instance.m_BattleRaidQuestStartInfo != null)
        {
            // In a raid battle, enemy units hide the ability point, the ability frame, the rarity
            // frame and the status star.
            m_AbipointObj.SetActiveRecursively(false);
            m_Abibase.SetActiveRecursively(false);
            m_RarityFrameInfo.SetActiveRecursively(false);
            m_StarSprite.gameObject.SetActiveRecursively(false);
        }
    }

    //--------------------------------------------
    /// <summary>
    /// 更新毎に呼ばれる関数
    /// </summary>
    void Update()
    {
        //BattleManagerのロード前に呼ばれるため、アクセスしない
        if (SingleObject<BattleQuestManager>.isInstance() == false)
            return;

        // The gauge is refreshed every frame, whatever the death state.
        SetHPGauge();

        // レイドインターバルターン表示を一旦非表示
        if (m_RaidTurn)
            m_RaidTurn.gameObject.SetActiveRecursively(false);

        // Only transitions are handled here: alive to dead once, and a notification when a dead
        // unit's monster is alive again.
        if (!m_bDead)
        {
            // 死亡
            if (m_Monster != null) 
            {
                if (m_Monster._isAlive == false)
                {
                    m_BlackOut.SetActiveRecursively(true);
                    m_bDead = true;

                    if (m_nType == TYPE.ENEMY)
                    {
                        // The _FirstDead flag pays out experience and rupees only once; a monster
                        // that dies again after the flag is set gives nothing.
                        if (m_Monster._State._FirstDead == false)
                        {
                            int nExp = m_Monster._Status.drop_exp;
                            m_SceneBattleQuest.AddExp(nExp);

                            int nMoney = m_Monster._Status.drop_rupee;
                            m_SceneBattleQuest.AddRupee(nMoney);
                        }

                        m_Monster._State._FirstDead = true;
                    }
                    else
                    {
                        // On the player side, a death is reported to the scene only when this unit
                        // is the player character.
                        if (m_bPlayerChara == true)
                        {
                            m_SceneBattleQuest.ChangePlayerCharaAlive(false);
                        }
                    }
                }
            }
        }
        else {
            // 復帰
            if (m_Monster != null && m_Monster._isAlive)
            {
                // Only the scene is told here; m_bDead and the black-out mask are cleared below,
                // and only for player units.
                if (m_bPlayerChara == true)
                {
                    m_SceneBattleQuest.ChangePlayerCharaAlive(true);
                }
            }
        }

        // 敵のアビリティ使用予定・インターバルターン表示
        if (m_nType == TYPE.ENEMY && m_Monster != null)
        {
            // An enemy shows intent when the manager holds a queued ability callback for its
            // monster, or when an interval ability fires this turn.
            var isIntervalAbilityThisTurn = SingleObject<BattleQuestManager>.instance.isIntervalAbilityCheck(m_Monster);
            if (SingleObject<BattleQuestManager>.instance._EnemyUseAbilityCallBacks.ContainsKey(m_Monster)
                || isIntervalAbilityThisTurn)
            {
                if (!m_bUseAbility && !m_bDead)
                    SetUseAbilityDisp();
                if (isIntervalAbilityThisTurn && m_RaidTurn)
                {
                    m_RaidTurn.gameObject.SetActiveRecursively(true);
                    // view_turn is appended after "UI90009_0", so a view_turn of 3 gives
                    // "UI90009_03"; a two-digit value would produce a longer name.
                    m_RaidTurn.spriteName = "UI90009_0" + SingleObject<BattleQuestManager>.instance._IntervalAbility.view_turn;
                    m_RaidTurn.MakePixelPerfect();
                }
            }
            else
            {
                // Once the intent has gone, the raised tile is lowered without notifying the
                // monster.
                if (m_bUseAbility)
                    EndUseAbility();
            }

            // 表示位置チェック
            Vector3 vPos = m_Monster._StandLocationPoint;
            int nID = BM_Common.Vector3_ToLocationID(vPos);
            // Out-of-range IDs are clamped to 1 in the same way as in SetDispPos, so this
            // comparison matches the stored index.
            if (nID <= 0 || nID > 15)
                nID = 1;

            if (m_nPosIndex != nID)
            {
                // SetDispPos resets the position and the tile sprite, so a unit that is still
                // declaring an ability has its raised look applied again.
                SetDispPos();

                if (m_bUseAbility)
                    SetUseAbilityDisp();
            }
        }
        else if (m_nType == TYPE.PLAYER && m_bDead && m_Monster._isAlive)
        {
            // A player unit whose monster has revived loses the mask and the dead flag; this runs
            // in the same frame as the notification above.
            m_BlackOut.SetActiveRecursively(false);
            m_bDead = false;
        }
    }

    //--------------------------------------------
    /// <summary>
    /// Monsterクラスの設定
    /// </summary>
    public void SetParam(BattleQuestMonster questMonster)
    {
        // Binds the monster and resets the ability and choice flags, so a reused unit starts
        // undeclared and unselected.
        m_Monster = questMonster;
        m_nMaxHP = m_Monster._LIFE;
        m_nOldHP = m_nMaxHP;
        m_bUseAbility = false;				//アビリティ使用フラグ
        m_IsUseAbility = false;				//アビリティ使用可能状態フラグ
        m_bChoice = false;                  //選択肢状態フラグ
        if (m_Monster)
        {
            switch (m_Monster._RaidType)
            {
                case e_RaidType.Monster:
                case e_RaidType.Main:
                    m_HPGauge.GetComponent<UISprite>().spriteName = (m_nType == TYPE.PLAYER) ? "UI15013_00" : "UI15014_00";
                    break;
                case e_RaidType.Parts:
                    m_HPGauge.GetComponent<UISprite>().spriteName = "UI15014_01";
                    break;
            }
        }

        // Keeps the stored maximum HP at 1 or more.
        if (m_nMaxHP <= 0)
        {
            m_nMaxHP = 1;
        }

        // Activating the whole hierarchy first also shows every child, so the parts that should
        // start hidden are switched off again further down.
        SetDisp(true);
        SetDispPos();
        SetHPGauge();
        // Default of 9 used when the monster has no status data; a status interval of 0 or less is
        // shown as 1.
        int nPoint = 9;
        //プレハブに直節設定された場合はアビリティポイントが無いので（＾Ｑ＾）
        if( questMonster._Status != null ){
	        nPoint = questMonster._Status.ability_interval;
	        if( nPoint <= 0 ){
		        nPoint = 1;
	        }
		}
        SetAbilityPoint(nPoint);

        // レアリティ
        Transform rarityObj = transform.FindChild("Rarity");
        // The player-rank unit hides rarity; other units show the status rarity, or 3 when there
        // is no status.
        if (m_Monster._Rank == e_MemberRankType.Player)
        {
            rarityObj.gameObject.SetActiveRecursively(false);
        }
        else
        {
            rarityObj.gameObject.SetActiveRecursively(true);
            int nRarity = 3;
            if (questMonster._Status != null)
                nRarity = questMonster._Status.data.rarity;
            SetRarity(nRarity);
        }

        // レベル
        if (m_nType == TYPE.PLAYER)
        {
            // Level defaults to 24 without status data; the player-rank unit shows the social user
            // level instead.
            int nLevel = 24;
            if (questMonster._Status != null)
            {
                nLevel = questMonster._Status.monster_level;
            }
            if (m_Monster._Rank == e_MemberRankType.Player)
            {
                nLevel = SingleObject<SocialHelper>.instance.m_SocialUserData.level;
            }
            SetLevel(nLevel);
            UISprite level_sprite = transform.FindChild("Lv").GetComponent<UISprite>();
            if (level_sprite != null)
            {
                // Default offsets are -27 for the label and -19.5 for the digits; the player-rank
                // label moves to -37 at level 100 or more, otherwise to -32.5 with the digits at
                // -22.
                var x_position = -27.0f;
                var number_x_position = -19.5f;
                if (m_Monster._Rank == e_MemberRankType.Player)
                {
                    level_sprite.spriteName = "UI23008_00";
                    if (nLevel >= 100)
                    {
                        x_position = -37.0f;
                        number_x_position = -19.5f;
                    }
                    else
                    {
                        x_position = -32.5f;
                        number_x_position = -22.0f;
                    }
                }
                else
                {
                    level_sprite.spriteName = "UI23006_00";
                }

                level_sprite.MakePixelPerfect();

                var localPosition = level_sprite.transform.localPosition;
                localPosition.x = x_position;
                level_sprite.transform.localPosition = localPosition;

                var number_object = transform.FindChild("Number");
                if (number_object != null)
                {
                    localPosition = number_object.localPosition;
                    localPosition.x = number_x_position;
                    number_object.localPosition = localPosition;
                }
            }
        }
        else
        {
            UISprite level_sprite = transform.FindChild("Lv").GetComponent<UISprite>();
            if (level_sprite != null)
            {
                // Enemies get a boss or non-boss label at y 28 or 27, and the Number child is
                // hidden, so enemy units show no level digits.
                if (m_Monster._Status.isBoss)
                {
                    level_sprite.spriteName = "UI23010_00";

                    var pos = new Vector3(-20.0f, 28.0f, -50.0f);
                    level_sprite.transform.localPosition = pos;
                }
                else
                {
                    level_sprite.spriteName = "UI23009_00";

                    var pos = new Vector3(-20.0f, 27.0f, -50.0f);
                    level_sprite.transform.localPosition = pos;
                }
                level_sprite.MakePixelPerfect();

                var transform = this.transform.FindChild("Number");
                transform.gameObject.SetActiveRecursively(false);
            }
        }

        // 属性
        Transform attrObj = transform.FindChild("Attr");
        if (m_Monster._Rank == e_MemberRankType.Player)
        {
            attrObj.gameObject.SetActiveRecursively(false);
        }
        else
        {
            attrObj.gameObject.SetActiveRecursively(true);
            // Attribute defaults to 2 without status data; SetAttr also clamps the value to the
            // range 1 to 5.
            int nAttr = 2;
            if (questMonster._Status != null)
                nAttr = questMonster._Status.data.type_id;
            SetAttr(nAttr);
        }
        // アイコン
        if (SingleObject<SocialHelper>.isInstance())
        {
            // Any earlier icon is destroyed before a new one is requested, so binding a unit again
            // leaves only the latest icon.
            if (m_IconObject != null)
            {
                GameObject.Destroy(m_IconObject);
                m_IconObject = null;
            }

            // Raid parts and raid main units load a raid-boss icon by raid_id; ordinary monsters
            // load a monster icon. Both coroutines report back through the "SetMonsterIcon"
            // message on this object.
            switch (m_Monster._RaidType)
            {
                case e_RaidType.Parts:
                case e_RaidType.Main:
                    DebugManager.G_SetDebugWarning("_Status : " + m_Monster._Status.data.unique_id);
                    StartCoroutine(SingleObject<CacheManager>.instance.m_GetCacheRaidBossIcon
                        (gameObject, "SetMonsterIcon", SingleObject<BattleQuestManager>.instance._RaidContents.raid_id, m_Monster._Status, e_RaidIconType.Battle));
                    break;
                case e_RaidType.Monster:
                    StartCoroutine(SingleObject<CacheManager>.instance.m_GetCacheMonsterIcon(gameObject, "SetMonsterIcon", m_Monster._Status));
                    break;
            }
        }

        //---Ability.---
        m_Ability.SetActiveRecursively(false);			//通常は使用可能アイコン非表示
        m_SelectPanel.SetActiveRecursively(false);		//通常は選択アイコン非表示
        m_TargetMark.SetActiveRecursively(false);		//通常はターゲットマーク非表示
        // Example: a type_name of "heal" gives 4 and the sprite "UI15054_00"; any name with no
        // match stays at 3 and gives "UI15053_00".
        m_nAbilityType = 3;                         // その他
        if (m_Monster._AbilityData != null)
        {
			if( m_Monster._AbilityData.Value.type_name == "attack" ){
	            m_nAbilityType = 1;     // 攻撃
			}else if( m_Monster._AbilityData.Value.type_name == "defense" ){
	            m_nAbilityType = 2;     // 防御?
			}else if( m_Monster._AbilityData.Value.type_name == "heal" ||  m_Monster._AbilityData.Value.type_name == "heel" ){
	            m_nAbilityType = 4;     // 回復
			}
        }
        var comp = m_Ability.GetComponent<UISprite>();      //スプライト参照
        var anm = "UI1505" + m_nAbilityType + "_00";				//アビリティ種別のスプライト名
        comp.spriteName = anm;						//スプライトの差し替え
        comp.MakePixelPerfect();                    // ドットバイドットに補正
        // Death, choice and info displays are reset so that a reused unit does not keep the
        // previous monster's state.
        m_bDead = false;
        m_BlackOut.SetActiveRecursively(false);
        m_Choice.gameObject.SetActiveRecursively(false);
        m_Arrow.gameObject.SetActiveRecursively(false);
        m_AbilityInfo.gameObject.SetActiveRecursively(false);
        m_bPlayerChara = false;
        if (m_Monster._Rank == e_MemberRankType.Player)			// プレイヤーキャラ
        {
            m_bPlayerChara = true;
        }

        m_StatusArrow.gameObject.SetActiveRecursively(false);   // ステータスアップ矢印
        m_StatusInfo.SetActiveRecursively(false);               // ステータスアップ表示

        if (m_nType == TYPE.PLAYER)                             // プレイヤー側なら
        {
            // Player units show only the formation arrow at setup, without the percentage text.
            StartFormationEffect(true);             // エフェクトの更新
        }

        //フレンド○表示
        if (m_nType == TYPE.PLAYER)
        {
            Transform friendMarkObj = transform.FindChild("FriendMark");
            if (friendMarkObj != null)
            {
                // The friend mark follows the status friend_flag; the player-rank unit also needs
                // _Status here.
                if (m_Monster._Status.friend_flag)
                {
                    friendMarkObj.gameObject.SetActiveRecursively(true);
                }
                else
                {
                    friendMarkObj.gameObject.SetActiveRecursively(false);
                }
            }
        }

    }

    //--------------------------------------------
    /// <summary>
    /// 表示位置の設定
    /// </summary>
    public void SetDispPos()
    {
        // Maps the monster's stand location to a grid cell and a tile sprite, overwriting any
        // raised position.
        if (m_Monster == null)
            return;

        Vector3 vPos = m_Monster._StandLocationPoint;
        int nID = BM_Common.Vector3_ToLocationID(vPos);
        if (nID <= 0 || nID > 15)
            nID = 1;

        m_nPosIndex = nID;

        // IDs count down each column of 5. Example: ID 7 gives nX 1 and nY 1; a player unit gets x
        // (2-1)*103 = 103 and y -81. Player columns are mirrored through 2 - nX.
        int nX = (nID - 1) / 5;
        int nY = nID - (nX * 5) - 1;
        if (m_nType == TYPE.PLAYER)
        {
            vPos.x = (2 - nX) * 103.0f;
        }
        else
        {
            vPos.x = nX * 103.0f;
        }
        vPos.y = -nY * 81;
        vPos.z = (float)0;
        transform.localPosition = vPos;

        // The top row uses variants 0 to 2 and the bottom row 3 to 5, by mirrored column; every
        // middle row uses 1. Example: player ID 1 gives nX 0 and nY 0, so 2, then +6 makes 8 and
        // the sprite "UI23508_00".
        int nBGTypeNum;
        if (nY == 0)
        {
            if (m_nType == TYPE.PLAYER)
            {
                nBGTypeNum = (2 - nX);
            }
            else
            {
                nBGTypeNum = nX;
            }
        }
        else if (nY == 4)
        {
            if (m_nType == TYPE.PLAYER)
            {
                nBGTypeNum = (2 - nX) + 3;
            }
            else
            {
                nBGTypeNum = nX + 3;
            }
        }
        else
        {
            nBGTypeNum = 1;
        }
        // Stored before the player offset, so the raised tile (12 + this value) is in the range 12
        // to 17 on both sides.
        m_nBGTypeNum = nBGTypeNum;

        //UI235 05 00
        if (m_nType == TYPE.PLAYER)
        {
            nBGTypeNum += 6;
        }
        string sprite = "UI235" + nBGTypeNum.ToString("D2") + "_00";

        // All three button states get the same sprite, so the tile does not change on hover or
        // press.
        UIImageButton UserButton = m_BGButton.GetComponent<UIImageButton>();
        if (UserButton != null)
        {
            UserButton.normalSprite = sprite;
            UserButton.hoverSprite = sprite;
            UserButton.pressedSprite = sprite;
        }

        UISprite spr = m_BGButton.GetComponentInChildren<UISprite>();
        if (spr != null)
        {
            spr.spriteName = sprite;
        }
    }

    //--------------------------------------------
    /// <summary>
    /// 表示ON/OFF
    /// </summary>
    public void SetDisp(bool bDisp)
    {
        // SetActiveRecursively switches every child as well, which overrides any earlier per-child
        // hiding.
        gameObject.SetActiveRecursively(bDisp);
    }

    //--------------------------------------------
    /// <summary>
    /// ゲージの更新
    /// </summary>
    void SetHPGauge()
    {
        if (m_Monster == null)
            return;

        // Float division, so a zero _LIMIT does not throw; the scale is then skipped below.
        // Example: 30 of 120 gives 0.25 and a width of 11.75.
        float fHp = (float)m_Monster._LIFE / m_Monster._LIMIT;
        if (fHp < 0.0f)
        {
            fHp = 0.0f;
        }
        else
        {
            if (fHp > 1.0f)
            {
                fHp = 1.0f;
            }
        }
        if (m_Monster._LIMIT > 0)
        {
            Vector3 vScale = new Vector3(fHp * 47.0f, 5.0f, 1.0f);
            m_HPGauge.transform.localScale = vScale;
        }
    }

    //--------------------------------------------
    /// <summary>
    /// レベル表示の設定
    /// </summary>
    void SetLevel(int nLevel)
    {
        // Example: level 123 gives ones 3, tens 12 (reduced to 2) and hundreds 1, and the hundreds
        // sprite is shown. Level 57 gives tens 5, and the hundreds digit is hidden.
        if (nLevel <= 0)
        {
            nLevel = 1;
        }

        Transform LvObject = transform.FindChild("Number");

        //LvObjectの子供を捜索
        var OneDigi = LvObject.FindChild("OneDigi").GetComponent<UISprite>();
        var TenDigi = LvObject.FindChild("TenDigi").GetComponent<UISprite>();
        Transform digi = LvObject.FindChild("HundredDigi");
        UISprite HundredDigi = null;
        if (digi != null)
        {
            // The hundreds digit is optional in the prefab; without it, levels of 100 or more show
            // only the last two digits.
            HundredDigi = LvObject.FindChild("HundredDigi").GetComponent<UISprite>();
        }

        //一の位
        int nOneDigi = (nLevel % 10);
        //十の位
        int nTenDigi = (nLevel / 10);
        //百の位
        int nHundredDigi = (nLevel / 100);

        if (nTenDigi >= 10)
        {
            nTenDigi %= 10;
           
            if (HundredDigi != null)
            {
                HundredDigi.gameObject.SetActiveRecursively(true);
            }
        }
        else if(HundredDigi != null)
        {
            HundredDigi.gameObject.SetActiveRecursively(false);
        }
        var anm = "UI23004_0" + nOneDigi;       //一の位を表示
        OneDigi.spriteName = anm;
        anm = "UI23004_0" + nTenDigi;			//十の位を表示
        TenDigi.spriteName = anm;
        if (HundredDigi != null)
        {
            anm = "UI23004_0" + nHundredDigi;       //百の位を表示
            HundredDigi.spriteName = anm;
        }


    }
    //--------------------------------------------
    /// <summary>
    /// 属性変更
    /// </summary>
    void SetAttr(int nAttr)
    {
        // Attributes outside the range 1 to 5 fall back to 2 before the sprite name is built.
        if (nAttr <= 0 || nAttr > 5)
        {
            nAttr = 2;
        }

        var AttrSprite = transform.FindChild("Attr").GetComponent<UISprite>();
        var anm = "UI00014_0" + nAttr;
        AttrSprite.spriteName = anm;
    }

    //--------------------------------------------
    /// <summary>
    /// アビリティポイントの変更
    /// </summary>
    void SetAbilityPoint(int nPoint)
    {
        Transform AbiPoint = transform.FindChild("AbiPoint");
        Transform AbiNum = AbiPoint.FindChild("AbiNum");

        var Num = AbiNum.FindChild("Num").GetComponent<UISprite>();
        var OneDigi = AbiNum.FindChild("OneDigi").GetComponent<UISprite>();
        var TenDigi = AbiNum.FindChild("TenDigi").GetComponent<UISprite>();

        // Example: 12 shows the two-digit pair "UI23005_01" and "UI23005_02"; 9 shows only the
        // single Num sprite "UI23005_09".
        var nOneDigi = (nPoint % 10);       //一の位
        var nTenDigi = (nPoint / 10);       //十の位
        if (nTenDigi > 0)     //１０以上あった場合
        {
            var anm = "UI23005_0" + nOneDigi;			//数字の差し替え
            OneDigi.spriteName = anm;
            anm = "UI23005_0" + nTenDigi;			//十の位を表示
            TenDigi.spriteName = anm;
            Num.gameObject.SetActiveRecursively(false);
            OneDigi.gameObject.SetActiveRecursively(true);
            TenDigi.gameObject.SetActiveRecursively(true);
        }
        else {
            var anm = "UI23005_0" + nOneDigi;			//アビリティのポイントを表示
            Num.spriteName = anm;
            Num.gameObject.SetActiveRecursively(true);
            OneDigi.gameObject.SetActiveRecursively(false);
            TenDigi.gameObject.SetActiveRecursively(false);
        }

    }

    //--------------------------------------------
    /// <summary>
    /// レアリティ表示の設定
    /// </summary>
    void SetRarity(int nRarity)
    {
        // Rarity outside the range 1 to 9 falls back to 1.
        if (nRarity <= 0 || nRarity > 9)
        {
            nRarity = 1;
        }

        Transform rarityObj = transform.FindChild("Rarity");
        Transform rarityNum = rarityObj.FindChild("RarityNum");

        var Num = rarityNum.FindChild("Num").GetComponent<UISprite>();
        var anm = "UI23005_0" + nRarity;			//数字の差し替え
        Num.spriteName = anm;
    }

    // ノードがタップされた場合
    public void UnitClick()
    {
        // Taps are handed to the scene, which decides what a click on this unit means.
        m_SceneBattleQuest.SetMonsterClick(this);
    }

    // 情報が選択された
    public void SetTarget()
    {
        // Each call flips the target mark, so calls must come in pairs to restore the previous
        // state.
        if (m_bTarget == true)
        {
            m_TargetMark.SetActiveRecursively(false);
            m_bTarget = false;
        }
        else
        {
            m_TargetMark.SetActiveRecursively(true);
            m_bTarget = true;
        }
    }
    //情報の明滅
    public void SetAbilityOK(float nAlpha, int nAbilityPoint, bool nOneLoop)
    {
        if (m_Monster == null)
            return;
        if (m_nType == TYPE.PLAYER)
        {
            // Example: an interval of 5 with 6 points passed in shows the ready icon at the given
            // alpha, as long as the unit is alive and the monster can use its ability.
            int nSetAbilityPoint = m_Monster._Status.ability_interval;
            if (nSetAbilityPoint <= 0)
                nSetAbilityPoint = 1;

            if (nSetAbilityPoint <= nAbilityPoint && m_bDead == false && m_Monster._isUseAbility)
            { //アビリティ使用可能ポイント 
                m_Ability.SetActiveRecursively(true);		//アイコン表示
                UISprite spr = m_Ability.GetComponent<UISprite>();
                spr.alpha = nAlpha;
                m_IsUseAbility = true;
            }
            else {
                m_Ability.SetActiveRecursively(false);
                m_IsUseAbility = false;
            }

        }

        if (m_bChoice == true)
        {
            m_Choice.alpha = nAlpha;
            Vector3 vec = new Vector3(0, 0, 0);
            // The selection arrow bobs with the blink: alpha 1 puts it at y 15, alpha 0 at y 35.
            vec.y = 15.0f + (1.0f - nAlpha) * 20.0f;
            m_Arrow.transform.localPosition = vec;
        }

        if (m_StatusArrow.gameObject.active == true)			//状況矢印の明滅
        {
            if (m_bDead == true)
            {
                m_StatusArrow.alpha = 0.0f;
            }
            else {
                m_StatusArrow.alpha = nAlpha;
            }
        }

        // The status routine moves one step only when the caller marks the end of a blink loop, so
        // each status icon stays for one loop.
        if (nOneLoop == true &&
            m_eStateRout != null)
        {
            m_eStateRout.MoveNext();
        }

        // The no-state sprite stays opaque; any status icon blinks with the other markers.
        m_StarSprite.alpha = m_StarSprite.spriteName == "UI23002_00" ? 1.0f : nAlpha;
    }

    public void SetAbilityTarget(int nTargetLevel)
    {
        m_SelectPanel.SetActiveRecursively(true);
        // Example: target level 1 gives 56 and "UI15056_00" for an enemy, or 59 and "UI15059_00"
        // for a player unit.
        int nID = nTargetLevel;
        if (m_nType == TYPE.PLAYER)
        {
            nID += 3;
        }
        nID += 55;
        string sprite = "UI150" + nID + "_00";

        UISprite Spr = m_SelectPanel.GetComponent<UISprite>();
        if (Spr != null)
        {
            Spr.spriteName = sprite;
        }

    }

    public void DisableAbilityTarget()
    {
        m_SelectPanel.SetActiveRecursively(false);
    }

    public void SetUseAbility(UnitCtrl targetUnit)
    {
        // A second call while a declaration is active does nothing; the display is raised before
        // the monster is told the target's grid index.
        if (!m_bUseAbility)
        {
            SetUseAbilityDisp();

            // モンスターのアビリティを使用する
            m_Monster.UseAbility(targetUnit.m_nPosIndex);
        }
    }

    void SetUseAbilityDisp()
    {
        m_bUseAbility = true;
        // The lift is relative to the current position, so SetDispPos must run between repeated
        // calls or the lifts add up; Update and CancelAbility follow that order.
        Vector3 vec = transform.localPosition;
        vec.y += 6.0f;
        transform.localPosition = vec;

        int nBGTypeNum;
        nBGTypeNum = 12 + m_nBGTypeNum;
        string sprite = "UI235" + nBGTypeNum.ToString("D2") + "_00";

        UIImageButton UserButton = m_BGButton.GetComponent<UIImageButton>();
        if (UserButton != null)
        {
            UserButton.normalSprite = sprite;
            UserButton.hoverSprite = sprite;
            UserButton.pressedSprite = sprite;
        }

        UISprite spr = m_BGButton.GetComponentInChildren<UISprite>();
        if (spr != null)
        {
            spr.spriteName = sprite;

        }

    }

    public void CancelAbility()
    {
        if (m_bUseAbility)
        {
            // The flag is cleared before SetDispPos, which restores the grid position and the
            // normal tile.
            m_bUseAbility = false;

            SetDispPos();

            // モンスターのアビリティをキャンセルする
            m_Monster.UseAbilityCancel();
        }
    }
    public void EndUseAbility()
    {
        // Lowers the tile like CancelAbility, but leaves the monster's ability untouched.
        if (m_bUseAbility)
        {
            m_bUseAbility = false;

            SetDispPos();
        }
    }
    // アイザスからアイコン取得が完了した時
    GameObject m_IconObject = null;
    public void SetMonsterIcon(GameObject iconObj)
    {
        // Called by name from the cache coroutines started in SetParam; the received object
        // becomes this unit's icon and is destroyed on rebind, ClearIcon or OnDestroy.
        iconObj.SetActiveRecursively(true);
        m_IconObject = iconObj;
        int nPosX = m_Monster._Status.data.battle_icon_x; // アイコン位置
        int nPosY = m_Monster._Status.data.battle_icon_y; // アイコン位置

        // iconObje位置調整
        m_IconObject.transform.parent = m_IconPos;
        UISprite spr = m_IconObject.GetComponent<UISprite>();
        spr.MakePixelPerfect();
        Vector3 vec;
        vec = new Vector3(0, 0, -10);
        m_IconObject.transform.localPosition = vec;
        vec = m_IconObject.transform.localScale;

        //レイドID 2 のボスは左右反転
        bool isRaidBoss1 = SingleObject<BattleQuestManager>.instance._isRaidBattle
                && SingleObject<BattleQuestManager>.instance._RaidContents.raid_id == 2;

        // Enemy raid parts, and any enemy while the raid_id is 2, are mirrored: both the icon
        // scale and the clip offset x are negated.
        if (m_nType == TYPE.ENEMY)
        {
            if (m_Monster._RaidType == e_RaidType.Parts 
             || isRaidBoss1)
            {
                // 左右反転
                vec.x *= -1.0f;
                nPosX *= -1;
            }
        }
        // The icon is drawn at 60 percent of its pixel-perfect size.
        vec.x *= 0.6f;
        vec.y *= 0.6f;
        m_IconObject.transform.localScale = vec;

        // iconObj切り抜き
        GameObject parentObj = m_IconPos.gameObject;
        // Clipping runs as a coroutine with a fixed rectangle and the per-monster icon offset; the
        // z value is written again after it starts.
        StartCoroutine(NGUIHelper.g_SetIconClipping(parentObj, spr, new Vector4(0, -6, 93, 56),
            new Vector3(nPosX, nPosY, 0)));

        vec = m_IconObject.transform.localPosition;
        vec.z = -10;
        m_IconObject.transform.localPosition = vec;

        if (m_nType == TYPE.PLAYER)
        {
            if (m_Monster._Status.awakening == true)
            {
                // Awakened player monsters hand a copy of their icon to the scene.
                m_SceneBattleQuest.SetAwakeIcon(CreateIconObject());
            }
        }
    }

    public GameObject CreateIconObject()
    {
        // Clones the current icon, so SetMonsterIcon must have run first; the caller owns the
        // copy.
        GameObject copyObj = (GameObject)Instantiate(m_IconObject);
        UISprite spr = copyObj.GetComponent<UISprite>();
        if (spr != null)
        {
            spr.MakePixelPerfect();
        }
        return copyObj;
    }

    public void CheckAbilitySet()
    {
        // Applies the raised look again for a declared ability; the same rule holds that
        // SetDispPos must run before a repeat.
        if (m_bUseAbility == true)
        {
            SetUseAbilityDisp();
        }
    }

    // 選択対象になる・ならない
    public void EnableChoice(bool bEnable)
    {
        // Inactive units are ignored. Choice can always be turned off, but turned on only for a
        // unit that is alive.
        if (gameObject.active == true)
        {
            // 倒れていなければ、選択対象
            if (bEnable == false || (bEnable == true && m_bDead == false))
            {
                m_bChoice = bEnable;
                m_Choice.gameObject.SetActiveRecursively(m_bChoice);
                m_Arrow.gameObject.SetActiveRecursively(m_bChoice);
            }
        }
    }

    //--------------------------------------------
    /// <summary>
    /// リーダースキル発動エフェクト
    /// </summary>
    public void StartLeaderAbility(ABI_TYPE type)
    {
        // Default sprite name used for NONE.
        string spriteName = "UI15007";
        switch (type)
        {
            case ABI_TYPE.ATTACK_UP:
                spriteName = "UI15072_00";
                break;
            case ABI_TYPE.DEFENSE_UP:
                spriteName = "UI15073_00";
                break;
            case ABI_TYPE.SUPPORT_UP:
                spriteName = "UI15074_00";
                break;
            case ABI_TYPE.MULTI_UP:
                spriteName = "UI90014_00";
                break;
        }
        m_AbilityInfo.ChangeSprite(spriteName);

        m_AbilityInfo.MakePixelPerfect();
        m_AbilityInfo.StartMove(0f);
    }

    public void StartFormationEffect(bool ArrowOnly)
    {
        // The coroutine is started only while the object is active and alive, because
        // StartCoroutine cannot run on an inactive object.
        if (gameObject.active == true && m_bDead == false)
        {
            StartCoroutine(DispFormationEffect(ArrowOnly));
        }
    }

    private IEnumerator StateRout()
    {
        // Each status that is active yields once with its icon, so several statuses take turns,
        // one per step. With none active, the plain "UI23002_00" star is shown.
        while (true)
        {
            var change = false;

            // 攻撃上昇
            if (this.m_Monster && this.m_Monster._State._MultiCount > 0)
            {
                change = true;
                this.ChangeState("UI00015_00");
                yield return null;
            }
            if (this.m_Monster && this.m_Monster._State._CutCount > 0)
            {
                change = true;
                this.ChangeState("UI00015_02");
                yield return null;
            }

            if (this.m_Monster && this.m_Monster._State._StopTurn > 0)     // 停止している
            {
                change = true;
                this.ChangeState("UI00015_03");
                yield return null;
            }

            if (this.m_Monster && this.m_Monster._State._LineCount > 0)    // 一列化している
            {
                change = true;
                this.ChangeState("UI00015_04");
                yield return null;
            }

            if (this.m_Monster && this.m_Monster._State._ConfusionTurn > 0)		// 混乱している
            {
                change = true;
                this.ChangeState("UI00015_01");
                yield return null;
            }

            if (this.m_Monster && this.m_Monster._State._PoisonTurn > 0)			// 毒状態
            {
                change = true;
                this.ChangeState("UI00015_05");
                yield return null;
            }

            if (this.m_Monster && this.m_Monster._State._FrameTurn > 0)
            {
                change = true;
                this.ChangeState("UI00015_06");
                yield return null;
            }

            if (this.m_Monster && this.m_Monster._State._MultiAttackCnt > 0)
            {
                change = true;
                this.ChangeState("UI00015_07");
                yield return null;
            }

            // 状態変化なし
            if (!change)
            {
                ChangeState("UI23002_00");
                yield return null;
            }
        }
    }

    private void ChangeState(string spriteName)
    {
        // The player-rank unit hides the star when no status is active and shows the status sprite
        // otherwise.
        if (m_Monster._Rank == e_MemberRankType.Player)
        {
            if (spriteName == "UI23002_00")
            {
                m_StarSprite.gameObject.SetActiveRecursively(false);
            }
            else
            {
                m_StarSprite.spriteName = spriteName;
                m_StarSprite.MakePixelPerfect();
                m_StarSprite.gameObject.SetActiveRecursively(true);
            }
        }
        else
        {
            // For other units, the rarity frame shows only in the plain state for ordinary
            // monsters. The star shows for any status, or in the plain state for ordinary
            // monsters. Both appear only while the unit is active.
            bool isMonster = (m_Monster._RaidType == e_RaidType.Monster);
            bool isNomal = (spriteName == "UI23002_00");
            bool isActive = this.gameObject.active;
            m_RarityFrameInfo.SetActiveRecursively(isNomal && isMonster ? isActive : false);
            m_StarSprite.gameObject.SetActiveRecursively(!isNomal || isMonster ? isActive : false);       // レベル表示のON/OFF
            if (m_StarSprite.gameObject.active)
            {
                m_StarSprite.spriteName = spriteName;
                m_StarSprite.MakePixelPerfect();
            }
        }
    }

    /// <summary>
    /// True while a formation effect coroutine is running.
    /// </summary>
    bool m_bFormEffect = false;
    /// <summary>
    /// Set by a newer call to ask the running effect to stop at its next loop check.
    /// </summary>
    bool m_bEndFormEffect = false;
    IEnumerator DispFormationEffect(bool ArrowOnly)
    {
        //終了待ち
        if (m_bFormEffect == true)
        {
            // A new call stops the running effect and waits until it clears m_bFormEffect, then
            // waits one more frame.
            m_bEndFormEffect = true;
            while (m_bFormEffect == true)
            {
                yield return 0;
            }
            m_bEndFormEffect = false;
        }

        yield return 0;

        m_bFormEffect = true;
        float nRate = 1.0f;
        string typeStr = string.Empty;

        // Attack is checked after defense, so when both differ from 1 the attack rate and "ATK"
        // are shown.
        if (m_Monster._FormationDefenceMulti != 1.0f)
        {
            nRate = m_Monster._FormationDefenceMulti;
            typeStr = "DEF";
        }

        if (m_Monster._FormationAttackMulti != 1.0f)
        {
            nRate = m_Monster._FormationAttackMulti;
            typeStr = "ATK";
        }

        int nNum = 0;
        if (nRate > 1.0f)
        {
            m_StatusArrow.spriteName = "UI15078_00";
            m_StatusInfoBG.spriteName = "UI15077_00";
            // Gains are shown as the extra percent, rounded up for fractions: a rate of 1.234
            // gives 123.4 + 0.99 - 100 = 24.39, shown as 24.
            nNum = (int)(nRate * 100.0f + 0.99f - 100.0f);
        }
        else if (nRate < 1.0f)
        {
            m_StatusArrow.spriteName = "UI15078_01";
            m_StatusInfoBG.spriteName = "UI15077_01";
            // Losses are shown as the remaining percent, not the reduction: a rate of 0.8 shows
            // 80.
            nNum = (int)(nRate * 100.0f);
        }
        else {
            m_StatusArrow.gameObject.SetActiveRecursively(false);
            m_StatusInfo.SetActiveRecursively(false);
        }

        if (nRate != 1.0f)
        {
            m_StatusArrow.gameObject.SetActiveRecursively(true);
            // The arrow starts invisible; SetAbilityOK then blinks it on the scene's alpha.
            m_StatusArrow.alpha = 0.0f;
            if (ArrowOnly == true)
            {
                m_StatusInfo.SetActiveRecursively(false);
            }
            else {
                m_StatusInfo.SetActiveRecursively(true);

                string text = typeStr + nNum + "%";
                m_StatusInfoText.text = text;
                m_StatusInfoBG.alpha = 0.0f;
                m_StatusInfoText.alpha = 0.0f;
                yield return 0;
                float nTime = 0.0f;
                float nMax = 0.5f;
                // Fades in over 0.5 seconds along a cosine curve (the midpoint gives alpha 0.5),
                // holds for 1 second, then fades out over 0.5 seconds. Each phase stops early when
                // a newer call sets m_bEndFormEffect.
                while (true)
                {
                    if (m_bEndFormEffect == true)
                        break;

                    nTime += Time.deltaTime;

                    float nT = nTime / nMax;
                    if (nT > 1.0f)
                        nT = 1.0f;

                    //cos波により0→1を求める
                    float nAlpha = 1.0f - ((Mathf.Cos(nT * 3.1415927f) * 0.5f) + 0.5f);
                    m_StatusInfoBG.alpha = nAlpha;
                    m_StatusInfoText.alpha = nAlpha;

                    if (nTime >= nMax)
                        break;
                    yield return 0;
                }

                nTime = 1.0f;
                while (true)
                {
                    if (m_bEndFormEffect == true)
                        break;
                    yield return 0;
                    nTime -= Time.deltaTime;
                    if (nTime <= 0.0f)
                        break;
                }

                nTime = 0.0f;
                while (true)
                {
                    if (m_bEndFormEffect == true)
                        break;

                    nTime += Time.deltaTime;

                    float nT = nTime / nMax;
                    if (nT > 1.0f)
                        nT = 1.0f;

                    //cos波により1→0を求める
                    float nAlpha = (Mathf.Cos(nT * 3.1415927f) * 0.5f) + 0.5f;
                    m_StatusInfoBG.alpha = nAlpha;
                    m_StatusInfoText.alpha = nAlpha;

                    if (nTime >= nMax)
                        break;
                    yield return 0;
                }
            }
        }
        // Cleared on every path out of the coroutine, so a waiting newer call can go ahead.
        m_bFormEffect = false;
    }
	
    public void ClearIcon()
	{
		// Destroys the current icon; copies made by CreateIconObject belong to their callers and
		// are not removed here.
		if( m_IconObject != null ){
			GameObject.Destroy( m_IconObject );
			m_IconObject = null;
        }
    }
    /// <summary>
    /// Hidden in raid battles by Start and switched per state by ChangeState.
    /// </summary>
    public GameObject m_RarityFrameInfo;

    //--------------------------------------------
    /// <summary>
    /// モンスター状態アイコン（星）
    /// </summary>
    public UISprite m_StarSprite;

    // 開放時にコールバック
    void OnDestroy()
    {
        // アイコンがあれば、削除
        if (m_IconObject != null)
        {
            // The icon object is destroyed here because it is tracked apart from this component;
            // copies made by CreateIconObject are not removed.
            GameObject.Destroy(m_IconObject);
            m_IconObject = null;
        }

        // 参照の解放
        m_BGButton = null;
        m_HPGauge = null;
        m_Ability = null;
        m_SelectPanel = null;
        m_TargetMark = null;
        m_IconPos = null;
        m_BlackOut = null;
        m_Choice = null;
        m_Arrow = null;
        m_AbilityInfo = null;
        m_StatusArrow = null;
        m_StatusInfo = null;
        m_StatusInfoBG = null;
        m_StatusInfoText = null;
        m_Monster = null;
        m_eStateRout = null;
        m_RarityFrameInfo = null;
        m_StarSprite = null;
    }
}
