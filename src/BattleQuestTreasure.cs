/*
 * Runs a treasure floor of a battle quest. It holds the treasure boxes placed on the floor, or
 * builds one crystal box from the player's quest start data when none are given. Initialize fills
 * the box list and sets two one-shot callbacks. Update fires the "found" message once the floor
 * allows progress, then tests each box against the player's stand point every frame, and
 * isObjectAllFreeCheck fires the "got" message once every box is gone. Clear destroys the boxes
 * and empties the list, and Initialize calls it first.
 */
using System.Collections.Generic;
using UnityEngine;

///==================================================================
/// <summary>
/// クエストタイプ：財宝
/// </summary>
public class BattleQuestTreasure : BattleQuestBase
{
    ///==================================================================
    /* Private ― 参照 */
    /// <summary> 財宝保存リスト </summary>
    private List<BattleQuestTreasureBox> Boxs = new List<BattleQuestTreasureBox>();
    /// <summary> 宝箱獲得開始通知用コールバック </summary>
    private BattleQuestManager.CallBack ColStart = null;
    /// <summary> 宝箱獲得完了通知用コールバック </summary>
    private BattleQuestManager.CallBack ColEnd = null;

    ///==================================================================
    /* Public ― メソッド */
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public BattleQuestTreasure() { }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Initialize(int currentQuest, params BattleQuestArrangeBase[] arrangeObjects)
    {
        // クリアする
        Clear();

        // The params array's runtime type decides this: only an array created as
        // BattleQuestTreasureBox[] is taken. A base-typed array adds nothing, even if it holds
        // boxes, and leads to the generated box below.
        if (arrangeObjects is BattleQuestTreasureBox[]) Boxs.AddRange(arrangeObjects as BattleQuestTreasureBox[]);

        int rarity = BattleQuestArrangeBase.g_InitParams._TreasureRarity;
        // Gives the shared init parameters a fresh start event before base.Initialize receives the
        // boxes.
        BattleQuestArrangeBase.g_InitParams._StartEvent = new ArrangeEvent();

        // 財宝がなかったら
        if (Boxs.Count == 0)
        {
            // These defaults stand if no UserData instance exists, giving a monster crystal of
            // rank 1 with count 0. An unknown item_type keeps Monster and 1 but uses the floor's
            // count.
            e_DropType DropType = e_DropType.Monster;
            int DropID = 1;
            int DropCount = 0;

            if (SingleObject<UserData>.isInstance())
            {
                // Floor data is keyed by "count_" plus the quest index, so quest 3 reads
                // "count_3".
                SocialQuestInfo.m_Floor.m_TresureBox floorData = SingleObject<UserData>.instance.m_BattleQuestStartInfo.info["count_" + currentQuest].quest_battle_treasure_box;

                MasterItemData itemData = new MasterItemData();
                MasterMonsterData monsterData = SingleObject<BattleQuestManager>.instance._Master;

                DropCount = floorData.count;

                switch (floorData.item_type)
                {
                    case 1:
                        MasterMonsterData.s_Monster mosnterdata = monsterData.m_GetMonsterData(floorData.item_id);
                        DropType = e_DropType.Monster;
                        // For monsters the box rank comes from the monster's rarity through its
                        // crystal file ID, while items and money use the item's rarity directly.
                        DropID = BM_Common.GetMonsterRarityCrystalFileID(mosnterdata.rarity);
                        break;

                    case 2:
                        MasterItemData.s_Item itemdata2 = itemData.m_GetItemData(floorData.item_id);
                        DropType = e_DropType.Item;
                        DropID = itemdata2.rarity;
                        break;

                    case 3:
                        MasterItemData.s_Item itemdata3 = itemData.m_GetItemData(floorData.item_id);
                        DropType = e_DropType.Money;
                        DropID = itemdata3.rarity;
                        break;
                }
            }

            // クリスタルの宝箱を作る
            BattleQuestTreasureBox Item = BattleQuestTreasureBox.CreateItem(
                DropType,
                Mathf.Clamp(DropID, 1, 4),
                DropCount);

            // The rank passed above is clamped to 1–4, so a rarity of 6 becomes 4 and 0 becomes 1.
            // A null result adds no box, which leaves the list empty, and then
            // isObjectAllFreeCheck passes at once.
            if (Item != null)
            {
                // Turns the generated box a quarter turn about the up axis and places it at a
                // fixed local spot.
                Item._Trans.localRotation = Quaternion.AngleAxis(-90, Vector3.up);
                Item._LocalPosition = new Vector3(2, 0, 3);
                Boxs.Add(Item);
            }
        }

        // 財宝を見つけた旨通知
        ColStart = () =>
        {
            SingleObject<BattleQuestManager>.instance._SceneQuest.CallStartMsg(BattleTutorialBase.TIMING.TreasureFind, null, string.Empty);
        };

        // 財宝を獲得した旨通知
        ColEnd = () =>
        {
            SingleObject<BattleQuestManager>.instance._SceneQuest.CallStartMsg(BattleTutorialBase.TIMING.TreasureGet, null, string.Empty);
        };

        // 規定処理へ
        base.Initialize(currentQuest, Boxs.ToArray());

        _Part = QuestManager.QUEST_TYPE.TYPE_TREASURE;
    }

    /// <summary>
    /// 全体アニメーション呼び出し
    /// </summary>
    public override void AllAnimation(MonsterMotion motion) { }

    /// <summary>
    /// 検索
    /// </summary>
    public override T Select<T>(T BaseData)
    {
        return null;
    }

    /// <summary>
    /// 更新
    /// </summary>
    public override void Update()
    {
        // Until the floor reports _IsNext, the pending find message stops all of Update,
        // collection included. Once it has fired, ColStart is null and this test no longer returns
        // early.
        if (!SingleObject<BattleQuestFloor>.instance._IsNext &&
            ColStart != null) return;

        // 開始通知
        if (ColStart != null)
        {
            ColStart();
            // Nulling the callback makes the message fire only once per Initialize.
            ColStart = null;
        }

        // チュートリアル中は以下の処理をスキップする
        if (SingleObject<BattleQuestManager>.instance._SceneQuest.m_bTutorial) return;

        BattleQuestManager manager = SingleObject<BattleQuestManager>.instance;
        // The bool cast uses Unity's object test, so a missing or destroyed player falls back to
        // the fixed point (-3, 0, 3).
        Vector3 Point = (bool)manager._PlayerData ? manager._PlayerData._StandPoint : new Vector3(-3, 0, 3);

        foreach (BattleQuestTreasureBox chara in Boxs)
        {
            // 当たりチェック
            chara.Collect(Point, true);
        }
    }

    /// <summary>
    /// 一時的に梱包物をすべて見えなくする
    /// </summary>
    public override void AllBlindObject<T>(bool Blind, params T[] ExceptionObjects) { }

    /// <summary>
    /// 梱包物がすべて消えているかチェック
    /// </summary>
    public override bool isObjectAllFreeCheck()
    {
        foreach (BattleQuestTreasureBox chara in Boxs)
        {
            // Unity's null comparison treats destroyed boxes as null, so the check passes only
            // when every entry is gone.
            if (chara != null) return false; // 生き残っていたらおわり
        }

        if (ColEnd != null)
        {
            // The "got" message fires once, on the first call that finds all boxes gone, even
            // during a tutorial.
            ColEnd();
            ColEnd = null;
        }

        // チュートリアル中だったら自動で直線パート進行出来ない様にする
        if (SingleObject<BattleQuestManager>.instance._SceneQuest.m_bTutorial) return false;
        // During a tutorial the method returns false just above, so the floor does not advance on
        // its own.
        return true;
    }

    /// <summary>
    /// 梱包物をすべて表示する
    /// </summary>
    public override void AllObjectActive() { }

    /// <summary>
    /// フロアが最終か確認する
    /// </summary>
    public override bool isEndFloorCheck()
    {
        // A treasure floor always reports itself as the final floor.
        return true;
    }

    /// <summary>
    /// 床の任意のオブジェクトを返す
    /// </summary>
    public override T GetFloorObject<T>(Vector3 points)
    {
        return null;
    }

    /// <summary>
    /// 戦闘オブジェクト全取得
    /// </summary>
    public override T[] GetAllArrangeObjects<T>()
    {
        return new T[] { };
    }

    /// <summary>
    /// プレイヤー位置を更新
    /// </summary>
    public override void ChangeLocationPoint(int LocationID) { }

    /// <summary>
    /// アビリティ使用可能なオブジェクトを選択状態にする（アルタナ用）
    /// </summary>
    public override void SelectUseAbilityObjectCheck(bool isStartCall) { }

    /// <summary>
    /// クリア
    /// </summary>
    public override void Clear()
    {
        foreach (BattleQuestTreasureBox ArrangeObject in this.Boxs)
        {
            // Destroys each remaining box's game object, and entries already destroyed fail
            // Unity's null test and are skipped. The list is then emptied so a later Initialize
            // starts fresh.
            if (ArrangeObject != null) Object.Destroy(ArrangeObject.gameObject);
        }

        Boxs.Clear();
    }
    ///==================================================================
}
